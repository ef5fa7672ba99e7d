// Stand-in for the Unity engine's sound device: clips are silent, sources keep and advance their
// playing position, and every Play and PlayOneShot is logged with the clip and the volume heard.
using System;
using System.Globalization;

namespace UnityEngine {
    public class AudioClip : Object {
        public int samples, frequency;
        public float length => samples / (float)frequency;

        /// <summary>
        /// In this stub the channels and stream arguments are ignored, so a clip keeps only its
        /// name, sample count and frequency, unlike Unity, which also stores the channel count.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour {
        double position;
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        public int timeSamples { get => (int)position; set => position = value; }
        public float time { get => clip == null ? 0 : (float)(position / clip.frequency); set => position = clip == null ? 0 : value * (double)clip.frequency; }

        static void Log(AudioClip clip, float volume) =>
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} volume {1:0.##}", clip.name, volume * AudioListener.volume));

        public void Play() {
            if (clip == null) return;
            isPlaying = true;
            Log(clip, volume);
        }

        public void Stop() {
            isPlaying = false;
            position = 0;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) {
            if (clip == null) { Engine.Error("PlayOneShot was called with a null AudioClip."); return; }
            Log(clip, volume * volumeScale);
        }

        internal void Advance(float seconds) {
            if (!isPlaying || destroyed) return;
            position += seconds * clip.frequency;
            if (position < clip.samples) return;
            if (loop) position %= clip.samples; else Stop();
        }
    }
}
