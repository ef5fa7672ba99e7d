using System.Collections;
using UnityEngine;

/// <summary>
/// Scene 0: caches the fonts, then loads the menu.
/// </summary>
public class Boot : MonoBehaviour {

    public FontCacher fontCacher;

    IEnumerator Start() {
        yield return fontCacher.StartCache();

        GameManager.LoadMenuAsyncOp();
    }
}
