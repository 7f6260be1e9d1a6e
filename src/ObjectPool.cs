using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {

	private static ObjectPool s_Instance = null;
	public static ObjectPool instance {
		get {
			if (s_Instance == null)
				s_Instance = FindObjectOfType(typeof(ObjectPool)) as ObjectPool;
			return s_Instance;
		}
	}

	public GameObject[] objectPrefabs;
	// Copies made in Awake per prefab; prefabs past the end of this array get defaultBufferAmount.
	public int[] amountToBuffer = new int[0];
	public int defaultBufferAmount = 3;

	private List<GameObject>[] pooledObjects;

	void Awake () {
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		for (int i = 0; i < objectPrefabs.Length; i++)
		{
			pooledObjects[i] = new List<GameObject>();
			int amount = i < amountToBuffer.Length ? amountToBuffer[i] : defaultBufferAmount;
			for (int n = 0; n < amount; n++)
				PoolObject(NewObject(i));
		}
	}

	GameObject NewObject(int i)
	{
		GameObject go = Instantiate(objectPrefabs[i]) as GameObject;
		// Copies keep the prefab's name, so PoolObject can tell their type.
		go.name = objectPrefabs[i].name;
		return go;
	}

	public GameObject GetObjectForType(string objectType, bool onlyPooled)
	{
		for (int i = 0; i < objectPrefabs.Length; i++)
		{
			if (objectPrefabs[i].name != objectType) continue;
			if (pooledObjects[i].Count > 0)
			{
				GameObject go = pooledObjects[i][0];
				pooledObjects[i].RemoveAt(0);
				go.transform.parent = null;
				// A piece comes back whole: the coins and fuel can picked up on its last run show again.
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
					t.gameObject.SetActive(true);
				return go;
			}
			return onlyPooled ? null : NewObject(i);
		}
		return null;
	}

	public void PoolObject(GameObject obj)
	{
		for (int i = 0; i < objectPrefabs.Length; i++)
		{
			if (objectPrefabs[i].name != obj.name) continue;
			obj.SetActive(false);
			obj.transform.parent = transform;
			pooledObjects[i].Add(obj);
			return;
		}
	}
}
