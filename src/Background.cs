/*
 * Reacts to each solved puzzle by dropping a ripple and playing a one-shot tone. The tone comes
 * from the par set when the score counts as mastered, otherwise from the success set, and is
 * harmonized against the level's music.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MyMonoBehaviour
{
    public RippleEffect ripple;
    public GameEventSounds gameSounds;
    public MusicalNoteSet successSounds;
    public MusicalNoteSet parSounds;

    private DynamicMusic music;
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        Puzzle.PuzzleSolvedEvent += Burst;
        Puzzle.PuzzleSolvedEvent += PlaySuccessSound;
    }

    private void Start()
    {
        music = LevelManager.Instance.musicMaster;
    }

    /// <summary>
    /// The event is static, so without unsubscribing it would keep calling handlers on this
    /// destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        Puzzle.PuzzleSolvedEvent -= Burst;
        Puzzle.PuzzleSolvedEvent -= PlaySuccessSound;
    }

    public void Burst()
    {
        ripple.Drop();
    }

    private void PlaySuccessSound()
    {
        var harmonized = Puzzle.Instance.IsMasteredScore();
        var sound = harmonized ? parSounds : successSounds;
        
        audioSource.PlayOneShot(sound.GetHarmonizingTone(music), sound.volume);
    }
}
