// Stand-in for the Unity engine, not the engine itself: its value types and the static services
// (time, input, application, preferences, resources, random, GUI), with only the members that the
// game's scripts call. The host sets what a device would (time, keys, tilt, platform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		// Degrees, turned about z, then x, then y, as in the engine.
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				double ex = Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
				double ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians) { return (float)((radians * 180 / Math.PI + 360) % 360); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + q.y * tz - q.z * ty,
				v.y + q.w * ty + q.z * tx - q.x * tz,
				v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are ignored, so every Rect is all zero here, unlike Unity's, which keeps
		/// position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, Escape }
	public enum RuntimePlatform { Android }
	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }
	public enum FontStyle { Normal, Bold }

	public static class Time
	{
		public static float time;
		/// <summary>
		/// Fixed at 1/60 here; in Unity deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime = 1f / 60;
	}

	public static class Input
	{
		public static Vector3 acceleration;

		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480 here, whatever the display, unlike Unity, which reports the real
		/// screen size.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void Quit() { Engine.quit = true; }

		// The scene is replaced at the end of the frame.
		public static void LoadLevel(string name) { Engine.pending = name; }
	}

	public static class PlayerPrefs
	{
		// What is stored, as the host sees it: nothing until a game saves it.
		public static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
		/// <summary>
		/// Values live only in this dictionary for the life of the process; Unity writes them to
		/// the device's storage.
		/// </summary>
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out var asset) ? asset : null; }
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// The upper bound is excluded, as for the engine's integer range.
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out var style)) styles[styleName] = style = new GUIStyle();
			return style;
		}
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		// Nothing is drawn: the text is kept for the host's screen.
		public static void Label(Rect position, string text, GUIStyle style) { Engine.labels.Add(text); }
	}
}
