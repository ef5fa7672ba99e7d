/*
 * Implements a tile that is used up when the player acts on it. Its primary action spreads its
 * color, then removes the tile from play by detaching it from its neighbors and switches and
 * shrinking its mesh to nothing. For undo, GetCurrentState, TileStateChangedFrom and ResetTileTo
 * record and compare whether the tile is still interactable alongside its color, so a reset can
 * bring a destroyed tile back with a grow animation and link it up again. Killing and reviving
 * share one coroutine slot, so starting either animation cancels the other.
 */
using UnityEngine;

public class GetsDestroyed : Tile
{
    public override TileType TypeOfTile
    {
        get => TileType.GetsDestroyed;
    }

    public GameObject destroyPrefab;
    /// <summary>
    /// Shared by every instance and filled on the first read of LinePrefab from the static palette,
    /// so palette has to be set before the first tile builds its sign.
    /// </summary>
    private static GameObject linePrefab;
    private static GameObject LinePrefab
    {
        get
        {
            if (linePrefab == null)
            {
                linePrefab = palette.linePrefab;
            }
            return linePrefab;
        }
    }
    private Material destroyMaterial;
    private bool previousActiveState;
    private Coroutine destroyRoutine;
    private static readonly float killAnimationDuration = 0.6f;
    private static readonly float reviveAnimationDuration = 0.3f;

    protected override void TileTypeAddOns()
    {
        destroyMaterial = palette.GetGoalMat(ColorState.empty);
        MakeDestroySign();
    }

    /// <summary>
    /// A destroyed tile reports no color at all, even though KillTile leaves tileColor as it was.
    /// </summary>
    public override bool HasColor(ColorState c)
    {
        if (!interactable) return false;
        return base.HasColor(c);
    }

    /// <summary>
    /// Only a colored, active tile can be used; an empty one has nothing to spread.
    /// </summary>
    public override bool IsUserMoveValid()
    {
        if (tileColor != ColorState.empty && tileIsActive)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always false, because acting on this tile always destroys it and so changes its state.
    /// </summary>
    public override bool IsUserMoveRedundant()
    {
        return false;
    }

    public override void PrimaryAction()
    {
        // Color spreads first, while the tile is still linked; KillTile then removes it from every
        // neighbor's and switch's list.
        SpreadColor();
        KillTileWithAnimation();
        TileAudioManager.PlayClickSound();
        TileAudioManager.PlayWhoosh();
    }

    private void MakeDestroySign()
    {
        GameObject newLine = Instantiate(LinePrefab, transform.position, transform.rotation);
        newLine.transform.parent = tileMesh.transform;
        Line lineScript = newLine.GetComponent<Line>();

        // For even side counts the sign runs from vertex 0 through the center to the opposite
        // vertex. For odd counts it ends at distance offsetApothem in the direction opposite
        // vertex 0.
        if (numSides % 2 == 0)
        {
            lineScript.Draw(offsetVerts[0], -offsetVerts[0], 0.08f, destroyMaterial);
        }
        else
        {
            lineScript.Draw(offsetVerts[0], -offsetVerts[0].normalized * offsetApothem, 0.08f, destroyMaterial);
        }
    }

    // This does some cleanup, so it isn't the inverse of ReviveTile()
    private void KillTile()
    {
        this.enabled = false;
        interactable = false;
        mover.interactable = false;
        // Neighbors and switches drop this tile, and switches stop highlighting it.
        for (int i = 0; i < adjTiles.Count; i++)
        {
            adjTiles[i].RemoveTileFromNeighbors(this);
        }
        if (switchesForThisTile != null)
        {
            for (int i = 0; i < switchesForThisTile.Count; i++)
            {
                switchesForThisTile[i].RemoveTileFromSwitch(this);
                switchesForThisTile[i].StopHighlightFromTile(this);
            }
        }
    }

    private void ReviveTile()
    {
        this.enabled = true;
        interactable = true;
        mover.interactable = true;
        HoverScaleReset();
        for (int i = 0; i < adjTiles.Count; i++)
        {
            // Pivot neighbors do not get this tile back on revive, although KillTile removed it
            // from them too.
            if (adjTiles[i].TypeOfTile != TileType.Pivot)
                adjTiles[i].AddTileToNeighbors(this);
        }
        if (switchesForThisTile != null)
        {
            for (int i = 0; i < switchesForThisTile.Count; i++)
            {
                switchesForThisTile[i].AddTileToSwitch(this);
            }
        }
    }

    public override bool CurrentGoalState()
    {
        // The goal counts as met once the tile has been destroyed.
        return !interactable;
    }

    protected override void ResetTileTo(TileState tileState)
    {
        // Revives only if the tile is currently destroyed; in every changed case the color is
        // restored with the negated colorSource.
        if (TileStateChangedFrom(tileState))
        {
            if (!interactable)
            {
                ReviveTileWithAnimation();
            }
            SetTileColor(tileState.tileColor, -tileState.colorSource);
            ReportIfGoalStateHasChanged();
        }
    }

    protected override TileState GetCurrentState()
    {
        return new TileState(tileColor, interactable);
    }

    protected override bool TileStateChangedFrom(TileState lastTurn)
    {
        // The interactable flag is part of the saved state, so an undo that differs only in
        // whether the tile was alive still counts as a change.
        return base.TileStateChangedFrom(lastTurn) || (lastTurn.interactable != interactable);
    }

    private void KillTileWithAnimation()
    {
        // Cancels a running kill or revive so two scale coroutines never fight over the mesh. The
        // logical kill happens at once, before the 0.6 s shrink ends.
        StopMyCoroutine(destroyRoutine);
        KillTile();
        destroyRoutine = StartCoroutine(tileMesh.transform.LerpScaleTo(Vector3.zero, killAnimationDuration, Palette.Instance.uiTransitionCurve));
    }

    private void ReviveTileWithAnimation()
    {
        StopMyCoroutine(destroyRoutine);
        ReviveTile();
        // Scale restarts at zero rather than at the current scale, so a revive during an
        // unfinished shrink jumps to nothing, then eases up to full size over 0.3 s.
        destroyRoutine = StartCoroutine(tileMesh.transform.LerpScale(Vector3.zero, Vector3.one, reviveAnimationDuration, AnimationCurve.EaseInOut(0, 0, 1, 1)));

    }
}
