/*
 * Offers static entry points for leaderboards and achievements through Unity's Social API, each
 * routed through Connect with a callback that acts only if the connection state is true. Connect
 * as shown calls its callback with false at once, so none of the Social calls are reached. State
 * reads Social.localUser.authenticated directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;

namespace Telretor
{
	namespace Platform
	{
		public class Services
		{
			#region Public variables

			private static bool connections = false;

			#endregion

			#region Public structures

			[Serializable]
			public struct Settings
			{
				public Leaderboards leaderboards;
			}

			[Serializable]
			public struct Leaderboards
			{
				/// <summary>
				/// Holds separate leaderboard id lists for iOS and Android.
				/// </summary>
				public List<string> ios;
				public List<string> android;
			}

			#endregion

			#region Public functions

			public static void ShowLeaderboard(int index)
			{
				Connect(false, delegate(bool state)
				{
				});
			}

			public static void ShowLeaderboards(Action<bool> action = null)
			{
				Connect(false, delegate(bool state)
				{
					if (state)
					{
						Social.ShowLeaderboardUI();
						action(true);
					}
				});
			}

			public static void UpdateLeaderboard(int index, long value, Action<bool> action = null)
			{
				Connect(true, delegate (bool state)
				{
					if (state)
					{
						// The leaderboard id is looked up by index in Telretor.Settings, and
						// ReportScore's own success flag is passed to the caller's action.
						Social.ReportScore(value, Telretor.Settings.GetServicesLeaderboardID(index), delegate (bool res)
						{
							if (action != null)
							{
								action(res);
							}
						});
					}
				});
			}

			public static void ClearLeaderboards()
			{
				Connect(false, delegate(bool state)
				{
				});
			}

			public static void ShowAchievements()
			{
				Connect(false, delegate(bool state)
				{
					if (state)
					{
						Social.ShowAchievementsUI();
						return;
					}
				});
			}

			public static void UpdateAchievement(string id, double value, Action<bool> action = null)
			{
				Connect(true, delegate (bool state)
				{
					if (state)
					{
						Social.ReportProgress(id, value, delegate (bool res)
						{
							if (action != null)
							{
								action(res);
							}
						});
					}
				});
			}

			public static void ClearAchievements()
			{
				Connect(false, delegate(bool state)
				{
				});
			}

			public static void Connect(bool automatic, Action<bool> action = null)
			{
				// The callback receives false synchronously, before Connect returns.
				if (action != null)
				{
					action(false);
				}
			}

			public static void Disconnect()
			{
			}

			public static bool State()
			{
				return Social.localUser.authenticated;
			}

			#endregion
		}
	}
}
