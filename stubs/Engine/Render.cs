// Stand-in for the Unity engine (UnityEngine): cameras (settings only), renderers, materials, textures, lights, particles, fog and lightmaps (no drawing).
using System;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = h * Screen.width / Screen.height;
			return new Ray(transform.position, transform.rotation * new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, 1));
		}
	}

	public class Renderer : Component
	{
		Material[] m_mats = { new Material((Shader)null) };
		public bool enabled = true;
		public Material material { get => m_mats.FirstOrDefault(); set => m_mats = new[] { value }; }
		public Material[] materials { get => m_mats; set => m_mats = value ?? new Material[0]; }
		public Material[] sharedMaterials { get => m_mats; set => materials = value; }
		internal override void Cloned() => m_mats = m_mats.Select(m => m == null ? null : Object.Instantiate(m)).ToArray();
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, object> m_props = new System.Collections.Generic.Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string name, float v) => m_props[name] = v;
		public float GetFloat(string name) => m_props.TryGetValue(name, out var v) && v is float f ? f : 0;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			width = height = 8;
			return false;
		}
	}

	public class RenderTexture : Texture { }

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes => (byte[])m_bytes.Clone();
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public override string ToString() => text;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f, startLifetime = 5f, time;
		public bool loop = true, playOnAwake = true;
		bool m_playing;
		public bool isPlaying => m_playing;
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Family(withChildren)) { if (!p.m_playing) p.time = 0; p.m_playing = true; } }
		public void Stop() { foreach (var p in Family(true)) p.m_playing = false; }
		ParticleSystem[] Family(bool children) => children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		internal override void Enable() { if (playOnAwake) Play(false); }
		internal override void Tick()
		{
			if (!isPlaying) return;
			time += Time.deltaTime;
			if (!loop && time >= duration + startLifetime) m_playing = false;
		}
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}
	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
	}
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}
}
