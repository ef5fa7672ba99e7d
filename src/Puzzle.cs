using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of one level: its tiles are its children. It counts the player's moves and tells
/// everyone when the puzzle is solved or a goal colour has left the board.
/// </summary>
public class Puzzle : MonoBehaviour {
    /// <summary>
    /// The puzzle that woke last, that is the level being played.
    /// </summary>
    public static Puzzle Instance;

    public string puzzleName;
    public int par;

    public delegate void PuzzleEvent();
    public static event PuzzleEvent PuzzleSolvedEvent;

    public delegate void ColorEvent(List<ColorState> colors);
    public static event ColorEvent ColorLostEvent;

    public int Moves { get; private set; }

    private Tile[] tiles;
    private bool solved;
    private List<ColorState> colorsBeforeMove;

    void Awake() {
        Instance = this;
        tiles = GetComponentsInChildren<Tile>();

        // These are static events, so OnDestroy must remove these handlers.
        Tile.UserClickEvent += RecordColorsBeforeMove;
        Tile.UserMoveEvent += CountMove;
        Tile.UndoMoveEvent += CountUndo;
    }

    void OnDestroy() {
        Tile.UserClickEvent -= RecordColorsBeforeMove;
        Tile.UserMoveEvent -= CountMove;
        Tile.UndoMoveEvent -= CountUndo;
    }

    public void HelloPuzzle() {
        for (int i = 0; i < tiles.Length; i++) {
            tiles[i].EnterByGrowing();
        }
    }

    public void GoodbyePuzzle() {
        for (int i = 0; i < tiles.Length; i++) {
            tiles[i].LeaveByShrinking();
        }
        TileAudioManager.PlayPuzzleExitSound();
    }

    public void ResetPuzzle() {
        for (int i = 0; i < tiles.Length; i++) {
            tiles[i].ResetToOriginalState();
        }
        Moves = 0;
        solved = false;
    }

    public bool IsMasteredScore() {
        return Moves <= par;
    }

    public bool BeatDev() {
        return Moves < par;
    }

    // The click event comes before the move changes any tile.
    private void RecordColorsBeforeMove() {
        colorsBeforeMove = GoalColorsOnBoard();
    }

    private void CountMove() {
        Moves++;

        if (solved) {
            return;
        }
        if (IsSolved()) {
            solved = true;
            PuzzleSolvedEvent();
            return;
        }

        List<ColorState> colorsNow = GoalColorsOnBoard();
        List<ColorState> lostColors = new List<ColorState>();
        for (int i = 0; i < colorsBeforeMove.Count; i++) {
            if (!colorsNow.Contains(colorsBeforeMove[i])) {
                lostColors.Add(colorsBeforeMove[i]);
            }
        }
        if (lostColors.Count > 0) {
            ColorLostEvent(lostColors);
        }
    }

    private void CountUndo() {
        if (Moves > 0) {
            Moves--;
        }
    }

    private bool IsSolved() {
        for (int i = 0; i < tiles.Length; i++) {
            if (!tiles[i].CurrentGoalState()) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The goal colours that some tile holds now. Wildcards and empty goals (switches, tiles that
    /// get destroyed) have no goal colour.
    /// </summary>
    private List<ColorState> GoalColorsOnBoard() {
        List<ColorState> colors = new List<ColorState>();
        for (int i = 0; i < tiles.Length; i++) {
            ColorState goal = tiles[i].goalColor;
            if (tiles[i].isWildcard || goal == ColorState.empty || colors.Contains(goal)) {
                continue;
            }
            if (ColorIsOnBoard(goal)) {
                colors.Add(goal);
            }
        }
        return colors;
    }

    private bool ColorIsOnBoard(ColorState color) {
        for (int i = 0; i < tiles.Length; i++) {
            if (tiles[i].HasColor(color)) {
                return true;
            }
        }
        return false;
    }
}
