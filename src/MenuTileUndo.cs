/*
 * Undoes the player's menu tile moves once they stop. Each move raises a counter and restarts the
 * timer. After waitingPeriod seconds with no new move, the moves are undone one at a time at
 * random intervals.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuTileUndo : MyMonoBehaviour
{
    void Awake()
    {
        Tile.UserMoveEvent += CountMove;
    }

    void OnDestroy()
    {
        Tile.UserMoveEvent -= CountMove;
    }

    public float waitingPeriod = 5;
    public float undoIntervalMin = 0.9f, undoIntervalMax = 1.5f;
    int currentNumMoves;
    Coroutine undoRoutine;

    void CountMove()
    {
        this.currentNumMoves++;

        // A new move during the undo loop also restarts the full wait.
        StopMyCoroutine(undoRoutine);
        undoRoutine = StartCoroutine(UndoMoves());
    }


    IEnumerator UndoMoves()
    {
        yield return new WaitForSeconds(waitingPeriod);

        while(currentNumMoves > 0)
        {
            Tile.TriggerUndoMove();
            currentNumMoves--;
            // With the defaults, each wait lasts between 0.9 and 1.5 s, so undoing three moves
            // takes at least 2.7 s of waiting.
            yield return new WaitForSeconds(Random.Range(undoIntervalMin, undoIntervalMax));
        }
    }
}
