// Stand-in for Unity's static services (Time, Input, Application, Screen, Debug, Gizmos,
// PlayerPrefs): values the host sets and requests it can read back. PlayerPrefs live in memory.
// Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double t, rt;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)t; } }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)rt; } }
	}

	public enum KeyCode { None, Escape, J, K }

	public struct Touch
	{
		public Vector2 position;
	}

	// The host holds keys in keys, presses one for a frame in keysDown, and sets the rest.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static bool mouseButtonDown;

		public static bool GetKey(KeyCode key) { return keys.Contains(key) || keysDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	// Level loads, quits and URLs are recorded for the host to act on.
	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static object levelRequested;
		public static string urlOpened;
		public static bool quitRequested;

		public static void LoadLevel(int index) { levelRequested = index; }
		public static void LoadLevelAsync(int index) { levelRequested = index; }
		public static void LoadLevelAsync(string levelName) { levelRequested = levelName; }
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { urlOpened = url; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed here unless the host changes it, whereas Unity reports the real
		/// display or window size.
		/// </summary>
		public static int width = 800, height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		/// <summary>
		/// Draws nothing, whereas Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Gizmo calls do nothing here, whereas Unity draws them in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}
}
