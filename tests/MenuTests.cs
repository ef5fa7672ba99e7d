/*
 * Drives the game with command scripts (wait, look, press, key and click) and checks what it
 * prints: sound lines, achievement lines and the scene descriptions each look produces. Every test
 * hands its script to Run, sometimes with saved progress from Progress, a data folder or extra
 * arguments. Looks splits the output into one description per look, and Line picks one object's
 * line from it, giving null when the object is absent. Panel alpha shows which menu is up, and the
 * colour after a level label shows that level's state.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

// Levels, menus, progress and achievements, run as a user runs them: the host in its own process.
public class MenuTests {
    /// <summary>
    /// Colour patterns printed after a level label, with brackets and dots escaped. Going by the
    /// assertions, Progress values 3, 2 and 1 give Par, Complete and Open, and 0 locks a level:
    /// Progress(3, 2, 2, 1, 0, 0) shows 1-1 at par, 1-2 complete and 2-1 open.
    /// </summary>
    const string Par = @"\(0\.95, 0\.75, 0\.1, 1\)", Complete = @"\(0\.2, 0\.8, 0\.3, 1\)", Open = @"\(1, 1, 1, 1\)";

    [Fact]
    public void GameStartsCachesFontsAndShowsTheMainMenuWithItsTiles() {
        string output = Run("wait 3; look");
        Assert.Contains("caching fonts...\ndone caching", output);
        string look = Looks(output)[0];
        Assert.EndsWith("alpha 1", Line(look, "Canvas/Main Panel"));
        Assert.NotNull(Line(look, "Menu Tiles/tile 0,-3/tileMesh"));
        Assert.NotNull(Line(look, "Menu Tiles/Wide Screen Tiles/tile 2,-3/tileMesh"));
    }

    [Fact]
    public void PlayOpensTheLevelMenuAndReturnOrEscapeGoesBack() {
        var looks = Looks(Run(ToLevelMenu + "look; press Return; wait 3; look; press Play; wait 2; key Escape; wait 3; look"));
        Assert.EndsWith("alpha 1", Line(looks[0], "Canvas/Stages"));
        Assert.EndsWith("alpha 0", Line(looks[0], "Canvas/Main Panel"));
        Assert.Null(Line(looks[0], "Menu Tiles/tile 0,-3/tileMesh"));
        // looks[1] comes after the stage menu's Return button and looks[2] after Escape from the
        // main menu's Play; both must show the main panel and its tiles again.
        foreach (string look in looks.Skip(1)) {
            Assert.EndsWith("alpha 1", Line(look, "Canvas/Main Panel"));
            Assert.EndsWith("alpha 0", Line(look, "Canvas/Stages"));
            Assert.NotNull(Line(look, "Menu Tiles/tile 0,-3/tileMesh"));
        }
    }

    [Fact]
    public void StageListShowsEachLevelsStateAndALockedStageCannotBeChosen() {
        // Stage 3 is pressed while locked, which must be refused. Later Stage 2 is pressed right
        // after Return, while the level menu is still leaving, and Play reopens the menu to show
        // the list that choice built.
        string output = Run(ToLevelMenu + "press Stage 1; wait 2; look; press Stage 2; wait 2; look; press Stage 3; press Stage 1; wait 2; look; " +
                            "press Return; press Stage 2; wait 3; press Play; wait 2; look", Progress(3, 2, 2, 1, 0, 0));
        var looks = Looks(output);
        Assert.Matches("\"1-1\" " + Par + "\n[^\n]*/par icon at", looks[0]);
        Assert.Matches("\"1-2\" " + Complete + "\n[^\n]*/complete icon at", looks[0]);
        Assert.Matches("\"2-1\" " + Open + "(?!\n[^\n]*icon)", looks[1]);
        // The locked 2-2 appears as a switched-off button whose label is "..." in black.
        Assert.Matches(@"button \(off\)\n[^\n]*""\.\.\."" \(0, 0, 0, 1\)", looks[1]);
        Assert.Contains("can't press Stage 3", output);
        // A list rebuilt from pooled buttons keeps level order and comes back to the buttons' own colour.
        Assert.Matches("(?s)\"2-1\".*\"\\.\\.\\.\"", looks[1]);
        Assert.Matches("(?s)\"1-1\".*\"1-2\".*\"1-3\"", looks[2]);
        // A stage picked while the level menu leaves still gets a list of its own levels only.
        Assert.Matches("(?s)\"2-1\".*\"\\.\\.\\.\"", looks[3]);
        Assert.DoesNotContain("1-3", looks[3]);
        Assert.DoesNotMatch("(?m)^LevelButton", looks[3]);
        foreach (string look in looks.Skip(1))
            Assert.All(look.Split('\n').Where(l => l.Contains("LevelButton(Clone) at")), l => Assert.Matches("image " + Open, l));
    }

    [Fact]
    public void ChoosingAnOpenLevelLoadsItWithMusicOnTheLayerOfTheStagesProgress() {
        // Two stage-1 levels are solved, so the expected music layer is 3; in the next test, one
        // solved level gives layer 2.
        string output = Run(ToLevelMenu + "press Stage 1; wait 2; press 1-3; wait 4; look", Progress(2, 2, 1, 0, 0, 0));
        Assert.Contains("sound: level select", output);
        Assert.Contains("sound: stage 1 music layer 3", output);
        string look = Looks(output)[0];
        Assert.Contains("\"1-3\"", Line(look, "Canvas/Screen/level name"));
        Assert.NotNull(Line(look, "Puzzle 1-3(Clone)/tile 0,0/tileMesh"));
        Assert.Null(Line(look, "Canvas/Stages"));
    }

    [Fact]
    public void SolvingALevelRecordsItShowsSolvedReportsMovesMusicRipplesAndPlaysAChordNote() {
        string output = Run(ToLevelMenu + "press Stage 1; wait 2; press 1-1; wait 3; click -0.5 0; look; wait 2; look; press Menu; wait 5; press Stage 1; wait 2; look");
        // Only text after the click is searched, so lines printed while the level menu or level
        // loaded can't satisfy these asserts.
        string solve = output.Substring(output.IndexOf("> click"));
        Assert.Contains("Achievement unlocked: Par for the Course", solve);
        Assert.Contains("sound: stage 1 music layer 2", solve);
        Assert.Matches("sound: par note [CEG] ", solve);
        var looks = Looks(output);
        Assert.NotNull(Line(looks[0], "Background/Ripple"));
        Assert.EndsWith("alpha 1", Line(looks[1], "Canvas/Screen/Solved Panel"));
        Assert.Matches("\"1-1\" " + Par, looks[2]);
        Assert.Matches("\"1-2\" " + Open, looks[2]);
    }

    [Fact]
    public void NavigationFromALevelAndBackToTheLevelMenu() {
        // looks[0] checks that Previous from 1-2 loads 1-1. looks[1] follows Escape from that
        // level. looks[2] follows Next after solving 3-1, the last level, and must also land on
        // the level menu.
        var looks = Looks(Run(ToLevelMenu + "press Stage 1; wait 2; press 1-2; wait 3; press Previous; wait 3; look; key Escape; wait 5; look; " +
                              "press Stage 3; wait 2; press 3-1; wait 3; click -0.5 0; wait 1; press Next; wait 5; look", Progress(1, 1, 1, 1, 1, 1)));
        Assert.Contains("\"1-1\"", Line(looks[0], "Canvas/Screen/level name"));
        foreach (string menu in looks.Skip(1)) {
            Assert.EndsWith("alpha 1", Line(menu, "Canvas/Stages"));
            Assert.EndsWith("alpha 0", Line(menu, "Canvas/Main Panel"));
        }
    }

    [Fact]
    public void PreviousPressedTwiceDuringTheTransitionGoesBackOneLevel() {
        // Both presses fall inside one transition, so only one step back is taken: 1-3 goes to
        // 1-2, and 1-1 must never be loaded.
        string look = Looks(Run(ToLevelMenu + "press Stage 1; wait 2; press 1-3; wait 4; press Previous; press Previous; wait 4; look", Progress(1, 1, 1, 0, 0, 0)))[0];
        Assert.Contains("\"1-2\"", Line(look, "Canvas/Screen/level name"));
        Assert.NotNull(Line(look, "Puzzle 1-2(Clone)/tile 0,0/tileMesh"));
        Assert.DoesNotContain("Puzzle 1-1", look);
    }

    [Fact]
    public void ProgressLastsAcrossRestartsAndTheMenuTrackFollowsUnlockedStages() {
        // Both runs share this folder, so the second run must read the progress the first one
        // saved.
        string folder = NewDataFolder();
        string first = Run(ToLevelMenu + "press Stage 1; wait 2; press 1-1; wait 3; click -0.5 0; wait 1", folder);
        Assert.Contains("sound: menu track 1", first);
        string look = Looks(Run(ToLevelMenu + "press Stage 1; wait 2; look", folder))[0];
        Assert.Matches("\"1-1\" " + Par, look);
        Assert.Matches("\"1-2\" " + Open, look);
        Assert.Contains("\"...\"", look);
        // With every level solved and 3-1 open, the main menu must play track 2 instead of the
        // first run's track 1.
        Assert.Contains("sound: menu track 2", Run("wait 3", Progress(2, 2, 2, 2, 2, 1)));
    }

    [Fact]
    public void MenuTilesSpreadUndoThemselvesAndTheTwentiethClickReportsTheTitleAchievement() {
        // After the first click on tile 0,-3 its neighbour is yellow 1.5 seconds later and red
        // again 8 seconds after that. The 19 repeated clicks make 20 in all, so the title
        // achievement must appear once and be the last thing printed.
        string output = Run("wait 3; click 0 -3; wait 1.5; look; wait 8; look; " + string.Concat(Enumerable.Repeat("click 0 -3; ", 19)));
        var looks = Looks(output);
        Assert.Contains(": yellow (", Line(looks[0], "Menu Tiles/tile -1,-3/tileMesh"));
        Assert.Contains(": red (", Line(looks[1], "Menu Tiles/tile -1,-3/tileMesh"));
        Assert.Single(Regex.Matches(output, "Achievement unlocked: Title Tapper"));
        Assert.EndsWith("Achievement unlocked: Title Tapper\n", output);
    }

    [Fact]
    public void NarrowScreenHidesTheExtraMenuTiles() {
        // The null stands for no saved progress; the extra arguments give a 5:4 screen, narrower
        // than 16:9.
        string look = Looks(Run("wait 3; look", null, "--aspect", "5/4"))[0];
        Assert.NotNull(Line(look, "Menu Tiles/tile 0,-3/tileMesh"));
        Assert.DoesNotContain("Wide Screen Tiles", look);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutesAndQuitEndsTheProgram() {
        string output = Run("wait 3; press Sound; look; click 0 -3; wait 1; press Sound; look; click -1 -3; wait 1; press Quit; look");
        var looks = Looks(output);
        Assert.Contains("\"<s>sound</s>\"", Line(looks[0], "Canvas/Sound/label"));
        Assert.Matches(@"> click 0 -3\nsound: click note \w+ volume 0\n", output);
        Assert.Contains("\"sound\"", Line(looks[1], "Canvas/Sound/label"));
        Assert.Matches(@"> click -1 -3\nsound: click note \w+ volume 0\.7\n", output);
        // The muted click plays at volume 0 and the unmuted one at 0.7. Quit must end the output
        // with "quit", so the third look never runs.
        Assert.Equal(2, looks.Count);
        Assert.EndsWith("> press Quit\nquit\n", output);
    }

    [Fact]
    public void SolvingAStagesLastLevelOpensTheNextStage() {
        // With 1-3 open, the clicks at -1 0 and then 0 0 solve it; stage 2 must then show 2-1 open
        // and its own tinted button.
        var looks = Looks(Run(ToLevelMenu + "press Stage 1; wait 2; press 1-3; wait 3; click -1 0; wait 0.5; click 0 0; wait 1; press Menu; wait 5; press Stage 2; wait 2; look",
                              Progress(2, 2, 1, 0, 0, 0)));
        Assert.Matches("\"2-1\" " + Open, looks[0]);
        Assert.Contains("Stage 2 at (0, 0): image (0.9, 0.9, 0.6, 1), button", looks[0]);
    }

    [Fact]
    public void AchievementsCountSolvedAndMasteredLevelsOfEveryStage() {
        const string solveLast = ToLevelMenu + "press Stage 3; wait 2; press 3-1; wait 3; click -0.5 0; wait 1";
        // Solving 3-1 at par leaves every level at par, so all four achievements must unlock.
        string allPar = Run(solveLast, Progress(3, 3, 3, 3, 3, 1));
        foreach (string name in new[] { "Master of All", "Completionist", "Halfway Master", "Par for the Course" })
            Assert.Contains("Achievement unlocked: " + name, allPar);
        // Here every level is solved but only 3-1 is at par, so one par level in six must not
        // unlock Halfway Master or Master of All.
        string oneAtPar = Run(solveLast, Progress(2, 2, 2, 2, 2, 1));
        Assert.Contains("Achievement unlocked: Completionist", oneAtPar);
        Assert.Contains("Achievement unlocked: Par for the Course", oneAtPar);
        Assert.DoesNotContain("Halfway Master", oneAtPar);
        Assert.DoesNotContain("Master of All", oneAtPar);
    }
}
