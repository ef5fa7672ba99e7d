using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tile that powers other tiles. Clicking it is a move that flips its power; after switchDelay
/// its tiles grow active or shrink inactive. A pulsing line runs to each of its tiles.
/// </summary>
public class Switch : Tile {
    public override TileType TypeOfTile {
        get { return TileType.Switch; }
    }

    /// <summary>
    /// Less than Tile.lerpDuration: the tiles' scale change takes the rest of it.
    /// </summary>
    public static float switchDelay = 0.15f;
    private static float lineWidth = 0.1f;

    public bool switchPower;
    public bool SwitchPower {
        get { return switchPower; }
    }

    /// <summary>
    /// The tiles this switch powers.
    /// </summary>
    public Tile[] poweredTiles;

    // The powered tiles still in play: destroyed tiles leave it and revived ones rejoin.
    private List<Tile> linkedTiles;
    private Dictionary<Tile, PulseEffect> lines;
    private SwitchTileAudio switchAudio;

    protected override bool Hoverable {
        get { return true; }
    }

    protected override void TileTypeAwake() {
        // A switch has no goal colour and takes no colour from its neighbours.
        isWildcard = true;
        interactable = false;

        linkedTiles = new List<Tile>(poweredTiles);
        lines = new Dictionary<Tile, PulseEffect>();
        for (int i = 0; i < poweredTiles.Length; i++) {
            poweredTiles[i].AddSwitch(this);
            lines.Add(poweredTiles[i], MakeLine(poweredTiles[i]));
        }
    }

    protected override void AddAudio() {
        switchAudio = gameObject.AddComponent<SwitchTileAudio>();
    }

    protected override void TileTypeInitialization() {
        // Every switch has registered by now, so a tile with two switches is judged by both.
        for (int i = 0; i < poweredTiles.Length; i++) {
            if (!poweredTiles[i].IsPowered()) {
                StartCoroutine(poweredTiles[i].InactivateAfterGrowth());
            }
        }
        if (switchPower) {
            switchAudio.StartSwitchSound(false);
        }
    }

    private PulseEffect MakeLine(Tile tile) {
        GameObject lineObject = new GameObject("switch line");
        lineObject.transform.SetParent(transform, false);

        LineRenderer lineRenderer = lineObject.AddComponent<LineRenderer>();
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, tile.transform.position);
        lineRenderer.widthMultiplier = lineWidth;

        PulseEffect pulse = lineObject.AddComponent<PulseEffect>();
        pulse.InitializeMaterial();
        pulse.StartPulsing();
        return pulse;
    }

    public override bool IsUserMoveValid() {
        return true;
    }

    public override bool IsUserMoveRedundant() {
        return false;
    }

    public override void PrimaryAction() {
        SetPower(!switchPower, true);
    }

    protected override TileState GetCurrentState() {
        return new TileState(tileColor) { switchPower = switchPower };
    }

    protected override void ResetTileTo(TileState tileState) {
        // Undo and reset bring the power back quietly; the undo has its own sound.
        if (tileState.switchPower != switchPower) {
            SetPower(tileState.switchPower, false);
        }
        base.ResetTileTo(tileState);
    }

    private void SetPower(bool power, bool click) {
        switchPower = power;
        if (power) {
            switchAudio.StartSwitchSound(click);
        }
        else {
            switchAudio.EndSwitchSound(click);
        }
        StartCoroutine(ToggleTilesAfterDelay());
    }

    private IEnumerator ToggleTilesAfterDelay() {
        yield return new WaitForSeconds(switchDelay);
        // Each tile follows IsPowered at this moment, so quick repeated toggles settle correctly.
        for (int i = 0; i < linkedTiles.Count; i++) {
            linkedTiles[i].ToggleTileAlternate();
        }
    }

    public void HighlightFromTile(Tile tile) {
        lines[tile].SpeedUp();
        lines[tile].Thicken();
    }

    public void StopHighlightFromTile(Tile tile) {
        lines[tile].SlowDown();
        lines[tile].Thin();
    }

    public void RemoveTileFromSwitch(Tile tile) {
        linkedTiles.Remove(tile);
        lines[tile].gameObject.SetActive(false);
    }

    /// <summary>
    /// A revived tile catches up with any power change it missed while it was gone.
    /// </summary>
    public void AddTileToSwitch(Tile tile) {
        linkedTiles.Add(tile);
        lines[tile].gameObject.SetActive(true);
        tile.ToggleTileAlternate();
    }

    protected override void OnMouseEnter() {
        base.OnMouseEnter();
        for (int i = 0; i < linkedTiles.Count; i++) {
            linkedTiles[i].HighlightOutline();
        }
    }

    protected override void OnMouseExit() {
        base.OnMouseExit();
        for (int i = 0; i < linkedTiles.Count; i++) {
            linkedTiles[i].StopHighlightingOutline();
        }
    }
}
