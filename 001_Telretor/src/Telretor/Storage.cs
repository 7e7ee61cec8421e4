using UnityEngine;

namespace Telretor {
	public class Storage {
		public static int			GetInt(string index)									{ return PlayerPrefs.GetInt(index); }
		public static bool			GetBool(string index)									{ return PlayerPrefs.GetInt(index) == 1; }

		public static void			SetInt(string index, int value)							{ PlayerPrefs.SetInt(index, value); }
		public static void			SetBool(string index, bool value)						{ PlayerPrefs.SetInt(index, (value == true) ? 1 : 0); }

		public static void			IncreaseInt(string index, int value = 1)				{ PlayerPrefs.SetInt(index, GetInt(index) + value); }
		public static void			DecreaseInt(string index, int value = 1)				{ PlayerPrefs.SetInt(index, GetInt(index) - value); }

		public static void			Save()													{ PlayerPrefs.Save(); }

		public static void			Clear()													{ PlayerPrefs.DeleteAll(); }
	}
}
