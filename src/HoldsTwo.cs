/*
 * Implements a tile with two color slots: the outer tile color and an inner pool drawn by an
 * InnerPool child. Recoloring a colored tile pushes its old color into the pool. Clearing the tile
 * while the pool is full releases the pool color outward instead of leaving the tile empty. The
 * primary action spreads the outer color and then squeezes the pool out the same way. The state
 * saved for undo includes poolColor, and SetInnerPoolColor keeps that field and the InnerPool
 * visual in step.
 */
using UnityEngine;

public class HoldsTwo : Tile
{
    public override TileType TypeOfTile
    {
        get => TileType.HoldsTwo;
    }

    protected override bool Hoverable
    {
        // The tile stays hoverable while the pool holds a color, even when the base rules say no.
        get => base.Hoverable || poolColor != ColorState.empty;
    }

    public GameObject poolPrefab;
    public ColorState poolColor;
    private InnerPool innerPool;
    private static float evenShapeSizeFactor = 0.3f;

    protected override void TileTypeAddOns()
    {
        GameObject newPool = Instantiate(poolPrefab, transform.position, Quaternion.identity);
        newPool.transform.parent = tileMesh.transform;
        innerPool = newPool.GetComponent<InnerPool>();

        // This is the length of the midpoint of the edge between vertices 0 and 1, which is the
        // center-to-edge distance for a shape centered at the origin. evenOffset is 1 for even
        // side counts and 0 for odd ones: a hexagon gets a pool 0.7 of that length, a triangle the
        // full length.
        float apothemLength = ((offsetVerts[0] + offsetVerts[1])/2f).magnitude;
        int evenOffset = (numSides+1) % 2;
        innerPool.MakePool(apothemLength * (1 - evenShapeSizeFactor * evenOffset), poolColor);
    }


    public override bool HasColor(ColorState c)
    {
        // A color held only in the pool also counts.
        return base.HasColor(c) || c == poolColor;
    }

    protected override void ChangeColorAction(ColorState newColor, Tile sourceTile)
    {
        if (tileColor == ColorState.empty) // cases where the tile starts out black
        {
            base.ChangeColorAction(newColor, sourceTile);
        }
        else if (newColor != ColorState.empty) // just a color
        {
            // The outgoing outer color overwrites the pool, so whatever the pool held before is
            // lost.
            SetInnerPoolColor(tileColor);
            base.ChangeColorAction(newColor, sourceTile);
        }
        else if (poolColor != ColorState.empty) // setting to black, pool has color
        {
            // Clearing a tile whose pool is full does not blank it: the pool color moves outward
            // and the pool empties.
            SqueezeInnerPool();
        }
        else  // setting to black, and los pool
        {
            base.ChangeColorAction(newColor, sourceTile);
        }
    }

    /// <summary>
    /// Same four cases as the Tile-source overload, for a change that comes with a relative
    /// position.
    /// </summary>
    protected override void ChangeColorAction(ColorState newColor, Vector2 relativePosition)
    {
        if (tileColor == ColorState.empty) // cases where the tile starts out black
        {
            base.ChangeColorAction(newColor, relativePosition);
        }
        else if (newColor != ColorState.empty) // just a color
        {
            SetInnerPoolColor(tileColor);
            base.ChangeColorAction(newColor, relativePosition);
        }
        else if (poolColor != ColorState.empty) // setting to black, pool has color
        {
            SqueezeInnerPool();
        }
        else  // setting to black, and los pool
        {
            base.ChangeColorAction(newColor, relativePosition);
        }
    }
    public override bool IsUserMoveValid()
    {
        // A full pool always makes a move valid, since squeezing changes the tile. With an empty
        // pool, the base rules decide for a colored tile.
        if (tileColor == ColorState.empty && poolColor == ColorState.empty)
        {
            return false;
        }
        if (poolColor != ColorState.empty)
        {
            return true;
        }
        if (tileColor != ColorState.empty)
        {
            return base.IsUserMoveValid();
        }
        return false;
    }

    public override bool IsUserMoveRedundant()
    {
        // Acting with a full pool always empties it, so such a move is never redundant.
        if (poolColor != ColorState.empty)
        {
            return false;
        }
        return base.IsUserMoveRedundant();
    }

    public override void PrimaryAction()
    {
        // deaden records that SqueezeInnerPool ran and already played the pool sound, so the click
        // is skipped.
        bool deaden = false;

        if (tileColor == ColorState.empty)//if the outer color is empty
        {
            if (poolColor == ColorState.empty)
            {
                // A fully empty tile does nothing, not even the goal report.
                return;
            }
            SqueezeInnerPool();
            deaden = true;
        }
        else
        {
            // The outer color spreads before the squeeze replaces it with the pool color.
            SpreadColor();
            if (poolColor != ColorState.empty)
            {
                SqueezeInnerPool();
                deaden = true;
            }
        }

        ReportIfGoalStateHasChanged();

        if (!deaden)
        {
            TileAudioManager.PlayClickSound();
        }
    }

    protected override void OnMouseEnter()
    {
        base.OnMouseEnter();
        // Hovering shrinks the pool's visual; leaving restores it.
        innerPool.Constrict();
    }

    protected override void OnMouseExit()
    {
        base.OnMouseExit();
        innerPool.DeConstrict();
    }

    public void SqueezeInnerPool()
    {
        // poolColor must be read here, before SetInnerPoolColor clears it.
        SetTileColor(poolColor);
        SetInnerPoolColor(ColorState.empty);
        TileAudioManager.PlayPoolSound();
    }

    private void SetInnerPoolColor(ColorState newColor)
    {
        poolColor = newColor;
        innerPool.SetColor(newColor);
    }

    protected override void ResetTileTo(TileState tileState)
    {
        if (TileStateChangedFrom(tileState))
        {
            // Restores the outer color and the pool together from the saved state.
            SetTileColor(tileState.tileColor, -tileState.colorSource);
            SetInnerPoolColor(tileState.poolColor);
            ReportIfGoalStateHasChanged();
        }
    }

    protected override TileState GetCurrentState()
    {
        return new TileState(tileColor, poolColor);
    }

    protected override bool TileStateChangedFrom(TileState lastTurn)
    {
        // Pool color is part of the state, so an undo that changes only the pool still triggers a
        // reset.
        return base.TileStateChangedFrom(lastTurn) || (lastTurn.poolColor != poolColor);
    }
}
