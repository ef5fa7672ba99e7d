using UnityEngine;

/// <summary>
/// Grows the menu tiles under this object in and shrinks them away.
/// </summary>
public class FadeTiles : MonoBehaviour {

    private Tile[] tiles;

    /// <summary>
    /// Takes the child tiles still active, so tiles hidden beforehand are left out. Only collects
    /// them, so it can run before the tiles have woken.
    /// </summary>
    public void Initialize() {
        tiles = GetComponentsInChildren<Tile>();
    }

    public void Enter() {
        for (int i = 0; i < tiles.Length; i++) {
            tiles[i].EnterByGrowing();
        }
    }

    public void Leave() {
        for (int i = 0; i < tiles.Length; i++) {
            tiles[i].LeaveByShrinking();
        }
    }
}
