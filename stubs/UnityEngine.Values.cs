// Stand-in for the Unity engine (UnityEngine), which is not rebuilt: its value types, maths, time, screen, input and log,
// with only the members that the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + Debug.Format(x) + ", " + Debug.Format(y) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + Debug.Format(x) + ", " + Debug.Format(y) + ", " + Debug.Format(z) + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public override string ToString() { return "RGBA(" + Debug.Format(r) + ", " + Debug.Format(g) + ", " + Debug.Format(b) + ", " + Debug.Format(a) + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - 0.5f * size; } }
		public Vector3 max { get { return center + 0.5f * size; } }

		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + 0.5f * size; }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		/// <summary>
		/// This stub always returns 1/60 s, whereas Unity reports the real length of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Screen
	{
		/// <summary>
		/// This stub fixes the screen at 1280×720, whereas Unity gives the real window's size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>
	/// This stub has only these two keys, so a "key" command parses only None or Escape, whereas
	/// Unity's KeyCode names every key.
	/// </summary>
	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.pointer; } }

		public static bool GetKeyDown(KeyCode key) { return key == Engine.keyDown; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogException(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}

		internal static string Format(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
	}
}
