/*
 * Provides the GameAnalytics backend. Purchases become a single business event through
 * GA.API.Business, and mustKeepInScene recognises two GameObjects by name.
 */
using UnityEngine;
using Menu;
using Utils;

namespace Analytics.GameAnalytics {
    public class Analytics : IAnalytics
    {
        public Analytics() {
            business = new Business();
            design = new Design();
            quality = new Quality();
        }

        #region IAnalytics implementation

        public IBusiness business { get; private set; }
        public IDesign design { get; private set; }
        public IQuality quality { get; private set; }

        public void startSession()
        {
        }

        public void endSession()
        {
        }

        public void sendData()
        {
        }

        /// <summary>
        /// Exact, case-sensitive name match: a renamed or cloned object, such as
        /// "GA_Controller(Clone)", is not recognised.
        /// </summary>
        public bool mustKeepInScene(GameObject gameObject) {
            return gameObject.name == "GA_SystemTracker" || gameObject.name == "GA_Controller";
        }

        #endregion

    }

    class Business : IBusiness
    {
        #region constants

        #endregion
        
        public Business() {
        }

        #region IBusiness implementation
        
        public void bought(string productId, string type, int amount, string currency, int price) {
            // The event id joins type and amount, so type "zetium" with amount 100 gives
            // "buy:zetium:100". Currency and price are passed as given.
            GA.API.Business.NewEvent(string.Format("buy:{0}:{1}", type, amount), currency, price);
        }
        
        #endregion
        
    }
}
