// Stand-in for Unity's LayerMask (layer bit mask and the project's layer names).
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers plus the user layer the game asks for by name ("HitBoxes" = 8,
		// the layer CameraBlockedAdjust leaves out next to Ignore Raycast).
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "HitBoxes"
		};

		int _mask;

		public static implicit operator int(LayerMask mask) { return mask._mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m._mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < names.Length; i++) if (names[i] == layerName) return i;
			return -1;
		}
	}
}
