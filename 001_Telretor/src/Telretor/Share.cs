using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

namespace Telretor
{
	namespace Platform
	{
		public class Share
		{
			#region IOS Variables

			public enum State
			{
				NONE,
				SUCCESS,
				SUCCESS_WITH_ANIMATION,
				CANCEL
			}

			public enum Service
			{
				NONE
			}

			#endregion

			#region Android variables

			public static Actions actions;

			public struct Actions
			{
				public Action<State, Service> picture;
				public Action<State, Service> animation;
			}

			#endregion

			#region IOS functions

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Share_Picture(string text);

			#endregion

			#region Public functions

			public static void Picture(string text, Action<State, Service> action = null)
			{
				actions.picture = action;

				#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass java = new AndroidJavaClass("com.telretor.share.Share");

				java.CallStatic("Picture", Application.persistentDataPath + "/share.picture.png", text);
				return;
				#endif

				#if UNITY_IOS && !UNITY_EDITOR
				Share_Picture(text);
				#endif
			}

			#endregion

			#region Callbacks

			public static void OnSuccess(State state, Service service)
			{
				if (actions.picture != null)
				{
					actions.picture(state, service);
					actions.picture = null;
				}
			}

			public static void OnError()
			{
				if (actions.picture != null)
				{
					actions.picture(State.NONE, Service.NONE);
					actions.picture = null;
				}
			}

			#endregion
		}
	}
}
