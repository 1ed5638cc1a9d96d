// Stand-in for Unity's Resources: look-up of every loaded object of a type, active or not.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindAll(type, true); }
	}
}
