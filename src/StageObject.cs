using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Stage")]
public class StageObject : ScriptableObject
{
    /// <summary>
    /// The puzzle prefabs of this stage, in play order.
    /// </summary>
    public Puzzle[] puzzles;

    public MusicSet music;

    /// <summary>
    /// The stage's place in LevelDatabase, so it must match the load order of the Stages folder.
    /// </summary>
    public int index;

    /// <summary>
    /// The first stage is always unlocked; any other once every level of the stage before it is
    /// complete or par.
    /// </summary>
    public bool Unlocked
    {
        get
        {
            return index == 0 ||
                   LevelDatabase.NumCompletedAndParInStage(index - 1).x == LevelDatabase.GetStage(index - 1).puzzles.Length;
        }
    }
}
