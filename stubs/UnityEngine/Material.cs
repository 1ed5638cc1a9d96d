// Stand-in for Unity's Material, Shader and ProceduralMaterial (Substance): property stores, nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}

		T Get<T>(string name, T fallback)
		{
			object v;
			return m_Props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		// Copy on write: a material cloned with its object keeps its own values.
		void Set(string name, object value)
		{
			Dictionary<string, object> p = new Dictionary<string, object>(m_Props);
			p[name] = value;
			m_Props = p;
		}

		public Color color { get { return Get("_Color", Color.white); } set { Set("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { Set("_MainTex", value); } }

		public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
		public void SetVector(string propertyName, Vector4 vector) { Set(propertyName, vector); }
		public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }
	}

	public sealed class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;
		static readonly Dictionary<string, Matrix4x4> s_Matrices = new Dictionary<string, Matrix4x4>();

		/// <summary>
		/// Always true in this stub, unlike Unity, where it is false when the shader cannot run on
		/// the current hardware.
		/// </summary>
		public bool isSupported { get { return true; } }

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_Matrices[propertyName] = mat; }
	}

	public enum ProceduralProcessorUsage { Unsupported, One, Half, All }

	public sealed class ProceduralMaterial : Material
	{
		public static ProceduralProcessorUsage substanceProcessorUsage = ProceduralProcessorUsage.One;
		public bool isLoadTimeGenerated;
		internal int rebuilds;

		public ProceduralMaterial() : base((Shader)null) { }

		// Textures are rebuilt at once: nothing is ever still processing.
		public bool isProcessing { get { return false; } }
		public void RebuildTextures() { rebuilds++; }
	}
}
