// Stand-in for UnityEngine's Time, Input, Screen, Application and Debug (the Unity engine is not on this
// machine). The clock is the player loop's own (Player.FrameTime per frame); input values are set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue, realtimeValue, fixedTimeValue;
		internal static bool inFixedStep;
		static float delta, unscaledDelta;

		/// <summary>Scaled seconds of this frame (the fixed step inside FixedUpdate and physics).</summary>
		public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
		public static float unscaledDeltaTime => unscaledDelta;
		public static float time => (float)(inFixedStep ? fixedTimeValue : timeValue);
		public static float fixedTime => (float)fixedTimeValue;
		public static float unscaledTime => (float)realtimeValue;
		public static float realtimeSinceStartup => (float)realtimeValue;
		/// <summary>0 pauses scaled time: physics, WaitForSeconds and tweens.</summary>
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float realSeconds)
		{
			frameCount++;
			unscaledDelta = realSeconds;
			realtimeValue += realSeconds;
			delta = realSeconds * timeScale;
			timeValue += delta;
		}

		internal static void Reset()
		{
			timeValue = realtimeValue = fixedTimeValue = 0;
			delta = unscaledDelta = 0;
			inFixedStep = false;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static Vector3 pointer;
		static bool held, heldBefore;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>Pointer position in pixels, origin bottom-left.</summary>
		public static Vector3 mousePosition => pointer;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !heldBefore;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && heldBefore;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => held ? 1 : 0;

		/// <summary>Host hook: where the pointer is and whether it is held (button 0 / one touch).</summary>
		public static void SetPointer(Vector2 position, bool held)
		{
			pointer = new Vector3(position.x, position.y, 0);
			Input.held = held;
		}

		/// <summary>Host hook: the key reads as pressed during the next frame only.</summary>
		public static void SetKeyDown(KeyCode key) => keysDown.Add(key);

		internal static void EndFrame()
		{
			heldBefore = held;
			keysDown.Clear();
		}

		internal static void Reset()
		{
			pointer = Vector3.zero;
			held = heldBefore = false;
			keysDown.Clear();
			multiTouchEnabled = true;
		}
	}

	public static class Screen
	{
		/// <summary>A portrait phone screen unless the host sets another.</summary>
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string identifier => "com.example.game";
		public static string persistentDataPath { get; internal set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "data");
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static void OpenURL(string url) => Debug.Log("[application] OpenURL " + url);
		public static void Quit() => Debug.Log("[application] Quit");
	}

	/// <summary>Every log line goes to standard output.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogException(Exception exception)
		{
			string trace = exception.StackTrace ?? "";
			int end = trace.IndexOf('\n');
			Log(exception.GetType().Name + ": " + exception.Message + (trace.Length > 0 ? " (" + (end < 0 ? trace : trace.Substring(0, end)).Trim() + ")" : ""));
		}
	}
}
