/*
 * Pushes tiles outward when a neighbouring tile is clicked: each adjacent tile eases away for two
 * seconds, then smoothly returns to the position it had at Awake. The clicked tile's self field
 * must already be set.
 */
using UnityEngine;
using System.Collections;

public class MoveTiles : MyMonoBehaviour {

	static float moveTowardDuration = 2.5f;
	static float pushDistance = 0.06f;
	const float moveAwayDuration = 2f;

	public Vector3 InitialPosition {
		get; private set;
	}

	[HideInInspector] public Tile self;
	Vector3 vel;
	Coroutine moveRoutine;

	[HideInInspector] public bool interactable = true;


	void Awake () {
		InitialPosition = transform.localPosition;
	}


	public void MoveAwayFrom (MoveTiles source) {
		// moveRoutine holds either the push or its return leg, because _MoveAwayFrom replaces it
		// when the return starts, so whichever is running stops here.
		StopMyCoroutine (moveRoutine);
		moveRoutine = StartCoroutine (_MoveAwayFrom (source.transform));
	}
		
	/// <param name="t">From tile.</param>
	IEnumerator _MoveAwayFrom (Transform t) {

		float timer = 0;
		while (timer < moveAwayDuration) {
			MoveFrom (t);
			timer += Time.deltaTime;
			yield return null;
		}

		yield return moveRoutine = StartCoroutine (_SmoothStepToTarget (InitialPosition, moveTowardDuration));
	}

	public void MoveAdjacentTiles () {
		for (int i = 0; i < self.adjTiles.Count; i++) {
			self.adjTiles[i].mover.MoveAwayFrom (this);
		}
	}
		
	public void MoveFrom (Transform targetTile) {
		// SmoothDamp with a smooth time of 2.5 seconds approaches the target but does not reach it
		// within the 2-second push.
		transform.localPosition = 
			Vector3.SmoothDamp (transform.localPosition, TargetPosition (targetTile), ref vel, moveTowardDuration);
	}
		
	IEnumerator _SmoothStepToTarget (Vector3 end, float duration) {
		float currentTime = 0f;
		Vector3 start = transform.localPosition;

		while (currentTime < duration) {
			float lerpTime = currentTime/duration;
			float lerpFraction = Mathf.SmoothStep(0, 1, lerpTime);

			transform.localPosition = Vector3.Lerp (start, end, lerpFraction);
			currentTime += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = end;
	}

	Vector3 TargetPosition (Transform from) {
		Vector3 fromPosition = from.localPosition;

		// For example, a source at (1,0) and a start at (2,0) give (2.06,0); if the two positions
		// coincide, the direction is zero and the target is the start.
		return InitialPosition + 
			(InitialPosition - fromPosition).normalized * pushDistance;  
	}

	void OnMouseDown () {
		MoveAdjacentTiles ();
	}

}
