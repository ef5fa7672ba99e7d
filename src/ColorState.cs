/// <summary>
/// The colours a tile or pool can show. empty and none are the same value: an empty tile or pool.
/// </summary>
public enum ColorState {
    empty,
    none = empty,
    red,
    yellow,
    blue,
    green,
    orange,
    purple
}
