/// <summary>
/// Whether sound plays; on comes first, so a default SoundState is on.
/// </summary>
public enum SoundState {
    on,
    off
}
