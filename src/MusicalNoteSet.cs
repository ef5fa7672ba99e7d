/*
 * Picks the clip for a note in the music's current chord, using the note's enum value as the
 * audioclips index.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/Musical Note Set")]
public class MusicalNoteSet : AudioSet
{
    public AudioClip GetHarmonizingTone(DynamicMusic dynamicMusic)
    {
        var note = dynamicMusic.music.timeline.GetHarmonizedNote(dynamicMusic.GetCurrentTime());
        return audioclips[(int)note];
    }
}
