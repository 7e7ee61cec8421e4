/*
 * Vibrate returns without doing anything and Support always reports false; Telretor.Vibration
 * forwards its calls here, so no vibration is produced through this class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

namespace Telretor
{
	namespace Platform
	{
		public class Vibration
		{
			#region IOS functions

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern void Vibration_Vibrate(int style);

			[DllImport("__Internal", CharSet = CharSet.Ansi)]
			private static extern bool Vibration_Support();

			#endregion

			#region Public functions

			public static void Vibrate(Telretor.Vibration.Style style)
			{
				return;
			}

			public static bool Support()
			{
				return false;
			}

			#endregion
		}
	}
}
