// Stand-in for Unity's Camera: view settings as state, with real perspective maths from the transform and the screen size.
namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	public sealed class Camera : Behaviour
	{
		public float fov = 60;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		internal Shader replacementShader;

		// First enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Screen pixels from the bottom left; z is the distance along the view direction.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float w = Screen.width, h = Screen.height;
			float hh = local.z * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad), hw = hh * (h > 0 ? w / h : 1);
			if (hh == 0) return new Vector3(w * 0.5f, h * 0.5f, local.z);
			return new Vector3((0.5f + local.x / hw * 0.5f) * w, (0.5f + local.y / hh * 0.5f) * h, local.z);
		}

		// Camera space looks down -z, as in Unity.
		public Matrix4x4 cameraToWorldMatrix
		{
			get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1)); }
		}

		public void SetReplacementShader(Shader shader, string replacementTag) { replacementShader = shader; }
		public void ResetReplacementShader() { replacementShader = null; }
	}
}
