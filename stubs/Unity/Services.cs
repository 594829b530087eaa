// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, Debug, PlayerPrefs, Resources
// and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double t;
		static float scale = 1f;

		public static float time { get { return (float)t; } }
		public static float deltaTime { get; private set; } = Engine.FrameTime;
		/// <summary>
		/// smoothDeltaTime returns the plain deltaTime in this stub, unlike Unity, where it is
		/// smoothed over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

		internal static void Advance(float frame)
		{
			t += frame * (double)scale;
			deltaTime = frame * scale;
		}
		internal static void Reset()
		{
			t = 0; scale = 1f; frameCount = 0;
			deltaTime = Engine.FrameTime;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	/// <summary>Input as the host sets it: a press or release counts during the next frame only.</summary>
	public static class Input
	{
		static Vector3 mouse;
		static int upFrame = -1;
		static Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 can report a release in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Time.frameCount; }
		public static bool GetKeyDown(KeyCode key) { int f; return keys.TryGetValue(key, out f) && f == Time.frameCount; }

		// host-facing
		public static void SetMousePosition(Vector3 position) { mouse = position; }
		public static void ReleaseMouse() { upFrame = Time.frameCount + 1; }
		public static void PressKey(KeyCode key) { keys[key] = Time.frameCount + 1; }

		internal static void Clear()
		{
			mouse = Vector3.zero; upFrame = -1;
			keys.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Both sizes can be set here; in Unity, width and height are read-only and come from the
		/// window or display.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback h = logMessageReceived;
			if (h != null) h(condition, stackTrace, type);
		}

		/// <summary>Sends OnApplicationQuit to every behaviour, then the host stops (Engine.Quit).</summary>
		public static void Quit() { Engine.DoQuit(); }
		/// <summary>
		/// This stub only prints the URL, unlike Unity, which opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadAsync(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("Log: ", message, LogType.Log); }
		public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
		public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
		public static void LogException(Exception e)
		{
			string msg = e.GetType().Name + ": " + e.Message;
			Console.WriteLine("Exception: " + msg);
			Console.Error.WriteLine(e.ToString());
			Application.RaiseLog(msg, e.StackTrace ?? "", LogType.Exception);
		}

		static void Write(string prefix, object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(prefix + text);
			Application.RaiseLog(text, "", type);
		}
	}

	/// <summary>Saved in a text file (GAME_PREFS_FILE, else playerprefs.save), one "type key value" line per key.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;

		static string Path
		{
			get
			{
				if (file == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
					file = string.IsNullOrEmpty(env) ? "playerprefs.save" : env;
				}
				return file;
			}
		}
		static Dictionary<string, object> Values { get { if (values == null) Reload(); return values; } }

		// host-facing
		public static void SetFile(string path) { file = path; Reload(); }
		public static object GetAny(string key) { object v; return Values.TryGetValue(key, out v) ? v : null; }

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(Path)) return;
			foreach (string line in File.ReadAllLines(Path, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				int i; float f;
				if (p[0] == "i" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
				else if (p[0] == "f" && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
				else if (p[0] == "s") values[key] = val;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			List<string> keys = new List<string>(Values.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string k in keys)
			{
				object v = values[k];
				string tag = v is int ? "i" : v is float ? "f" : "s";
				string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
				sb.Append(tag).Append('\t').Append(Escape(k)).Append('\t').Append(Escape(text)).Append('\n');
			}
			try
			{
				string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				File.WriteAllText(Path, sb.ToString(), new UTF8Encoding(false));
			}
			catch (Exception e) { Console.Error.WriteLine("PlayerPrefs: could not write " + Path + ": " + e.Message); }
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Every set writes the file at once in this stub, unlike Unity, which keeps changes in
		/// memory until Save or until the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { object v = GetAny(key); return v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v = GetAny(key); return v is float ? (float)v : 0f; }
		public static string GetString(string key) { object v = GetAny(key); return v is string ? (string)v : ""; }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	/// <summary>What the host registered; a registered GameObject stays out of the scene (an asset).</summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load(string path) { Object o; return registered.TryGetValue(path, out o) && o ? o : null; }

		// host-facing
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				bool was = go.activeInHierarchy;
				if (go.tr.par != null) { go.tr.par.kids.Remove(go.tr); go.tr.par = null; }
				Engine.SetInScene(go, false);
				Engine.ActiveChanged(go, was);
			}
			registered[path] = asset;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
