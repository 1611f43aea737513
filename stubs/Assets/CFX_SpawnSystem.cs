// Stand-in for Cartoon FX's CFX_SpawnSystem: a pool of effect instances per prefab, grown on demand.
using System.Collections.Generic;
using UnityEngine;

public static class CFX_SpawnSystem
{
	static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	// An inactive instance of prefab (a new one when all are in use), activated when activate is true.
	public static GameObject GetNextObject(GameObject prefab, bool activate)
	{
		if (prefab == null)
		{
			Debug.LogError("CFX_SpawnSystem: no prefab given");
			return null;
		}
		List<GameObject> pool = GetPool(prefab);
		// Instances are scene objects and go when the scene is unloaded.
		pool.RemoveAll(go => go == null);
		GameObject next = pool.Find(go => !go.activeSelf);
		if (next == null)
		{
			next = NewInstance(prefab);
			pool.Add(next);
		}
		if (activate)
			next.SetActive(true);
		return next;
	}

	static List<GameObject> GetPool(GameObject prefab)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools[prefab] = pool;
		}
		return pool;
	}

	static GameObject NewInstance(GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.SetActive(false);
		return go;
	}
}
