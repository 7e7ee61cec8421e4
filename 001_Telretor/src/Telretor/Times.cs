using System;

namespace Telretor
{
	/// <summary>
	/// Times are whole seconds since 1970 (UTC), the form kept in Storage.
	/// </summary>
	public static class Times
	{
		public static int Now ()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		}

		public static int Minutes (int minutes)
		{
			return minutes * 60;
		}

		public static int Hours (int hours)
		{
			return hours * 3600;
		}

		/// <summary>
		/// The parts of the time left until end, for "HH:MM:SS" labels; after the end they turn
		/// negative (SecondsLeft below 0 means the time is up).
		/// </summary>
		public static int HoursLeft (int end)
		{
			return (end - Now ()) / 3600;
		}

		public static int MinutesLeft (int end)
		{
			return (end - Now ()) / 60 % 60;
		}

		public static int SecondsLeft (int end)
		{
			return (end - Now ()) % 60;
		}

		/// <summary>
		/// Two digits: 5 gives "05"; negative values give "00".
		/// </summary>
		public static string Decorate (int value)
		{
			return value < 0 ? "00" : value.ToString ("00");
		}

		/// <summary>
		/// True when at least the given hours have passed since the time stored under the key (a
		/// key never set counts as 1970).
		/// </summary>
		public static bool HoursElapsedSince (string key, int hours)
		{
			return Now () - Storage.GetInt (key) >= Hours (hours);
		}
	}
}
