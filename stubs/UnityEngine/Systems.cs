// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, device, saved preferences, logging
// and the social platform's local user. The host (EngineHost) sets the time and the input of each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return EngineHost.deltaTime; } }
		public static float time { get { return EngineHost.time; } }

		public static float timeScale
		{
			get { return EngineHost.timeScale; }
			set { EngineHost.timeScale = value; }
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
		public static int touchCount { get { return EngineHost.touches.Length; } }

		public static bool GetMouseButton(int button) { return button == 0 && EngineHost.mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseHeld && !EngineHost.mouseWasHeld; }
		public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key); }
		public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera camera, Vector3 worldPoint)
		{
			return camera == null ? (Vector2)worldPoint : (Vector2)camera.WorldToScreenPoint(worldPoint);
		}
	}

	public enum RuntimePlatform
	{
		LinuxEditor = 16,
		Android = 11
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool isEditor { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }

		public static void LoadLevel(int index) { EngineHost.RequestLevel(index); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.quitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public enum DeviceType
	{
		Desktop = 3
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }

		// Stable on one machine: derived from the machine's name and its identity file where there is one.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string machine = Environment.MachineName;
				if (File.Exists("/etc/machine-id"))
					machine += File.ReadAllText("/etc/machine-id").Trim();
				return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(machine))).ToLowerInvariant();
			}
		}
	}

	// Strings and ints by key; Save writes them to EngineHost.prefsPath, which the next start reads.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> strings;
		static Dictionary<string, int> ints;

		class Stored
		{
			public Dictionary<string, string> strings { get; set; }
			public Dictionary<string, int> ints { get; set; }
		}

		static void Load()
		{
			if (strings != null)
				return;
			strings = new Dictionary<string, string>();
			ints = new Dictionary<string, int>();
			if (!File.Exists(EngineHost.prefsPath))
				return;
			Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(EngineHost.prefsPath));
			strings = stored.strings ?? strings;
			ints = stored.ints ?? ints;
		}

		internal static void Unload() { strings = null; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			Load();
			return strings.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Load();
			strings[key] = value;
		}

		public static int GetInt(string key, int defaultValue)
		{
			Load();
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Load();
			ints[key] = value;
		}

		public static void Save()
		{
			Load();
			File.WriteAllText(EngineHost.prefsPath, JsonSerializer.Serialize(new Stored { strings = strings, ints = ints }));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	namespace SocialPlatforms
	{
		public interface ILocalUser
		{
			void Authenticate(Action<bool> callback);
		}
	}

	// The platform's local user always signs in; what is reported is printed.
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("[Social] local user signed in");
				callback(true);
			}
		}

		public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("[Social] achievement " + achievementID + " progress " + progress);
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[Social] score " + score + " on " + board);
			callback(true);
		}
	}
}
