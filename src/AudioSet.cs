using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/AudioSet")]
public class AudioSet : ScriptableObject
{
    /// <summary>
    /// Candidates for a random pick; all play at the set's volume.
    /// </summary>
    public AudioClip[] audioclips;
    public float volume = 1f;
}
