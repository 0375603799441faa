// Stand-in for the FastPool object-pooling library: pools keyed by the prefab's instance id that
// reuse deactivated copies and can be dropped, and the despawner that returns a copy to its pool
// after a lifetime.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FastPoolManager
{
    internal static readonly Dictionary<int, FastPool> pools = new Dictionary<int, FastPool>();

    public static FastPool GetPool(GameObject prefab, bool createIfNotExists = true)
    {
        if (!pools.TryGetValue(prefab.GetInstanceID(), out FastPool pool) && createIfNotExists)
        {
            pool = new FastPool(prefab);
            pools[prefab.GetInstanceID()] = pool;
        }
        return pool;
    }

    /// <summary>
    /// Drops the prefab's pool and destroys the copies it holds.
    /// </summary>
    public static void DestroyPool(GameObject prefab)
    {
        if (pools.Remove(prefab.GetInstanceID(), out FastPool pool))
            foreach (GameObject cached in pool.cache)
                Object.Destroy(cached);
    }

    public static FastPool GetPool(int id)
    {
        pools.TryGetValue(id, out FastPool pool);
        return pool;
    }
}

public class FastPool
{
    private readonly GameObject prefab;
    internal readonly Stack<GameObject> cache = new Stack<GameObject>();

    internal FastPool(GameObject prefab) { this.prefab = prefab; }

    public GameObject FastInstantiate(Vector3 position, Quaternion rotation)
    {
        while (cache.Count > 0)
        {
            GameObject cached = cache.Pop();
            if (cached != null)
            {
                cached.transform.position = position;
                cached.transform.rotation = rotation;
                cached.SetActive(true);
                return cached;
            }
        }
        return Object.Instantiate(prefab, position, rotation);
    }

    public void FastDestroy(GameObject obj)
    {
        obj.SetActive(false);
        cache.Push(obj);
    }
}

public class FPUniversalDespawner : MonoBehaviour
{
    public int TargetPoolID;
    [SerializeField]
    private float lifeTime = 0.3f;

    public void OnFastInstantiate() { StartCoroutine(Despawn()); }

    private IEnumerator Despawn()
    {
        yield return new WaitForSeconds(lifeTime);
        FastPoolManager.GetPool(TargetPoolID).FastDestroy(gameObject);
    }
}
