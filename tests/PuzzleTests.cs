/*
 * Loads real levels through Game.Enter, clicks tiles at world positions and checks tile colours,
 * the move count, outline materials and the sounds printed during each click. All tests share one
 * static engine world, and each test reloads its level, so state it changes outside the level,
 * such as prefab fields or static events, must be restored before the test ends. Dispose then
 * fails the test if the engine recorded any error.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// Playing a puzzle, in this process, through the host's level scene.
public class PuzzleTests : IDisposable {
    /// <summary>
    /// xUnit disposes each test's instance after that test, and Enter clears Engine.Errors, so this
    /// sees only that test's errors.
    /// </summary>
    public void Dispose() => Assert.Empty(Engine.Errors);

    [Fact]
    public void ClickSpreadsColourPushesNeighboursPlaysAChordNoteAndGoalGlows() {
        Puzzle puzzle = Enter(0, 0);
        Tile red = TileAt(-0.5f, 0), empty = TileAt(0.5f, 0);
        Vector3 rest = empty.transform.localPosition;

        // Clicking the empty tile is not counted as a move.
        Click(0.5f, 0);
        Assert.Equal(0, puzzle.Moves);

        // Running half a second after the click gives the push and the outline time to take effect
        // before they are checked.
        string log = Click(-0.5f, 0, 0.5f);
        Assert.Equal(ColorState.red, empty.tileColor);
        Assert.NotEqual(rest, empty.transform.localPosition);
        // The music's chord at this time is C major: C, E or G.
        Assert.Matches("sound: click note [CEG] ", log);
        Assert.Equal("red glow", Outline(empty));
        Assert.Equal(1, puzzle.Moves);

        // A tile takes its side count from its collider, also where the prefab leaves it unset.
        Tile[] prefabTiles = LevelDatabase.GetStage(0).puzzles[0].GetComponentsInChildren<Tile>();
        try {
            foreach (Tile tile in prefabTiles) tile.numSides = 0;
            Enter(0, 0);
            Click(-0.5f, 0);
            Assert.Equal(ColorState.red, TileAt(0.5f, 0).tileColor);
        } finally {
            foreach (Tile tile in prefabTiles) tile.numSides = 4;
        }
    }

    [Fact]
    public void MoveThatChangesNothingIsNotCounted() {
        Puzzle puzzle = Enter(0, 1);
        Click(-1, 0);
        // The second click leaves every colour as it was, so the count stays at 1.
        Click(-1, 0);
        Assert.Equal(1, puzzle.Moves);
        Assert.Equal(ColorState.yellow, TileAt(1, 0).tileColor);
    }

    [Fact]
    public void HoldsTwoPoolsItsOldColourAndGivesItBackWhenClicked() {
        Puzzle puzzle = Enter(0, 2);
        var holds = (HoldsTwo)TileAt(0, 0);

        Click(-1, 0, 1);
        Assert.Equal(ColorState.blue, holds.tileColor);
        Assert.Equal(ColorState.red, holds.poolColor);
        var inner = holds.GetComponentsInChildren<SpriteRenderer>().Single(r => r.name == "inner circle");
        // The inner circle shows the pooled colour through its material's _Color, which must match
        // the palette's pool colour for red.
        Assert.Equal(Palette.Instance.GetPoolColor(ColorState.red), inner.material.GetColor("_Color"));

        string log = Click(0, 0);
        Assert.Equal(ColorState.blue, TileAt(1, 0).tileColor);
        Assert.Equal(ColorState.red, holds.tileColor);
        Assert.Equal(ColorState.empty, holds.poolColor);
        Assert.Contains("sound: pool click", log);
        Assert.Equal(2, puzzle.Moves);
        // After the pooled colour is given back, this tile's collider is off.
        Assert.False(holds.pCollider.enabled);
    }

    [Fact]
    public void GetsDestroyedSpreadsOnceLeavesAndUndoBringsItBack() {
        Puzzle puzzle = Enter(1, 0);
        Tile destroyed = TileAt(0, 0), right = TileAt(1, 0);

        string log = Click(0, 0, 1);
        Assert.Equal(ColorState.blue, right.tileColor);
        Assert.False(destroyed.interactable);
        Assert.DoesNotContain(destroyed, right.adjTiles);
        Assert.Equal(Vector3.zero, destroyed.tileMesh.transform.localScale);
        Assert.Contains("sound: whoosh", log);

        // Press returns whether the button acted; after a reset with no moves left it returns
        // false.
        Assert.True(Engine.Press("Undo"));
        // A full second lets the destroy animation be reversed before the tile is checked.
        Engine.RunSeconds(1);
        Assert.True(destroyed.interactable);
        Assert.Contains(destroyed, right.adjTiles);
        Assert.Equal(ColorState.yellow, right.tileColor);
        Assert.Equal(0, puzzle.Moves);
    }

    [Fact]
    public void SwitchTurnsItsTileOnAndOffAndAnInactiveTileIsOnlyNudged() {
        Puzzle puzzle = Enter(1, 1);
        Tile left = TileAt(0, 0), powered = TileAt(1, 0);
        Assert.False(powered.TileIsActive());

        string log = Click(0, 0);
        Assert.Equal(ColorState.blue, powered.tileColor);
        // The nudge of the inactive tile plays a jiggle note but adds no move.
        Assert.Equal(0, puzzle.Moves);
        Assert.Contains("sound: jiggle note", log);

        log = Click(0.5f, 1.5f, 0.5f);
        Assert.Contains("sound: switch click", log);
        Assert.Contains("sound: switch hum", log);
        Assert.True(powered.TileIsActive());
        Assert.Equal("red glow", Outline(powered));

        Click(0.5f, 1.5f, 0.5f);
        Assert.False(powered.TileIsActive());
        Click(0.5f, 1.5f, 0.5f);
        Click(0, 0);
        Assert.Equal(ColorState.red, powered.tileColor);
        // Four moves: the three switch clicks and the last click on the left tile; the first click
        // was not counted.
        Assert.Equal(4, puzzle.Moves);
    }

    [Fact]
    public void UndoStepsEveryTileBackOneMoveAndResetReturnsToTheStart() {
        Puzzle puzzle = Enter(0, 1);
        Click(1, 0);
        Click(0, 0);
        Assert.Equal(ColorState.yellow, TileAt(-1, 0).tileColor);

        Assert.True(Engine.Press("Undo"));
        Engine.RunSeconds(0.1f);
        // Undo takes back only the second click, leaving the first one's colours and one move.
        Assert.Equal(new[] { ColorState.red, ColorState.yellow, ColorState.yellow }, Colours());
        Assert.Equal(1, puzzle.Moves);

        Assert.True(Engine.Press("Reset"));
        Engine.RunSeconds(0.1f);
        // Reset restores the starting colours and clears the history, so Undo then has nothing to
        // take back.
        Assert.Equal(new[] { ColorState.red, ColorState.blue, ColorState.yellow }, Colours());
        Assert.Equal(0, puzzle.Moves);
        Assert.False(Engine.Press("Undo"));
    }

    /// <summary>
    /// Reads the three tiles from left to right.
    /// </summary>
    static ColorState[] Colours() => new[] { TileAt(-1, 0), TileAt(0, 0), TileAt(1, 0) }.Select(t => t.tileColor).ToArray();

    [Fact]
    public void LosingAGoalColourFlashesTheOutlinesThatNeedIt() {
        Enter(0, 1);
        Click(0, 0);
        Assert.All(new[] { TileAt(-1, 0), TileAt(0, 0), TileAt(1, 0) }, t => Assert.Equal("red glow", Outline(t)));
        // The glow lasts less than half a second, after which the outlines show the plain red
        // material.
        Engine.RunSeconds(0.5f);
        Assert.All(new[] { TileAt(-1, 0), TileAt(0, 0), TileAt(1, 0) }, t => Assert.Equal("red outline", Outline(t)));
    }

    [Fact]
    public void SolvedOnceCollidersStopAndMovesAtParMaster() {
        int solves = 0;
        Puzzle.PuzzleEvent count = () => solves++;
        Puzzle puzzle = Enter(0, 0);
        // The handler is added after Enter and removed in finally, so this static event holds no
        // counter from this test in later ones.
        Puzzle.PuzzleSolvedEvent += count;
        try {
            Click(-0.5f, 0);
            // Once solved, the colliders are off, so this second click neither counts as a move
            // nor raises the event again.
            Click(-0.5f, 0);
        } finally {
            Puzzle.PuzzleSolvedEvent -= count;
        }
        Assert.Equal(1, solves);
        Assert.Equal(1, puzzle.Moves);
        Assert.All(puzzle.GetComponentsInChildren<Tile>(), t => Assert.False(t.pCollider.enabled));
        Assert.True(puzzle.IsMasteredScore());
        Assert.False(puzzle.BeatDev());
        // Solving in one move meets par, and the level is saved as par.
        Assert.Equal(CompletionState.par, LevelDatabase.GetLevelCompletionState(0, 0));
    }

    [Fact]
    public void SolvedOverParIsCompleteNotMastered() {
        Puzzle puzzle = Enter(0, 1);
        Click(-1, 0);
        Click(1, 0);
        Click(-1, 0);
        Click(0, 0);
        Assert.Equal(4, puzzle.Moves);
        Assert.False(puzzle.IsMasteredScore());
        // Solving in four moves is above par, so the level is saved only as complete.
        Assert.Equal(CompletionState.complete, LevelDatabase.GetLevelCompletionState(0, 1));
    }
}
