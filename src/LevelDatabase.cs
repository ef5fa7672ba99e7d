using System.IO;
using UnityEngine;

public static class LevelDatabase
{
    private const string stagesPath = "Stages";
    private const string saveFileName = "progress.json";

    /// <summary>
    /// Both stay null until first used, then the stages are loaded and the save is read.
    /// </summary>
    private static StageObject[] stages = null;
    private static ProgressSave progress = null;

    private static StageObject[] Stages
    {
        get
        {
            if (stages == null)
            {
                stages = Resources.LoadAll<StageObject>(stagesPath);
            }
            return stages;
        }
    }

    private static ProgressSave Progress
    {
        get
        {
            if (progress == null)
            {
                progress = Load();
            }
            return progress;
        }
    }

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, saveFileName); }
    }

    public static StageObject GetStage(int i)
    {
        return Stages[i];
    }

    public static int NumberOfStages()
    {
        return Stages.Length;
    }

    public static CompletionState GetLevelCompletionState(int s, int l)
    {
        return Progress.levels[LevelToSaveIndex(s, l)];
    }

    /// <summary>
    /// Records the state and saves. When this finishes the stage, the next stage unlocks and its
    /// first level opens.
    /// </summary>
    public static void SetLevelCompletionState(int s, int l, CompletionState state)
    {
        Progress.levels[LevelToSaveIndex(s, l)] = state;
        Save();

        if (s + 1 < NumberOfStages() && GetStage(s + 1).Unlocked)
        {
            UnlockLevel(s + 1, 0);
        }
    }

    /// <summary>
    /// Opens a locked level; a level already open, complete or par keeps its state.
    /// </summary>
    public static void UnlockLevel(int s, int l)
    {
        if (!IsLevelLocked(s, l))
        {
            return;
        }

        Progress.levels[LevelToSaveIndex(s, l)] = CompletionState.unlocked;
        Save();
    }

    public static bool IsLevelLocked(int s, int l)
    {
        return GetLevelCompletionState(s, l) == CompletionState.locked;
    }

    /// <summary>
    /// x counts the levels of stage s that are complete or par, y those at par.
    /// </summary>
    public static Vector2 NumCompletedAndParInStage(int s)
    {
        int completed = 0;
        int par = 0;
        for (int l = 0; l < GetStage(s).puzzles.Length; l++)
        {
            CompletionState state = GetLevelCompletionState(s, l);
            if (state == CompletionState.complete || state == CompletionState.par)
            {
                completed++;
            }
            if (state == CompletionState.par)
            {
                par++;
            }
        }
        return new Vector2(completed, par);
    }

    /// <summary>
    /// The levels of earlier stages come first in the save, so a level's place is its index plus
    /// the level counts of every stage before it.
    /// </summary>
    private static int LevelToSaveIndex(int s, int l)
    {
        int index = l;
        for (int i = 0; i < s; i++)
        {
            index += GetStage(i).puzzles.Length;
        }
        return index;
    }

    /// <summary>
    /// Reads the save file; without one, every level starts locked but the first of the first
    /// stage.
    /// </summary>
    private static ProgressSave Load()
    {
        if (File.Exists(SavePath))
        {
            return JsonUtility.FromJson<ProgressSave>(File.ReadAllText(SavePath));
        }

        ProgressSave save = new ProgressSave();
        save.levels = new CompletionState[LevelToSaveIndex(NumberOfStages(), 0)];
        save.levels[0] = CompletionState.unlocked;
        return save;
    }

    private static void Save()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(Progress));
    }
}
