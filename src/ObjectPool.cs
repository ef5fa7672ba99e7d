using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps deactivated objects under its own object for reuse, making new ones from the prefab only when none is left.
/// </summary>
public class ObjectPool<T> : MonoBehaviour where T : MonoBehaviour {

    public T objectPrefab;

    private Stack<T> pooledObjects;

    public void Initialize() {
        pooledObjects = new Stack<T>();
    }

    public T GetObject() {
        T obj;
        if (pooledObjects.Count > 0) {
            obj = pooledObjects.Pop();
        }
        else {
            obj = Instantiate(objectPrefab);
        }

        obj.gameObject.SetActive(true);
        return obj;
    }

    public void PoolObject(T obj) {
        ResetObject(obj);
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        pooledObjects.Push(obj);
    }

    protected virtual void ResetObject(T obj) {
    }
}
