// Stand-in for Unity 4's UnityEngine.Application, Time, Screen, SystemInfo and Debug: scene loading through the Engine, stepped time, logs to standard output; genuine always false.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		/// <summary>
		/// A fixed value, unlike Unity, which reports the running platform; systemLanguage and
		/// internetReachability below are fixed too.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		// Unity's tamper check: stays in force, the stand-in is never "genuine".
		public static bool genuine { get { return false; } }
		public static bool genuineCheckAvailable { get { return true; } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.0f3"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string dataPath { get { return Engine.ResourcesRoot; } }
		public static string streamingAssetsPath { get { return Path.Combine(Engine.ResourcesRoot, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		/// <summary>
		/// Unlike Unity's per-user application folder, this comes from GAME_DATA_PATH or a saves
		/// folder in the working directory, and the folder is created on every read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "saves");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static int loadedLevel { get { return Engine.s_loadedLevel; } }
		public static string loadedLevelName { get { return Engine.s_loadedLevelName; } }
		public static bool isLoadingLevel { get { return Engine.s_pendingLoad != null; } }
		public static int levelCount { get { return Engine.SceneCount; } }

		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, null); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(-1, name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(-1, name); }

		/// <summary>
		/// OpenURL only prints the address and CaptureScreenshot writes no file, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
		public static void CaptureScreenshot(string filename) { }
		public static void ExternalCall(string functionName, params object[] args) { }
	}

	public enum SystemLanguage { English = 10, French = 14, German = 15, Spanish = 34, Unknown = 42 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Time
	{
		internal static float s_time, s_deltaTime, s_unscaled, s_unscaledDelta, s_levelLoadTime;
		internal static int s_frameCount;
		static float s_timeScale = 1f;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		/// <summary>
		/// Neither smoothed nor stepped as in Unity: smoothDeltaTime repeats deltaTime and
		/// fixedTime repeats time.
		/// </summary>
		public static float smoothDeltaTime { get { return s_deltaTime; } }
		public static float unscaledTime { get { return s_unscaled; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		public static float fixedTime { get { return s_time; } }
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.333f;
		public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
		// Stepped, not the wall clock: it advances with each frame's unscaled step.
		public static float realtimeSinceStartup { get { return s_unscaled; } }
		public static int frameCount { get { return s_frameCount; } }
		public static int captureFramerate;
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
	}

	public static class Screen
	{
		internal static int s_width = 1136, s_height = 640;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static float dpi { get { return 326f; } }
		public static bool fullScreen = true;
		public static int sleepTimeout;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		// A stable id for this machine and user.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		/// <summary>
		/// A fixed value, not the machine's memory as in Unity.
		/// </summary>
		public static int systemMemorySize { get { return 2048; } }
		public static bool supportsRenderTextures { get { return true; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("WARNING: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Out.WriteLine("ERROR: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Out.WriteLine("EXCEPTION: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		/// <summary>
		/// Break does not pause and the Draw calls draw nothing, unlike Unity.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
