using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Grows its object a little while the pointer is over it.
/// </summary>
public class UIHoverGrow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public float hoverScale = 1.1f;
    public float duration = 0.12f;

    private Vector3 normalScale;

    void Awake() {
        normalScale = transform.localScale;
    }

    /// <summary>
    /// A disabled or pooled object goes back to its normal size.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();
        transform.localScale = normalScale;
    }

    public void OnPointerEnter(PointerEventData eventData) {
        ScaleTo(normalScale * hoverScale);
    }

    public void OnPointerExit(PointerEventData eventData) {
        ScaleTo(normalScale);
    }

    void ScaleTo(Vector3 scale) {
        StopAllCoroutines();
        StartCoroutine(transform.LerpScaleTo(scale, duration, Palette.Instance.uiTransitionCurve));
    }
}
