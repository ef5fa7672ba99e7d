/*
 * Draws a pool as two stacked circle sprites whose shader radius and colour are animated: a
 * coloured outline underneath and a smaller inner circle on top, so the outline shows as a ring.
 * MakePool must run first, because it sets the radii and creates both renderers that every later
 * call drives. SetColor then grows, shrinks or jiggles the pool depending on whether it is grown,
 * and fades both colours. Constrict and DeConstrict briefly pull a grown pool's radii in and back
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InnerPool : MonoBehaviour {

	static float constrictDuration = 0.2f;
	static float jiggleDuration = 0.2f;
	/// <summary>
	/// Largest random offset of the pool during a jiggle, in the parent's local units.
	/// </summary>
	static float jiggleAmp = 0.05f;
	static float dropoff = 0.02f;

	/// <summary>
	/// MakePool sets these four values: for example, sizeOfShape 0.3 gives maxRadius 0.3, minRadius
	/// 0.1 and constrictRadius 0.24, and an outlineThickness of 0.05, because 0.3/7 is below the
	/// 0.05 floor.
	/// </summary>
	float maxRadius;
	float minRadius;
	float constrictRadius;
	float outlineThickness;

	SpriteRenderer innerRend;
	SpriteRenderer outlineRend;
	/// <summary>
	/// Kept so that GetInnerRadius can read the inner circle's current radius while an animation is
	/// running.
	/// </summary>
	Material innerMaterial;

	public GameObject circlePrefab;

	public Color outlineColor;

	/// <summary>
	/// True while the pool is at full size; it stops GrowPool, ShrinkPool, Constrict and
	/// DeConstrict from acting twice.
	/// </summary>
	bool grown;

	public void MakePool (float sizeOfShape, ColorState color) {
		// Capped at 0.5, so any shape size above that gives the same pool.
		maxRadius = Mathf.Min (0.5f, sizeOfShape);
		minRadius = maxRadius / 3f;
		constrictRadius = maxRadius * 0.8f;
		outlineThickness = Mathf.Max (maxRadius / 7f, 0.05f);

		// An empty pool gets two identical circles at minimum radius in the outline colour and
		// stays not grown, so a later GrowPool can expand it.
		if (color == ColorState.none) {
			MakeCircle (minRadius, dropoff, outlineColor, 1);
			MakeCircle (minRadius, dropoff, outlineColor, 2);
		} else {

			// A coloured pool starts at full size, with the inner circle one outlineThickness
			// smaller than the outline.
			MakeCircle (maxRadius, dropoff, Palette.Instance.GetGlowMat (color).color, 1);
			MakeCircle (maxRadius - outlineThickness, dropoff, Palette.Instance.GetPoolColor (color), 2);

			grown = true;
		}
	}
		
	public void GrowPool (float duration) {
		if (grown) { return; }

		// Both lerps start from the inner circle's current radius, which equals the outline's
		// after MakePool or ShrinkPool has left both circles at minRadius.
		GrowCircle (maxRadius - outlineThickness, duration, innerRend);
		GrowCircle (maxRadius, duration, outlineRend);
		grown = true;

		TileAudioManager.PlayGrowPoolSound ();
	}


	public void ShrinkPool (float duration) {
		if (!grown) { return; }

		ShrinkCircle (duration, innerRend);
		ShrinkCircle (duration, outlineRend);
		grown = false;
	}
		
	/// <summary>
	/// Creates one circle as a child; sortingOrder 1 marks it as the outline and any other value as
	/// the inner circle, so the value passed decides which field is filled.
	/// </summary>
	void MakeCircle (float r, float d, Color c, int sortingOrder) {
		// instantiate circle
		var circle = Instantiate (circlePrefab, transform.position, transform.rotation);

		// configure circle
		var rend = circle.GetComponent<SpriteRenderer> ();
		// With the parent set and unit local scale, the circle takes this object's scale and
		// follows its jiggle offsets.
		circle.transform.parent = transform;
		circle.transform.localScale = Vector3.one;

		Material mat = rend.material;

		// hook up material
		mat.SetFloat ("_Radius", r);
		mat.SetFloat ("_Dropoff", dropoff);
		mat.SetColor ("_Color", c);

		rend.sortingOrder = sortingOrder;

		if (sortingOrder == 1) {
			circle.name = "outline";
			outlineRend = circle.GetComponent<SpriteRenderer> ();
		} else {
			circle.name = "inner circle";
			innerRend = circle.GetComponent<SpriteRenderer> ();
			innerMaterial = mat;
		}

		// Both circles share this layer, so sortingOrder alone makes the inner circle (2) draw
		// over the outline (1).
		rend.sortingLayerName = "Tile Objects";
	}

	void Jiggle () {
		TileAudioManager.PlayNudgeSound ();
		StartCoroutine(_JiggleRoutine (jiggleAmp));
	}
	
	/// <summary>
	/// Each frame picks a new random offset within radius d; after jiggleDuration the pool snaps
	/// back to its parent's origin.
	/// </summary>
	IEnumerator _JiggleRoutine (float d) {
		float time = 0f;
		while (time < jiggleDuration)
		{
			transform.localPosition = Random.insideUnitCircle * d;
			time += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = Vector3.zero;
	}
		
	/// <summary>
	/// None shrinks the pool, a colour on a grown pool jiggles it, and a colour on an empty pool
	/// grows it; both colours then fade from whatever they currently show over Tile.lerpDuration.
	/// </summary>
	public void SetColor(ColorState newColor) {
		if (newColor == ColorState.none) {
			ShrinkPool (Tile.lerpDuration);
		} else if (grown) {
			Jiggle ();
		} else {
			GrowPool (Tile.lerpDuration);
		}

		SetColor(Palette.Instance.GetPoolColor(newColor), Tile.lerpDuration);
		SetOutlineColor (newColor, Tile.lerpDuration);
	}

	void SetColor (Color c, float duration) {
		StartCoroutine(LerpColorTo(c, duration, innerRend));
	}

	void SetOutlineColor (ColorState newColor, float duration) {
		Color c;

		// None returns the outline to its inspector colour; any other state uses that colour's
		// glow material colour.
		if (newColor == ColorState.none) {
			c = outlineColor;
		} else {
			c = Palette.Instance.GetGlowMat (newColor).color;
		}

		StartCoroutine(LerpColorTo(c, duration, outlineRend));
	}

	public bool isEmpty () {
		return !grown;
	}

	public float GetSizeOfSprite() {
		return circlePrefab.GetComponent<SpriteRenderer>().sprite.bounds.extents.magnitude/2f;
	}

	void GrowCircle (float r, float duration, SpriteRenderer rend) {
		StartCoroutine(LerpRadius(GetInnerRadius(), r, duration, rend));
	}

	void ShrinkCircle (float duration, SpriteRenderer rend) {
		StartCoroutine(LerpRadius(GetInnerRadius(), minRadius, duration, rend));
	}

	float GetInnerRadius() {
		return innerMaterial.GetFloat("_Radius");
	}

	float GetOuterRadius() {
		return outlineRend.material.GetFloat ("_Radius");
	}


	/// <summary>
	/// With maxRadius 0.3 and thickness 0.05, this pulls the outline to 0.24 and the inner circle
	/// to 0.20, so the ring narrows slightly; DeConstrict restores 0.3 and 0.25.
	/// </summary>
	public void Constrict () {
		if (!grown) { return;  }
		StartCoroutine (LerpRadius (GetOuterRadius(), constrictRadius, constrictDuration, outlineRend));
		StartCoroutine (LerpRadius (GetInnerRadius(), constrictRadius - outlineThickness * .8f, constrictDuration, innerRend));
	}

	public void DeConstrict () {
		if (!grown) { return; }
		StartCoroutine (LerpRadius (GetOuterRadius(), maxRadius, constrictDuration, outlineRend));
		StartCoroutine (LerpRadius (GetInnerRadius(), maxRadius - outlineThickness, constrictDuration, innerRend));
	}

	/// <summary>
	/// Eases with smoothstep 3t²-2t³: a quarter of the way through the time the radius is about
	/// 15.6% of the way there, and at half it is exactly 50%. The final set lands exactly on
	/// endRadius, and a duration of zero or less sets it at once.
	/// </summary>
	IEnumerator LerpRadius (float startRadius, float endRadius, float duration, SpriteRenderer rend) {
		float currentTime = 0;
		while (currentTime < duration) {
			float lerpTime = currentTime/duration;
			float lerpFraction = lerpTime * lerpTime * (3 - 2*lerpTime);
			rend.material.SetFloat ("_Radius", Mathf.Lerp(startRadius, endRadius, lerpFraction));
			currentTime += Time.deltaTime;
			yield return null;
		}
		rend.material.SetFloat ("_Radius", endRadius);
	}

	IEnumerator LerpRadius (SpriteRenderer rend, float startRadius, float endRadius, float duration, AnimationCurve curve) {
		float currentTime = 0;
		while (currentTime < duration) {
			float lerpTime = currentTime/duration;
			float lerpFraction = curve.Evaluate(lerpTime);
			rend.material.SetFloat ("_Radius", Mathf.Lerp(startRadius, endRadius, lerpFraction));
			currentTime += Time.deltaTime;
			yield return null;
		}
		rend.material.SetFloat ("_Radius", endRadius);
	}


	IEnumerator LerpColor (Color start, Color end, float duration, SpriteRenderer rend) {
		float currentTime = 0;
		while (currentTime < duration) {
			float lerpTime = currentTime/duration;
			float lerpFraction = lerpTime * lerpTime * (3 - 2*lerpTime);
			rend.material.SetColor ("_Color", Color.Lerp(start, end, lerpFraction));
			currentTime += Time.deltaTime;
			yield return null;
		}
		rend.material.SetColor ("_Color", end);
	}

	/// <summary>
	/// Starts from the colour now on the material, so a new fade begins wherever the previous one
	/// left it.
	/// </summary>
	IEnumerator LerpColorTo (Color end, float duration, SpriteRenderer rend) {
		return LerpColor (rend.material.GetColor ("_Color"), end, duration, rend);
	}

}
