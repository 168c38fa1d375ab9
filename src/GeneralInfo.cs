/*
 * Holds the game's global settings and player progress as static state, most of it kept in
 * PlayerPrefs under keys built from world, level and bonus numbers. prepare must run once before
 * the rest: it loads coins, zetium, sound and music flags and active skins into static fields, and
 * seeds the default unlocks. Stars, unlocks, skins and robots are read straight from PlayerPrefs
 * on each call. Coins and zetium are cached and written through on every assignment, so purchases
 * and rewards such as coinsToZetium and unlockRobot update memory and storage together.
 */
using System;
using System.Linq;
using Analytics;
using Highscores;
using UnityEngine;
using Utils;

public static class GeneralInfo
{

	/// <summary>
	/// Tag that trigger code such as LiftUp compares against to recognise the player object.
	/// </summary>
	public const string TAG_PLAYER = "veik";
	public const string TAG_MENU = "Menu";
	public const string TAG_KEEP_BETWEEN_SCENES = "KeepBetweenScenes";
	public const string TAG_LIGHTS = "Lights";
	public const string MAIN_SCENE = "sc2";
	public const int ZETIUM_FOR_UNLOCK = 3;
	public const int ZETIUM_FOR_BONUS_UNLOCK = 5;
	public const int ZETIUM_FOR_FOLLOWING = 5;
	/// <summary>
	/// Coin price of one zetium in coinsToZetium: with 1,200 coins a call leaves 700 and adds one
	/// zetium.
	/// </summary>
	public const int COINS_FOR_ZETIUM = 500;
	public const bool useTiltControls = false;
	public static bool StartedFromLevel = false;

	public static int selectedWorld = 0;
	private static bool prepared = false;
	public static float expAcc = 2.32f;
	public static float maxAcc = 1.5f;
	public static float baseAcc = 1.011f;
	public static float powAcc = 32f;
	public static float dedAcc = .8F;
	public static float audioLastTime = 0;
	public static int currentSong;

	const string PROP_SOUND_ON = "soundOn";
	const string PROP_MUSIC_ON = "musicOn";
	const string PROP_DIAMONDS = "totalDiamonds";
	const string PROP_COINS = "totalCoins";
	/// <summary>
	/// Maps world index 0 to 3 to its display name; any other index throws ArgumentException.
	/// </summary>
	public static string getWorldName(int wrld) {
		switch (wrld) {
		case 0:
			return "Tutorial";
		case 1:
			return "Haste";
		case 2:
			return "Puzzle";
		case 3:
			return "Hazard";
		default:
			throw new ArgumentException ("Unknown world " + wrld);
		}
	}

	/// <summary>
	/// True while at least one of the three network flags is still unset; it turns false only after
	/// followFacebook, followTwitter and followGoogle have each stored 1.
	/// </summary>
	public static bool hasUnfollowedNetwork {
		get {
			return !(likedFacebook && followedTwitter && googlePlus);
		}
	}

	private const string FACEBOOK = "facebook";

	public static bool likedFacebook {
		get {
			return PlayerPrefs.GetInt (FACEBOOK, 0) == 1;
		}
	}

	public static void followTwitter() {
		PlayerPrefsExts.SetIntAndSave (TWITTER, 1);
	}

	public static void followFacebook() {
		PlayerPrefsExts.SetIntAndSave (FACEBOOK, 1);
	}

	public static void followGoogle() {
		PlayerPrefsExts.SetIntAndSave (GOOGLE, 1);
	}

	private const string TWITTER = "twitter";

	public static bool followedTwitter {
		get {
			return PlayerPrefs.GetInt (TWITTER, 0) == 1;
		}
	}

	private const string GOOGLE = "google";

	public static bool googlePlus {
		get {
			return PlayerPrefs.GetInt (GOOGLE, 0) == 1;
		}
	}

	/// <summary>
	/// A level never recorded reads as 0 stars; bonus levels use a key prefixed with b, so they
	/// never clash with the normal level of the same number.
	/// </summary>
	public static int getStars(int world, int level, bool bonus = false) {
		return PlayerPrefs.GetInt(starsPrefName(world, level, bonus), 0);
	}
	
	public static int getBonusStars(int world, int level) {
		return getStars(world, level, true);
	}

	/// <summary>
	/// Records a better star result and reports it; returns true only when this call raised the
	/// level to three stars, which also grants one zetium.
	/// </summary>
	public static bool setStarsAndCheckForAward(Analytics.Data.Level data, int stars) {
		int curStars = getStars (data.world, data.level, data.bonus);
		
		// An equal or lower result changes nothing, so replaying a level never lowers its stars or
		// reports them again.
		if(curStars >= stars)
		{
			return false;
		}

		// Reports each newly reached star separately: going from 1 to 3 stars sends events for
		// stars 2 and 3.
		for (int i = curStars + 1; i <= stars; i++) {
			Analytics.instance.get.design.levelStarUnlocked(data, i);
		}

		string pref = starsPrefName(data.world, data.level, data.bonus);
		
		Utils.PlayerPrefsExts.SetIntAndSave(pref, stars);
		
		// Zetium is granted only on the step up to 3 stars, because a level already at 3 has
		// returned earlier.
		if (stars == 3) {
			totalZetium++;
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// Example: world 2, level 7, bonus gives bstars_w2_lvl7; without bonus it gives stars_w2_lvl7.
	/// </summary>
	private static string starsPrefName(int world, int level, bool bonus) {
		return string.Format ("{0}stars_w{1}_lvl{2}", bonus ? "b" : string.Empty, world, level);
	}

	/// <summary>
	/// True when every level from 1 to the world's count, normal or bonus, has 3 stars; world 3
	/// checks one level fewer, so its last level is left out.
	/// </summary>
	public static bool checkMasteryAchievement(int world, bool bonus)
	{
		int maxLevel = bonus ? Data.LevelInfo.getBonusLevelCount(world) :
						Data.LevelInfo.getLevelCount(world);
		if (world == 3) {
			maxLevel--;
		}

		// If the count comes to zero the range is empty and All returns true.
		return Enumerable.Range(1, maxLevel).All(level => getStars(world, level, bonus) == 3);
	}

	public static void hackCoins() {
		LevelInfo.collectCoin (100000);
	}

	public static void hackZetium() {
		totalZetium += 5;
	}

	public static bool getUnlocked(int world, int level, bool bonus = false) {
		return PlayerPrefs.GetInt(unlockedLevelPrefName(world, level, bonus), 0) == 1;
	}

	/// <summary>
	/// Stores the unlock flag and saves at once; the key uses the same b prefix scheme as stars.
	/// </summary>
	public static void unlockLevel(int world, int level, bool bonus = false) {
		PlayerPrefsExts.SetIntAndSave (unlockedLevelPrefName (world, level, bonus), 1);
	}

	private static string unlockedLevelPrefName(int world, int level, bool bonus) {
		return string.Format ("{0}unlocked_w{1}_lvl{2}", bonus ? "b" : string.Empty, world, level);
	}

	/// <summary>
	/// Worlds 0 and 1 are always open; a later world opens once level 30 of the previous world has
	/// at least one star.
	/// </summary>
	public static bool worldUnlocked(int world) {
		return world < 2 || getStars(world - 1, 30) > 0;
	}

	/// <summary>
	/// Guarded by the prepared flag, so later calls return at once and do not reload the saved
	/// values.
	/// </summary>
	public static void prepare() {
		if (prepared) {
			return;
		}

		prepared = true;

		// Allows only the two landscape orientations to auto-rotate.
		Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToPortraitUpsideDown = Screen.autorotateToPortrait = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		Analytics.instance.get.startSession();

		// Level 1 of each world 0 to 3 is unlocked on every start, so a fresh install can enter
		// each world's first level.
		for (int i = 0; i <= 3; i++) {
			unlockLevel(i, 1, false);
		}

		// Zetium defaults to 10 when nothing was saved; assigning through the property writes it
		// straight back.
		totalZetium = PlayerPrefs.GetInt(PROP_DIAMONDS, 10);

		// Index 0 is unused; robots are numbered 1 to 3, and each defaults to skin 1.
		activeBall = new int[4];
		for (int i = 1; i <= 3; i++)
		{
			activeBall[i] = PlayerPrefs.GetInt("activeBall"+i, 1);
		}
		activeRobot = currentRobot;

		_soundOn = PlayerPrefs.GetInt (PROP_SOUND_ON, 1) == 1;
		_musicOn = PlayerPrefs.GetInt (PROP_MUSIC_ON, 1) == 1;
		// Assigning through totalCoins also saves the value back.
		totalCoins = PlayerPrefs.GetInt(PROP_COINS, 0);
		
		// Tutorial progress is kept only in memory, so it starts over each session.
		resetTutors();
		// Skin 1 of every robot and robot 1 itself are always owned.
		for (var i = 1; i <= 3; i++)
		{
			setSkinUnlocked(i, 1);
		}
		setRobotUnlocked(1);
	}

	private const string PREF_ACTIVE_ROBOT = "activeRobot";

	public static int[] activeBall;
	public static int activeRobot;

	/// <summary>
	/// Skins 1 to 3 cost 1000 coins, 4 to 6 cost 1500, and 7 upward cost 2000.
	/// </summary>
	public static int getSkinPrice(int skinNr) {
		return skinNr < 4 ? 1000 :
				skinNr < 7 ? 1500 : 2000;
	}

	/// <summary>
	/// Robots 2 and 3 cost 40 and 60 zetium; any other number, robot 1 included, costs nothing.
	/// </summary>
	public static int getRobotPrice(int robotNr) {
		switch (robotNr) {
		case 2:
			return 40;
		case 3:
			return 60;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Sums stars over normal levels 1 to 30 and bonus levels 1 to 6 of the world, whatever its
	/// real level count.
	/// </summary>
	public static int getTotalStars(int world) {
		int total = 0;
		for (int i = 1; i < 31; i++)
		{
			total += getStars(world, i);
		}

		for (int i = 1; i < 7; i++)
		{
			total += getBonusStars(world, i);
		}

		return total;
	}

	/// <summary>
	/// Stars needed for bonus level idx: 15 per step plus 2 for each earlier step, so level 1 needs
	/// 15, level 2 needs 32 and level 6 needs 100.
	/// </summary>
	public static int getUnlockStars(int idx) {
		return idx * 15 + (idx - 1) * 2;
	}

	/// <summary>
	/// Unlocks each bonus level of the selected world whose star threshold is met; world 0 never
	/// gets bonus unlocks, and levels already unlocked are skipped.
	/// </summary>
	public static void checkBonusUnlock()
	{
		int stars = getTotalStars(selectedWorld);
		if (selectedWorld > 0)
		{
			for (int i = 1; i <= 6; i++)
			{
				if (!getUnlocked(selectedWorld, i, true) &&
				   getUnlockStars(i) <= stars)
				{
					unlockLevel(selectedWorld, i, true);
				}
			}
		}
	}

	/// <summary>
	/// Trades 500 coins for one zetium; returns false and changes nothing when coins fall short.
	/// </summary>
	public static bool coinsToZetium() {
		if (totalCoins >= COINS_FOR_ZETIUM) {
			totalCoins -= COINS_FOR_ZETIUM;
			totalZetium++;
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// A skin counts as locked until its flag is 1, so an unknown robot or skin reads as locked.
	/// </summary>
	public static bool skinLocked(int robotNr, int skinNr) {
		return PlayerPrefs.GetInt(skinLockedPrefName(robotNr, skinNr), 0) == 0;
	}

	private static void setSkinUnlocked(int robotNr, int skinNr) {
		PlayerPrefsExts.SetIntAndSave (skinLockedPrefName (robotNr, skinNr), 1);
	}

	/// <summary>
	/// Returns true when the skin is owned after the call. Coins are checked before ownership, so
	/// an owned skin still returns false while the player lacks its price; only a real purchase
	/// charges coins and makes the skin active.
	/// </summary>
	public static bool unlockSkin(int robotNr, int skinNr)
	{
		int price = getSkinPrice(skinNr);
		if (totalCoins < price)
		{
			return false;
		}
		
		if (!skinLocked(robotNr, skinNr))
		{
			return true;
		}
		
		totalCoins -= price;
		setSkinUnlocked(robotNr, skinNr);
		setActiveBall(robotNr, skinNr);
		
		return true;
	}

	private static string skinLockedPrefName(int robot, int skin) {
		return string.Format ("ballr{0}s{1}", robot, skin);
	}

	public static bool robotLocked(int robotNr)
	{
		return PlayerPrefs.GetInt(unlockRobotPrefName(robotNr), 0) == 0;
	}

	private static void setRobotUnlocked(int robotNr) {
		PlayerPrefsExts.SetIntAndSave(unlockRobotPrefName(robotNr), 1);
	}

	/// <summary>
	/// Same pattern as unlockSkin but paid in zetium; a newly bought robot becomes active with skin
	/// 1.
	/// </summary>
	public static bool unlockRobot(int robotNr)
	{
		int price = getRobotPrice(robotNr);
		if (totalZetium < price)
		{
			return false;
		}
		
		if (!robotLocked(robotNr))
		{
			return true;
		}
		
		totalZetium -= price;
		setRobotUnlocked(robotNr);
		setActiveBall(robotNr, 1);
		
		return true;
	}

	private static string unlockRobotPrefName (int robot) {
		return "robot" + robot;
	}

	/// <summary>
	/// Zetium still missing for the robot, never negative: a price of 60 with 45 held gives 15.
	/// </summary>
	public static int zetiumNeededForRobotUnlock(int robotNr)
	{
		int price = getRobotPrice(robotNr);
		if (price <= totalZetium)
		{
			return 0;
		}
		
		return price - totalZetium;
	}
	
	/// <summary>
	/// Coins still missing for the skin: with 1,200 coins, skin 5 at 1500 needs 300.
	/// </summary>
	public static int coinsNeededForSkinUnlock(int skinNr)
	{
		int price = getSkinPrice(skinNr);
		if (price <= totalCoins)
		{
			return 0;
		}
		
		return price - totalCoins;
	}

	/// <summary>
	/// Always reports PC controls; the setter ignores any assigned value.
	/// </summary>
	public static Controls.Kind controls {
		get {
			return Controls.Kind.PC;
		}
		set {
		}
	}

	/// <summary>
	/// Tutorial numbers 1 to 8 are reset by resetTutors; slot 0 is never reset, and a number
	/// outside 0 to 8 throws.
	/// </summary>
	public static bool tutIsPassed(int tNr) {
		return tutPassed[tNr];
	}

	public static void passTutor(int tNr) {
		tutPassed[tNr] = true;
	}

	public static void resetTutors() {
		for (int i = 1; i < 9; i++)
		{
			tutPassed[i] = false;
		}
	}

	public static bool soundOn
	{
		get { return _soundOn; }
		// Reports the change to analytics and stores it with SetInt, without the explicit save
		// that coins and zetium use.
		set
		{
			_soundOn = value;
			Analytics.instance.get.design.soundChanged(value);
			PlayerPrefs.SetInt(PROP_SOUND_ON, _soundOn ? 1 : 0);
		}
	}
	public static bool musicOn
	{
		get { return _musicOn; }
		set
		{
			_musicOn = value;
			Analytics.instance.get.design.musicChanged(value);
			PlayerPrefs.SetInt(PROP_MUSIC_ON, _musicOn ? 1 : 0);
		}
	}
	private static bool[] tutPassed = new bool[9];
	public static bool slowPressed = false;
	/// <summary>
	/// Write-through cache: each assignment stores and saves the value through SetIntAndSave.
	/// </summary>
	public static int totalCoins { 
		get { return _totalCoins; }
		set
		{
			_totalCoins = value;
			PlayerPrefsExts.SetIntAndSave(PROP_COINS, value);
		}
	}
	private static int _totalCoins;
	private static bool _soundOn = true;
	private static bool _musicOn = true;
	public static Vector3 hackedRotation;

	public static bool playedLevel(int world, int level, bool bonus = false) {
		return PlayerPrefs.GetInt (playedLevelPrefName (world, level, bonus), 0) == 1;
	}

	public static void setPlayedLevel(int world, int level, bool bonus) {
		PlayerPrefsExts.SetIntAndSave (playedLevelPrefName (world, level, bonus), 1);
	}

	/// <summary>
	/// Uses its own key scheme, with sp for bonus: world 1, bonus level 4 gives
	/// LevelPlay1Registeredsp1lvl4.
	/// </summary>
	private static string playedLevelPrefName(int world, int level, bool bonus) {
		return string.Format ("LevelPlay1Registered{0}{1}lvl{2}", bonus ? "sp" : string.Empty, world, level);
	}

	/// <summary>
	/// Makes the robot active with the given skin, in memory and in PlayerPrefs; prepare must have
	/// run first, since activeBall is created there.
	/// </summary>
	public static void setActiveBall(int robotNr, int skinNr) {
		activeRobot = robotNr;
		activeBall[activeRobot] = skinNr;
		PlayerPrefsExts.SetIntAndSave("activeBall" + robotNr, skinNr);
		PlayerPrefsExts.SetIntAndSave(PREF_ACTIVE_ROBOT, robotNr);
	}

	/// <summary>
	/// Reads the saved active robot on each access, defaulting to 1; prepare copies it into
	/// activeRobot.
	/// </summary>
	public static int currentRobot
	{
		get
		{
			return PlayerPrefs.GetInt(PREF_ACTIVE_ROBOT, 1);
		}
	}
	public static int totalZetium {
		get
		{
			return _totalZetium;
		}
		set
		{
			_totalZetium = value;
			PlayerPrefsExts.SetIntAndSave(PROP_DIAMONDS, value);
		}
	}
	
	private static int _totalZetium;

	/// <summary>
	/// Increments and saves a persistent death counter and returns the new total, so the first call
	/// returns 1.
	/// </summary>
	public static int registerDeath()
	{
		int deaths = PlayerPrefs.GetInt("player_death_count", 0);
		deaths++;
		
		PlayerPrefsExts.SetIntAndSave("player_death_count", deaths);
		
		return deaths;
	}

	/// <summary>
	/// True once at least skinCount skins of the robot are owned, counting skins 1 to
	/// Data.Robots.skins and stopping at the first skin that reaches the count.
	/// </summary>
	public static bool checkIfSkinsUnlocked(int robot, int skinCount) {
		int skinsUnlocked = 0;

		for (int i = 1; i <= Data.Robots.skins; i++) {
			if(!skinLocked(robot, i)) {
				skinsUnlocked++;
			}
			if(skinsUnlocked >= skinCount) {
				return true;
			}
		}

		return false;
	}
}
