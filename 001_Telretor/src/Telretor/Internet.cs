using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

namespace Telretor
{
	namespace Platform
	{
		public class Internet
		{
			public enum Type
			{
				NONE,
				WIFI,
				CARRIER
			}

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern int Internet_Status();

			#region Public functions

			public static Type Status()
			{
			#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaObject java = new AndroidJavaObject("com.telretor.internet.Internet");

				return (Type) java.Call<int>("Status");
			#endif

				return Type.NONE;
			}

			#endregion
		}
	}
}
