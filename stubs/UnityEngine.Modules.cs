// Stand-in for the Unity engine (UnityEngine), which is not rebuilt: PlayerPrefs, Application, Resources, sprites and
// textures, the camera, 2D colliders and physics, Animator, canvas, audio and WWWForm, with only the members that the
// game's scripts call. There is no renderer and no sound device here: nothing is drawn and nothing is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StbImageWriteSharp;

namespace UnityEngine
{
	// Kept in a file under persistentDataPath, so that they last between runs.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				string path = FilePath;
				if (loadedFrom != path)
				{
					loadedFrom = path;
					prefs = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer }

	public static class Application
	{
		// A folder on this machine; the environment variable PERSISTENT_DATA_PATH points it elsewhere.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Program");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		// No browser here: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	// Serves the assets that the host registered under a path.
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.assets.TryGetValue(path, out List<Object> found) ? found[0] : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Engine.assets.TryGetValue(path, out List<Object> found) ? found.OfType<T>().ToArray() : new T[0];
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		/// <summary>
		/// The pivot and pixelsPerUnit are dropped here, unlike Unity, which keeps them on the
		/// sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Texture2D : Object
	{
		public readonly int width, height;
		readonly byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		// The renderer's stand-in: nothing is drawn here, so the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture();
		}

		public static void ReleaseTemporary(RenderTexture texture) { }
	}

	// Orthographic, from its position, orthographicSize and the screen's aspect.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		// The renderer's stand-in: nothing is drawn.
		public void Render() { }

		public static Camera main
		{
			get
			{
				GameObject found = Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy);
				return found == null ? null : found.GetComponent<Camera>();
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(p.x + (2f * v.x - 1f) * halfWidth, p.y + (2f * v.y - 1f) * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	// As for 2D colliders, z is left out of the bounds.
	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		protected virtual Vector2 Size { get { return Vector2.zero; } }

		/// <summary>
		/// Unlike Unity, these bounds ignore the transform's scale and rotation.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 p = transform.position;
				return new Bounds(new Vector3(p.x + offset.x, p.y + offset.y, 0f), Size);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		protected override Vector2 Size { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		protected override Vector2 Size { get { return new Vector2(2f * radius, 2f * radius); } }
	}

	public static class Physics2D
	{
		// An active collider on those layers that overlaps the circle, else null.
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (GameObject o in Engine.objects)
			{
				Collider2D c = o.GetComponent<Collider2D>();
				if (c == null || !o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
					continue;
				// Every collider is tested as its bounding box, so the corners of a circle's box
				// count, unlike Unity.
				Bounds b = c.bounds;
				float dx = point.x - Math.Clamp(point.x, b.min.x, b.max.x);
				float dy = point.y - Math.Clamp(point.y, b.min.y, b.max.y);
				if (dx * dx + dy * dy <= radius * radius)
					return c;
			}
			return null;
		}
	}

	// Parameters are kept, to be read back.
	public class Animator : Behaviour
	{
		public Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		/// <summary>
		/// A trigger stays true until set false here, whereas Unity resets it once a transition
		/// uses it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out bool value) && value; }
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class CanvasRenderer : Component
	{
	}

	// No sound device here: a source is playing from Play until Stop.
	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files[fieldName] = contents; }
	}
}
