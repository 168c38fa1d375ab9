/*
 * Shows a leaderboard screen. apply picks the global board or one world's board, and ifSupported
 * returns an Ok popup instead when Highscores.Highscores.Instance reports no support. The
 * constructor shows the title with a loading line in centeredText and hands itself and the board
 * kind to showLeaderboard. Update and OnGUI only run the back-only common GUI and the text.
 */
using Highscores;
using Menu.Popups;
using Menu.Screens.Components;
using Scripts.Menu;

namespace Menu.Screens {
    public class ShowHighscores : ScreenWithParent {
        readonly CommonGUI commonGui;
        public readonly CenteredText centeredText;

        private ShowHighscores(IHighscores highscores, Kind kind, string text, ScreenBase previous) : base(previous) {
            commonGui = new CommonGUI(this, CommonGUI.Options.Builder.backOnly(goBack).build());
            centeredText = new CenteredText("{0}\n\nloading...".enforceFormatWith(text));
            highscores.showLeaderboard(this, kind);
        }

        /// <summary>
        /// create runs only when the shared highscores instance is supported, and it receives that
        /// instance.
        /// </summary>
        private static ScreenBase ifSupported(ScreenBase previous, System.Func<IHighscores, ShowHighscores> create) {
            var highscores = Highscores.Highscores.Instance;
            ScreenBase screen;
            if (highscores.supported) {
                screen = create(highscores);
            } else {
                screen = new Ok(previous, "Highscores are not supported on your device.");
            }
            return screen;
        }

        public static ScreenBase apply(ScreenBase previous) {
            return ifSupported(previous, highscores => new ShowHighscores(highscores, new Kind.Global(), "All-Time Highscores", previous));
        }

        /// <summary>
        /// The world index sets both the board kind and, through GeneralInfo.getWorldName, the
        /// title.
        /// </summary>
        public static ScreenBase apply(int world, ScreenBase previous) {
            return ifSupported(
                previous, highscores => new ShowHighscores(highscores, new Kind.World(world),
                                                           "{0} World Highscores".enforceFormatWith(
                                                               GeneralInfo.getWorldName(world)), previous));
        }

        public override void Update() {
            base.Update();
            commonGui.Update();
        }

        public override void OnGUI() {
            base.OnGUI();
            commonGui.OnGUI();
            centeredText.OnGUI();
        }
    }
}
