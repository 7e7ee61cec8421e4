/*
 * Static wrappers over Unity PlayerPrefs that store bools as the ints 1 or 0 and adjust counters
 * in place.
 */
using UnityEngine;

namespace Telretor {
	public class Storage {
		public static int			GetInt(string key)										{ return PlayerPrefs.GetInt(key); }
		/// <summary>
		/// A missing key reads as 0, so GetBool returns false; any stored value other than 1 also
		/// reads as false.
		/// </summary>
		public static bool			GetBool(string key)										{ return PlayerPrefs.GetInt(key) == 1; }

		public static void			SetInt(string key, int value)							{ PlayerPrefs.SetInt(key, value); }
		public static void			SetBool(string key, bool value)							{ PlayerPrefs.SetInt(key, (value == true) ? 1 : 0); }

		public static void			IncreaseInt(string key, int value = 1)					{ PlayerPrefs.SetInt(key, GetInt(key) + value); }
		public static void			DecreaseInt(string key, int value = 1)					{ PlayerPrefs.SetInt(key, GetInt(key) - value); }

		public static void			Save()													{ PlayerPrefs.Save(); }

		public static void			Clear()													{ PlayerPrefs.DeleteAll(); }
	}
}
