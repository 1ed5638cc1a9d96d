// Stand-in for Unity's Material, Shader and ProceduralMaterial (Substance): property stores, nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}
		// Unity 4 builds a shader from its source text; here the text only names it.
		public Material(string contents) { shader = new Shader { name = contents }; }

		T Get<T>(string name, T fallback)
		{
			object v;
			return m_Props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}

		void Set(string name, object value)
		{
			Dictionary<string, object> p = new Dictionary<string, object>(m_Props);
			p[name] = value;
			m_Props = p;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex"; }

		public void SetColor(string propertyName, Color color) { Set(propertyName, color); }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetVector(string propertyName, Vector4 vector) { Set(propertyName, vector); }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
		public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { Set(propertyName + "#offset", offset); }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "#offset", Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { Set(propertyName + "#scale", scale); }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "#scale", Vector2.one); }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { Set(propertyName, matrix); }
		public Matrix4x4 GetMatrix(string propertyName) { return Get(propertyName, Matrix4x4.identity); }
		public void CopyPropertiesFromMaterial(Material mat) { if (mat != null) m_Props = new Dictionary<string, object>(mat.m_Props); }
	}

	public sealed class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;
		public int maximumLOD = int.MaxValue;
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		// There are no shader assets here: any name gives a shader of that name.
		public static Shader Find(string name) { return new Shader { name = name }; }

		public bool isSupported { get { return true; } }

		public static void SetGlobalColor(string propertyName, Color color) { s_Globals[propertyName] = color; }
		public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_Globals[propertyName] = vec; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_Globals[propertyName] = tex; }
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_Globals[propertyName] = mat; }
	}

	public enum ProceduralProcessorUsage { Unsupported, One, Half, All }
	public enum ProceduralCacheSize { Tiny, Medium, Heavy, NoLimit, None }

	public sealed class ProceduralMaterial : Material
	{
		public static ProceduralProcessorUsage substanceProcessorUsage = ProceduralProcessorUsage.One;
		public bool isLoadTimeGenerated;
		public bool isCachedDataAvailable;
		public ProceduralCacheSize cacheSize;
		int m_Rebuilds;

		public ProceduralMaterial() : base((Shader)null) { }

		public bool isProcessing { get { return false; } }
		public void SetProceduralFloat(string inputName, float value) { SetFloat(inputName, value); }
		public float GetProceduralFloat(string inputName) { return GetFloat(inputName); }
		public void SetProceduralBoolean(string inputName, bool value) { SetFloat(inputName, value ? 1 : 0); }
		public bool GetProceduralBoolean(string inputName) { return GetFloat(inputName) != 0; }
		public void SetProceduralColor(string inputName, Color value) { SetColor(inputName, value); }
		public Color GetProceduralColor(string inputName) { return GetColor(inputName); }
		public void SetProceduralVector(string inputName, Vector4 value) { SetVector(inputName, value); }
		public Vector4 GetProceduralVector(string inputName) { return GetVector(inputName); }
		public void RebuildTextures() { m_Rebuilds++; }
		public void RebuildTexturesImmediately() { m_Rebuilds++; }
	}
}
