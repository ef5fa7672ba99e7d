/*
 * Counts clicks on menu tiles in one static counter shared by every instance, and reports the
 * title screen achievement once the total reaches 20.
 */
using UnityEngine;

public class MenuTileClickCatcher : MonoBehaviour {

	[HideInInspector] public Tile tile;

	static int counter;
	const int achievementThreshold = 20;

	void Awake () {
		tile = GetComponent<Tile> ();
	}
		
	public void OnMouseDown () {
		counter++;
		if (counter == achievementThreshold) {
			ReportAchievement ();
		}
	}

	void ReportAchievement () {
		AchievementTracker.ReportTitleScreenAchievement ();
	}
	

}
