/*
 * Drives when and how ads appear during a game's life cycle, using per-type settings read from
 * Telretor.Settings and a persisted on/off state. Game code calls Connect once to reset counters,
 * register the Heyzap display listeners and prefetch, then calls OnMenu, OnGame and OnFinish at
 * screen changes. Those hooks count rounds, decide which ad to fetch or show, and route through
 * the generic Show, Hide, Fetch and Available switches to vendor-specific helpers for Heyzap or
 * publisher-specific ones for Telbetor. Caller callbacks are parked in the static actions and
 * proccess fields until an SDK listener reports the outcome. Each parked callback is then invoked
 * once and cleared.
 */
using System;
using UnityEngine;

namespace Telretor.Platform
{
    /// <summary>
    /// Entirely static: all counters, pending callbacks and the enabled state are shared
    /// process-wide, so every caller sees and changes the same values.
    /// </summary>
    public class Ad
    {
        /// <summary>
        /// Round counters live in a static struct field, so statements like counters.square++
        /// change the stored value in place. Copying counters into a local first would lose the
        /// update.
        /// </summary>
        public static Counters counters;

        /// <summary>
        /// Progress callbacks for ads that show after a polling delay. They receive true when
        /// dynamic polling starts and false when the ad finishes or fails.
        /// </summary>
        public static Proccess proccess;
        /// <summary>
        /// One-shot result callbacks per ad type. Each On...Success or On...Error handler invokes
        /// the pending one with true or false and then sets it to null, so a second SDK event finds
        /// nothing to call.
        /// </summary>
        public static Actions actions;
        /// <summary>
        /// Persisted on/off switch. Anything other than ENABLE blocks every ad type that Show and
        /// Fetch gate on it.
        /// </summary>
        public static State state;

        static Ad()
        {
            // The stored integer maps to State by declaration order: 0 is ENABLE, 1 DISABLE, 2
            // NONE, 3 REWARD. Reordering the enum members would change the meaning of values
            // already saved under this key.
            state = (State)Storage.GetInt("states.ad");
        }

        /// <summary>
        /// Only NONE through VIDEO are handled by Show, Hide, Fetch, Available and Display. Any
        /// other member falls through those switches, so Available and Display return false for it.
        /// </summary>
        public enum Type
        {
            NONE,

            MEDIATIONS,
            PROMOTION,
            SQUARE,

            BANNER,

            INTERSTITIAL,
            INCENTIVIZED,
            VIDEO,

            BANNER_SCREEN_LEFT,
            VIDEO_REWARDED,
            REWARDED_CURRENCY,
            WHEEL,
            VIDEO_REWARD,
            APPLICATION,
        }

        /// <summary>
        /// Only ENABLE and DISABLE are assigned in this class, through Enable and Disable.
        /// </summary>
        public enum State
        {
            ENABLE,
            DISABLE,
            NONE,
            REWARD
        }

        /// <summary>
        /// The checks in this class test only for DISPLAY, so CUSTOM behaves the same as NONE here.
        /// </summary>
        public enum DisplaySettings
        {
            NONE,
            DISPLAY,
            CUSTOM
        }

        /// <summary>
        /// FETCH_STATIC shows an ad only when one is already loaded and prefetches again after each
        /// use. FETCH_DYNAMIC shows immediately by polling for up to 10 seconds, as set up in
        /// ShowInterstitial and ShowIncentivized.
        /// </summary>
        public enum FetchSettings
        {
            NONE,
            FETCH_STATIC,
            FETCH_DYNAMIC
        }

        /// <summary>
        /// STATIC and DYNAMIC both allow interstitials in OnFinish. DYNAMIC also lets a completed
        /// rewarded ad reset the interstitial counter in OnIncentivizedSuccess.
        /// </summary>
        public enum InterstitialDisplaySettings
        {
            NONE,
            STATIC,
            DYNAMIC
        }

        /// <summary>
        /// Selects the single screen hook that shows the banner: STATIC for OnMenu, STATIC_GAME for
        /// OnGame and STATIC_FINISH for OnFinish.
        /// </summary>
        public enum BannerDisplaySettings
        {
            NONE,
            STATIC,
            STATIC_GAME,
            STATIC_FINISH,
            STATIC_TUTORIAL,
            DYNAMIC
        }

        /// <summary>
        /// Round counts since the last shown ad. interstitial and square are raised in OnFinish.
        /// banner is raised in ShowBanner, and Connect resets interstitial and banner.
        /// </summary>
        public struct Counters
        {
            public int interstitial;
            public int banner;
            public int square;
        }

        /// <summary>
        /// Filled by ShowInterstitial and ShowIncentivized. Banner and promotion slots are not
        /// written in this class.
        /// </summary>
        public struct Proccess
        {
            public Action<bool> banner;
            public Action<bool> interstitial;
            public Action<bool> incentivized;
            public Action<bool> promotion;
        }

        /// <summary>
        /// The banner slot is set by ShowBanner and the promotion slot by ShowPromotion. The
        /// interstitial and incentivized slots are set by ShowInterstitial and ShowIncentivized.
        /// </summary>
        public struct Actions
        {
            public Action<bool> banner;
            public Action<bool> interstitial;
            public Action<bool> incentivized;
            public Action<bool> promotion;
        }

        /// <summary>
        /// Menu-screen hook that loads and shows the promotion when it is set to DISPLAY. It also
        /// shows the banner if the banner mode is STATIC and no banner has been shown since
        /// Connect.
        /// </summary>
        public static void OnMenu(Action<bool> action = null, Action<bool> proccess = null)
        {
            DisplaySettings promotion = Telretor.Settings.GetPromotionDisplay();

            if (promotion != DisplaySettings.NONE && promotion == DisplaySettings.DISPLAY)
            {
                Fetch(Type.PROMOTION);
                Show(Type.PROMOTION);
            }

            BannerDisplaySettings banner = Telretor.Settings.GetBannerDisplay();

            // counters.banner becomes non-zero after the first ShowBanner and is reset only by
            // Connect, so the banner is shown at most once per Connect.
            if (banner == BannerDisplaySettings.STATIC && counters.banner == 0)
                Show(Type.BANNER);
        }

        /// <summary>
        /// Game-screen hook that removes the menu promotion and shows the STATIC_GAME banner under
        /// the same once-per-Connect rule as OnMenu.
        /// </summary>
        public static void OnGame(Action<bool> action = null, Action<bool> proccess = null)
        {
            DisplaySettings promotion = Telretor.Settings.GetPromotionDisplay();

            if (promotion != DisplaySettings.NONE && promotion == DisplaySettings.DISPLAY)
                Hide(Type.PROMOTION);

            BannerDisplaySettings banner = Telretor.Settings.GetBannerDisplay();

            if (banner == BannerDisplaySettings.STATIC_GAME && counters.banner == 0)
                Show(Type.BANNER);
        }

        /// <summary>
        /// End-of-round hook. It advances both round counters, may show a square and a banner, and
        /// then settles the interstitial. Every branch that shows no interstitial reports false to
        /// action, so the caller always hears back once from here or later from the SDK listener.
        /// </summary>
        public static void OnFinish(Action<bool> action = null, Action<bool> proccess = null)
        {
            // Raised even when ads are disabled, so the count keeps growing while state is not
            // ENABLE and is compared against the frequency again once ads are re-enabled.
            counters.interstitial++;
            counters.square++;

            DisplaySettings square = Telretor.Settings.GetSquareDisplay();

            if (square != DisplaySettings.NONE && square == DisplaySettings.DISPLAY)
            {
                // Preloads one round early so the square is ready when the threshold is reached,
                // and again each round until it is shown. For example, with frequency 3 it fetches
                // at count 2 and shows at count 3.
                if (counters.square >= Telretor.Settings.GetSquareFrequency() - 1)
                    Fetch(Type.SQUARE);

                if (counters.square >= Telretor.Settings.GetSquareFrequency() && Available(Type.SQUARE))
                {
                    counters.square = 0;
                    // Uses the x,y overload with fixed coordinates. That overload checks only
                    // Ad.state and not connectivity.
                    Show(Type.SQUARE, 3d, 8.4);
                }
            }

            // Handled before the interstitial, so a STATIC_FINISH banner can be requested in the
            // same round that an interstitial is shown.
            BannerDisplaySettings banner = Telretor.Settings.GetBannerDisplay();

            if (banner == BannerDisplaySettings.STATIC_FINISH && counters.banner == 0)
                Show(Type.BANNER);

            if (state == State.ENABLE)
            {
                // Example with frequency 3 and FETCH_STATIC: rounds 1 and 2 call action(false).
                // Round 3 shows the interstitial and resets the count if one is loaded. Otherwise
                // it fetches, calls action(false), and tries again in round 4 with the count at 4.
                switch (Telretor.Settings.GetInterstitialDisplay())
                {
                    case InterstitialDisplaySettings.NONE:
                        if (action != null) action(false);
                        break;
                    case InterstitialDisplaySettings.STATIC:
                    case InterstitialDisplaySettings.DYNAMIC:

                        // Once the configured frequency (1 to 10) is reached, every round tries
                        // again until an interstitial is shown. The counter is reset only when an
                        // interstitial is actually shown, or by Connect, or by a rewarded success
                        // in DYNAMIC mode.
                        if (counters.interstitial >= Telretor.Settings.GetInterstitialFrequency())
                        {
                            FetchSettings fetch = Telretor.Settings.GetInterstitialFetch();

                            switch (fetch)
                            {
                                case FetchSettings.NONE:
                                    if (action != null) action(false);
                                    break;
                                // Resets the counter only when an ad is already loaded. A miss
                                // keeps the counter above the frequency so the next round retries.
                                case FetchSettings.FETCH_STATIC:
                                    if (Available(Type.INTERSTITIAL))
                                    {
                                        counters.interstitial = 0;

                                        Show(Type.INTERSTITIAL, action, proccess);
                                    }
                                    else
                                    {
                                        Fetch(Type.INTERSTITIAL);

                                        if (action != null) action(false);
                                    }
                                    break;
                                // Resets before anything is loaded, because ShowInterstitial then
                                // polls for an ad. If none arrives, the round is still counted as
                                // used.
                                case FetchSettings.FETCH_DYNAMIC:
                                    counters.interstitial = 0;

                                    Show(Type.INTERSTITIAL, action, proccess);
                                    break;
                            }
                        }
                        else
                        {
                            if (action != null) action(false);
                        }

                        break;
                }
            }
            else
            {
                if (action != null) action(false);
            }
        }

        /// <summary>
        /// Called from outside this class. It delivers true to the promotion callback stored by
        /// ShowPromotion and clears it, so later calls do nothing until a new promotion is shown.
        /// </summary>
        public static void OnPromotionSuccess()
        {
            if (actions.promotion != null)
            {
                actions.promotion(true);
                actions.promotion = null;
            }
        }

        public static void OnPromotionError()
        {
            if (actions.promotion != null)
            {
                actions.promotion(false);
                actions.promotion = null;
            }
        }

        /// <summary>
        /// Run by the banner listener on "loaded" and once by Connect. It settles and clears the
        /// callback stored by ShowBanner.
        /// </summary>
        static void OnBannerSuccess()
        {
            if (actions.banner != null)
            {
                actions.banner(true);
                actions.banner = null;
            }
        }

        static void OnBannerError()
        {
            if (actions.banner != null)
            {
                actions.banner(false);
                actions.banner = null;
            }
        }

        /// <summary>
        /// Run by the rewarded listener on a complete result and once by Connect. The order
        /// matters: the interstitial counter reset and the rewarded prefetch happen before the
        /// caller's action sees true, and proccess then receives false to mark the end.
        /// </summary>
        static void OnIncentivizedSuccess()
        {
            // In DYNAMIC mode a finished rewarded video counts as an ad, so the next interstitial
            // needs a full frequency of rounds again. For example, with frequency 3 and a count of
            // 2, the count drops to 0.
            switch (Telretor.Settings.GetInterstitialDisplay())
            {
                case InterstitialDisplaySettings.NONE: break;
                case InterstitialDisplaySettings.STATIC: break;
                case InterstitialDisplaySettings.DYNAMIC: counters.interstitial = 0; break;
            }

            // With FETCH_STATIC a replacement rewarded ad is loaded right after one is used, so
            // IsIncentivizedAvailable can be true next time. This fetch ignores Ad.state.
            DisplaySettings incentivized = Telretor.Settings.GetIncentivizedDisplay();

            if (incentivized != DisplaySettings.NONE && incentivized == DisplaySettings.DISPLAY)
            {
                switch (Telretor.Settings.GetIncentivizedFetch())
                {
                    case Ad.FetchSettings.NONE: break;
                    case Ad.FetchSettings.FETCH_STATIC: Fetch(Type.INCENTIVIZED); break;
                    case Ad.FetchSettings.FETCH_DYNAMIC: break;
                }
            }

            if (actions.incentivized != null)
            {
                actions.incentivized(true);
                actions.incentivized = null;
            }

            if (proccess.incentivized != null)
            {
                proccess.incentivized(false);
                proccess.incentivized = null;
            }
        }

        /// <summary>
        /// Run on an incomplete rewarded result, or by the polling timeout in ShowIncentivized. The
        /// action gets false and the proccess callback gets false, and both are cleared.
        /// </summary>
        static void OnIncentivizedError()
        {
            if (actions.incentivized != null)
            {
                actions.incentivized(false);
                actions.incentivized = null;
            }

            if (proccess.incentivized != null)
            {
                proccess.incentivized(false);
                proccess.incentivized = null;
            }
        }

        /// <summary>
        /// Run by the interstitial listener on both "show" and "hide" and once by Connect. The
        /// first call delivers true and clears the callbacks. The later "hide" call finds them null
        /// but, with FETCH_STATIC, triggers the prefetch again.
        /// </summary>
        static void OnInterstitialSuccess()
        {
            // Only FETCH_STATIC refetches here. FETCH_DYNAMIC fetches on demand inside the polling
            // loop instead.
            switch (Telretor.Settings.GetInterstitialDisplay())
            {
                case InterstitialDisplaySettings.NONE: break;
                case InterstitialDisplaySettings.STATIC:
                case InterstitialDisplaySettings.DYNAMIC:

                    switch (Telretor.Settings.GetInterstitialFetch())
                    {
                        case FetchSettings.NONE: break;
                        case FetchSettings.FETCH_STATIC: Fetch(Type.INTERSTITIAL); break;
                        case FetchSettings.FETCH_DYNAMIC: break;
                    }

                    break;
            }

            if (actions.interstitial != null)
            {
                actions.interstitial(true);
                actions.interstitial = null;
            }

            if (proccess.interstitial != null)
            {
                proccess.interstitial(false);
                proccess.interstitial = null;
            }
        }

        /// <summary>
        /// Reached from the "failed" listener event or from the 10-second timeout in
        /// ShowInterstitial. Both the action and proccess callbacks receive false and are cleared.
        /// </summary>
        static void OnInterstitialError()
        {
            if (actions.interstitial != null)
            {
                actions.interstitial(false);
                actions.interstitial = null;
            }

            if (proccess.interstitial != null)
            {
                proccess.interstitial(false);
                proccess.interstitial = null;
            }
        }

        /// <summary>
        /// Freezes the game by setting Time.timeScale to 0. With audio true it also pauses every
        /// AudioSource found by Resources.FindObjectsOfTypeAll, which includes inactive objects.
        /// </summary>
        static void OnPause(bool audio = false)
        {
            Time.timeScale = 0f;

            if (audio)
            {
                foreach (AudioSource audioSource in Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[])
                {
                    audioSource.Pause();
                }
            }
        }

        /// <summary>
        /// Always restores Time.timeScale to 1. Audio is unpaused only when music is enabled, so
        /// with music disabled the sources paused by OnPause(true) stay paused.
        /// </summary>
        static void OnResume(bool audio = false)
        {
            Time.timeScale = 1f;

            if (audio && Audio.Music.state == Audio.Music.State.ENABLE)
            {
                foreach (AudioSource audioSource in Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[])
                {
                    audioSource.UnPause();
                }
            }
        }

        /// <summary>
        /// Start-up routine; call it before the screen hooks. It resets the interstitial and banner
        /// counters, starts Heyzap and registers its listeners when Heyzap is the vendor, and then
        /// runs the success handlers once. That run settles any callbacks left pending and performs
        /// the initial FETCH_STATIC prefetches of interstitial and rewarded ads.
        /// </summary>
        public static void Connect()
        {
            counters.interstitial = 0;
            // counters.square is not reset here, so square progress carries across reconnects.
            counters.banner       = 0;

            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HeyzapAds.Start(Telretor.Settings.GetHeyzapID(), 1);

                // Inside these listener lambdas, the name state is the event string from the SDK
                // and shadows the static Ad.state field.
                Heyzap.HZBannerAd.SetDisplayListener((state, tag) =>
                {
                    if (state.Equals("loaded")) OnBannerSuccess();
                    if (state.Equals("error"))  OnBannerError();
                });

                Heyzap.HZInterstitialAd.SetDisplayListener((state, tag) =>
                {
                    // An interstitial pauses time without touching audio. The SDK's separate
                    // audio_starting and audio_finished events pause and resume the sound sources.
                    if (state.Equals("show"))           {  OnInterstitialSuccess(); OnPause(false);  }
                    if (state.Equals("hide"))           {  OnInterstitialSuccess(); OnResume(false); }
                    if (state.Equals("failed"))         OnInterstitialError();
                    if (state.Equals("audio_starting")) OnPause(true);
                    if (state.Equals("audio_finished")) OnResume(true);
                });

                // A rewarded ad pauses and resumes time and audio together on show and hide. The
                // reward outcome arrives as a separate event.
                Heyzap.HZIncentivizedAd.SetDisplayListener((state, tag) =>
                {
                    if (state.Equals("show"))                        OnPause(true);
                    if (state.Equals("hide"))                        OnResume(true);
                    if (state.Equals("incentivized_result_complete")) OnIncentivizedSuccess();
                    if (state.Equals("incentivized_result_incomplete")) OnIncentivizedError();
                });
            }

            // Calling the success handlers here does the first prefetch without duplicating the
            // fetch rules. It also resolves any stale callbacks with true and proccess callbacks
            // with false.
            OnInterstitialSuccess();
            OnIncentivizedSuccess();
            OnBannerSuccess();

            DisplaySettings video = Telretor.Settings.GetVideoDisplay();

            // Only FETCH_STATIC prefetches video here, and Fetch skips it unless Ad.state is
            // ENABLE.
            if (video != DisplaySettings.NONE && video == DisplaySettings.DISPLAY)
            {
                switch (Telretor.Settings.GetVideoFetch())
                {
                    case FetchSettings.NONE: break;
                    case FetchSettings.FETCH_STATIC: Fetch(Type.VIDEO); break;
                }
            }
        }

        /// <summary>
        /// Persists ENABLE immediately through Save so the static constructor restores it on the
        /// next launch.
        /// </summary>
        public static void Enable()
        {
            state = Ad.State.ENABLE;

            Save();
        }

        /// <summary>
        /// Hides the banner before switching state. counters.banner is left as it is, so after
        /// Enable the screen hooks do not show the banner again until Connect resets the count.
        /// </summary>
        public static void Disable()
        {
            Hide(Type.BANNER);

            state = Ad.State.DISABLE;

            Save();
        }

        /// <summary>
        /// Writes the state as its integer value under the key the static constructor reads, then
        /// flushes storage.
        /// </summary>
        protected static void Save()
        {
            Storage.SetInt("states.ad", (int)Ad.state);
            Storage.Save();
        }

        /// <summary>
        /// Central entry point for showing an ad. A rewarded request with a callback goes through
        /// the Android bridge and returns early. Every other request needs a network connection,
        /// and all types except MEDIATIONS and INCENTIVIZED also need Ad.state ENABLE. Without a
        /// connection the callback receives false right away.
        /// </summary>
        public static void Show(Type type, Action<bool> action = null, Action<bool> proccess = null)
        {
            Internet.Type connection = Internet.Status();

            // This path skips the connectivity check, Ad.state, and the actions and proccess
            // slots. The result is delivered through the receiver registered below, not through
            // OnIncentivizedSuccess, and the proccess argument is not used.
            if (action != null && type == Type.INCENTIVIZED)
            {
                MyGameManagerController.action = action;

                GGManager.Log("ad show:" + type);

                // Registers a receiver object name and its completion and failure method names
                // with the Java bridge class. It then asks the bridge to load the video.
                AndroidJavaClass bridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
                bridge.CallStatic("setVideoCompleteCallback", new object[]
                {
                    "MyGameManagerController",
                    "VideoCallBack",
                    ""
                });
                bridge.CallStatic("setVideoFailCallback", new object[]
                {
                    "MyGameManagerController",
                    "VideoFailCallBack",
                    ""
                });
                bridge.CallStatic("mediaLoadVideo", new object[0]);

                return;
            }

            // connection is read before the early return but only used from here on.
            if (connection != Internet.Type.NONE)
            {
                switch (type)
                {
                    case Type.MEDIATIONS:
                        ShowMediations();
                        break;
                    case Type.PROMOTION:
                        if (Ad.state == State.ENABLE) ShowPromotion(action);
                        break;
                    case Type.SQUARE:
                        if (Ad.state == State.ENABLE) ShowSquare();
                        break;
                    case Type.BANNER:
                        if (Ad.state == State.ENABLE) ShowBanner(action);
                        break;
                    case Type.INTERSTITIAL:
                        if (Ad.state == State.ENABLE) ShowInterstitial(action, proccess);
                        break;
                    case Type.INCENTIVIZED:
                        // Rewarded ads ignore Ad.state, so they remain available after Disable.
                        ShowIncentivized(action, proccess);
                        break;
                    case Type.VIDEO:
                        if (Ad.state == State.ENABLE) ShowVideo(action, proccess);
                        break;
                }
            }
            else
            {
                if (action != null) action(false);
            }
        }

        /// <summary>
        /// Position-taking overload. Only SQUARE is handled, and it skips the connectivity check
        /// that the other Show overload applies.
        /// </summary>
        public static void Show(Type type, double x, double y)
        {
            switch (type)
            {
                case Type.SQUARE:
                    if (Ad.state == State.ENABLE) ShowSquare(x, y);
                    break;
            }
        }

        /// <summary>
        /// Not gated by Ad.state, so Disable can still remove the banner after ads are switched
        /// off.
        /// </summary>
        public static void Hide(Type type)
        {
            switch (type)
            {
                case Type.MEDIATIONS:
                    HideMediations();
                    break;
                case Type.PROMOTION:
                    HidePromotion();
                    break;
                case Type.SQUARE:
                    HideSquare();
                    break;
                case Type.BANNER:
                    HideBanner();
                    break;
                case Type.INTERSTITIAL:
                    HideInterstitial();
                    break;
                case Type.INCENTIVIZED:
                    HideIncentivized();
                    break;
                case Type.VIDEO:
                    HideVideo();
                    break;
            }
        }

        /// <summary>
        /// Requests a preload for each type. Every type except INCENTIVIZED needs Ad.state ENABLE,
        /// which matches the rule in Show.
        /// </summary>
        public static void Fetch(Type type)
        {
            switch (type)
            {
                case Type.PROMOTION:
                    if (Ad.state == State.ENABLE) FetchPromotion();
                    break;
                case Type.SQUARE:
                    if (Ad.state == State.ENABLE) FetchSquare();
                    break;
                case Type.BANNER:
                    if (Ad.state == State.ENABLE) FetchBanner();
                    break;
                case Type.INTERSTITIAL:
                    if (Ad.state == State.ENABLE) FetchInterstitial();
                    break;
                case Type.INCENTIVIZED:
                    FetchIncentivized();
                    break;
                case Type.VIDEO:
                    if (Ad.state == State.ENABLE) FetchVideo();
                    break;
            }
        }

        /// <summary>
        /// Reports whether an ad of the type can be shown now. MEDIATIONS is always available, and
        /// any unlisted type is not.
        /// </summary>
        public static bool Available(Type type)
        {
            switch (type)
            {
                case Type.MEDIATIONS: return true;
                case Type.PROMOTION: return IsPromotionAvailable();
                case Type.SQUARE: return IsSquareAvailable();
                case Type.BANNER: return IsBannerAvailable();
                case Type.INTERSTITIAL: return IsInterstitialAvailable();
                case Type.INCENTIVIZED: return IsIncentivizedAvailable();
                case Type.VIDEO: return IsVideoAvailable();
            }

            return false;
        }

        /// <summary>
        /// Only SQUARE can report true. It does so while counters.square is 0, which holds right
        /// after OnFinish shows a square and before the first finished round.
        /// </summary>
        public static bool Display(Type type)
        {
            switch (type)
            {
                case Type.MEDIATIONS: return false;
                case Type.PROMOTION: return false;
                case Type.SQUARE: return counters.square == 0;
                case Type.BANNER: return false;
                case Type.INTERSTITIAL: return false;
                case Type.INCENTIVIZED: return false;
                case Type.VIDEO: return false;
            }

            return false;
        }

        static void ShowMediations()
        {
            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HeyzapAds.ShowMediationTestSuite();
            }
        }

        /// <summary>
        /// Stores the callback before asking Telbetor to show, so OnPromotionSuccess or
        /// OnPromotionError can settle it. With another publisher the callback stays pending.
        /// </summary>
        static void ShowPromotion(Action<bool> action)
        {
            actions.promotion = action;

            if (Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR)
                Telbetor.ShowPromotion();
        }

        /// <summary>
        /// Re-checks that square display is DISPLAY even though OnFinish already did, because the
        /// x,y Show overload can be called directly.
        /// </summary>
        static void ShowSquare(double x = 0, double y = 0)
        {
            DisplaySettings square = Telretor.Settings.GetSquareDisplay();

            if (square != DisplaySettings.NONE && square == DisplaySettings.DISPLAY)
            {
                if (Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR)
                    Telbetor.ShowSquare(x, y);
            }
        }

        /// <summary>
        /// The banner counter and callback are set before the vendor check. That gates further
        /// shows from the screen hooks even when no Heyzap banner is requested.
        /// </summary>
        static void ShowBanner(Action<bool> action)
        {
            counters.banner++;

            actions.banner = action;

            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HZBannerShowOptions options = new Heyzap.HZBannerShowOptions();

                options.Position = "bottom";

                Heyzap.HZBannerAd.ShowWithOptions(options);
            }
        }

        /// <summary>
        /// Parks the callbacks and then shows by fetch mode. FETCH_STATIC shows the preloaded ad
        /// directly. FETCH_DYNAMIC first reports true to proccess and then polls until an ad loads
        /// or 10 seconds pass. With FETCH_NONE nothing is shown and action stays pending.
        /// </summary>
        static void ShowInterstitial(Action<bool> action, Action<bool> proccess)
        {
            actions.interstitial = action;

            Ad.proccess.interstitial = proccess;

            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                FetchSettings interstitial = Telretor.Settings.GetInterstitialFetch();

                // This test reduces to interstitial == FETCH_DYNAMIC, so only the polling mode
                // signals that a wait has started.
                if (interstitial != FetchSettings.NONE && interstitial != Ad.FetchSettings.FETCH_STATIC && interstitial == Ad.FetchSettings.FETCH_DYNAMIC)
                {
                    if (Ad.proccess.interstitial != null) Ad.proccess.interstitial(true);
                }
            }

            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                FetchSettings interstitial = Telretor.Settings.GetInterstitialFetch();

                switch (interstitial)
                {
                    case FetchSettings.NONE:
                        break;
                    case FetchSettings.FETCH_STATIC:
                        Heyzap.HZInterstitialAd.Show();
                        break;
                    case FetchSettings.FETCH_DYNAMIC:
                        // Starts two sequences with the same name. One is a 10-second timeout that
                        // reports failure. The other waits 1 second, checks for an ad, and waits 1
                        // second more, looping 5 times with restart.
                        Telretor.Settings.GetController().Spawn(
                            new DG.Tweening.Tween[]
                            {
                                Telretor.Settings.GetController().Sequence
                                (
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), () =>{

                                        OnInterstitialError();
                                    }),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
                                ),
                                Telretor.Settings.GetController().Sequence
                                (
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), () =>{
                                        // On each poll a loaded ad is shown and success then
                                        // arrives through the "show" listener event. Otherwise a
                                        // fetch is requested for the next poll.
                                        if (Available(Type.INTERSTITIAL))
                                        {
                                            Heyzap.HZInterstitialAd.Show();

                                            // Both sequences share the name, so stopping by it
                                            // targets the timeout as well and keeps
                                            // OnInterstitialError from firing after a successful
                                            // show.
                                            Telretor.Settings.GetController().StopTween("telretor.ad.interstitial");
                                        }
                                        else
                                        {
                                            Fetch(Type.INTERSTITIAL);
                                        }
                                    }),
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, DG.Tweening.LoopType.Restart),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
                                ),
                            }
                        );
                        break;
                }
            }
        }

        /// <summary>
        /// Same flow as ShowInterstitial for rewarded ads. It parks the callbacks, shows directly
        /// with FETCH_STATIC, and polls for up to 10 seconds with FETCH_DYNAMIC. Completion arrives
        /// through the incentivized_result events.
        /// </summary>
        static void ShowIncentivized(Action<bool> action, Action<bool> proccess)
        {
            actions.incentivized = action;

            Ad.proccess.incentivized = proccess;

            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                FetchSettings incentivized = Telretor.Settings.GetIncentivizedFetch();

                // As for interstitials, only FETCH_DYNAMIC sends proccess true before the polling
                // starts.
                if (incentivized != FetchSettings.NONE && incentivized != Ad.FetchSettings.FETCH_STATIC && incentivized == Ad.FetchSettings.FETCH_DYNAMIC)
                {
                    if (Ad.proccess.incentivized != null) Ad.proccess.incentivized(true);
                }
            }

            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                FetchSettings incentivized = Telretor.Settings.GetIncentivizedFetch();

                switch (incentivized)
                {
                    case FetchSettings.NONE:
                        break;
                    case FetchSettings.FETCH_STATIC:
                        Heyzap.HZIncentivizedAd.Show();
                        break;
                    // The timeout calls OnIncentivizedError, so the caller gets false after 10
                    // seconds unless the poll found an ad and stopped the named sequences.
                    case FetchSettings.FETCH_DYNAMIC:
                        Telretor.Settings.GetController().Spawn(
                                new DG.Tweening.Tween[]
                                {
                                    Telretor.Settings.GetController().Sequence
                                    (
                                        Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
                                        Tweener_Misc.Finish(Telretor.Settings.GetController(), () =>{

                                            OnIncentivizedError();
                                        }),
                                        Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
                                    ),
                                    Telretor.Settings.GetController().Sequence
                                    (
                                        Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                        Tweener_Misc.Finish(Telretor.Settings.GetController(), () =>{
                                            if (Available(Type.INCENTIVIZED))
                                            {
                                                Heyzap.HZIncentivizedAd.Show();

                                                Telretor.Settings.GetController().StopTween("telretor.ad.incentivized");
                                            }
                                            else
                                            {
                                                Fetch(Type.INCENTIVIZED);
                                            }
                                        }),
                                        Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                        Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, DG.Tweening.LoopType.Restart),
                                        Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
                                    ),
                                }
                            );
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the Heyzap video when Heyzap is the vendor. The action and proccess arguments are
        /// not stored, so no callback is settled for video.
        /// </summary>
        static void ShowVideo(Action<bool> action, Action<bool> proccess)
        {
            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HZVideoAd.Show();
            }
        }

        static void HideMediations()
        {
            Telretor.Settings.Vendor vendor = Telretor.Settings.GetVendor();
        }

        static void HidePromotion()
        {
            if (Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR)
                Telbetor.HidePromotion();
        }

        static void HideSquare()
        {
            if (Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR)
                Telbetor.HideSquare();
        }

        static void HideBanner()
        {
            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HZBannerAd.Hide();
            }
        }

        static void HideInterstitial()
        {
            Telretor.Settings.Vendor vendor = Telretor.Settings.GetVendor();
        }

        static void HideIncentivized()
        {
            Telretor.Settings.Vendor vendor = Telretor.Settings.GetVendor();
        }

        static void HideVideo()
        {
            Telretor.Settings.Vendor vendor = Telretor.Settings.GetVendor();
        }

        static void FetchPromotion()
        {
            if (Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR)
                Telbetor.FetchPromotion();
        }

        static void FetchSquare()
        {
            if (Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR)
                Telbetor.FetchSquare();
        }

        static void FetchBanner()
        {
            Telretor.Settings.Vendor vendor = Telretor.Settings.GetVendor();
        }

        static void FetchInterstitial()
        {
            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HZInterstitialAd.Fetch();
            }
        }

        static void FetchIncentivized()
        {
            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HZIncentivizedAd.Fetch();
            }
        }

        static void FetchVideo()
        {
            if (Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP)
            {
                Heyzap.HZVideoAd.Fetch();
            }
        }

        /// <summary>
        /// True only when Telbetor is the publisher and it reports a loaded promotion.
        /// </summary>
        static bool IsPromotionAvailable()
        {
            return Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR && Telbetor.IsPromotionAvailable();
        }

        static bool IsSquareAvailable()
        {
            return Telretor.Settings.GetPublisher() == Telretor.Settings.Publisher.TELBETOR && Telbetor.IsSquareAvailable();
        }

        static bool IsBannerAvailable()
        {
            return Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP;
        }

        static bool IsInterstitialAvailable()
        {
            return Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP && Heyzap.HZInterstitialAd.IsAvailable();
        }

        /// <summary>
        /// Also requires incentivized display to be DISPLAY, so with display NONE the polling in
        /// ShowIncentivized never finds an ad and ends in the timeout error.
        /// </summary>
        static bool IsIncentivizedAvailable()
        {
            DisplaySettings incentivized = Telretor.Settings.GetIncentivizedDisplay();

            return incentivized != DisplaySettings.NONE && incentivized == DisplaySettings.DISPLAY && Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP && Heyzap.HZIncentivizedAd.IsAvailable();
        }

        static bool IsVideoAvailable()
        {
            return Telretor.Settings.GetVendor() == Telretor.Settings.Vendor.HEYZAP && Heyzap.HZVideoAd.IsAvailable();
        }

        /// <summary>
        /// Inspector-serializable configuration blocks. Telretor.Settings reads from them to answer
        /// the Get...Display, Get...Fetch and Get...Frequency calls used above.
        /// </summary>
        [Serializable]
        public struct PromotionSettings
        {
            public DisplaySettings display;
        }

        [Serializable]
        public struct InterstitialSettings
        {
            public InterstitialDisplaySettings display;
            public FetchSettings fetch;
            /// <summary>
            /// Range limits the value only in the Inspector. OnFinish compares the interstitial
            /// counter against it with &gt;=.
            /// </summary>
            [Range(1, 10)]
            public int frequency;
        }

        [Serializable]
        public struct IncentivizedSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;
        }

        [Serializable]
        public struct VideoSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;
        }

        [Serializable]
        public struct BannerSettings
        {
            public BannerDisplaySettings display;
        }

        [Serializable]
        public struct SquareSettings
        {
            /// <summary>
            /// With frequency 1, OnFinish fetches on every round because the fetch threshold is 0,
            /// and shows the square every round once it is available.
            /// </summary>
            public DisplaySettings display;
            [Range(1, 10)]
            public int frequency;
        }

        /// <summary>
        /// Serialized configuration read through Telretor.Settings to choose display, fetch and
        /// frequency per ad type.
        /// </summary>
        [Serializable]
        public struct Settings
        {
            public InterstitialSettings interstitial;
            public IncentivizedSettings incentivized;
            public VideoSettings video;
            public BannerSettings banner;
            public PromotionSettings promotion;
            public SquareSettings square;
        }
    }
}
