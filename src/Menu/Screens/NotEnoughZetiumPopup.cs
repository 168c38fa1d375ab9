/*
 * Tells the player how many more zetium an action needs. As a YesNo popup, it logs the needed
 * amount to analytics before opening BuyZetium on yes or returning to previous on no.
 */
using Menu.Popups;

namespace Menu.Screens {
    class NotEnoughZetiumPopup : YesNo {
        readonly ScreenBase previous;
        readonly int neededZetium;

        public NotEnoughZetiumPopup(ScreenBase previous, int neededZetium, string actionText)
            : base(previous.menu, "You need {0} more zetium to {1}.\n\nWould you like to buy some?".enforceFormatWith(neededZetium, actionText)) {
            this.previous = previous;
            this.neededZetium = neededZetium;
        }

        /// <summary>
        /// Returns an Ok popup rather than this class, and its message points to changing coins and
        /// three-star levels instead of a purchase.
        /// </summary>
        public static PopupScreenBase getCorrectPopup(ScreenBase previous, int neededZetium, string actionText) {
            return new Ok(previous, "You need {0} more zetium to {1}.\n\nChange coins or complete levels with 3 stars to get Zetium!".enforceFormatWith(neededZetium, actionText));
        }

        protected override void onYesPressed() {
            Analytics.instance.get.design.notEnoughZetiumBuyClicked(neededZetium);
            menu.screen = new BuyZetium(previous);
        }

        protected override void onNoPressed() {
            Analytics.instance.get.design.notEnoughZetiumCancelClicked(neededZetium);
            menu.screen = previous;
        }
    }
}
