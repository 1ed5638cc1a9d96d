// Stand-in for Unity's GUIUtility: control ids, the hot control and the GUI matrix helpers.
namespace UnityEngine
{
	public static class GUIUtility
	{
		public static int hotControl;
		internal static int s_NextId;

		/// <summary>
		/// Hint and focus are ignored and ids never reset, unlike Unity, whose ids start over each
		/// GUI event.
		/// </summary>
		public static int GetControlID(int hint, FocusType focus) { return ++s_NextId; }

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
