/// <summary>
/// The twelve notes from C = 0 to B = 11; the values index note clips and wrap modulo 12.
/// </summary>
public enum MusicalNote {
    C,
    Cs,
    D,
    Ds,
    E,
    F,
    Fs,
    G,
    Gs,
    A,
    As,
    B
}
