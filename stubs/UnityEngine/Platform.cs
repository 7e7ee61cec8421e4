// Stand-in for UnityEngine's AndroidJavaObject/AndroidJavaClass and Social (the Unity engine is not on this
// machine). There is no device: Java calls are logged and return defaults; no user is ever signed in.
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Log("<init>", args);
		}

		void Log(string method, object[] args) => Debug.Log("[android] " + className + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");

		public void Call(string methodName, params object[] args) => Log(methodName, args);
		/// <summary>
		/// Returns default(T) after logging, unlike Unity, which calls the Java method and returns
		/// its converted result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) => Log(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Log(fieldName, null); return default(T); }
		/// <summary>
		/// Does nothing here, whereas Unity's Dispose releases the underlying Java object
		/// reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Game services with no signed-in user: every request answers false.</summary>
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated => false;
			public string userName => "";
			public string id => "0";
			public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		}

		public static ILocalUser localUser { get; } = new LocalUser();
		public static void ShowLeaderboardUI() { }
		public static void ShowAchievementsUI() { }
		public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}
