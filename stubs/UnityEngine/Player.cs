// Stand-in for the Unity player (the Unity engine is not on this machine): the hooks a host uses to
// reset the engine, build a scene and run frames. Not part of Unity's API.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Real seconds per frame (60 frames a second).</summary>
		public const float FrameTime = 1f / 60f;

		/// <summary>
		/// Destroys every object (without messages) and clears all engine state: objects, physics contacts,
		/// coroutines, clock (time 0, timeScale 1), input, loaded resources. Sets persistentDataPath (created) and loads
		/// PlayerPrefs from it.
		/// </summary>
		public static void Reset(string persistentDataPath)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			RenderTexture.active = null;
			Directory.CreateDirectory(persistentDataPath);
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
		}

		/// <summary>Objects built from now on are a scene being loaded: no Awake/OnEnable until EndLoad.</summary>
		public static void BeginLoad() => Engine.loading = true;

		/// <summary>Ends the load: Awake on every active object in creation order, then OnEnable.</summary>
		public static void EndLoad() => Engine.EndLoad();

		/// <summary>One frame of FrameTime real seconds.</summary>
		public static void Frame() => Engine.Frame(FrameTime);

		/// <summary>Frames until that much real time has passed.</summary>
		public static void Run(double seconds)
		{
			for (long n = (long)Math.Ceiling(seconds / FrameTime - 1e-6); n > 0; n--)
				Frame();
		}
	}
}
