// Stand-in for Unity's Camera: view settings as state, with real perspective/orthographic maths from the transform and the screen size.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public bool hdr;
		internal Shader replacementShader;
		internal int renders;

		// First enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Live())
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera current { get { return null; } }

		public static Camera[] allCameras { get { return Live().ToArray(); } }

		static List<Camera> Live()
		{
			List<Camera> list = new List<Camera>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
			{
				Camera c = o as Camera;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
			}
			list.Sort((a, b) => a.depth.CompareTo(b.depth));
			return list;
		}

		public Rect pixelRect
		{
			get
			{
				float w = Screen.width, h = Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1; } }

		// Half extents of the view at distance z along the view direction.
		void HalfSize(float z, out float hw, out float hh)
		{
			hh = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			hw = hh * aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hw, hh;
			HalfSize(local.z, out hw, out hh);
			if (hw == 0 || hh == 0) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / hw * 0.5f, 0.5f + local.y / hh * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hw, hh;
			HalfSize(position.z, out hw, out hh);
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * hw, (position.y - 0.5f) * 2 * hh, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width > 0 ? (position.x - r.x) / r.width : 0, r.height > 0 ? (position.y - r.y) / r.height : 0, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(o, transform.rotation * Vector3.forward);
			}
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1));
			return new Ray(transform.position, (far - transform.position).normalized);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1)); }
		}

		public Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.zero;
				float n = nearClipPlane, f = farClipPlane;
				if (orthographic)
				{
					m.m00 = 1 / (orthographicSize * aspect); m.m11 = 1 / orthographicSize;
					m.m22 = -2 / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1;
				}
				else
				{
					float t = 1 / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
					m.m00 = t / aspect; m.m11 = t;
					m.m22 = -(f + n) / (f - n); m.m23 = -2 * f * n / (f - n); m.m32 = -1;
				}
				return m;
			}
		}

		public void Render() { renders++; }
		public void SetReplacementShader(Shader shader, string replacementTag) { replacementShader = shader; }
		public void ResetReplacementShader() { replacementShader = null; }
	}
}
