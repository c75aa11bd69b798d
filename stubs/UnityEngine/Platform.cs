// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, Input, PlayerPrefs (in memory), Resources (sprite folders), LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float time => (float)World.time;
		public static float deltaTime => World.deltaTime;
		public static float unscaledDeltaTime => World.unscaledDeltaTime;
		public static float fixedDeltaTime => World.fixedDeltaTime;
		public static float timeScale { get => World.timeScale; set => World.timeScale = value; }
		public static float timeSinceLevelLoad => (float)(World.time - World.levelLoadTime);
		public static int frameCount => World.frameCount;
	}

	public static class Screen {
		public static int width => World.width;
		public static int height => World.height;
		public static Rect safeArea => World.safeArea;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static RuntimePlatform platform => World.platform;
		public static NetworkReachability internetReachability => World.reachability;
		/// <summary>
		/// Quit and OpenURL only print a line in this stub, unlike Unity, which ends the player and
		/// opens the link.
		/// </summary>
		public static void Quit() => Console.WriteLine("[app] quit");
		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

	// Down only during the frame after Engine.PressKey / Engine.Tap.
	public static class Input {
		public static bool GetKeyDown(KeyCode key) => World.keysNow.Contains(key);
		public static bool GetMouseButtonDown(int button) => World.mouseNow.Contains(button);
	}

	// Typed: a key read as another type than it was stored gives the default.
	public static class PlayerPrefs {
		static Dictionary<string, object> Store => World.prefs;
		public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => Store[key] = value;
		public static float GetFloat(string key, float defaultValue = 0) => Store.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) => Store[key] = value;
		public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => Store[key] = value;
		public static bool HasKey(string key) => Store.ContainsKey(key);
		public static void DeleteKey(string key) => Store.Remove(key);
		public static void DeleteAll() => Store.Clear();
		/// <summary>
		/// Does nothing: the values live only in memory for this run, unlike Unity, which writes
		/// them to storage.
		/// </summary>
		public static void Save() { }
	}

	// Sprites only: one per file in Engine.ResourcesRoot/path/, in file-name order, the same objects on every call.
	public static class Resources {
		public static T[] LoadAll<T>(string path) where T : Object =>
			typeof(T).IsAssignableFrom(typeof(Sprite)) ? Array.ConvertAll(World.LoadSprites(path), s => (T)(Object)s) : new T[0];
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "ball", 8 }, { "ball_rest", 9 }, { "hoop1", 10 }, { "hoop2", 11 }, { "hoop3", 12 }
		};
		/// <summary>
		/// Layer names come from this fixed table, not from the project's tag and layer settings as
		/// in Unity.
		/// </summary>
		public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;
	}
}
