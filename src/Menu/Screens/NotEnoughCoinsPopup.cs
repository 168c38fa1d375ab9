/*
 * Tells the player how many more coins an action needs. As a YesNo popup, yes opens BuyCoins and
 * no returns to the previous screen, with previous kept as the screen to come back to.
 * getCorrectPopup instead returns a plain Ok popup that suggests playing more.
 */
using Menu.Popups;

namespace Menu.Screens {
    class NotEnoughCoinsPopup : YesNo {
        readonly ScreenBase previous;

        public NotEnoughCoinsPopup(ScreenBase previous, int neededCoins, string actionText)
            : base(previous.menu, "You need {0} more coins to {1}.\n\nWould you like to buy some?".enforceFormatWith(neededCoins, actionText)) {
            this.previous = previous;
        }

        public static PopupScreenBase getCorrectPopup(ScreenBase previous, int neededCoins, string actionText) {
            return new Ok(previous, "You need {0} more coins to {1}.\n\nPlay some more to get enough coins!".enforceFormatWith(neededCoins, actionText));
        }

        protected override void onYesPressed() {
            menu.screen = new BuyCoins(previous);
        }

        protected override void onNoPressed() {
            menu.screen = previous;
        }
    }
}
