using System.Collections;
using UnityEngine;

/// <summary>
/// The panel of stage buttons: fades in with the level menu and out when leaving it.
/// </summary>
public class StageButtonMaster : MonoBehaviour {

    public static StageButtonMaster Instance { get; private set; }

    /// <summary>
    /// False while the exit fade runs, true otherwise. Static, so the menu can wait on it.
    /// </summary>
    public static bool exitTransitionComplete = true;

    public CanvasGroup panel;
    public float transitionDuration = 1f;

    void Awake() {
        Instance = this;
        exitTransitionComplete = true;

        panel.DisableAndHide();
    }

    public void Enter() {
        StopAllCoroutines();
        exitTransitionComplete = true;

        StartCoroutine(panel.FadeIn(transitionDuration, true));
    }

    public void Exit() {
        StopAllCoroutines();
        StartCoroutine(ExitRoutine());
    }

    IEnumerator ExitRoutine() {
        exitTransitionComplete = false;

        yield return StartCoroutine(panel.FadeOut(transitionDuration, false));

        exitTransitionComplete = true;
    }
}
