/*
 * Stretches and rotates a sprite into a segment between two local points. Draw stores the
 * endpoints and thickness, then sets the rotation, the midpoint position and the scale from the
 * sprite's pixel size. Overloads add a material or a length factor, while SetThickness and
 * SetMaterialLerp animate a line that is already drawn.
 */
using System.Collections;
using UnityEngine;

public class Line : MonoBehaviour {

	public Vector2 start;
	public Vector2 end;

	public float lineThickness;
	public float lengthFactor;

	SpriteRenderer lineSprite;

	float spriteWidth;
	float spriteHeight;

	void Awake () {
		lineSprite = GetComponent<SpriteRenderer> ();
		lengthFactor = 1f;
	}

	public void Draw (Vector2 a, Vector2 b, float w) {
		spriteWidth = lineSprite.sprite.rect.width;
		spriteHeight = lineSprite.sprite.rect.height;

		start = a;
		end = b;

		lineThickness = w;

		Vector2 diff = end - start;

		// Atan2 handles every direction, including vertical: for example, a=(0,0) and b=(0,2)
		// gives 90 degrees about z.
		float arctangent = Mathf.Atan2(diff.y, diff.x);

		// rotate object
		float rotation = arctangent * Mathf.Rad2Deg;
		transform.localRotation = Quaternion.Euler(rotation * Vector3.forward);

		// position object
		transform.localPosition = start + 0.5f * diff;

		// scale object
		float xScale = diff.magnitude / spriteWidth * lengthFactor;
		float yScale = lineThickness / spriteHeight;
		transform.localScale = new Vector3(xScale, yScale, 1);

	}

	public void Draw (Vector2 a, Vector2 b, float w, Material mat) {
		Draw (a, b, w);
		SetMaterial (mat);
	}

	/// <summary>
	/// The factor persists, so it also applies to later Draw calls, including the one with no
	/// arguments.
	/// </summary>
	public void Draw (Vector2 a, Vector2 b, float w, float l) {
		lengthFactor = l;
		Draw (a, b, w);
	}

	public void Draw (Vector2 a, Vector2 b, float w, float l, Material mat) {
		Draw (a, b, w, l);
		SetMaterial (mat);
	}

	/// <summary>
	/// Draw this line segment using stored data.
	/// </summary>
	public void Draw () {
		// Fetches the renderer again so that this works even when lineSprite is not yet set.
		lineSprite = GetComponent<SpriteRenderer> ();
		Draw (start, end, lineThickness);
	}
	
	public void SetMaterial(Material mat) {
		lineSprite.material = mat;
	}


	public void SetMaterialLerp (Material mat) {
		StartCoroutine(LerpMaterial(lineSprite.material, mat, Tile.lerpDuration));
	}

	/// <summary>
	/// Each frame blends the renderer's material between start and end with smoothstep, then
	/// assigns end itself when the time is up.
	/// </summary>
	IEnumerator LerpMaterial (Material start, Material end, float duration) {
		float currentTime = 0;
		while (currentTime < duration) {
			float lerpTime = currentTime/duration;
			float lerpFraction = lerpTime * lerpTime * (3 - 2*lerpTime);
			lineSprite.material.Lerp(start, end, lerpFraction);
			currentTime += Time.deltaTime;
			yield return null;
		}
		lineSprite.material = end;
	}


	/// <summary>
	/// Uses the sprite height cached by the last Draw, so Draw must have run first; lineThickness
	/// changes at once while the scale animates.
	/// </summary>
	public void SetThickness (float newThickness, float duration) {
		float startHeight = lineThickness/spriteHeight;
		float endHeight = newThickness/spriteHeight;
		lineThickness = newThickness;

		StartCoroutine (LerpThickness( startHeight, endHeight, duration));
	}

	IEnumerator LerpThickness (float start, float end, float duration) {
		
		float currentTime = 0;
		while (currentTime < duration) {
			float lerpTime = currentTime/duration;
			float lerpFraction = lerpTime * lerpTime * (3 - 2*lerpTime);
			float currentThickness = Mathf.Lerp(start, end, lerpFraction);
			transform.localScale = new Vector3(transform.localScale.x, currentThickness, 1);

			currentTime += Time.deltaTime;
			yield return null;
		}

		transform.localScale = new Vector3(transform.localScale.x, end, 1);

	}
}
