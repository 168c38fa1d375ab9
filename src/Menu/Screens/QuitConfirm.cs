/*
 * Asks the player to confirm quitting: yes calls Application.Quit, and no returns the menu to the
 * screen given at construction.
 */
using Menu.Popups;
using UnityEngine;

namespace Menu.Screens {
    public class QuitConfirm : YesNo {
        private readonly ScreenBase backTo;

        public QuitConfirm(Menu menu, ScreenBase backTo) : base(menu, "Do you really want to quit?") {
            this.backTo = backTo;
        }

        protected override void onYesPressed() {
            Application.Quit();
        }

        protected override void onNoPressed() {
            menu.screen = backTo;
        }
    }
}
