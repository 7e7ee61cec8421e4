using UnityEngine;

namespace Telretor {
	public class Settings : MonoBehaviour {
		#region VARIABLES
		private static Settings instance;

		public enum Publisher {
			NONE = 0, TELRETOR = 1, TELBETOR = 2
		}

		public enum Vendor {
			NONE = 0, HEYZAP = 1
		}

		[Header("Settings references")]
		[SerializeField] private Controllers.Controller controller;

		[Header("Design resolution settings")]
		[SerializeField] private float designResolutionWidth;
		[SerializeField] private float designResolutionHeight;

		[Header("Base settings")]
		[SerializeField] private Publisher publisher;
		[SerializeField] private Vendor vendor;
		[Space]
		[SerializeField] private bool disableStorage;
		[SerializeField] private bool disableMultitouch;
		[SerializeField] private bool disableApplicationLogs;

		[Header("Application ID")]
		[SerializeField] private string applicationIDApple;
		[SerializeField] private string applicationIDAndroid;

		[Header("Ad settings")]
		[SerializeField] private Platform.Ad.Settings ad;

		[Header("Services settings")]
		[SerializeField] private Platform.Services.Settings services;
		#endregion

		#region INHERITED
		protected virtual void Awake() {
			instance = this;

			Application.targetFrameRate = 60;

			if(disableStorage) {
				Storage.Clear();
			}

			if(disableMultitouch) {
				Input.multiTouchEnabled = false;
			}

			Platform.Purchases.Connect();

			if(!disableApplicationLogs) {
				Debug.Log("===================================================");
				Debug.Log("Applicaion started with following settings:");
				Debug.Log(string.Format("Publisher: {0}", GetPublisher()));
				Debug.Log(string.Format("Vendor: {0}", GetVendor()));
				Debug.Log(string.Format("Interstitial Display: {0}", GetInterstitialDisplay()));
				Debug.Log(string.Format("Interstitial Fetch: {0}", GetInterstitialFetch()));
				Debug.Log(string.Format("Interstitial Frequency: {0}", GetInterstitialFrequency()));
				Debug.Log(string.Format("Incentivized Display: {0}", GetIncentivizedDisplay()));
				Debug.Log(string.Format("Incentivized Fetch: {0}", GetIncentivizedFetch()));
				Debug.Log(string.Format("Video Display: {0}", GetVideoDisplay()));
				Debug.Log(string.Format("Video Fetch: {0}", GetVideoFetch()));
				Debug.Log(string.Format("Banner Display: {0}", GetBannerDisplay()));
				Debug.Log(string.Format("Promotion Display: {0}", GetPromotionDisplay()));
                Debug.Log(string.Format("Square Display: {0}", GetSquareDisplay()));
				Debug.Log(string.Format("Square Frequency: {0}", GetSquareFrequency()));
				Debug.Log("===================================================");
			}
		}
		#endregion

		#region STATIC METHODS
		public static Controllers.Controller GetController() {
			return instance.controller;
		}

		public static float GetDesignResolutionWidth() {
			return instance.designResolutionWidth;
		}

		public static float GetDesignResolutionHeight() {
			return instance.designResolutionHeight;
		}

		public static string GetHeyzapID() {
			switch(GetPublisher()) {
				case Publisher.TELBETOR: return "YOUR_HEYZAP_PUBLISHER_ID";
				case Publisher.TELRETOR: return "?";
				default: return string.Empty;
			}
		}

		public static string GetTenjinID() {
			switch(GetPublisher()) {
				case Publisher.TELBETOR: return "YOUR_TENJIN_API_KEY_A";
				case Publisher.TELRETOR: return "YOUR_TENJIN_API_KEY_B";
				default: return string.Empty;
			}
		}

		public static string GetApplicationID() {
			#if UNITY_IOS
			return instance.applicationIDApple;
			#else
			return instance.applicationIDAndroid;
			#endif
		}

		public static string GetApplicationBundle() {
			return Application.identifier;
		}

        public static string GetStoreLink() {
            return "http://play.google.com/store/apps/details?id=" + GetApplicationBundle();
        }

		public static string GetTwitterID(Publisher publisher = Publisher.NONE) {
			switch((publisher <= Publisher.NONE) ? GetPublisher() : publisher) {
				case Publisher.TELBETOR: return "YOUR_TWITTER_ID_A";
				case Publisher.TELRETOR: return "YOUR_TWITTER_ID_B";
				default: return string.Empty;
			}
		}

		public static string GetTwitterName(Publisher publisher = Publisher.NONE) {
			switch((publisher <= Publisher.NONE) ? GetPublisher() : publisher) {
				case Publisher.TELBETOR: return "examplepublishergames";
				case Publisher.TELRETOR: return "samplestudiogames";
				default: return string.Empty;
			}
		}

		public static string GetFacebookID(Publisher publisher = Publisher.NONE) {
			switch((publisher <= Publisher.NONE) ? GetPublisher() : publisher) {
				case Publisher.TELBETOR: return "YOUR_FACEBOOK_ID_A";
				case Publisher.TELRETOR: return "YOUR_FACEBOOK_ID_B";
				default: return string.Empty;
			}
		}

		public static string GetInstagramID(Publisher publisher = Publisher.NONE) {
			switch((publisher <= Publisher.NONE) ? GetPublisher() : publisher) {
				case Publisher.TELBETOR: return "examplepublisher";
				case Publisher.TELRETOR: return "samplestudiogames";
				default: return string.Empty;
			}
		}

		public static string GetYoutubeID(Publisher publisher = Publisher.NONE) {
			switch((publisher <= Publisher.NONE) ? GetPublisher() : publisher) {
				case Publisher.TELBETOR: return "examplepublisher";
				case Publisher.TELRETOR: return "channel/YOUR_YOUTUBE_CHANNEL_ID";
				default: return string.Empty;
			}
		}

		public static Publisher GetPublisher() {
            return Publisher.NONE;
		}

		public static Vendor GetVendor() {
			return Vendor.NONE;
		}

		public static Platform.Ad.InterstitialDisplaySettings GetInterstitialDisplay() {
			return Platform.Ad.InterstitialDisplaySettings.NONE;
		}

		public static Platform.Ad.FetchSettings GetInterstitialFetch() {
			return Platform.Ad.FetchSettings.NONE;
		}

		public static int GetInterstitialFrequency() {
			return 0;
		}

		public static Platform.Ad.DisplaySettings GetIncentivizedDisplay() {
			return Platform.Ad.DisplaySettings.NONE;
		}

		public static Platform.Ad.FetchSettings GetIncentivizedFetch() {
			return Platform.Ad.FetchSettings.NONE;
		}

		public static Platform.Ad.DisplaySettings GetVideoDisplay() {
			return Platform.Ad.DisplaySettings.NONE;
		}

		public static Platform.Ad.FetchSettings GetVideoFetch() {
			return Platform.Ad.FetchSettings.NONE;
		}

		public static Platform.Ad.BannerDisplaySettings GetBannerDisplay() {
			return Platform.Ad.BannerDisplaySettings.NONE;
		}

		public static Platform.Ad.DisplaySettings GetPromotionDisplay() {
			return Platform.Ad.DisplaySettings.NONE;
		}

        public static Platform.Ad.DisplaySettings GetSquareDisplay() {
            return Platform.Ad.DisplaySettings.NONE;
        }

        public static int GetSquareFrequency() {
            return 0;
        }

		public static string GetServicesLeaderboardID(int index) {
			#if UNITY_IOS
			return instance.services.leaderboards.ios[index];
			#else
			return instance.services.leaderboards.android[index];
			#endif
		}

		public static bool IsApplicationLogsDisabled() {
			return instance.disableApplicationLogs;
		}
		#endregion

		#region NATIVE DELEGATE
		#region PROMOTION
		public void native_OnPromotionSuccess(string parameter) {
			Platform.Ad.OnPromotionSuccess();
		}

		public void native_OnPromotionError(string parameter) {
			Platform.Ad.OnPromotionError();
		}
		#endregion

		#region SHARE
		public void native_OnShareSuccess(string parameter) {
			Platform.Share.OnSuccess(Platform.Share.State.SUCCESS, Platform.Share.Service.NONE);
		}

		public void native_OnShareError(string parameter) {
			Platform.Share.OnError();
		}
		#endregion

		#region PURCHASE
		public void native_OnPurchaseSuccess(string parameter) {
			Platform.Purchases.OnSuccess();
		}

		public void native_OnPurchaseError(string parameter) {
			Platform.Purchases.OnError();
		}

		public void native_OnPurchaseCancel(string parameter) {
			Platform.Purchases.OnCancel();
		}

		public void native_OnPurchaseRestoreSuccess(string parameter) {
			Platform.Purchases.OnRestoreSuccess();
		}

		public void native_OnPurchaseRestoreError(string parameter) {
			Platform.Purchases.OnRestoreError();
		}

		public void native_OnPurchaseRestore(string parameter) {
			Platform.Purchases.OnRestore(parameter);
			instance.controller.OnPurchaseRestore(parameter.Replace(GetApplicationBundle() + ".", string.Empty));
		}

		public void native_OnPurchaseReady(string parameter) {
			Platform.Purchases.OnReady(parameter);
			instance.controller.OnPurchaseReady(parameter.Replace(GetApplicationBundle() + ".", string.Empty));
		}
		#endregion
		#endregion
	}
}
