using System.Collections.Generic;
using UnityEngine;

public static class AchievementTracker
{
    /// <summary>
    /// Loaded on first use from Resources/Achievements.
    /// </summary>
    private static Achievements achievements = null;

    /// <summary>
    /// Achievements reported this run, so each is reported only once.
    /// </summary>
    private static HashSet<Achievement> reported = new HashSet<Achievement>();

    private static Achievements Definitions
    {
        get
        {
            if (achievements == null)
            {
                achievements = Resources.Load<Achievements>("Achievements");
            }
            return achievements;
        }
    }

    /// <summary>
    /// Counts every level of every stage, those complete or par and those at par, and reports
    /// each achievement those counts have reached.
    /// </summary>
    public static void CheckForAchievements()
    {
        int levels = 0;
        int solved = 0;
        int mastered = 0;
        for (int s = 0; s < LevelDatabase.NumberOfStages(); s++)
        {
            Vector2 counts = LevelDatabase.NumCompletedAndParInStage(s);
            levels += LevelDatabase.GetStage(s).puzzles.Length;
            solved += (int)counts.x;
            mastered += (int)counts.y;
        }

        if (solved == levels)
        {
            Report(Definitions.allPuzzlesSolved);
        }
        if (mastered == levels)
        {
            Report(Definitions.allPuzzlesMastered);
        }
        if (mastered * 2 >= levels)
        {
            Report(Definitions.halfMastered);
        }
        if (mastered > 0)
        {
            Report(Definitions.belowPar);
        }
    }

    public static void ReportBeatDevAchievement()
    {
        Report(Definitions.impressDev);
    }

    public static void ReportTitleScreenAchievement()
    {
        Report(Definitions.titleScreenTitles);
    }

    private static void Report(Achievement achievement)
    {
        if (reported.Add(achievement))
        {
            Debug.Log("Achievement unlocked: " + achievement.name);
        }
    }
}
