/*
 * Wraps Firebase Remote Config and Analytics behind static calls. Default(key, value) collects
 * defaults in a static dictionary, and Update pushes them to Remote Config, fetches with zero
 * cache expiry and activates the fetched values once the task finishes. Connect only runs Update,
 * and the Get methods read whichever values are active at the time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

namespace Telretor
{
	namespace Platform
	{
		public class Firebase
		{
			public static void Connect()
			{
				Parameters.Update();
			}

			public class Parameters
			{
				/// <summary>
				/// This dictionary is filled by Default and read by Update; because Add is used, a
				/// repeated key throws unless Default() cleared the dictionary first.
				/// </summary>
				private static Dictionary<string, object> parameters = new Dictionary<string, object>();

				public static string GetString(string key)
				{
					return global::Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(key).StringValue;
				}

				public static int GetInt(string key)
				{
					// The long result is cast to int, so stored values outside the int range do
					// not survive intact.
					return (int) global::Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(key).LongValue;
				}

				public static double GetDouble(string key)
				{
					return global::Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(key).DoubleValue;
				}

				public static float GetFloat(string key)
				{
					return (float) global::Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(key).DoubleValue;
				}

				public static void Default()
				{
					parameters.Clear();
				}

				public static void Default(string key, object value)
				{
					parameters.Add(key, value);
				}

				public static void Update()
				{
					global::Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(parameters);

					// TimeSpan.Zero requests fresh values regardless of cache age; activation
					// happens later, inside the continuation, not before Update returns.
					global::Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(task => 
					{
						if (task.IsCompleted)
						{
							global::Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
						}
					});
				}
			}

			public class Events
			{
				public static void Send(string name)
				{
					global::Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
				}

				public static void Send(string name, string parameter, string value)
				{
					global::Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameter, value);
				}

				public static void Send(string name, string parameter, int value)
				{
					global::Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameter, value);
				}

				public static void Send(string name, string parameter, float value)
				{
					global::Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameter, value);
				}
			}

			/// <summary>
			/// These are serializable key and value string pairs, presumably filled in the
			/// inspector.
			/// </summary>
			[Serializable]
			public struct Settings
			{
				public List<ParametersValue> defaultValues;
			}

			[Serializable]
			public struct ParametersValue
			{
				public string key;
				public string value;
			}
		}
	}
}
