// Stand-in for the Heyzap ads SDK (not on this machine): calls are accepted and logged, no ad is
// ever available or shown; a show reports the SDK's failure state to the stored listener.
using UnityEngine;

namespace Heyzap
{
	/// <summary>
	/// Receives the SDK's display states ("show", "hide", "failed", ...) and the placement tag.
	/// </summary>
	public delegate void AdDisplayListener(string state, string tag);

	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options)
		{
			Debug.Log("Heyzap: start " + publisherId + " (" + options + ")");
		}

		public static void ShowMediationTestSuite()
		{
			Debug.Log("Heyzap: mediation test suite");
		}
	}

	public class HZBannerShowOptions
	{
		public string Position;
	}

	public static class HZBannerAd
	{
		private static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener value)
		{
			listener = value;
		}

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			Debug.Log("Heyzap: banner show at " + options.Position + ", no ad");
			if (listener != null) listener("error", "default");
		}

		public static void Hide()
		{
			Debug.Log("Heyzap: banner hide");
		}
	}

	public static class HZInterstitialAd
	{
		private static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener value)
		{
			listener = value;
		}

		public static void Show()
		{
			Debug.Log("Heyzap: interstitial show, no ad");
			if (listener != null) listener("failed", "default");
		}

		public static void Fetch()
		{
			Debug.Log("Heyzap: interstitial fetch");
		}

		public static bool IsAvailable()
		{
			return false;
		}
	}

	public static class HZIncentivizedAd
	{
		private static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener value)
		{
			listener = value;
		}

		public static void Show()
		{
			Debug.Log("Heyzap: incentivized show, no ad");
			if (listener != null) listener("failed", "default");
		}

		public static void Fetch()
		{
			Debug.Log("Heyzap: incentivized fetch");
		}

		public static bool IsAvailable()
		{
			return false;
		}
	}

	public static class HZVideoAd
	{
		public static void Show()
		{
			Debug.Log("Heyzap: video show, no ad");
		}

		public static void Fetch()
		{
			Debug.Log("Heyzap: video fetch");
		}

		public static bool IsAvailable()
		{
			return false;
		}
	}
}
