/*
 * Hides a set of menu tiles on screens narrower than 1.4:1, then initializes the fader.
 */
using UnityEngine;

public class MenuTileAdjuster : MonoBehaviour {

	public GameObject tilesToToggle;
	public FadeTiles fader;

	void Awake () {
		ToggleTiles ();
		fader.Initialize ();
	}

	void ToggleTiles () {
		if (Camera.main.aspect < 1.4f)  {
			tilesToToggle.SetActive (false);
		}
	}

}
