/*
 * Base for store screens that list packs to buy. Subclasses supply the product definitions, pack
 * button textures, analytics type and what a successful purchase grants. OnEnter shows a wait
 * message and requests product data with iapRetrieved as the callback. iapRetrieved clears the
 * message and stores the products, so OnGUI starts drawing buy buttons. While makingPurchase is
 * set, the common GUI without a back button is used. onProductPurchase builds the completion
 * callback that resets this state, reports analytics and then calls the subclass success handler
 * or shows a failure popup.
 */
using System;
using Highscores;
using Menu.Popups;
using Menu.Screens.Components;
using Scripts.Menu;
using Store;
using static Store.Data;
using UnityEngine;
using Utils;

namespace Menu.Screens {
    public abstract class Store : ScreenWithParent {
        const string ANALYTICS_CURRENCY = "USD";

        protected abstract string ANALYTICS_TYPE { get; }

        protected abstract ProductDef[] productDefs { get; }
        protected abstract TextureDetails[] pack { get; }

        static TextureDetails btnBuy;
        readonly CommonGUI commonGui;
        readonly CommonGUI commonGuiWithoutBack;
        readonly CenteredText centeredText;

        protected bool makingPurchase;
        protected FetchedProduct[] iapProducts;

        protected abstract void onProductPurchaseSuccess(FetchedProduct product);

        public static Action<bool> onSamsungPurchase;

        protected Store(ScreenBase previous) : base(previous) {
            var optionsBuilder = CommonGUI.Options.Builder.backAndCoinsOnly(goBack).withScreenLabel("Store");
            commonGui = new CommonGUI(this, optionsBuilder.build());
            // The same builder, with its back action set to null, makes the GUI that Update and
            // OnGUI use while makingPurchase is true.
            commonGuiWithoutBack = new CommonGUI(this, optionsBuilder.withBack(null).build());
            centeredText = new CenteredText();
        }

        public override void OnEnter() {
            base.OnEnter();
            centeredText.text = "Please wait...\n\nRetrieving items";
            productDefs.requestProductData(iapRetrieved);
        }

        public override void Update() {
            base.Update();
            if (makingPurchase) {
                commonGuiWithoutBack.Update();
            } else {
                commonGui.Update();
            }
        }

        public override void OnGUI() {
            base.OnGUI();
            if (makingPurchase) {
                commonGuiWithoutBack.OnGUI();
            } else {
                commonGui.OnGUI();
            }
            // Buy buttons appear only when centeredText.OnGUI returns false and products have
            // arrived.
            if (!centeredText.OnGUI() && iapProducts != null) {
                drawBuyButtons();
            }
        }

        /// <summary>
        /// Product i is paired with pack[i], so pack needs at least as many entries as there are
        /// fetched products. The price is drawn over each button in a rectangle cut to 90% of its
        /// height.
        /// </summary>
        void drawBuyButtons() {
            for (var i = 0; i < iapProducts.Length; ++i) {
                if (pack[i].button()) {
                    buyClicked(iapProducts[i]);
                }
                OGUI.DrawOutline(new Rect(pack[i].position.x, pack[i].position.y, pack[i].position.width, pack[i].position.height * 0.9f), iapProducts[i].price, MenuAssets.Instance.storeTextStyle, Color.black);
            }
        }

        protected void iapRetrieved(FetchedProduct[] products) {
            centeredText.text = null;
            iapProducts = products;
        }

        void buyClicked(FetchedProduct product) {
            centeredText.text = "Please wait...\n\nConnecting to store";
            // Setting makingPurchase switches Update and OnGUI to the GUI without back.
            makingPurchase = true;
            Analytics.instance.get.design.buyClicked(ANALYTICS_TYPE, product.value);
            throw new Exception("Purchasing on this platform is not implemented!");
        }

        /// <summary>
        /// The returned callback first clears the static purchase hook, the wait text and
        /// makingPurchase, so the normal GUI and buy buttons come back whether or not the purchase
        /// succeeded.
        /// </summary>
        protected Action<bool> onProductPurchase(FetchedProduct product) {
            return success => {
                onSamsungPurchase = null;
                centeredText.text = null;
                makingPurchase = false;
                Analytics.IAnalytics analytics = Analytics.instance.get;
                if (success) {
                    Debug.Log("{0} purchased".enforceFormatWith(product));
                    analytics.business.bought(product.id, ANALYTICS_TYPE, product.value, ANALYTICS_CURRENCY, product.value);
                    analytics.design.buySuccess(ANALYTICS_TYPE, product.value);
                    onProductPurchaseSuccess(product);
                }
                else {
                    Debug.Log("{0} purchase failed.".enforceFormatWith(product));
                    analytics.design.buyFailure(ANALYTICS_TYPE, product.value);
                    menu.screen = new Ok(this, "Your purchase has failed.\n\nPlease try again later");
                }
            };
        }

        /// <summary>
        /// Lays out textures left to right at 28% down. Each is half the screen height tall and
        /// 512/924 as wide, with gaps of 5% of the height: x_i = W/2 - gap*(1.5 - i) - width*(2 -
        /// i). For four textures the row is centred: the first starts 2 widths and 1.5 gaps left of
        /// centre, and the fourth ends the same distance right.
        /// </summary>
        protected static TextureDetails[] setTextureDetails(TextureDetails[] textures, string name) {
            float height = Screen.height * 0.5f;
            float width = height * 512 / 924;
            float wspacing = Screen.height * 0.05f;
            for (int i = 0; i < textures.Length; i++) {
                textures[i] = new TextureDetails(new Rect(Screen.width / 2 - wspacing * (1.5f - i) - width * (2 - i), Screen.height * 0.28f, width, height),
                                                Resources.Load("store/buy_{0}{1}".enforceFormatWith(name, i + 1)) as Texture, null);
            }
            return textures;
        }
    }
}
