/*
 * Plays layered music with one looping AudioSource per layer, choosing the layer from a progress
 * fraction between 0 and 1. PlayMusic must run first because it creates the sources that FadeOut,
 * GetCurrentTime and CheckForTransition index with the static CurrentLayer. A transition starts
 * the new layer at the old one's sample position, fades it in and fades the old one out.
 */
using UnityEngine;

public class DynamicMusic : MyMonoBehaviour {
    public static int CurrentLayer { get; private set; }
    public MusicSet music;

    AudioSource[] speakers;
    /// <summary>
    /// Kept so a later transition can stop a fade-in that is still running before starting its own.
    /// </summary>
    Coroutine enterRoutine;
    public float crossfadeDuration = 1f;

    private void Awake() {
        CurrentLayer = 0;
    }

    public Coroutine FadeOut(float duration) {
        return StartCoroutine(speakers[CurrentLayer].FadeOut(duration));
    }

    public float GetCurrentTime() {
        return speakers[CurrentLayer].CorrectedTime();
    }

    public void PlayMusic(MusicSet musicToPlay, float stageProgress) {
        if (musicToPlay == null) {
            return;
        }
        music = musicToPlay;
        Initialize();

        var musicLevel = PuzzleProgressToMusicLevel(stageProgress);
        StartPlaying(musicLevel);
    }

    void Initialize() {
        speakers = new AudioSource[music.layers.Length];
        for (var i = 0; i < music.layers.Length; i += 1) {
            speakers[i] = gameObject.AddComponent<AudioSource>();
            speakers[i].loop = true;
            speakers[i].playOnAwake = false;
        }
    }

    void StartPlaying(int level) {
        CurrentLayer = level;

        speakers[CurrentLayer].PlayMySound(
          music.layers[CurrentLayer]);
    }

    void Transition(int level) {
        if (CurrentLayer == level) {
            return;
        }
        // Carrying the sample position over keeps the new layer in time with the old one; for
        // half-length layers it is halved, e.g. 88200 becomes 44100.
        var previousTimeSamples = speakers[CurrentLayer].timeSamples;
        if (music.halfLength[level]) {
            previousTimeSamples = previousTimeSamples / 2;
        }

        speakers[level].clip = music.layers[level].clip;
        speakers[level].timeSamples = previousTimeSamples;

        speakers[level].volume = 0f;
        speakers[level].Play();
        StopMyCoroutine(enterRoutine);
        enterRoutine = StartCoroutine(speakers[level]
            .LerpVolumeTo(music.layers[level].volume, crossfadeDuration));

        // This fade must start before CurrentLayer changes, because it still needs the outgoing
        // layer's index.
        StartCoroutine(
            speakers[CurrentLayer].FadeOutAndStop(crossfadeDuration)
        );
        CurrentLayer = level;
    }

    int PuzzleProgressToMusicLevel(float fraction) {
        // Truncation means only a fraction of exactly 1 reaches the last layer, e.g. 4 layers at
        // 0.5 gives 3 * 0.5 = 1.5, which becomes layer 1.
        float notesUnlocked = (music.layers.Length - 1) * fraction;
        return (int)notesUnlocked;
    }

    public void CheckForTransition(float progress) {
        var newLevel = PuzzleProgressToMusicLevel(progress);
        if (newLevel != CurrentLayer) {
            Transition(newLevel);
        }
    }
}
