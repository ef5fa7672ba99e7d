/*
 * Before a LevelButton is reused, returns it to the origin, the prefab's image and text colours,
 * and unlocked input.
 */
using UnityEngine;

public class LevelButtonPool : ObjectPool<LevelButton>
{
	protected override void ResetObject(LevelButton obj)
	{
		base.ResetObject(obj);

		obj.rect.position = Vector3.zero;

		obj.image.color = this.objectPrefab.image.color;

		obj.levelName.color = this.objectPrefab.levelName.color;

		obj.Unlock();
	}
}
