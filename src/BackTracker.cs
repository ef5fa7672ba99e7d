using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The undo control: its button is interactable while the puzzle has moves to undo.
/// </summary>
public class BackTracker : MonoBehaviour {

    public static BackTracker Instance { get; private set; }

    public Button button;

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Polled each frame, so moves, undos and resets all update the button. There is no puzzle
    /// until the first level enters.
    /// </summary>
    void Update() {
        button.interactable = Puzzle.Instance != null && Puzzle.Instance.Moves > 0;
    }

    /// <summary>
    /// A new level has nothing to undo.
    /// </summary>
    public void Inactivate() {
        button.interactable = false;
    }

    /// <summary>
    /// Called by the undo button: undoes one move.
    /// </summary>
    public void Undo() {
        Tile.TriggerUndoMove();
        TileAudioManager.PlayUndoSound();
    }
}
