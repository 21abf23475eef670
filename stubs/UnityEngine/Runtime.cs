// Stand-in for the Unity engine's runtime services (not the real library): time, input, the
// application, the screen, the log, PlayerPrefs, Resources and scene loading, set by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; }
		public static float fixedDeltaTime { get; set; }

		internal static void Advance(float dt) {
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Reset() {
			deltaTime = time = realtimeSinceStartup = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		static Time() { Reset(); }
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public enum KeyCode { None, Escape }

	/// <summary>Input for one frame: the host sets it before a step and the step clears it.</summary>
	public static class Input
	{
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		// A phone's screen has no mouse: the host feeds touches, which the scripts read first.
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static Touch GetTouch(int index) { return touchList[index]; }

		/// <summary>
		/// Always false here, even when touches are fed; Unity by default also reports the first
		/// touch as mouse button 0.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }

		public static bool GetMouseButtonUp(int button) { return false; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static void AddTouch(Touch touch) { touchList.Add(touch); }

		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		internal static void Clear() {
			touchList.Clear();
			keysDown.Clear();
		}
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath { get; } = Path.Combine(Path.GetTempPath(), "climber-data");
		public static int targetFrameRate { get; set; }
		public static bool quitRequested { get; internal set; }

		/// <summary>
		/// Only sets the flag here; Unity shuts the player down.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here whatever the host; Unity reports the real screen size.
		/// </summary>
		public static int width { get; } = 1080;
		public static int height { get; } = 1920;
	}

	public static class Debug
	{
		public static Action<string> output = Console.WriteLine;

		public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { output("ERROR: " + message); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteKey(string key) { values.Remove(key); }

		public static void DeleteAll() { values.Clear(); }

		public static int GetInt(string key, int defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) {
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void SetFloat(string key, float value) { values[key] = value; }

		public static void SetString(string key, string value) { values[key] = value; }

		/// <summary>Host-side: loads the prefs of an earlier launch, one "type key value" line each.</summary>
		public static void Load(string path) {
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length < 3) continue;
				string value = string.Join("\t", parts.Skip(2));
				if (parts[0] == "int") values[parts[1]] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "float") values[parts[1]] = float.Parse(value, CultureInfo.InvariantCulture);
				else values[parts[1]] = value.Replace("\\n", "\n");
			}
		}

		/// <summary>Host-side: keeps the prefs for the next launch.</summary>
		public static void Save(string path) {
			File.WriteAllLines(path, values.Select(p =>
				(p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" +
				Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n")));
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
	}
}
