// Stand-in for the Firebase Unity SDK (Remote Config, legacy static API, and Analytics); Firebase is
// not on this machine and there is no server: a fetch completes with nothing, so the defaults stay
// active, and events are printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	/// <summary>
	/// One config value, kept as text and converted on read; unknown or unparsable values read as
	/// empty or 0.
	/// </summary>
	public struct ConfigValue
	{
		private readonly string data;

		public ConfigValue(object value)
		{
			data = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
		}

		public string StringValue { get { return data ?? ""; } }

		public long LongValue
		{
			get
			{
				long value;
				return long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (long)DoubleValue;
			}
		}

		public double DoubleValue
		{
			get
			{
				double value;
				return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
			}
		}
	}

	public static class FirebaseRemoteConfig
	{
		private static readonly object sync = new object();
		private static Dictionary<string, object> defaults = new Dictionary<string, object>();
		private static Dictionary<string, object> fetched = new Dictionary<string, object>();
		private static Dictionary<string, object> active = new Dictionary<string, object>();

		public static void SetDefaults(IDictionary<string, object> values)
		{
			lock (sync) { defaults = new Dictionary<string, object>(values); }
		}

		/// <summary>
		/// There is no server, so the fetch completes at once and brings no values.
		/// </summary>
		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Makes the fetched values active; false when nothing was fetched (then the active values stay).
		/// </summary>
		public static bool ActivateFetched()
		{
			lock (sync)
			{
				if (fetched.Count == 0) return false;
				active = fetched;
				fetched = new Dictionary<string, object>();
				return true;
			}
		}

		/// <summary>
		/// The active value of the key, else its default, else an empty value.
		/// </summary>
		public static ConfigValue GetValue(string key)
		{
			lock (sync)
			{
				object value;
				if (active.TryGetValue(key, out value) || defaults.TryGetValue(key, out value)) return new ConfigValue(value);
				return new ConfigValue(null);
			}
		}
	}
}

namespace Firebase.Analytics
{
	/// <summary>
	/// Events are printed to the log instead of being sent.
	/// </summary>
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name)
		{
			UnityEngine.Debug.Log("Firebase event: " + name);
		}

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			UnityEngine.Debug.Log("Firebase event: " + name + " (" + parameterName + " = " + parameterValue + ")");
		}

		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			UnityEngine.Debug.Log("Firebase event: " + name + " (" + parameterName + " = " + parameterValue.ToString(CultureInfo.InvariantCulture) + ")");
		}

		public static void LogEvent(string name, string parameterName, double parameterValue)
		{
			UnityEngine.Debug.Log("Firebase event: " + name + " (" + parameterName + " = " + parameterValue.ToString(CultureInfo.InvariantCulture) + ")");
		}
	}
}
