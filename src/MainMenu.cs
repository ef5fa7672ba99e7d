/*
 * Switches between the main menu and the level menu, and hands off to level loading. Start opens
 * the main menu on the first launch and the level menu on later scene loads, and Escape asks for
 * the main menu. Every switch goes through LaunchMenu, which runs the mode's fades and calls Enter
 * or Exit on StageButtonMaster and LevelList. A LevelButton's ExitMenuEvent ends the menu and
 * loads the stored stage and level once the audio has faded and StageButtonMaster reports its exit
 * done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

    public class MainMenu : MyMonoBehaviour
    {
        public enum MenuMode { none, mainMenu, levelMenu }
        public MenuMode CurrentMenuMode { get; private set; }


        public static bool InTransition { get; private set; }


        public FadeTiles tileFader;

        public CanvasGroup mainMenuPanel;
        Coroutine mainMenuCoroutine;

        static int selectedStage, selectedLevel;

		AudioSource audioSource;
        public AudioSet stageSounds, levelSounds;

        public AudioSource radio;

        public CanvasGroup returnButton;
        Coroutine returnButtonRoutine;

        public float transitionDuration = 1f;
        float fadeOutDuration = 1.25f;



        void Awake()
        {
            // Static, so it outlives scene loads. LevelLoadRoutine leaves it true when
            // GameManager.LoadStage runs, and this resets it.
            InTransition = false;

            this.audioSource = this.gameObject.AddComponent<AudioSource>();

            // Removed again in OnDestroy, so the static event does not keep an old scene's
            // instance subscribed.
            LevelButton.ExitMenuEvent += this.ExitMenu;

			returnButton.DisableAndHide();

            Initialize();
        }

        void Initialize()
        {
            mainMenuPanel.DisableAndHide();
        }


        /// <summary>
        /// A static survives scene reloads, so only the first Start in a run shows the main menu.
        /// </summary>
        static bool gameJustStarted = true;
        void Start()
        {
            if (gameJustStarted)
            {
                GoToMainMenu();
                gameJustStarted = false;
            }
            else
            {
                GoToLevelMenu();
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("escape");
                GoToMainMenu();
            }
        }

        void OnDestroy()
        {
            LevelButton.ExitMenuEvent -= this.ExitMenu;
        }



        // ENTERING/EXITING THE MENUS
        public void GoToLevelMenu()
        {
            StartCoroutine(this.LaunchMenu(MenuMode.levelMenu));
        }

        public void GoToMainMenu()
        {
            StartCoroutine(this.LaunchMenu(MenuMode.mainMenu));
        }


        void LoadLevelWhenReady(int s, int l)
        {
            StartCoroutine(this.LevelLoadRoutine(s, l));
        }

        public static void ChooseStageAndLevel(int s, int l)
        {
            selectedStage = s;
            selectedLevel = l;
        }

        IEnumerator LevelLoadRoutine(int stageIndex, int levelIndex)
        {
            MainMenu.InTransition = true;

            // Fade out radio
            yield return FadeOutAudio(this.fadeOutDuration);
            
            // Wait till exit animation complete
            yield return new WaitUntil(() => StageButtonMaster.exitTransitionComplete);

            GameManager.LoadStage(stageIndex, levelIndex);
        }


        IEnumerator LaunchMenu(MenuMode mode)
		{
            yield return null;

			// A request for the mode already showing is dropped, and so is any request made during
			// a transition, a level load included.
			if (this.CurrentMenuMode == mode || MainMenu.InTransition)
				yield break;

			this.CurrentMenuMode = mode;

            StopMyCoroutines();

            MainMenu.InTransition = true;

			yield return this.MenuRoutine(mode);

            MainMenu.InTransition = false;
		}

		Coroutine MenuRoutine(MenuMode mode)
		{
            if (mode == MenuMode.levelMenu)
                return this.LevelMenuMode();

            else if (mode == MenuMode.mainMenu)
                return this.MainMenuMode();

            // For MenuMode.none no routine runs, and yielding null only waits one frame.
            return null;
		}

		Coroutine LevelMenuMode()
        {
            this.tileFader.Leave();

            StageButtonMaster.Instance.Enter();
            LevelList.Instance.Enter();

            mainMenuCoroutine = StartCoroutine(mainMenuPanel.FadeOut(this.transitionDuration, false));

            ToggleReturnButton(true);

            return mainMenuCoroutine;
		}

		Coroutine MainMenuMode()
		{
            this.tileFader.Enter();

            StageButtonMaster.Instance.Exit();
            LevelList.Instance.Exit();

            ToggleReturnButton(false);

            // The main panel fade-in is handed to DoRoutineAfterSeconds with transitionDuration
            // while the stage buttons and level list exit.
            mainMenuCoroutine = StartCoroutine(this.DoRoutineAfterSeconds(mainMenuPanel.FadeIn(this.transitionDuration, true), this.transitionDuration));
            return mainMenuCoroutine;
		}


        void ToggleReturnButton(bool toggle)
        {
            StopMyCoroutine(returnButtonRoutine);

            if(toggle)
            {
                returnButtonRoutine = StartCoroutine(returnButton.FadeIn(this.transitionDuration, true));
            }
            else
            {
                returnButtonRoutine = StartCoroutine(returnButton.FadeOut(this.transitionDuration, false));
            }
        }


		void ExitMenu()
		{
			if (this.CurrentMenuMode == MenuMode.none)
				return;

            // With the mode at none, a second event during the load returns above. InTransition
            // makes LaunchMenu drop requests, so Escape cannot reopen a menu mid-load.
            this.CurrentMenuMode = MenuMode.none;

            MainMenu.InTransition = true;

            PlayLevelSound();

            StageButtonMaster.Instance.Exit();
            LevelList.Instance.Exit();

            ToggleReturnButton(false);

			LoadLevelWhenReady(selectedStage, selectedLevel);
		}

        public void Quit()
        {
            GameManager.QuitGame();
        }

        void StopMyCoroutines()
        {
            StopMyCoroutine(mainMenuCoroutine);
        }

        // audio

        public void PlayLevelSound()
        {
            this.audioSource.PlayRandomFromSet(levelSounds);
        }

        public void PlayStageSound()
        {
            this.audioSource.PlayRandomFromSet(stageSounds);
        }

        Coroutine FadeOutAudio(float duration)
        {
            StartCoroutine(this.radio.FadeOut(duration));

            // Only the menu AudioSource's fade is returned and awaited; the radio fade starts
            // beside it with the same duration.
            return StartCoroutine(this.audioSource.FadeOut(duration));
        }
}
