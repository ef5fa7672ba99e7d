using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// The level screen's GUI: level name, moves and par while playing, the solved mark and next
/// button once solved.
/// </summary>
public class PuzzleGUI : MonoBehaviour {

    public static PuzzleGUI Instance { get; private set; }

    public TextMeshProUGUI levelName;
    public TextMeshProUGUI moves;
    public TextMeshProUGUI par;

    /// <summary>
    /// The whole screen, faded out before the menu loads.
    /// </summary>
    public CanvasGroup screen;

    /// <summary>
    /// Moves and par, undo and reset.
    /// </summary>
    public CanvasGroup playingPanel;

    /// <summary>
    /// The solved mark and the next button.
    /// </summary>
    public CanvasGroup solvedPanel;

    public float transitionDuration = 0.5f;

    /// <summary>
    /// True while the GUI shows; ExitGUI clears it once the panels are gone.
    /// </summary>
    public bool Active { get; private set; }

    void Awake() {
        Instance = this;
        Active = true;
    }

    /// <summary>
    /// Polled each frame, so the move count follows every move, undo and reset whatever order
    /// the tile events reach the puzzle in. There is no puzzle until the first level enters.
    /// </summary>
    void Update() {
        if (Puzzle.Instance != null) {
            RefreshGUI();
        }
    }

    /// <summary>
    /// The leaving panel stops taking input at once; the arriving one takes it when its fade ends.
    /// </summary>
    public void SwitchGUIState(GUIState state) {
        StopAllCoroutines();

        if (state == GUIState.playing) {
            StartCoroutine(playingPanel.FadeIn(transitionDuration, true));
            StartCoroutine(solvedPanel.FadeOut(transitionDuration, false));
            solvedPanel.interactable = false;
        }
        else {
            StartCoroutine(playingPanel.FadeOut(transitionDuration, false));
            playingPanel.interactable = false;
            StartCoroutine(solvedPanel.FadeIn(transitionDuration, true));
        }
    }

    public void RefreshGUI() {
        levelName.text = Puzzle.Instance.puzzleName;
        moves.text = Puzzle.Instance.Moves.ToString();
        par.text = Puzzle.Instance.par.ToString();
    }

    public void ExitGUI() {
        StopAllCoroutines();
        StartCoroutine(ExitRoutine());
    }

    IEnumerator ExitRoutine() {
        Coroutine playingRoutine = StartCoroutine(playingPanel.FadeOut(transitionDuration, false));
        Coroutine solvedRoutine = StartCoroutine(solvedPanel.FadeOut(transitionDuration, false));
        playingPanel.interactable = false;
        solvedPanel.interactable = false;

        yield return playingRoutine;
        yield return solvedRoutine;

        Active = false;
    }

    public void FadeOut(float duration) {
        StartCoroutine(screen.FadeOut(duration, false));
    }
}
