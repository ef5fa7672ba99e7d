/*
 * Serializable pairing of a clip with its playback volume, from 0 to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    public AudioClip clip;

    [Range(0f, 1f)] 
    public float volume = 1f;
}
