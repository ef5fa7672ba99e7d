using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour {

	private static LevelManager instance = null;

	/// <summary>
	/// The array of puzzles that make up the current stage.
	/// </summary>
	public Puzzle[] puzzles;

	/// <summary>
	/// The stage object associated with this collection of puzzles.
	/// </summary>
	public StageObject stage;

	/// <summary>
	/// The currently loaded puzzle.
	/// </summary>
	Puzzle currentPuzzle;


	/// <summary>
	/// The length of time a puzzle takes to exit and enter.
	/// </summary>
	public float transitionDuration = 1f;


	/// <summary>
	/// The total number of levels in this collection,
	/// thus the length of the puzzle array.
	/// </summary>
	int numLevels;

	/// <summary>
	/// The index of the currently loaded puzzle in the puzzle array.
	/// </summary>
	int currentLevelIndex;

	/// <summary>
	/// Boolean value true if GUI is showing.
	/// </summary>
	public bool guiActive;

	/// <summary>
	/// The music master object.
	/// </summary>
	public DynamicMusic musicMaster;


	bool exitTransitionComplete = true;
	bool enterTransitionComplete = true;

	/// <summary>
	/// The length of time the music will take to start fading out when
	/// current level is solved.
	/// </summary>
	public float audioFadeDuration = 1f;

	/// <summary>
	/// The length of time after the level loads before the music starts.
	/// </summary>
	public float musicDelay = 0.75f;
		
	
	public static LevelManager Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Makes this object the static Instance and sets up stage, events and music.
	/// </summary>
	void Awake () {
		instance = this;

		// Puzzles assigned in the inspector skip stage lookup; otherwise the stage and index come
		// from GameManager.
		if (puzzles == null || puzzles.Length == 0) {
			Initialize ();
		}
		numLevels = puzzles.Length;

		// Unsubscribed in OnDestroy so a destroyed manager is not left on the static event.
		Puzzle.PuzzleSolvedEvent += HandlePuzzleSolved;

		musicMaster = gameObject.AddComponent <DynamicMusic>();
	}

	void OnDestroy () {
		Puzzle.PuzzleSolvedEvent -= HandlePuzzleSolved;
	}

	/// <summary>
	/// Loads the current puzzle.
	/// </summary>
	void Start () {
		LoadLevelByIndex (currentLevelIndex);
		StartCoroutine(MusicRoutine ());
	}

	IEnumerator MusicRoutine () {
		// allow a delay for the enter transition
		yield return new WaitForSeconds(musicDelay);
	
		musicMaster.PlayMusic (stage.music, CalculateStageProgress());
	}

	/// <summary>
	/// Sets up the level manager if nothing has set it up yet.
	/// </summary>
	void Initialize () {
		if (stage == null) {
			stage = GameManager.GetStage ();
		}

		puzzles = stage.puzzles;
		currentLevelIndex = GameManager.GetLevelIndex ();
	}

	/// <summary>
	/// Escape to menu.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GoToMenu ();
		}
	}


	/// <summary>
	/// Things to do when the puzzle is solved.
	/// </summary>
	void HandlePuzzleSolved () {
		MarkLevelAsComplete ();

		AchievementTracker.CheckForAchievements ();

		// Puzzle.Instance is used rather than currentPuzzle, so the solved puzzle is expected to
		// have set itself as the static instance.
		if (Puzzle.Instance.BeatDev()) {
			AchievementTracker.ReportBeatDevAchievement();
		}
		
		PuzzleGUI.Instance.SwitchGUIState (GUIState.solved);
		musicMaster.CheckForTransition (CalculateStageProgress ());
	}

	/// <summary>
	/// Reloads the current level, e.g. when reset is pressed in puzzle GUI.
	/// </summary>
	public void ReloadLevel () {
		// Reset, next level and menu are ignored while either transition is running, which stops
		// overlapping enter/exit coroutines.
		if (!(enterTransitionComplete && exitTransitionComplete)) {
			return;
		}

		Puzzle.Instance.ResetPuzzle();
		ResetGUI ();
	}


	/// <summary>
	/// Goes to the next level.
	/// </summary>
	public void GoToNextLevel () {
		if (!(enterTransitionComplete && exitTransitionComplete)) {
			return;
		}

		// first, check if next level is past the end
		if (currentLevelIndex == numLevels - 1) {
			GoToMenu ();
			return;
		}

		// The index is incremented in place before loading, so currentLevelIndex already names the
		// new level.
		LoadLevelByIndex (currentLevelIndex += 1);
	}

	/// <summary>
	/// Goes to the previous level.
	/// </summary>
	public void GoToPreviousLevel () {
		if (!(enterTransitionComplete && exitTransitionComplete)) {
			return;
		}

		if (currentLevelIndex == 0) {
			return;
		}

		LoadLevelByIndex (currentLevelIndex -= 1);
	}

	/// <summary>
	/// Goes to menu.
	/// </summary>
	public void GoToMenu () {
		if (!(enterTransitionComplete && exitTransitionComplete)) {
			return;
		}
		// Exit and menu loading run together; LoadMenu waits on exitTransitionComplete, so the
		// puzzle is gone before the scene changes.
		StartCoroutine (ExitCurrentLevel ());
		StartCoroutine (LoadMenu ());
	}



	/// <summary>
	/// Loads the level.
	/// </summary>
	/// <param name="i">The level index to load.</param>
	void LoadLevelByIndex (int i) {

		if (currentPuzzle != null) {
			StartCoroutine (ExitCurrentLevel ());
		}
		StartCoroutine(EnterLevel(i));
	}

	/// <summary>
	/// Loads the given level and marks the next one accessible.
	/// </summary>
	IEnumerator EnterLevel (int i) {
		enterTransitionComplete = false;

		// Waits for any exit started in the same call, so the new puzzle is only created after the
		// old one is destroyed.
		yield return new WaitUntil (() => exitTransitionComplete);

		currentPuzzle = Instantiate (puzzles[i]);
		currentPuzzle.HelloPuzzle ();
		ResetGUI ();

		BackTracker.Instance.Inactivate ();
		// Entering a level is enough to unlock the next one; solving it is not required.
		UnlockNextLevel ();

		yield return new WaitForSeconds (transitionDuration);

		enterTransitionComplete = true;
	}

	void ResetGUI () {
		PuzzleGUI.Instance.SwitchGUIState (GUIState.playing);
		PuzzleGUI.Instance.RefreshGUI ();
	}

	/// <summary>
	/// Exits the current level.
	/// </summary>
	IEnumerator ExitCurrentLevel () {
		exitTransitionComplete = false;

		// start the goodbye animation
		currentPuzzle.GoodbyePuzzle ();

		// wait for that animation to end
		yield return new WaitForSeconds (transitionDuration);

		// destroy the previous puzzle
		Destroy(currentPuzzle.gameObject);

		exitTransitionComplete = true;
	}


	/// <summary>
	/// Exits the level and loads the menu.
	/// </summary>
	
	IEnumerator LoadMenu () {

		// start the exit of the GUI
		PuzzleGUI.Instance.ExitGUI ();

		// start the stage music fading out
		Coroutine musicRoutine = musicMaster.FadeOut (audioFadeDuration);

		// wait for the exit animation to complete
		yield return new WaitUntil (() => exitTransitionComplete);

		// wait for the GUI animation to complete
		yield return new WaitWhile (() => PuzzleGUI.Instance.Active);

		// fade out the GUI
		PuzzleGUI.Instance.FadeOut (audioFadeDuration);

		// Waits for the music fade before loading the menu so the audio is not cut off.
		yield return musicRoutine;

		// load the menu
		GameManager.LoadLevelMenu ();
	}


		
	void MarkLevelAsComplete () {
		CompletionState state = LevelDatabase.GetLevelCompletionState (stage.index, currentLevelIndex);

		// if already mastered, do nothing
		if (state == CompletionState.par) { return; }

		CompletionState newState;

		// check for mastery
		if (ParIsAchieved()) {
			newState = CompletionState.par;
		} else {
			newState = CompletionState.complete;
		}

		// check for repeating
		if (state == newState) { return; }

		// record new state
		LevelDatabase.SetLevelCompletionState (stage.index, currentLevelIndex, newState);
	}


	bool ParIsAchieved () {
		return (Puzzle.Instance.IsMasteredScore());
	}
		
	void UnlockNextLevel () {

		if (currentLevelIndex+1 < numLevels) {
			// mark next level as accessible
			LevelDatabase.UnlockLevel (stage.index, currentLevelIndex+1);
		}

	}

	float CalculateStageProgress () {
		float solved = LevelDatabase.NumCompletedAndParInStage (stage.index).x;
		// Counts the current level as one ahead: with 2 of 10 solved, progress is 0.3, so the last
		// level reaches 1.0 before being solved.
		return (solved + 1f) / numLevels;
	}


}
