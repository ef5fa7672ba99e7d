/*
 * Static front for tile sound effects, all played as one-shots through one AudioSource added to a
 * single scene instance. Each method pulls its asset from SoundManager's static properties. Mostly
 * these are fixed sounds from TileSpecificSounds or random picks from a set. The click and nudge
 * sounds can instead ask a MusicalNoteSet for a note in the current chord of the level's music.
 */
using UnityEngine;

public class TileAudioManager : MonoBehaviour
{
    private AudioSource audioSource;
    
    /// <summary>
    /// Assigned in Awake, so the last manager to wake wins. Calling any static method before one
    /// exists has no source to play through.
    /// </summary>
    private static TileAudioManager Instance { get; set; }

    private void Awake()
    {
        Instance = this;
        // PlayOneShot layers clips on this one source, so overlapping effects don't cut each other
        // off.
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    // Play a note from the music's currently playing chord if note mode is enabled
    public static void PlayClickSound()
    {
        // In Note mode the click is pitched to the current chord at the set's volume. Any other
        // mode plays a random clip from the same note set.
        if (SoundManager.currentMode == TileSoundMode.Note)
            Instance.audioSource.PlayOneShot(SoundManager.TileClickNotes.GetHarmonizingTone(LevelManager.Instance.musicMaster), 
                                             SoundManager.TileClickNotes.volume);
        else
            Instance.audioSource.PlayRandomFromSetOneShot(SoundManager.TileClickNotes);
    }

    // Play the on/off click when switch tiles are clicked
    public static void PlaySwitchClick() => Instance.audioSource.PlayMySoundOneShot(SoundManager.OtherTileSounds.switchTileToggleClick);
    
    public static void PlayPoolSound() => Instance.audioSource.PlayRandomFromSetOneShot(SoundManager.PoolClickSounds);

    // Play a note from the music's currently playing chord
    public static void PlayNudgeSound() => Instance.audioSource.PlayOneShot(SoundManager.JiggleNotes.GetHarmonizingTone(LevelManager.Instance.musicMaster), 
                                                 SoundManager.JiggleNotes.volume);

    public static void PlayGearSound() => Instance.audioSource.PlayMySoundOneShot(SoundManager.OtherTileSounds.gearSound);
    
    // Plays when a gear starts to lift off
    public static void PlayGearStartSound() => Instance.audioSource.PlayMySoundOneShot(SoundManager.OtherTileSounds.gearStartSound);

    public static void PlayUndoSound() => Instance.audioSource.PlayRandomFromSetOneShot(SoundManager.UndoSounds);

    public static void PlayWhoosh() => Instance.audioSource.PlayMySoundOneShot(SoundManager.OtherTileSounds.whoosh);

    public static void PlayDestroySound() { }

    public static void PlayGrowPoolSound() => Instance.audioSource.PlayMySoundOneShot(SoundManager.OtherTileSounds.growPool);

    public static void PlayPuzzleExitSound() => Instance.audioSource.PlayMySoundOneShot(SoundManager.OtherTileSounds.puzzleExitSound);
}
