// Stand-in for UnityEngine's rendering, audio and asset types (the Unity engine is not on this machine).
// Nothing is drawn or played: cameras, materials, renderers, textures, particles and audio sources keep
// their state so the code reads it back. Camera.Render sends OnPreCull and OnRenderImage;
// Texture2D.EncodeToPNG writes a real blank PNG of the texture's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>A placeholder shader of that name (there are no shader files).</summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public bool HasProperty(string name) => properties.ContainsKey(name);
		T Get<T>(string name, T fallback) => properties.TryGetValue(name, out object v) && v is T t ? t : fallback;
		public void SetColor(string name, Color value) => properties[name] = value;
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetFloat(string name, float value) => properties[name] = value;
		public float GetFloat(string name) => Get(name, 0f);
		public void SetVector(string name, Vector4 value) => properties[name] = value;
		public Vector4 GetVector(string name) => Get(name, new Vector4());
		public void SetTexture(string name, Texture value) => properties[name] = value;
		public Texture GetTexture(string name) => Get<Texture>(name, null);
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Would copy pixels from the active render target; there are none, so it stays blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A real PNG (8-bit RGBA, opaque black) of the texture's size.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int x = 0; x < width; x++)
					row[1 + x * 4 + 3] = 255;
				for (int y = 0; y < height; y++)
					z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			Int(header, 0, width);
			Int(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Int(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			Int(b, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Int(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public int depth { get; set; }
		/// <summary>The render target that ReadPixels would read from.</summary>
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Every sprite reports this fixed one-unit box and 100-pixel rect, whereas in Unity both
		/// come from the sprite's texture region and pixels-per-unit.
		/// </summary>
		public Bounds bounds { get; internal set; } = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
		public Rect rect { get; internal set; } = new Rect(0, 0, 100, 100);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() => text;
	}

	public static class Graphics
	{
		/// <summary>Would copy src to dst through the material pass; no pixels exist, so nothing happens.</summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public class Camera : Behaviour
	{
		Matrix4x4 cullingValue;
		bool cullingSet;

		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);
		public float fieldOfView { get; set; } = 60;
		public float orthographicSize { get; set; } = 5;
		public bool orthographic { get; set; }
		public RenderTexture targetTexture { get; set; }

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		/// <summary>From world to camera space (camera looks down its -z, as in OpenGL).</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Quaternion inv = Quaternion.Inverse(transform.rotation);
				Vector3 p = inv * -transform.position;
				Vector3 x = inv * Vector3.right, y = inv * Vector3.up, z = inv * Vector3.forward;
				Matrix4x4 m = Matrix4x4.identity;
				m.m00 = x.x; m.m01 = y.x; m.m02 = z.x; m.m03 = p.x;
				m.m10 = x.y; m.m11 = y.y; m.m12 = z.y; m.m13 = p.y;
				m.m20 = -x.z; m.m21 = -y.z; m.m22 = -z.z; m.m23 = -p.z;
				return m;
			}
		}
		public Matrix4x4 cullingMatrix
		{
			get => cullingSet ? cullingValue : worldToCameraMatrix;
			set { cullingValue = value; cullingSet = true; }
		}
		public void ResetCullingMatrix() => cullingSet = false;

		/// <summary>Renders once: OnPreCull, then each OnRenderImage(src, dst) of the camera's scripts, chained.</summary>
		public void Render()
		{
			GameObject go = gameObject;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.live)
					Engine.Call(b, "OnPreCull");
			List<MonoBehaviour> effects = new List<MonoBehaviour>();
			foreach (Component c in go.components)
				if (c is MonoBehaviour b && b.live && Engine.FindMessage(b.GetType(), "OnRenderImage", 2) != null)
					effects.Add(b);
			RenderTexture target = targetTexture;
			int w = target != null ? target.width : Screen.width, h = target != null ? target.height : Screen.height;
			RenderTexture source = new RenderTexture(w, h, 24);
			for (int i = 0; i < effects.Count; i++)
			{
				RenderTexture dest = i == effects.Count - 1 ? target : new RenderTexture(w, h, 24);
				CallRenderImage(effects[i], source, dest);
				source = dest;
			}
		}

		static void CallRenderImage(MonoBehaviour b, RenderTexture source, RenderTexture dest)
		{
			try
			{
				Engine.FindMessage(b.GetType(), "OnRenderImage", 2).Invoke(b, new object[] { source, dest });
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}

	public class Renderer : Component
	{
		[NonSerialized] bool instanced;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced)
				{
					Material shared = sharedMaterial;
					sharedMaterial = shared != null ? new Material(shared) : new Material(Shader.Find("Standard"));
					sharedMaterial.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}

		/// <summary>World axis-aligned box of a unit mesh scaled like the object.</summary>
		public Bounds bounds
		{
			get
			{
				// Rotation is ignored and the box is centred on the transform position here,
				// unlike Unity, which encloses the real mesh after the full world transform.
				Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize());
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
		internal virtual Vector3 LocalSize() => Vector3.one;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector3 LocalSize() => sprite != null ? sprite.bounds.size : Vector3.zero;
	}

	public class TrailRenderer : Renderer
	{
		/// <summary>Would erase the drawn trail; there is none.</summary>
		public void Clear() { }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop in this stub, while a Unity system that finishes its
		/// duration without looping stops playing by itself.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Play(bool withChildren) => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Stop(bool withChildren) => isPlaying = false;
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Fixed at one second here, unlike Unity, where it is the clip's real duration.
		/// </summary>
		public float length { get; internal set; } = 1;
	}

	public class AudioSource : Behaviour
	{
		bool paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		/// <summary>Playing from Play until Stop (no clip ever ends, since nothing is played).</summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; paused = false; }
		/// <summary>
		/// Does nothing and leaves isPlaying unchanged, while in Unity a one-shot plays on the
		/// source and isPlaying reads true during it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
	}
}
