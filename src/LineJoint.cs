using UnityEngine;

[System.Serializable]
public class LineJoint {
	/// <summary>
	/// Lower or higher rank gives the joint's place in the ordering.
	/// </summary>
	public int rank; // used for ordering
	public Vector2 position;
}
