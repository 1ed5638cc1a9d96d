// Stand-in for Unity's physics enums: Space, ForceMode, CollisionFlags.
namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
}
