// Stand-in for Unity's Random (pseudo-random numbers).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int _seed = Environment.TickCount;
		static System.Random _rng = new System.Random(_seed);

		// Both ends included.
		public static float value { get { return (float)(_rng.Next(0, 16777217) / 16777216.0); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		// max excluded; returns min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
	}
}
