/*
 * Runs the menu as a screen state machine driven by one persistent MonoBehaviour. MenuBehaviour
 * forwards Unity's Update, FixedUpdate, OnGUI and OnLevelWasLoaded to the static Menu, which
 * passes them to its current screen. Assigning Menu.screen calls OnExit on the old screen, then
 * OnEnter on the new one. Start builds the menu from a splash screen, while initializeMenuHack
 * builds it straight into a LevelStart with its parent chain when play begins inside a level.
 * Analytics sessions follow application pause and quit.
 */
using System.Collections;
using Analytics;
using Menu.Screens;
using UnityEngine;
using Highscores;
using Utils;

namespace Menu
{
    public class Menu
    {
        private const string ANDROID_PUBLIC_KEY = "YOUR_ANDROID_PUBLIC_KEY";

        private ScreenBase _screen;
        private readonly MonoBehaviour behaviour;

        public ScreenBase screen
        {
            get { return _screen; }
            // The setter calls OnExit on the current screen, so initialize must have set one
            // first.
            set { Debug.Log("Exiting " + _screen); _screen.OnExit(); _screen = value; Debug.Log("Entering " + _screen); _screen.OnEnter(); }
        }

        public Menu(MonoBehaviour behaviour, bool initializeIAP)
        {
            this.behaviour = behaviour;
        }

        /// <summary>
        /// Sets the first screen with no OnExit call, and throws if a screen is already set.
        /// </summary>
        public void initialize(ScreenBase initialScreen)
        {
            if (_screen != null)
                throw new System.Exception("Already initialized!");

            _screen = initialScreen;
            _screen.OnEnter();
        }

        /// <summary>
        /// Lets code that holds only the Menu start coroutines on the owning component.
        /// </summary>
        public void StartCoroutine(IEnumerator coroutine)
        {
            behaviour.StartCoroutine(coroutine);
        }

        public void OnGUI()
        {
            screen.OnGUI();
        }

        public void Update()
        {
            screen.Update();
        }

        public void FixedUpdate()
        {
            screen.FixedUpdate();
        }

        public void OnLevelWasLoaded()
        {
            screen.OnLevelWasLoaded();
        }

        /// <summary>
        /// True for objects that must survive a scene change: any child object, objects tagged as
        /// menu or keep-between-scenes, one object matched by its fixed name, and objects analytics
        /// claims. A root object with none of these gives false.
        /// </summary>
        public bool mustKeepInScene(GameObject gobj)
        {
            return gobj.transform.parent != null || gobj.CompareTag(GeneralInfo.TAG_MENU) || gobj.CompareTag(GeneralInfo.TAG_KEEP_BETWEEN_SCENES)
                   || gobj.name == "prime[31]" || Analytics.instance.get.mustKeepInScene(gobj);
        }
    }

    public class MenuBehaviour : MonoBehaviour
    {
        private const string GAME_LAUNCHED = "game_launched";
        public static Menu menu { get; private set; }

        public void Start()
        {
            // The screen never sleeps, the GUILayout pass is skipped, the object persists across
            // scene loads, and the time scale starts at 1.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            useGUILayout = false;
            DontDestroyOnLoad(gameObject);
            Time.timeScale = 1;

            GeneralInfo.prepare();

            // initializeMenuHack sets StartedFromLevel before adding its own MenuBehaviour, so its
            // menu is kept instead of a splash menu, as long as the flag is still set when that
            // Start runs.
            if (!GeneralInfo.StartedFromLevel)
            {
                checkIfNotInitialized();
                menu = new Menu(this, true);
                menu.initialize(new SplashScreen(menu));
                Debug.Log(Loom.Current);
                Debug.Log(Highscores.Highscores.Instance);
                IDesign design = Analytics.instance.get.design;
                design.gameLaunched();

                // The first-launch event fires only while the saved flag is 0, and saving 1 stops
                // it on later launches.
                if (PlayerPrefs.GetInt(GAME_LAUNCHED, 0) == 0)
                {
                    PlayerPrefsExts.SetIntAndSave(GAME_LAUNCHED, 1);
                    design.gameLaunchedFirstTime();
                }
            }
        }

        public void Update()
        {
            menu.Update();
        }

        public void OnLevelWasLoaded()
        {
            menu.OnLevelWasLoaded();
        }

        public void FixedUpdate()
        {
            menu.FixedUpdate();
        }

        public void OnGUI()
        {
            menu.OnGUI();
        }

        private static void checkIfNotInitialized()
        {
            if (menu != null)
                throw new System.Exception("Menu is already initialized!");
        }

        /// <summary>
        /// Ends the analytics session when the app is paused and starts a new one on resume.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
                Analytics.instance.get.endSession();
            else
                Analytics.instance.get.startSession();
        }

        public void OnApplicationQuit()
        {
            Analytics.instance.get.endSession();
        }

        /// <summary>
        /// Builds the menu when a level scene is played directly. It creates a tagged host object,
        /// then the Initial, WorldSelection, LevelSelection and LevelStart chain, so going back
        /// from the level walks through the normal menus. Throws if a menu already exists.
        /// </summary>
        public static void initializeMenuHack(MonoBehaviour behaviour, int world, int level, bool bonus)
        {
            checkIfNotInitialized();
            GeneralInfo.StartedFromLevel = true;
            
            var go = new GameObject();
            go.AddComponent(typeof (MenuBehaviour));
            go.tag = GeneralInfo.TAG_MENU;

            menu = new Menu(go.GetComponent<MenuBehaviour>(), false);

            var screenInitial = new Initial(menu);
            Initial.cameraPosOrigin = new Vector3(4.68f, 3.74f, -0.7f);

            var screenWorldSelection = new WorldSelection(screenInitial);
            var screenLevelSelection = new LevelSelection(screenWorldSelection, world);
            var screenLevelStart = new LevelStart(screenLevelSelection, world, level, bonus);
            menu.initialize(screenLevelStart);
        }
    }
}
