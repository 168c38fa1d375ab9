/*
 * Offers to spend zetium to unlock a level from the level selection screen. apply compares
 * GeneralInfo.totalZetium with the bonus or normal unlock price. It then either builds this YesNo
 * popup, storing the price, or returns the not-enough-zetium popup for the shortfall. Yes unlocks
 * the level and subtracts the stored price; both answers log analytics and return to previous.
 */
using Menu.Popups;

namespace Menu.Screens {
    public class SkipLevelConfirm : YesNo {
        readonly int world;
        readonly int level;
        readonly int zetium;
        readonly bool bonus;
        readonly LevelSelection previous;

        private SkipLevelConfirm(int world, int level, int zetium, bool bonus, string text, LevelSelection previous) : base(previous.menu, text) {
            this.world = world;
            this.level = level;
            this.zetium = zetium;
            this.bonus = bonus;
            this.previous = previous;
        }

        public static PopupScreenBase apply(Menu menu, int world, int level, bool bonus, LevelSelection previous) {
            int haveZetium = GeneralInfo.totalZetium;
            int zetiumForUnlock = bonus ? GeneralInfo.ZETIUM_FOR_BONUS_UNLOCK : GeneralInfo.ZETIUM_FOR_UNLOCK;
            // Having exactly the price is enough. With 3 zetium and a price of 5, the shortfall
            // popup asks for 2.
            if (haveZetium >= zetiumForUnlock) {
                return new SkipLevelConfirm(world, level, zetiumForUnlock, bonus,
                                            getText(zetiumForUnlock, bonus), previous);
            }
            Analytics.instance.get.design.unlockLevelBuyZetiumPopup(world, level, bonus);
            return NotEnoughZetiumPopup.getCorrectPopup(previous, (zetiumForUnlock - haveZetium),
                                                        getNotEnoughText(bonus));
        }

        private static string getNotEnoughText(bool bonus) {
            return "unlock this {0}level".enforceFormatWith(bonus ? "bonus " : string.Empty);
        }

        static string getText(int zetiumForUnlock, bool bonus) {
            return "Do you want to spend {0} zetium to unlock this {1}level?".enforceFormatWith(zetiumForUnlock, bonus ? "bonus " : string.Empty);
        }

        protected override void onYesPressed() {
            Analytics.instance.get.design.unlockLevelSuccess(world, level, bonus);
            GeneralInfo.unlockLevel(world, level, bonus);
            // Subtracts the price captured when the popup was built.
            GeneralInfo.totalZetium -= zetium;
            goBack();
        }

        protected override void onNoPressed() {
            Analytics.instance.get.design.unlockLevelCancel(world, level, bonus);
            goBack();
        }

        void goBack() {
            menu.screen = previous;
        }
    }
}
