// Stand-in for the Unity engine: Application, Screen, Time, Debug, SystemInfo, Handheld.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		public static int targetFrameRate = -1;
		// runs as the Android build (back key, ad plugins, os code)
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath
		{
			get
			{
				string d = Environment.GetEnvironmentVariable("ZENSATRA_DATA");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
				Directory.CreateDirectory(d);
				return d;
			}
		}
		public static void Quit() { Host.QuitRequested = true; }
		public static void OpenURL(string url)
		{
			Host.OpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Screen
	{
		static int w = 640, h = 960;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static void SetResolution(int width, int height, bool full) { w = width; h = height; }
	}

	public static class Time
	{
		/// <summary>
		/// Time moves only by tick, a fixed 1/30 s per frame, unlike Unity, whose time and
		/// deltaTime follow the real clock; realtimeSinceStartup equals time here.
		/// </summary>
		const float STEP = 1f / 30f;
		static int frames;
		public static float time { get { return frames * STEP; } }
		public static float deltaTime { get { return STEP; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get { return frames; } }
		// the loop runs one FixedUpdate per frame, so the fixed step is the frame step
		public static float fixedDeltaTime = STEP;
		internal static void tick() { frames++; }
		internal static void reset() { frames = 0; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		static bool on { get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ZENSATRA_LOG")); } }
		/// <summary>
		/// Prints only when ZENSATRA_LOG is set, unlike Unity, which always logs, errors included.
		/// </summary>
		public static void Log(object m) { if (on) Console.WriteLine(m); }
		public static void LogError(object m) { Log(m); }
		public static void LogException(Exception e) { Log(e); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string f = Path.Combine(Application.persistentDataPath, ".deviceid");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
		public static string deviceModel { get { return "Headless"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Handheld
	{
		public static int vibrations;
		public static void Vibrate() { vibrations++; }
	}
}
