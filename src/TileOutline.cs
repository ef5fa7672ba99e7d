using System.Collections;
using UnityEngine;

/// <summary>
/// The ring round a tile. It shows the goal material of its tile's goal colour, and the glow
/// material while the goal is reached, while highlighted, or during a flash.
/// </summary>
public class TileOutline : MonoBehaviour {
    private static float flashDuration = 0.25f;

    private MeshRenderer rend;
    private Tile tile;

    private bool glowing;
    private bool highlighted;
    private bool flashing;

    void Awake() {
        rend = GetComponent<MeshRenderer>();
        tile = GetComponentInParent<Tile>();
        Show();
    }

    public void Highlight() {
        highlighted = true;
        Show();
    }

    public void StopHighlighting() {
        highlighted = false;
        Show();
    }

    public void Glow() {
        glowing = true;
        Show();
    }

    public void StopGlowing() {
        glowing = false;
        Show();
    }

    public void Flash() {
        StartCoroutine(FlashRoutine());
    }

    private IEnumerator FlashRoutine() {
        flashing = true;
        Show();
        yield return new WaitForSeconds(flashDuration);
        flashing = false;
        Show();
    }

    private void Show() {
        if (glowing || highlighted || flashing) {
            rend.material = Palette.Instance.GetGlowMat(tile.goalColor);
        }
        else {
            rend.material = Palette.Instance.GetGoalMat(tile.goalColor);
        }
    }
}
