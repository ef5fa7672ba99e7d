using System.Collections;
using UnityEngine;

/// <summary>
/// A ring on the background that spreads out and fades after a solve.
/// </summary>
public class RippleEffect : MonoBehaviour {

    public float duration = 1.5f;
    public float endScale = 20f;

    private Material material;
    private Color startColor;

    void Awake() {
        material = GetComponent<Renderer>().material;
        startColor = material.color;
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Starts a ripple from the centre; a ripple still running starts over.
    /// </summary>
    public void Drop() {
        StopAllCoroutines();
        StartCoroutine(Ripple());
    }

    IEnumerator Ripple() {
        float currentTime = 0f;
        Color color = startColor;

        while (currentTime < duration) {
            float lerpTime = currentTime / duration;

            transform.localScale = Vector3.one * endScale * lerpTime;
            color.a = startColor.a * (1f - lerpTime);
            material.color = color;

            currentTime += Time.deltaTime;
            yield return null;
        }

        transform.localScale = Vector3.zero;
    }
}
