/*
 * Shows and records the result of a finished level. The constructor turns points into 1 to 3
 * stars, registers the highscore, unlocks the next regular level, stores the stars and raises
 * achievements and analytics events. OnGUI draws the summary and spawns one 3D star object per
 * earned star, each only once, as Update's chained timers release them half a second apart after
 * the shared end-of-level text says it is time. Next, by button, A or Space, loads the following
 * level, returns from a bonus run, or hands a world's last level to
 * LevelSelection.nextWorldUnlocked.
 */
using static Analytics.Data;
using Assets.Scripts.Menu;
using Data;
using Highscores;
using Scripts.Menu;
using UnityEngine;
using Utils;
using LevelInfo = Utils.LevelInfo;

namespace Menu.Screens
{
	
	class LevelWon : LevelEndScreen
	{
		/// <summary>
		/// 1 below the silver threshold, 2 below gold, 3 at or above gold.
		/// </summary>
		readonly int currentStars = 0; 
		
		float loadedTime = 0;
		
		bool star1e = false;
		bool star2e = false;
		bool star3e = false;
		
		bool timeForStars = false;
	
		bool noStar1 = true;
		bool noStar2 = true;
		bool noStar3 = true;
		
		float star1t = 0.5f;
		float star2t = -1;
		float star3t = -1;
		
		TextureDetails btnNext;
		
		Texture tBestTime;
		Texture tNewRecord;
		readonly bool zetiumAwarded;
		readonly RegisterResult highscoreResult;
		
		public LevelWon (ScreenBase previous, int world, int level, bool bonus = false) : base (previous, world, level, bonus, true)
		{				
			// With pointsForSilver 100 and pointsForGold 200, 150 points give 2 stars and exactly
			// 200 give 3.
			if (LevelInfo.points < LevelInfo.pointsForSilver) {
				currentStars = 1;
			} else if (LevelInfo.points < LevelInfo.pointsForGold) {
				currentStars = 2;
			} else {
				currentStars = 3;
			}
			highscoreResult = Highscores.Highscores.Instance.register(world, level, bonus, LevelInfo.points, LevelInfo.levelTime);
			if (!bonus) {
				// Only regular levels unlock their successor here.
				GeneralInfo.unlockLevel (world, level + 1);
			}
			Level data = new Level(world, level, bonus);
			zetiumAwarded = GeneralInfo.setStarsAndCheckForAward (data, currentStars);
			if (GeneralInfo.checkMasteryAchievement(world, bonus)) {
				Highscores.Highscores.Instance.achieve(new AchievementMastery(world, bonus));
			}
			Analytics.instance.get.design.levelFinished (data, currentStars);
			var fastTrack = AchievementFastTrack.TryApply(world, level, bonus, data.time);
			if ( fastTrack != null ) {
				Highscores.Highscores.Instance.achieve(fastTrack);
			}
			GeneralInfo.checkBonusUnlock ();
			if (btnNext == null) {
				loadResources ();
			}
			// Start time for the sliding text and for the delay before stars appear.
			loadedTime = Time.realtimeSinceStartup;
		}
		
		protected override void pauseAction ()
		{
			doRetry ();
		}

		public override void OnGUI ()
		{
			base.OnGUI ();
			
			if (btnNext.button (false)) {
				doNext ();
			}	
			
			OGUI.DrawOutline (new Rect (Screen.width / leftDiv, Screen.height / topDiv - Screen.height / 16, Screen.width / 2.2F, Screen.height / 20), "Level completed!", InGameScreen.titleStyle, blueish);


			timeForStars = drawCommonLevelEndStuff ((Time.realtimeSinceStartup - loadedTime) * textShiftSpeed);
			
			GameObject star;
			// The same thresholds as in the constructor choose the layout. Gold puts star 1 at x
			// -29.1 between star 2 at -29.6 and star 3 at -28.6, silver puts two stars at -29.35
			// and -28.85, and one star sits alone at -29.1. Each noStar flag keeps its star from
			// spawning twice, and only star 1 gets mainHack set.
			if (LevelInfo.points >= LevelInfo.pointsForGold) {
				if (star2e && noStar2) {
					star = Object.Instantiate (Resources.Load ("star"), new Vector3 (-29.6F, 2.3F, 3F), Quaternion.identity) as GameObject;
					star.transform.Rotate (new Vector3 (270, 0, 0));
					noStar2 = false;
				}
				if (star3e && noStar3) {
					star = Object.Instantiate (Resources.Load ("star"), new Vector3 (-28.6F, 2.3F, 3F), Quaternion.identity) as GameObject;
					star.transform.Rotate (new Vector3 (270, 0, 0));
					noStar3 = false;
				}
				if (star1e && noStar1) {
					star = Object.Instantiate (Resources.Load ("star"), new Vector3 (-29.1F, 2.3F, 3F), Quaternion.identity) as GameObject;
					((star.GetComponent ("Appear") as Appear).insideStar.GetComponent ("rotateOnY") as rotateOnY).mainHack = true;
					star.transform.Rotate (new Vector3 (270, 0, 0));
					noStar1 = false;
				}
			} else if (LevelInfo.points >= LevelInfo.pointsForSilver) {
				if (star1e && noStar1) {
					star = Object.Instantiate (Resources.Load ("star"), new Vector3 (-29.35F, 2.3F, 3F), Quaternion.identity) as GameObject;
					((star.GetComponent ("Appear") as Appear).insideStar.GetComponent ("rotateOnY") as rotateOnY).mainHack = true;
					star.transform.Rotate (new Vector3 (270, 0, 0));
					noStar1 = false;
				}
				
				if (star2e && noStar2) {
					star = Object.Instantiate (Resources.Load ("star"), new Vector3 (-28.85F, 2.3F, 3F), Quaternion.identity) as GameObject;
					star.transform.Rotate (new Vector3 (270, 0, 0));
					noStar2 = false;
				}
				
			} else {
				if (star1e && noStar1) {
					star = Object.Instantiate (Resources.Load ("star"), new Vector3 (-29.1F, 2.3F, 3F), Quaternion.identity) as GameObject;
					((star.GetComponent ("Appear") as Appear).insideStar.GetComponent ("rotateOnY") as rotateOnY).mainHack = true;
					star.transform.Rotate (new Vector3 (270, 0, 0));
					noStar1 = false;
				}
			}
			// Blinks every half second of scaled time; the zetium text is shifted by push times
			// the remaining distance until elapsed × textShiftSpeed reaches 5.5, then it rests.
			if (Mathf.FloorToInt (Time.time * 2.0f) % 2 == 0) {
				if (zetiumAwarded) {
					OGUI.DrawOutline (new Rect (Screen.width / leftDiv + Mathf.Max(0, 5.5f - (Time.realtimeSinceStartup - loadedTime) * textShiftSpeed) * push, Screen.height / 3.3f + Screen.height * 0.5f, Screen.width / 2.2F, Screen.height / 20), 
						"Zetium awarded!", 
						InGameScreen.centerStyleMin, Color.black);
				}
				if (highscoreResult.isBetterTime) {
					if (tBestTime == null) {
						tBestTime = Resources.Load("bestTime") as Texture;
					}
					GUI.DrawTexture (new Rect (Screen.width / (leftDiv * 0.55f), Screen.height / 3.5f + Screen.height * 0.2f, Screen.height * 0.15f, Screen.height * 0.15f), tBestTime);
				}
				if (highscoreResult.isBetterScore) {
					if (tNewRecord == null) {
						tNewRecord = Resources.Load("newRecord") as Texture;
					}
					GUI.DrawTexture (new Rect (Screen.width / leftDiv, Screen.height / 3.5f + Screen.height * 0.2f, Screen.height * 0.15f, Screen.height * 0.15f), tNewRecord);
				}
			}
		}

		public override void Update ()
		{
			base.Update ();
			
			handleGameStickButtons ();
			handleDesktopButtons ();
			
			// Chained countdowns that run only while timeForStars holds. Star 1 fires 0.5 s after
			// it turns true and arms star 2's 0.5 s timer, which in turn arms star 3's; a value of
			// -1 keeps a timer idle until armed.
			if (timeForStars) {
				if (star1t > 0) {
					star1t -= Time.deltaTime;
					if (star1t <= 0) {
						star1e = true;
						star2t = 0.5F;
					}	
				}
				if (star2t > 0) {
					star2t -= Time.deltaTime;
					if (star2t <= 0) {
						star2e = true;
						star3t = 0.5F;
					}
				}
				if (star3t > 0) {
					star3t -= Time.deltaTime;
					if (star3t <= 0) {
						star3e = true;
					}
				}
			}
		}

		void handleDesktopButtons ()
		{
			if (Input.GetKeyDown (KeyCode.Space)) {
				doNext ();
			}
		}

		void handleGameStickButtons ()
		{
			if (Controls.btnA) {
				doNext ();
			}
		}

		void doNext ()
		{
			// Last levels are 5 in world 0 and 30 in worlds 1 and 2; reaching one increments
			// selectedWorld and needs previous to be the LevelSelection that started the run. A
			// bonus run whose next bonus is locked goes back; otherwise the next level loads
			// through LevelStart's controls-reusing constructor.
			if (level < 31) {
				if (world == 0 && level == 5 || world == 1 && level == 30 || world == 2 && level == 30) {
					GeneralInfo.selectedWorld++;
					((LevelSelection)previous).nextWorldUnlocked ();
				} else if (bonus && !GeneralInfo.getUnlocked(world, level+1, true)) {
					goBack();
				} else {
					Analytics.instance.get.design.levelNextClicked(new Level(world, level, bonus));					
					menu.screen = new Loading (menu, new LevelStart (previous, world, level + 1, bonus, GeneralInfo.controls), LevelInfo.getSceneName (world, level + 1, bonus));
				}
			}
		}

		void loadResources ()
		{
			// Bottom-right button three times as wide as it is high: on a 1000-pixel-high screen
			// without a gamestick it is 450 × 150 at y 830, 30 pixels from the right edge.
			float h = Screen.height * (Device.isGamestick ? 0.16F : 0.15F);
			float w = h * (Device.isGamestick ? 3 : 3);
			btnNext = new TextureDetails (new Rect (Screen.width - Screen.height * 0.03F - w, Screen.height * 0.83F, w, h), Resources.Load ("buttons/btn_" + (Device.isGamestick ? "gs_" : string.Empty) + "next") as Texture);
		}
	}
}
