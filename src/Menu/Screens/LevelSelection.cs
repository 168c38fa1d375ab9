/*
 * Shows the level grid for one world and starts the level the player picks by touch, mouse or
 * gamestick, or offers to skip to it. invalidateCaches copies per-level stars, unlock flags and
 * played flags from GeneralInfo into 1-based arrays and loads each level's button texture. It runs
 * on construction and again on every OnEnter, so results from a just-played level show up. Each
 * OnGUI frame resets lockedPainted and draws every sheet that paging has near the view, so the
 * first locked level met in draw order gets the unlock overlay and is remembered in lockedLvl.
 * Textures shared by all worlds are static and are loaded by the first instance only.
 */
using System;
using Assets.Scripts.Menu;
using Data;
using Highscores;
using Scripts.Menu;
using UnityEngine;
using Utils;
using Controls = Utils.Controls;

namespace Menu.Screens
{
	
	public class LevelSelection : ScreenWithParent
	{
		static Texture completeLocked;
		static Texture completeUnlock;
		/// <summary>
		/// Star overlays indexed by star count 0 to 3; currentLevelTexture and bonusLevelTexture
		/// throw for counts outside this range.
		/// </summary>
		static readonly Texture[] completedTextures = new Texture[4];
		
		static Texture lvlSelect;
		static Texture newIndicator;
		
		static TextureDetails gsLevels;
		
		int totalStars = 0;
		
		readonly int world;
		readonly Paging paging;
		readonly CommonGUI commonGui;
		
		/// <summary>
		/// Indexed from 1 by level number, so slot 0 stays unused; 31 slots fit two sheets of 15
		/// levels, and the 7-slot bonus arrays fit bonus slots 1 to 6, three per sheet.
		/// </summary>
		readonly Texture[] levelTextures = new Texture[31]; 
		readonly Texture[] bonusLevelTextures = new Texture[7]; 
		
		readonly int[] cachedStars = new int[31]; 
		readonly int[] cachedBonusStars = new int[7];
		
		readonly bool[] levelsUnlocked = new bool[31];
		readonly bool[] bonusLevelsUnlocked = new bool[7];
		
		readonly bool[] levelsPlayed = new bool[31];
		readonly bool[] bonusLevelsPlayed = new bool[7];
		
		/// <summary>
		/// Gamestick cursor: 1 to 15 is a level slot on a sheet (the level number on sheet 0, that
		/// number plus 15 on sheet 1), while -1, -2 and -3 are the bonus slots of rows 0, 1 and 2.
		/// </summary>
		int gsSelectedLevel = 1;
		
		
		/// <summary>
		/// Set once the first locked level of the frame has been drawn, so later locked buttons get
		/// the plain locked overlay.
		/// </summary>
		bool lockedPainted = false;
		/// <summary>
		/// Level number of that first locked level; among regular levels, levelClicked offers
		/// skipping only for this one.
		/// </summary>
		int lockedLvl = 0;

		
		
		public LevelSelection (ScreenBase previous, int world) : base(previous)
		{
			this.world = world;
			paging = new Paging (getSheets(world));
			commonGui = new CommonGUI (this, CommonGUI.Options.Builder
				.apply ()
				.withBack (goBack)
				.withHighScore (delegate {
					menu.screen = ShowHighscores.apply(world, this);
				})
				.withAchievements (delegate {
					Highscores.Highscores.Instance.showAchievements ();
				})
				.withScreenLabel(GeneralInfo.getWorldName(world))
				.build ());
			
			GeneralInfo.selectedWorld = world;
			
			invalidateCaches ();
			
			// lvlSelect stands for the whole static set, since loadResources assigns all of them
			// together.
			if (lvlSelect == null) {
				loadResources ();
			}
		}
		
		public override void OnEnter ()
		{
			base.OnEnter ();
			commonGui.OnEnter ();
			// Moves the camera 14 units along -x from the menu origin each time the screen is
			// entered.
			Camera.main.transform.position = Initial.cameraPosOrigin + new Vector3 (-14.0F, 0.0F, 0.0F);
			invalidateCaches();
		}

		public override void OnGUI ()
		{
			base.OnGUI ();
			
			paging.OnGUI ();
			commonGui.OnGUI ();
			
			// Reset before drawing so the first locked level is found afresh every frame.
			lockedPainted = false;
			for (int tabNr = 0; tabNr < paging.sheets; tabNr++) {
				createLevels (tabNr);
			}
		}
		
		public override void Update ()
		{
			base.Update ();
			
			paging.Update ();
			commonGui.Update ();
			
			handleGamestickInput ();
		}
		
		static int getSheets (int worldIndex)
		{
			// World 0 fits on one sheet; every other world uses two sheets of 15 levels.
			return worldIndex == 0 ? 1 : 2;
		}
		
		public void invalidateCaches ()
		{
			cacheData ();
			preloadLevelAssets ();
		}
		
		void cacheData ()
		{
			int levels = Data.LevelInfo.getLevelCount(world);
			for (int i = 1; i <= levels; i++) {
				cachedStars [i] = GeneralInfo.getStars (world, i);
				levelsUnlocked[i] = GeneralInfo.getUnlocked (world, i);
				levelsPlayed [i] = GeneralInfo.playedLevel (world, i);
			}
			
			int bonusLevels = Data.LevelInfo.getBonusLevelCount(world);
			for (int i = 1; i <= bonusLevels; i++) {
				cachedBonusStars [i] = GeneralInfo.getBonusStars (world, i);
				bonusLevelsUnlocked [i] = GeneralInfo.getUnlocked (world, i, true);
				bonusLevelsPlayed [i] = GeneralInfo.playedLevel(world, i, true);
			}
			
			totalStars = GeneralInfo.getTotalStars (world);
		}
		
		void preloadLevelAssets ()
		{
			int levels = Data.LevelInfo.getLevelCount (world);
			for (int i = 1; i <= levels; i++) {
				// Picks the texture by state: level 3 unlocked with 2 stars loads
				// Levels/level03_open, unlocked with 0 stars level03_closed, and locked
				// level03_disabled.
				string path = String.Format ("Levels/level{0:D2}_{1}", i, levelsUnlocked [i] ? (cachedStars [i] > 0 ? "open" : "closed") : "disabled");
				levelTextures [i] = Resources.Load (path) as Texture;
			}

			int bonusLevels = Data.LevelInfo.getBonusLevelCount (world);
			for (int i = 1; i <= bonusLevels; i++) {
				// Bonus 2 unlocked with no stars loads Levels/levelb2_closed; every locked bonus
				// level shares Levels/levelbonus_closed.
				var path = bonusLevelsUnlocked [i] ? string.Format ("Levels/levelb{0}_{1}", i, cachedBonusStars [i] <= 0 ? "closed" : "open") : "Levels/levelbonus_closed";
				bonusLevelTextures [i] = Resources.Load (path) as Texture; 
			}
		}
		
		void loadResources()
		{
			for (int i = 0; i < completedTextures.Length; i++) {
				completedTextures[i] = Resources.Load(string.Format("Textures/UI/complete_{0}", i)) as Texture;
			}
			completeLocked = Resources.Load ("Textures/UI/complete_disabled") as Texture;
			completeUnlock = Resources.Load ("Textures/UI/complete_unlock") as Texture;
			
			lvlSelect = Resources.Load ("lvlSelect") as Texture;
			newIndicator = Resources.Load ("new") as Texture;
			
			// The hint rect is computed from the screen size at first load, centered horizontally
			// at 85% of the height.
			gsLevels = new TextureDetails (new Rect (Screen.width / 2 - MenuAssets.Instance.gsw / 2, Screen.height * 0.85f, MenuAssets.Instance.gsw, MenuAssets.Instance.gsh), Resources.Load ("gamestickNotes/info_3") as Texture);
		}
		
		/// <summary>
		/// Draws one sheet. Sheets a full page or more away from the paging position are skipped,
		/// and x positions subtract paging.hOffset so that sheets slide while the player pages.
		/// </summary>
		void createLevels (int tabNr)
		{
			int lvlOffset = tabNr * 15;
			float offset = tabNr - paging.hOffsetPage;
			
			if (Mathf.Abs (offset) >= 1f) {
				return;
			}
			// On the second sheet a locked level 15 means the first locked level lies on sheet 0,
			// so no button here gets the unlock overlay.
			if (tabNr > 0 && !levelsUnlocked [15]) {
				lockedPainted = true;
			}

			Rect rect = new Rect (0, MenuAssets.Instance.lvlFH * 1.9f, MenuAssets.Instance.lvlFW, MenuAssets.Instance.lvlFH);
			float initialOffsetX = Screen.width / 2 - MenuAssets.Instance.spacing - 3.3f * MenuAssets.Instance.lvlFW;
			// World 0 draws all its levels in a single row on its only sheet, with no bonus slots.
			if (world == 0) {
				rect.x = initialOffsetX - paging.hOffset + tabNr * Screen.width + MenuAssets.Instance.lvlFW * 0.55f + MenuAssets.Instance.spacing * 0.25f;
				rect.y += MenuAssets.Instance.spacing + MenuAssets.Instance.lvlFH;
				int levels = Data.LevelInfo.getLevelCount (world);
				for (int i = 1; i <= levels; i++) {
					// Recorded before drawing, and lockedPainted is set only after, so
					// currentLevelTexture still treats this button as the first locked one.
					if (!lockedPainted && !levelsUnlocked [i]) {
						lockedLvl = i;
					}
					drawLevelButton (rect, i, false);
					if (gsSelectedLevel == i) {
						drawSelectedLevel (rect);
					}
					if (isLevelNew(i)) {
						drawNewIndicator(rect);
					}
					if (!lockedPainted && !levelsUnlocked [i]) {
						lockedPainted = true;
					}
					rect.x += MenuAssets.Instance.spacing / 2 + MenuAssets.Instance.lvlFW * 1.1f;
					
				}
			} else {
				// Other worlds draw three rows of five levels, each ending with its bonus slot;
				// row 1 of sheet 1, for example, holds levels 21 to 25 and bonus slot 5.
				for (int row = 0; row < 3; row++) {
					rect.x = initialOffsetX - paging.hOffset + tabNr * Screen.width;
					for (int i = lvlOffset + 1 + row * 5; i < lvlOffset + 6 + row * 5; i++) {
						if (!lockedPainted && !levelsUnlocked [i]) {
							lockedLvl = i;
						}
						drawLevelButton (rect, i, true);
						// A positive cursor highlights the same slot on both sheets: value 3 marks
						// level 3 on sheet 0 and level 18 on sheet 1.
						if (gsSelectedLevel == i || gsSelectedLevel > 0 && gsSelectedLevel + 15 == i) {
							drawSelectedLevel (rect);
						}
						if (isLevelNew(i)) {
							drawNewIndicator(rect);
						}
						if (!lockedPainted && !levelsUnlocked [i]) {
							lockedPainted = true;
						}
						rect.x += MenuAssets.Instance.spacing / 2 + MenuAssets.Instance.lvlFW * 1.1f;
					}
					
					// Bonus slot number: sheet 0 rows give 1 to 3, sheet 1 rows give 4 to 6.
					int j = tabNr * 3 + row + 1;
					// The first button draws the bonus texture and reports the click; the second
					// only paints the star overlay on top, and its result is not used.
					if (OGUI.button (rect, bonusLevelTextures [j], ScaleMode.ScaleToFit)) {
						levelClicked (j, true);	
					}
					if (bonusLevelsUnlocked [j]) {
						OGUI.button (rect, bonusLevelTexture(j), ScaleMode.ScaleToFit);
					} else {
						// Locked bonus slots show the world's star total against the stars
						// required instead of an overlay.
						drawBonusStarsRequired (GeneralInfo.getUnlockStars (j), rect);
					}
					// Bonus cursor values -1 to -3 follow the row, so they highlight on both
					// sheets too.
					if (gsSelectedLevel == -1 * (row + 1)) {
						drawSelectedLevel (rect);
					}					
					if (isLevelNew(j, true)) {
						drawNewIndicator(rect);
					}
					
					rect.y += MenuAssets.Instance.spacing / 2 + MenuAssets.Instance.lvlFH * 1.1f;
				}
			}
			if (Device.isGamestick) {
				GUI.DrawTexture (gsLevels.position, gsLevels.texture);
			}

		}
		
		bool isLevelNew(int idx, bool bonus = false) {
			// A level counts as new while it is unlocked but not yet played.
			return bonus ? bonusLevelsUnlocked[idx] && !bonusLevelsPlayed[idx] : levelsUnlocked[idx] && !levelsPlayed[idx];
		}
		
		void drawNewIndicator(Rect rect) {
			// Small badge at the button's top-left corner: on a 1000-pixel-high screen it is 30
			// high and 30 × 128 / 50 = 76.8 wide.
			rect.height = Screen.height * 0.03f;
			rect.width = rect.height * 128 / 50;
			GUI.DrawTexture (rect, newIndicator);
		}

		void drawBonusStarsRequired (int required, Rect rect)
		{
			// Drops the text 40% of a button height; for example it shows 12/20 when the world has
			// 12 stars and the slot needs 20.
			rect.y += MenuAssets.Instance.lvlFH * 0.4f;
			OGUI.DrawOutline (rect, totalStars + "/" + required, MenuAssets.Instance.smallFont, Color.black);
		}

		/// <summary>
		/// Unlocked levels load through a Loading screen into LevelStart. A locked level opens
		/// SkipLevelConfirm only if it is the first locked regular level outside world 0, or if it
		/// is a bonus level (&amp;&amp; binds before ||). Clicks on other locked levels do nothing.
		/// </summary>
		void levelClicked (int level, bool bonus)
		{
			if ((bonus ? bonusLevelsUnlocked : levelsUnlocked) [level]) {
				GeneralInfo.resetTutors ();
				menu.screen = new Loading (menu, new LevelStart (this, world, level, bonus), Utils.LevelInfo.getSceneName (world, level, bonus));
			} else if (level == lockedLvl && world != 0 || bonus) {
				Analytics.instance.get.design.unlockLevelClicked (world, level, bonus);
				menu.screen = SkipLevelConfirm.apply (menu, world, level, bonus, this);
			}
		}

		/// <summary>
		/// The first button shows the level texture and reports the click; the second only paints
		/// the star overlay, and its result is ignored.
		/// </summary>
		void drawLevelButton (Rect rect, int idx, bool allowUnlocking)
		{
			if (OGUI.button (rect, levelTextures[idx], ScaleMode.ScaleToFit)) {
				levelClicked (idx, false);	
			}
			OGUI.button (rect, currentLevelTexture(idx, allowUnlocking), ScaleMode.ScaleToFit);
		}

		/// <summary>
		/// With 1 to 3 stars the matching overlay is used. With 0 stars an unlocked level gets
		/// complete_0, the first locked level of the frame gets the unlock overlay when
		/// allowUnlocking is set (worlds other than 0), and other locked levels get the locked one.
		/// </summary>
		Texture currentLevelTexture (int idx, bool allowUnlocking)
		{
			int stars = cachedStars [idx];
			if (stars < 0 || stars >= completedTextures.Length) {
				throw new ArgumentOutOfRangeException (String.Format ("Unknown level of stars for level {0}: {1}", idx, stars));
			} else if (stars == 0) {
				return levelsUnlocked[idx] ? completedTextures[0] : allowUnlocking && !lockedPainted ? completeUnlock : completeLocked;
			} else {
				return completedTextures[stars];
			}
		}
		
		Texture bonusLevelTexture (int idx)
		{
			int stars = cachedBonusStars [idx];
			if (stars < 0 || stars >= completedTextures.Length) {
				throw new ArgumentOutOfRangeException (String.Format ("Unknown level of stars for bonus level {0}: {1}", idx, stars));
			} 
			return completedTextures[stars];
		}

		void drawSelectedLevel (Rect levelBase)
		{
			if (!Device.isGamestick) {
				return;
			}
			// The highlight is 1.34466 times the button height and centered on it: a 100-pixel
			// button gets a frame about 134.47 pixels high, starting about 17.23 pixels above it.
			float height = levelBase.height * 1.34466f;
			Rect rect = new Rect (levelBase.x, levelBase.y + levelBase.height / 2 - height / 2, levelBase.width, height);
			
			GUI.DrawTexture (rect, lvlSelect);
			
		}
		
		
		void handleGamestickInput()
		{
			handleGamestickDPad();
			handleGamestickButtons();
		}
		
		/// <summary>
		/// Moves the cursor one step in each frame where a direction reads as pressed. In world 0,
		/// right walks 1 to 5. In other worlds, right steps along a row and jumps from a row end
		/// (5, 10, 15) to that row's bonus slot. Left returns from a bonus slot to its row end and
		/// otherwise decrements down to 1. Up adds 5 to slots 1 to 10 and steps -1 to -2 to -3;
		/// down reverses this for slots above 5 and for -3 and -2.
		/// </summary>
		void handleGamestickDPad() 
		{
			if (Controls.dPadRight || Controls.analogRight) {
				if (gsSelectedLevel == 5 && world > 0)
					gsSelectedLevel = -1;
				else if (gsSelectedLevel == 10 && world > 0)
					gsSelectedLevel = -2;
				else if (gsSelectedLevel == 15 && world > 0)
					gsSelectedLevel = -3;
				else if (gsSelectedLevel < 5 || world > 0)
				if (gsSelectedLevel < 15 && gsSelectedLevel > 0)
					gsSelectedLevel++;				
			} else if (Controls.dPadLeft || Controls.analogLeft) {
				if (gsSelectedLevel == -1)
					gsSelectedLevel = 5;
				else if (gsSelectedLevel == -2)
					gsSelectedLevel = 10;
				else if (gsSelectedLevel == -3)
					gsSelectedLevel = 15;			
				else if (gsSelectedLevel > 1)
					gsSelectedLevel--;
			} else if (Controls.dPadUp || Controls.analogUp) {
				if (gsSelectedLevel == -1)
					gsSelectedLevel = -2;
				else if (gsSelectedLevel == -2)
					gsSelectedLevel = -3;	
				else if (gsSelectedLevel < 11 && gsSelectedLevel > 0 && world > 0)
					gsSelectedLevel += 5;
			} else if (Controls.dPadDown || Controls.analogDown) {
				if (gsSelectedLevel == -3)
					gsSelectedLevel = -2;
				else if (gsSelectedLevel == -2)
					gsSelectedLevel = -1;
				else if (gsSelectedLevel > 5 && world > 0)
					gsSelectedLevel -= 5;
			}
		}
		
		void handleGamestickButtons()
		{
			// A confirms the cursor slot on the page paging currently shows: positive values add
			// 15 on sheet 1, and bonus values map -1 to -3 to slots 1 to 3, or 4 to 6 on sheet 1.
			// The shoulders change sheet and put the cursor back on slot 1 when the page moved.
			if (Controls.btnA) {
				
				if (gsSelectedLevel > 0) {
					levelClicked (gsSelectedLevel + (paging.hOffsetPageInt != 0 ? 15 : 0), false);	
				} else {
					levelClicked (-gsSelectedLevel + (paging.hOffsetPageInt != 0 ? 3 : 0), true);	
				}
			} else if (Controls.btnLeftShoulder) {
				if (paging.MoveLeft()) {
					gsSelectedLevel = 1;
				}
			} else if (Controls.btnRightShoulder) {
				if (paging.MoveRight()) {
					gsSelectedLevel = 1;
				}
			} 
		}

		/// <summary>
		/// Called from LevelWon after a world's last level. Worlds above 0 grant the unlock
		/// achievement for the next world. The main scene then reloads under a congratulation popup
		/// whose parent is the screen that opened this selection.
		/// </summary>
		public void nextWorldUnlocked ()
		{
			if(world > 0) {
				Highscores.Highscores.Instance.achieve(new AchievementUnlockWorld(world + 1));
			}
			string text = string.Format ("Congratulations! You have completed {0} world. Now try {1} world!", GeneralInfo.getWorldName (world), GeneralInfo.getWorldName (world + 1));
			menu.screen = new Loading (menu, new global::Menu.Popups.Ok (previous, text), GeneralInfo.MAIN_SCENE);
		}
	}
}
