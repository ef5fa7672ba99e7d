using UnityEngine;

/// <summary>
/// The scene's colours and materials. The arrays are indexed by (int)ColorState, so each needs one
/// entry per colour, empty included.
/// </summary>
public class Palette : MonoBehaviour {
    public static Palette Instance;

    /// <summary>
    /// Each tile material carries its colour as _PreColor, which a tile's colour sweep reads.
    /// </summary>
    public Material[] tileMats;
    public Material[] goalMats;
    public Material[] glowMats;
    public Color[] poolColors;

    public AnimationCurve tileGrowCurve;
    public AnimationCurve uiTransitionCurve;

    /// <summary>
    /// A sprite line: a SpriteRenderer and a Line.
    /// </summary>
    public GameObject linePrefab;

    public Color completeLevelButtonColor;
    public Color parLevelButtonColor;

    void Awake() {
        Instance = this;
    }

    public Material GetTileMat(ColorState color) {
        return tileMats[(int)color];
    }

    public Material GetGoalMat(ColorState color) {
        return goalMats[(int)color];
    }

    public Material GetGlowMat(ColorState color) {
        return glowMats[(int)color];
    }

    public Color GetPoolColor(ColorState color) {
        return poolColors[(int)color];
    }
}
