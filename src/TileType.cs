/// <summary>
/// The kind a Tile reports through TypeOfTile; Switch overrides it to return Switch.
/// </summary>
public enum TileType {
    Regular,
    Pivot,
    HoldsTwo,
    GetsDestroyed,
    Switch
}
