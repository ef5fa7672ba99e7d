/*
 * Asset grouping a piece's layered sounds, per-layer half-length flags and the chord timeline.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/MusicSet")]
public class MusicSet : ScriptableObject
{
    public Sound[] layers;
    [Space]
    [Tooltip("half duration tracks")] public bool[] halfLength;

    public MusicTimeline timeline;
}
