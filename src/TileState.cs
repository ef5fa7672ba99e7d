using UnityEngine;

/// <summary>
/// One entry of a tile's history. A class, so a stored entry can still be changed through Peek.
/// </summary>
public class TileState {
    public ColorState tileColor;
    public ColorState poolColor = ColorState.empty;
    public bool interactable = true;
    public bool switchPower;
    public Vector2 colorSource = Vector2.zero;

    public TileState(ColorState tileColor) {
        this.tileColor = tileColor;
    }

    public TileState(ColorState tileColor, ColorState poolColor) {
        this.tileColor = tileColor;
        this.poolColor = poolColor;
    }

    public TileState(ColorState tileColor, bool interactable) {
        this.tileColor = tileColor;
        this.interactable = interactable;
    }
}
