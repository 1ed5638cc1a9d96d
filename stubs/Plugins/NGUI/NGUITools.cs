// Stand-in for NGUI 2.x NGUITools: the helpers the game calls, plus child listing for the layouts.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// Instantiates the prefab under the parent, reset to the parent's origin, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Both ends included.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	internal static List<Transform> Children(Transform parent, bool sortByName)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i) list.Add(parent.GetChild(i));
		if (sortByName) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		return list;
	}
}
