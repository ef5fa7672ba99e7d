using System.Collections;
using UnityEngine;

public class MyMonoBehaviour : MonoBehaviour {

    public void StopMyCoroutine(Coroutine routine) {
        if (routine != null) {
            StopCoroutine(routine);
        }
    }

    /// <summary>
    /// Waits, then runs the routine inside this one, so stopping this coroutine stops the routine
    /// too.
    /// </summary>
    public IEnumerator DoRoutineAfterSeconds(IEnumerator routine, float seconds) {
        yield return new WaitForSeconds(seconds);
        while (routine.MoveNext()) {
            yield return routine.Current;
        }
    }
}
