/*
 * Connects the Tenjin SDK instance obtained for the id from Telretor.Settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

namespace Telretor
{
	namespace Platform
	{
		public class Tenjin
		{
			public static void Connect()
			{
				global::Tenjin.getInstance(Telretor.Settings.GetTenjinID()).Connect();
			}
		}
	}
}
