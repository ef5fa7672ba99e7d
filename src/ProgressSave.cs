using System;

/// <summary>
/// The player's progress: one completion state per level, the levels of every stage one after
/// another in stage order.
/// </summary>
[Serializable]
public class ProgressSave : SaveGame
{
    public CompletionState[] levels;
}
