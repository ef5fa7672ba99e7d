/*
 * Drives a switch tile's looping hum on its own added AudioSource. StartSwitchSound fades the hum
 * in to its configured volume, then hands off to Update, which rocks the volume around that level.
 * EndSwitchSound stops the oscillation and fades out. Either call can play a click first and
 * cancels the running routine, so quick toggles never leave two fades fighting.
 */
using System.Collections;
using UnityEngine;

public class SwitchTileAudio : MyMonoBehaviour
{
    public AudioSource switchAudioSource;

    private float humVolume;

    private static float lerpDuration = 0.4f;
    private static float oscillationFreq = 3.14f;
    private static float oscillationAmp = 0.1f;
    
    private Coroutine soundRoutine;
    private bool oscillate;
    private float oscillationTime;
    /// <summary>
    /// With humVolume 0.5 the volume swings between 0.4 and 0.6, once about every two seconds,
    /// since 2π / 3.14 ≈ 2.
    /// </summary>
    private float OscillationVolume => humVolume + oscillationAmp * Mathf.Cos(oscillationFreq * oscillationTime);

    private void Awake()
    {
        InitializeSwitchAudio();
    }

    private void InitializeSwitchAudio()
    {
        switchAudioSource = gameObject.AddComponent<AudioSource>();
        switchAudioSource.loop = true;
        switchAudioSource.SetToSound(SoundManager.OtherTileSounds.switchTileSound);
        // Records the volume left by SetToSound as the level to fade in to and oscillate around.
        humVolume = switchAudioSource.volume;
    }

    // Switch tile sound
    public void StartSwitchSound(bool click)
    {
        if (click) PlayClick();
        
        StopMyCoroutine(soundRoutine);
        soundRoutine = StartCoroutine(StartSoundAndOscillate());
    }

    public void EndSwitchSound(bool click)
    {
        if (click) PlayClick();
        
        // Cleared before fading, or Update would keep overwriting the fading volume.
        oscillate = false;
        
        StopMyCoroutine(soundRoutine);
        soundRoutine = StartCoroutine(switchAudioSource.FadeOutAndStop(lerpDuration));
    }
    
    private IEnumerator StartSoundAndOscillate()
    {
        yield return StartCoroutine(switchAudioSource.FadeInTo(humVolume, lerpDuration));
        StartOscillation();
    }

    private void Update()
    {
        if (!oscillate) return;
        ApplyOscillationVolume();
        oscillationTime += Time.deltaTime;
    }
    
    private void PlayClick() => TileAudioManager.PlaySwitchClick();

    private void ApplyOscillationVolume() => switchAudioSource.volume = OscillationVolume;
    
    private void StartOscillation()
    {
        oscillationTime = 0f;
        oscillate = true;
    }
}
