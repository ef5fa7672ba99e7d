/// <summary>
/// Note plays a chord tone of the music on a click; Click plays a random clip of the set.
/// </summary>
public enum TileSoundMode {
    Note,
    Click
}
