// Stand-in for NGUI 2.x UIAtlas and UIFont: named sprite lists, no textures.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList)
			if (s != null && s.name == name) return s;
		return null;
	}
}

public class UIFont : MonoBehaviour
{
}
