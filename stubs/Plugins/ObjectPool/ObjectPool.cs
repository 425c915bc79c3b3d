// Stand-in for the ObjectPool plug-in (object pooling): a MonoBehaviour in the scene that keeps
// recycled copies of prefabs. Spawning reuses a recycled copy of the prefab, else instantiates one;
// recycling deactivates an object and keeps it under the pool. The prefabs known by name are those
// of startupPools.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	[Serializable]
	public class StartupPool
	{
		public GameObject prefab;
	}

	public static ObjectPool instance;

	public StartupPool[] startupPools;

	// Copies out in the game, with the prefab each was made from.
	private readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();
	// Recycled copies waiting, by prefab.
	private readonly Dictionary<GameObject, List<GameObject>> recycled = new Dictionary<GameObject, List<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	public static GameObject findPrefabByName(string name)
	{
		foreach (StartupPool pool in instance.startupPools)
			if (pool.prefab.name == name)
				return pool.prefab;
		return null;
	}

	public static GameObject findPrefabByName(GameObject obj)
	{
		return findPrefabByName(obj.name);
	}

	public static void RecycleAll()
	{
		foreach (GameObject obj in new List<GameObject>(instance.spawned.Keys))
			if (obj)
				Recycle(obj);
	}

	// With a parent, position and rotation are local to it.
	internal static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
	{
		List<GameObject> copies = instance.Copies(prefab);
		GameObject obj;
		if (copies.Count > 0)
		{
			obj = copies[copies.Count - 1];
			copies.RemoveAt(copies.Count - 1);
		}
		else
			obj = (GameObject)Instantiate(prefab);
		instance.spawned[obj] = prefab;
		obj.transform.parent = parent;
		obj.transform.localPosition = position;
		obj.transform.localRotation = rotation;
		obj.SetActive(true);
		return obj;
	}

	internal static void Recycle(GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.parent = instance.transform;
		GameObject prefab;
		if (instance.spawned.TryGetValue(obj, out prefab))
		{
			instance.spawned.Remove(obj);
			instance.Copies(prefab).Add(obj);
		}
	}

	private List<GameObject> Copies(GameObject prefab)
	{
		List<GameObject> copies;
		if (!recycled.TryGetValue(prefab, out copies))
			recycled[prefab] = copies = new List<GameObject>();
		return copies;
	}
}
