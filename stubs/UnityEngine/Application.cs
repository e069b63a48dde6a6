// Stand-in for Unity's Application, Time, Screen, PlayerPrefs (kept in a file), Debug, Resources and the small
// platform classes. Values the host sets: the level count, the screen size, the platform, the PlayerPrefs file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WiiPlayer = 6,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		XBOX360 = 10,
		PS3 = 9,
		Android = 11
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum QualityLevel
	{
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5
	}

	public static class Application
	{
		internal static int s_loaded_level = 0;
		public static int s_level_count = 1;
		public static RuntimePlatform s_platform = RuntimePlatform.WindowsPlayer;
		public static bool s_quit = false;

		public static int loadedLevel { get { return s_loaded_level; } }
		public static int levelCount { get { return s_level_count; } }
		public static RuntimePlatform platform { get { return s_platform; } }
		public static bool isEditor { get { return s_platform == RuntimePlatform.WindowsEditor || s_platform == RuntimePlatform.OSXEditor; } }

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= s_level_count)
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.RequestLevel(index);
		}

		public static void Quit()
		{
			s_quit = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			// Nothing is opened here and the URL is only logged, whereas Unity hands it to the
			// system.
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public static class Time
	{
		static float s_time, s_delta_time, s_realtime, s_level_load_time;
		static int s_frame_count;
		public static float timeScale = 1f;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_delta_time; } }
		/// <summary>
		/// smoothDeltaTime gives the raw deltaTime here, whereas Unity smooths it over several
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_delta_time; } }
		/// <summary>
		/// fixedDeltaTime reads back deltaTime and drops any value set, unlike Unity, which keeps a
		/// separate fixed step that can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return s_delta_time; } set { } }
		public static float fixedTime { get { return s_time; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static float timeSinceLevelLoad { get { return s_time - s_level_load_time; } }
		public static int frameCount { get { return s_frame_count; } }

		/// <summary>
		/// Time moves only when the host calls this, by one frame_time per call, and
		/// realtimeSinceStartup counts those same unscaled steps rather than the wall clock Unity
		/// reads.
		/// </summary>
		internal static void Advance(float frame_time)
		{
			s_frame_count++;
			s_delta_time = frame_time * timeScale;
			s_time += s_delta_time;
			s_realtime += frame_time;
		}

		internal static void OnLevelLoaded()
		{
			s_level_load_time = s_time;
		}

		internal static void Reset()
		{
			s_time = s_delta_time = s_realtime = s_level_load_time = 0f;
			s_frame_count = 0;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		public static int s_width = 320;
		public static int s_height = 480;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		/// <summary>
		/// dpi is fixed at 160, whereas Unity reports the device's own value.
		/// </summary>
		public static float dpi { get { return 160f; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool fullScreen = true;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_file;

		// the host points PlayerPrefs at a file; what is stored there lasts from one run to the next
		public static void SetStorageFile(string path)
		{
			s_file = path;
			s_values.Clear();
			if (path == null || !File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]);
				if (parts[0] == "i")
					s_values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[0] == "f")
					s_values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				else
					s_values[key] = Unescape(parts[2]);
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		static string Unescape(string s)
		{
			return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
		}

		public static void Save()
		{
			if (s_file == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in s_values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value is string ? Escape((string)pair.Value) : pair.Value.ToString();
				lines.Add(kind + "\t" + Escape(pair.Key) + "\t" + value);
			}
			File.WriteAllLines(s_file, lines);
		}

		// every key with its value, for the host's prefs command
		public static SortedDictionary<string, object> All()
		{
			return new SortedDictionary<string, object>(s_values, StringComparer.Ordinal);
		}

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (s_values.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			s_values.Clear();
			Save();
		}

		static void Set(string key, object value)
		{
			s_values[key] = value;
			// Every change is written to the file at once, whereas Unity writes PlayerPrefs on
			// Save or when the application quits.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.s_log(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Engine.s_log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Engine.s_log("Error: " + message);
		}

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// the game ships no resource folders here: every load finds nothing
	public static class Resources
	{
		public static Object Load(string path) { return null; }
		public static Object Load(string path, Type systemTypeInstance) { return null; }
		public static void UnloadUnusedAssets() { }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "PC";
		public static string deviceUniqueIdentifier = "0";
		public static string operatingSystem = "Linux";
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	// the Xperia Play's touch pad; this machine has none
	public static class AndroidInput
	{
		public static bool secondaryTouchEnabled { get { return false; } }
		public static int touchCountSecondary { get { return 0; } }
		public static int secondaryTouchWidth { get { return 0; } }
		public static int secondaryTouchHeight { get { return 0; } }

		public static Touch GetSecondaryTouch(int index)
		{
			throw new IndexOutOfRangeException("Index out of bounds.");
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
