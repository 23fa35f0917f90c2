// Stand-in for Unity's static services: Time (a fixed step per frame), Input and Screen fed by the host,
// Application (LoadLevel through registered builders), Resources (src/Resources and registered assets),
// PlayerPrefs kept in a file, Debug, SystemInfo and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// smoothDeltaTime here is just deltaTime; Unity's is a smoothed average of recent frame
		/// times.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}
		internal static void Reset() { time = 0; deltaTime = 0; realtimeSinceStartup = 0; timeScale = 1f; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static readonly Gyroscope gyro = new Gyroscope();

		/// <summary>Host: the key goes down this frame and up the next one.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); held.Add(key); releaseNext.Add(key); }
		/// <summary>Host: an axis value, kept until changed.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		internal static Event CurrentEvent()
		{
			foreach (KeyCode k in up) return new Event { type = k >= KeyCode.Mouse0 ? EventType.MouseUp : EventType.KeyUp, keyCode = k };
			foreach (KeyCode k in down) return new Event { type = k >= KeyCode.Mouse0 ? EventType.MouseDown : EventType.KeyDown, keyCode = k };
			return new Event();
		}
		internal static void EndFrame()
		{
			up.Clear();
			down.Clear();
			foreach (KeyCode k in releaseNext) { held.Remove(k); up.Add(k); }
			releaseNext.Clear();
		}
		internal static void Reset() { down.Clear(); up.Clear(); held.Clear(); releaseNext.Clear(); axes.Clear(); }
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
		public Vector3 rotationRate, rotationRateUnbiased, gravity, userAcceleration;
		public float updateInterval;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool lockCursor;
		public static int sleepTimeout;
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>
		/// isPlaying is always true in this stub, while in the Unity editor it is false outside
		/// play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		static string dataPath;
		/// <summary>Where PlayerPrefs and saves live: GAME_SAVE_DIR, else a folder in the user's local data.</summary>
		public static string persistentDataPath
		{
			get { return dataPath ?? (dataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "zombie-shooter-save")); }
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index)); }
		public static void OpenURL(string url) { Engine.Report("[url] " + url); }
		/// <summary>
		/// Quit only sets Engine.QuitRequested and reports a line, while Unity's Quit ends the
		/// player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; Engine.Report("[quit]"); }
	}
	public enum SystemLanguage { English, French, German, Spanish, Italian, Unknown }

	public static class Resources
	{
		/// <summary>The folder that holds the files of src/Resources next to the program.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// The type argument is ignored and any file found comes back as a TextAsset, while Unity
		/// returns only an asset of the requested type.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			Object registered = Engine.FindResource(path);
			if (registered != null) return registered;
			if (!Directory.Exists(Path.Combine(Folder, Path.GetDirectoryName(path) ?? ""))) return null;
			string file = Directory.GetFiles(Path.Combine(Folder, Path.GetDirectoryName(path) ?? ""), Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
	}

	public class TextAsset : Object
	{
		public readonly string text;
		public TextAsset(string text) { this.text = text; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		internal static void Reload() { values = null; }
		/// <summary>
		/// Every SetString, SetInt, SetFloat and DeleteKey rewrites the whole file at once, while
		/// Unity's PlayerPrefs writes to disk on Save or on quit.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
		}
	}

	public static class Debug
	{
		/// <summary>Where log lines go; nowhere unless the host sets it.</summary>
		public static Action<string> Output;
		public static void Log(object message) { Output?.Invoke(message?.ToString()); }
		/// <summary>
		/// The context object is dropped, while Unity uses it to point at that object from the
		/// console entry.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Output?.Invoke("warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Output?.Invoke("error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class SystemInfo
	{
		/// <summary>Host: whether the device has a gyroscope.</summary>
		public static bool supportsGyroscope = true;
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
		/// <summary>
		/// applyExpensiveChanges is ignored here, while Unity uses it to decide whether to apply
		/// costly changes such as anti-aliasing.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}
}
