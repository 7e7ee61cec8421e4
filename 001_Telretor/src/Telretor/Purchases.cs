using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

namespace Telretor
{
	namespace Platform
	{
		public class Purchases
		{
			#region IOS Variables

			public enum State
			{
				NONE,
				SUCCESS,
				ERROR,
				CANCEL,
				// The result a purchase or restore reports when it went through (same value as SUCCESS).
				PROCESS = SUCCESS
			}

			#endregion

			#region Android variables

			public static Actions actions;

			public struct Actions
			{
				public Action<State> purchase;
				public Action<State> restore;
			}

			#endregion

			#region IOS functions

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Purchases_Purchase(string index);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Purchases_Connect();

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern bool Purchases_Restore();

			#endregion

			#region Public functions

			public static void Connect()
			{
			#if UNITY_ANDROID && !UNITY_EDITOR
				var androidClass = new AndroidJavaClass("com.telretor.purchase.Purchase");

				androidClass.CallStatic("Connect");
				return;
			#endif

				#if UNITY_IOS && !UNITY_EDITOR
				Purchases_Connect();
				#endif
			}

			public static void Purchase(string index, Action<State> action = null)
			{
				actions.purchase = action;

			#if UNITY_ANDROID && !UNITY_EDITOR
				var androidClass = new AndroidJavaClass("com.telretor.purchases.Purchase");

				androidClass.CallStatic("Purchase", string.Format("{0}.{1}", Settings.GetApplicationBundle(), index));
				return;
			#endif

				#if UNITY_IOS && !UNITY_EDITOR
				Purchases_Purchase(index);
				#endif
			}

			public static void Restore(Action<State> action = null)
			{
				actions.restore = action;

			#if UNITY_ANDROID && !UNITY_EDITOR
				var androidClass = new AndroidJavaClass("com.telretor.purchases.Purchase");

				androidClass.CallStatic("Restore");
				return;
			#endif

				#if UNITY_IOS && !UNITY_EDITOR
				Purchases_Restore();
				#endif
			}

			#endregion

			#region Callbacks

			public static void OnSuccess()
			{
				if (actions.purchase != null)
				{
					actions.purchase(State.SUCCESS);
					actions.purchase = null;
				}
			}

			public static void OnError()
			{
				if (actions.purchase != null)
				{
					actions.purchase(State.ERROR);
					actions.purchase = null;
				}
			}

			public static void OnCancel()
			{
				if (actions.purchase != null)
				{
					actions.purchase(State.CANCEL);
					actions.purchase = null;
				}
			}

			public static void OnRestoreSuccess()
			{
				if (actions.restore != null)
				{
					actions.restore(State.SUCCESS);
					actions.restore = null;
				}
			}

			public static void OnRestoreError()
			{
				if (actions.restore != null)
				{
					actions.restore(State.ERROR);
					actions.restore = null;
				}
			}

			// DEPRECATED
			public static void OnRestore(string index)
			{
				return;
			}

			// DEPRECATED
			public static void OnReady(string index)
			{
				return;
			}

			#endregion
		}
	}
}
