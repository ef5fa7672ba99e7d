/*
 * Adds extension helpers for picking a random array element, playing and fading audio sources,
 * fading canvas groups, and animating image colours, anchored positions and scales. Each routine
 * advances its clock by Time.deltaTime once per yielded frame and sets its value from the fraction
 * elapsed over duration. After the loop it writes the exact target, so a 0.5 s fade at 0.1 s
 * frames uses the fractions 0, 0.2, 0.4, 0.6 and 0.8 and then lands on the end value. A duration
 * of zero or less skips the loop and jumps straight to the target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers on arrays, audio sources, UI parts and transforms. The routines are meant for
/// StartCoroutine; each ends exactly on its target value.
/// </summary>
public static class Extensions {

    public static T RandomElement<T>(this T[] array) {
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
        // come out; an empty array throws.
        return array[Random.Range(0, array.Length)];
    }

    // AudioSource

    public static void PlayRandomFromSet(this AudioSource source, AudioSet set) {
        // Play replaces the source's clip and volume and stops whatever it was playing before.
        source.clip = set.audioclips.RandomElement();
        source.volume = set.volume;
        source.Play();
    }

    public static void PlayRandomFromSetOneShot(this AudioSource source, AudioSet set) {
        // A one-shot leaves the source's clip and volume as they are, so it can overlap what the
        // source is already playing.
        source.PlayOneShot(set.audioclips.RandomElement(), set.volume);
    }

    public static void PlayMySound(this AudioSource source, Sound sound) {
        source.SetToSound(sound);
        source.Play();
    }

    public static void PlayMySoundOneShot(this AudioSource source, Sound sound) {
        source.PlayOneShot(sound.clip, sound.volume);
    }

    public static void SetToSound(this AudioSource source, Sound sound) {
        source.clip = sound.clip;
        source.volume = sound.volume;
    }

    /// <summary>
    /// The source keeps playing at volume zero.
    /// </summary>
    public static IEnumerator FadeOut(this AudioSource source, float duration) {
        // The start volume is read at the first step, not at this call.
        return source.LerpVolumeTo(0f, duration);
    }

    public static IEnumerator FadeOutAndStop(this AudioSource source, float duration) {
        // The fade is stepped by hand and each frame's yield is passed on, so Stop runs only after
        // the volume reaches zero.
        IEnumerator fade = source.FadeOut(duration);
        while (fade.MoveNext()) {
            yield return fade.Current;
        }
        source.Stop();
    }

    /// <summary>
    /// A source that is not playing starts from silence; a playing one fades from its volume.
    /// </summary>
    public static IEnumerator FadeInTo(this AudioSource source, float volume, float duration) {
        // This check and Play happen at the call, before the coroutine starts, unlike the fade
        // itself.
        if (!source.isPlaying) {
            source.volume = 0f;
            source.Play();
        }
        return source.LerpVolumeTo(volume, duration);
    }

    public static IEnumerator LerpVolumeTo(this AudioSource source, float volume, float duration) {
        float start = source.volume;
        float currentTime = 0f;
        while (currentTime < duration) {
            source.volume = Mathf.Lerp(start, volume, currentTime / duration);
            currentTime += Time.deltaTime;
            yield return null;
        }
        source.volume = volume;
    }

    /// <summary>
    /// The playing position in seconds, from the sample position.
    /// </summary>
    public static float CorrectedTime(this AudioSource source) {
        // The sample position is divided by the clip's sample rate, so 88200 samples at 44100 Hz
        // gives 2 s.
        return (float)source.timeSamples / source.clip.frequency;
    }

    // CanvasGroup

    public static void DisableAndHide(this CanvasGroup group) {
        group.alpha = 0f;
        group.interactable = false;
        group.blocksRaycasts = false;
    }

    /// <summary>
    /// interactable (and blocksRaycasts) is set when the fade ends.
    /// </summary>
    public static IEnumerator FadeIn(this CanvasGroup group, float duration, bool interactable) {
        return group.FadeTo(1f, duration, interactable);
    }

    public static IEnumerator FadeOut(this CanvasGroup group, float duration, bool interactable) {
        return group.FadeTo(0f, duration, interactable);
    }

    private static IEnumerator FadeTo(this CanvasGroup group, float alpha, float duration,
                                      bool interactable) {
        float start = group.alpha;
        float currentTime = 0f;
        while (currentTime < duration) {
            group.alpha = Mathf.Lerp(start, alpha, currentTime / duration);
            currentTime += Time.deltaTime;
            yield return null;
        }
        group.alpha = alpha;
        group.interactable = interactable;
        // Both flags take the same value, so a group faded out as non-interactable also stops
        // catching clicks.
        group.blocksRaycasts = interactable;
    }

    // Image

    public static IEnumerator LerpColor(this Image image, Color start, Color end, float duration) {
        float currentTime = 0f;
        while (currentTime < duration) {
            image.color = Color.Lerp(start, end, currentTime / duration);
            currentTime += Time.deltaTime;
            yield return null;
        }
        image.color = end;
    }

    // RectTransform

    public static IEnumerator LerpRectPosition(this RectTransform rect, Vector2 start, Vector2 end,
                                               float duration, AnimationCurve curve) {
        float currentTime = 0f;
        while (currentTime < duration) {
            // The curve shapes the progress, but the end position is still written exactly after
            // the loop.
            rect.anchoredPosition = start + (end - start) * curve.Evaluate(currentTime / duration);
            currentTime += Time.deltaTime;
            yield return null;
        }
        rect.anchoredPosition = end;
    }

    // Transform

    public static IEnumerator LerpScaleTo(this Transform transform, Vector3 end, float duration,
                                          AnimationCurve curve) {
        // The current scale is read now, when LerpScaleTo is called, because this method is not
        // itself an iterator.
        return transform.LerpScale(transform.localScale, end, duration, curve);
    }

    public static IEnumerator LerpScale(this Transform transform, Vector3 start, Vector3 end,
                                        float duration, AnimationCurve curve) {
        float currentTime = 0f;
        while (currentTime < duration) {
            transform.localScale = start + (end - start) * curve.Evaluate(currentTime / duration);
            currentTime += Time.deltaTime;
            yield return null;
        }
        transform.localScale = end;
    }

    // LineRenderer

    public static float GetLength(this LineRenderer line) {
        float length = 0f;
        // The loop sums the lengths between consecutive points, so fewer than two points give 0.
        for (int i = 1; i < line.positionCount; i++) {
            length += (line.GetPosition(i) - line.GetPosition(i - 1)).magnitude;
        }
        return length;
    }
}
