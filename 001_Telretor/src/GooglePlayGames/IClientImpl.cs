/*
 * Internal platform hooks for the Play Games client: building platform configuration and token
 * clients, loading player stats through a callback with a status code, and setting popup gravity
 * on a native API client pointer.
 */
using System;
using UnityEngine;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

		TokenClient CreateTokenClient(bool reset);

		void GetPlayerStats(IntPtr apiClientPtr, Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

		void SetGravityForPopups(IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
	}

	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
