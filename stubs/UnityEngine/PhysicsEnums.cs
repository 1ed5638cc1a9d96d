// Stand-in for Unity's physics enums: Space, CollisionFlags.
namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
}
