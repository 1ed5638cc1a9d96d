// Stand-in for Unity's Standard Assets water (Pro Water and Water4): the quality settings the game sets, as state holders.
using UnityEngine;

public enum WaterQuality { Low = 0, Medium = 1, High = 2 }

public class Water : MonoBehaviour
{
	public enum WaterMode { Simple = 0, Reflective = 1, Refractive = 2 }

	public WaterMode m_WaterMode = WaterMode.Refractive;
}

public class WaterBase : MonoBehaviour
{
	public WaterQuality waterQuality = WaterQuality.High;
}
