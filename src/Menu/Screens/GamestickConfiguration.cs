/*
 * A Gamestick options screen laid out as three horizontal pages. Each page's content sits one
 * screen width further right, and every draw subtracts the paging offset. Page 0 shows the
 * controls image and a note, page 1 the music and sound toggles, page 2 the credits. The textures
 * and their base rects are static and computed once from the screen size. Each frame, Update moves
 * between pages with the D-pad or analog stick. On the audio page it also lets X and Y flip the
 * sound and music settings, alongside the clickable toggles.
 */
using Scripts.Menu;
using UnityEngine;

namespace Menu.Screens
{
	internal class GamestickConfiguration : ScreenWithParent
	{
		private static TextureDetails gsControls;
		private static TextureDetails gsCredits;
		private static TextureDetails gsOptions;
		private static TextureDetails gsMusic;
		private static TextureDetails gsSound;
		
		private readonly Paging paging;
		private CommonGUI commonGui;

		public GamestickConfiguration (ScreenBase previous) : base(previous)
		{
			// Three pages: controls, audio and credits.
			paging = new Paging (3);
			commonGui = new CommonGUI (this, CommonGUI.Options.Builder.backOnly (this.goBack).build ());
	
			if (gsControls == null) {
				loadResources ();
			}
		}

		public override void OnGUI ()
		{
			base.OnGUI ();
			paging.OnGUI ();
			commonGui.OnGUI ();
			// The note (gsOptions) has a page-0 rect, so it scrolls away with the controls image.
			draw (gsControls, paging);
			draw (gsCredits, paging);
			draw (gsOptions, paging);

			// The off-state texture is shown while the setting is off. Clicking flips the flag, so
			// the art changes on the next pass.
			if (button (gsMusic, paging, !GeneralInfo.musicOn)) {
				GeneralInfo.musicOn = !GeneralInfo.musicOn;
			} 
			if (button (gsSound, paging, !GeneralInfo.soundOn)) {
				GeneralInfo.soundOn = !GeneralInfo.soundOn;
			}
		}

		public override void Update ()
		{
			base.Update ();
			paging.Update ();
			commonGui.Update ();
			this.handleInput ();
		}

		/// <summary>
		/// Else-if means the D-pad or stick moves at most one page per frame, and right takes
		/// priority.
		/// </summary>
		private void handleInput ()
		{
			if (Utils.Controls.dPadRight || Utils.Controls.analogRight) {
				paging.MoveRight ();
			} else if (Utils.Controls.dPadLeft || Utils.Controls.analogLeft) {
				paging.MoveLeft ();
			}
			// The audio shortcuts work only while the middle page is the current one.
			if (paging.hOffsetPageInt == 1) {
				handleAudioControlsInput ();
			}
		}

		private static void handleAudioControlsInput ()
		{
			// Only one toggle per frame: X for sound wins over Y for music.
			if (Utils.Controls.btnX) {
				GeneralInfo.soundOn = !GeneralInfo.soundOn;
			} else if (Utils.Controls.btnY) {
				GeneralInfo.musicOn = !GeneralInfo.musicOn;
			}
		}

		private static void loadResources ()
		{
			var statusHeight = Screen.height * 0.1f;
			var statusWidth = statusHeight * 155f / 166f;

			gsOptions = new TextureDetails (new Rect (Screen.width / 2 - statusWidth / 2, Screen.height * 0.85f, statusWidth, statusHeight), Resources.Load ("gamestickNotes/info_6") as Texture);

			var optionsHeight = Screen.height * 0.7f;
			// The controls art keeps a 1900:1024 aspect. At a 720-pixel-high screen it is 504 high
			// and about 935 wide.
			var optionsWidth = optionsHeight * 1900f / 1024f;
			var optionsPos = Screen.width / 2 - optionsWidth / 2;
			gsControls = new TextureDetails (new Rect (optionsPos, Screen.height * 0.1f, optionsWidth, optionsHeight), Resources.Load ("gamestick_controls") as Texture);

			optionsHeight *= 0.9f;
			optionsWidth = optionsHeight * 2;
			// The credits are 90% of the controls height at a 2:1 aspect, centred one page beyond
			// the audio page, at two screen widths.
			optionsPos = Screen.width / 2 - optionsWidth / 2 + Screen.width * 2;
			gsCredits = new TextureDetails (new Rect (optionsPos, Screen.height * 0.15f, optionsWidth, optionsHeight), Resources.Load ("credits") as Texture);
			
			var audioHeight = Screen.height * 0.13f;
			// The audio buttons keep the 996:166 aspect of their art at 13% of screen height.
			var audioWidth = audioHeight * 996f / 166f;
			// Adding one screen width puts the audio toggles on page 1.
			var audioPos = Screen.width / 2 - audioWidth / 2 + Screen.width;

			gsMusic = new TextureDetails (new Rect (audioPos, Screen.height * 0.3f, audioWidth, audioHeight), Resources.Load ("btn_music_on") as Texture, Resources.Load ("btn_music_off") as Texture);
			gsSound = new TextureDetails (new Rect (audioPos, Screen.height * 0.48f, audioWidth, audioHeight), Resources.Load ("btn_sounds_on") as Texture, Resources.Load ("btn_sounds_off") as Texture);
		}

		private static bool button (TextureDetails textureDetails, Paging paging, bool useAltTexture)
		{
			var position = GamestickConfiguration.position (textureDetails.position, paging);
			// The texture is chosen per call; the stored TextureDetails is not changed.
			var texture = useAltTexture ? textureDetails.altTexture : textureDetails.texture;
			return OGUI.button (position, texture, ScaleMode.ScaleToFit);
		}

		/// <summary>
		/// Rect is a struct, so shifting the parameter leaves each texture's stored base position
		/// untouched for the next frame.
		/// </summary>
		private static Rect position (Rect basePosition, Paging paging)
		{
			basePosition.x -= paging.hOffset;
			return basePosition;
		}

		private static void draw (TextureDetails textureDetails, Paging paging)
		{
			GUI.DrawTexture (position (textureDetails.position, paging), textureDetails.texture);
		}
	}
}
