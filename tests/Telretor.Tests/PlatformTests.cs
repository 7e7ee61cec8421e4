// Jobs of the platform parts: settings, purchases, leaderboard, share, rate, ads, notifications,
// cross-promotion, remote config, attribution, camera effects and the small text components.
using System;
using System.IO;
using System.Reflection;
using Host;
using Telretor.Application;
using Telretor.Application.Screens;
using Telretor.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Ad = Telretor.Platform.Ad;
using Parameters = Telretor.Platform.Firebase.Parameters;

namespace Telretor.Tests
{
	public class PlatformTests : GameTest
	{
		[Fact]
		public void SettingsSwitchesToggleSaveAndSilenceSoundAndMusic()
		{
			LaunchToMenu();
			AudioSource music = controller.environment.audio.menu;
			Assert.True(music.isPlaying);
			Click("more");
			Wait(1);
			More more = controller.screens.more;
			Assert.Equal(Controller.State.MORE, controller.state);
			Assert.Equal(1f, more.buttons.sound.GetFade());

			Click("sound");
			Assert.Equal((int)Sound.State.DISABLE, Storage.GetInt("states.sound"));
			Assert.Equal(0.4f, more.buttons.sound.GetFade(), 3);
			Assert.False(more.buttons.sound.buttonAudio.onPointerClick.isPlaying);

			Click("music");
			Assert.Equal((int)Music.State.DISABLE, Storage.GetInt("states.music"));
			Assert.Equal(0.4f, more.buttons.music.GetFade(), 3);
			Assert.False(music.isPlaying);

			// Without vibration on this device the switch is removed; its click still does what it would.
			Assert.False(more.buttons.vibration.gameObject.activeSelf);
			more.buttons.vibration.OnPointerClick(new PointerEventData(null));
			Assert.Equal((int)Vibration.State.DISABLE, Storage.GetInt("states.vibration"));
			Assert.Equal(0.4f, more.buttons.vibration.GetFade(), 3);

			Click("close");
			Wait(1);
			Assert.Equal(Controller.State.MENU, controller.state);
			Assert.False(more.buttons.close.buttonAudio.onPointerClick.isPlaying);
			Assert.False(music.isPlaying);

			// Opened again, the switches show what was saved; sound back on clicks again.
			Click("more");
			Wait(1);
			Assert.Equal(0.4f, more.buttons.sound.GetFade(), 3);
			Click("sound");
			Assert.Equal((int)Sound.State.ENABLE, Storage.GetInt("states.sound"));
			Assert.Equal(1f, more.buttons.sound.GetFade());
			Assert.True(more.buttons.sound.buttonAudio.onPointerClick.isPlaying);
		}

		[Fact]
		public void RemoveAdsFailsAfterTheWaitUnlessBillingAnswersPaid()
		{
			LaunchToMenu();
			Click("more");
			Wait(1);
			More more = controller.screens.more;
			Telretor.Application.Popups.Process process = controller.popups.process;

			// The remove-ads and restore buttons are hidden in this build; their handlers run as a click would run them.
			more.OnAd();
			Wait(1.5);
			Assert.True(process.states.create);
			Assert.NotNull(Telretor.Platform.Purchases.actions.purchase);
			Wait(13.4);
			Assert.True(Shake(more.buttons.ad, 1) > 5);
			Assert.False(process.states.create);
			Assert.Equal(Ad.State.ENABLE, Ad.state);

			more.OnAd();
			Wait(1.5);
			GameObject.Find("Settings").SendMessage("native_OnPurchaseSuccess", "");
			Assert.Equal(Ad.State.DISABLE, Ad.state);
			Assert.Equal((int)Ad.State.DISABLE, Storage.GetInt("states.ad"));
			Assert.False(more.buttons.ad.IsInteractable());
			Assert.Equal(0, Shake(more.buttons.ad, 15));
			Assert.False(process.states.create);
		}

		[Fact]
		public void RestoreRemovesAdsOnlyWhenBillingRestoresNoAds()
		{
			LaunchToMenu();
			Click("more");
			Wait(1);
			More more = controller.screens.more;
			GameObject settings = GameObject.Find("Settings");

			more.OnRestore();
			Wait(14.9);
			Assert.True(Shake(more.buttons.restore, 1) > 5);
			Assert.Equal(Ad.State.ENABLE, Ad.state);

			// Only the test's own answers stand for billing: the restore succeeds and hands back the no-ads product.
			more.OnRestore();
			Wait(1.5);
			settings.SendMessage("native_OnPurchaseRestoreSuccess", "");
			settings.SendMessage("native_OnPurchaseRestore", UnityEngine.Application.identifier + ".noads");
			Assert.Equal(Ad.State.DISABLE, Ad.state);
			Assert.Equal((int)Ad.State.DISABLE, Storage.GetInt("states.ad"));
			Assert.Equal(0, Shake(more.buttons.restore, 15));
		}

		[Fact]
		public void ShareRendersTheShareCameraAndWritesThePicture()
		{
			LaunchToMenu(() => Storage.SetInt("values.score.best", 7));
			RenderProbe probe = controller.cameras.share.gameObject.AddComponent<RenderProbe>();
			bool? shared = null;

			// The share buttons only log in this build; the overlay is asked as they would ask it.
			controller.popups.process.Show(Telretor.Application.Popups.Process.Type.SHARE, state => shared = state);
			Wait(1.5);
			Assert.Same(controller.shareRenderTexture, probe.target);
			Assert.False(controller.cameras.share.gameObject.activeSelf);
			Assert.Null(controller.cameras.share.GetComponent<Camera>().targetTexture);
			Wait(2);
			byte[] png = File.ReadAllBytes(Path.Combine(data, "share.picture.png"));
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
			Assert.Equal(540, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
			Assert.NotNull(Telretor.Platform.Share.actions.picture);
			Assert.True(controller.popups.process.states.create);
			Assert.Null(shared);

			// Only an answer from the share sheet (here the test's own) ends the wait.
			GameObject.Find("Settings").SendMessage("native_OnShareSuccess", "");
			Wait(0.5);
			Assert.False(controller.popups.process.states.create);
			Assert.True(shared);
		}

		[Fact]
		public void LeaderboardIsNeitherShownNorReportedWithoutSignIn()
		{
			LaunchToMenu();
			Click("more");
			Wait(1);
			More more = controller.screens.more;

			// The services button is hidden in this build; its handler runs as a click would run it.
			more.OnServices();
			Assert.False(controller.popups.process.states.create);
			Assert.True(Shake(more.buttons.services, 1) > 5);

			bool shown = false, reported = false;
			Telretor.Platform.Services.ShowLeaderboards(state => shown = true);
			Telretor.Platform.Services.UpdateLeaderboard(0, 6, state => reported = true);
			Assert.False(shown);
			Assert.False(reported);
		}

		[Fact]
		public void RateRecordsTheReviewAndStaysOnTheMenu()
		{
			LaunchToMenu();

			// The menu hides its rate button in this build; its handler runs as a click would run it.
			controller.screens.menu.OnRate();
			Assert.True(Storage.GetBool("media.review"));
			Assert.Equal(Controller.State.MENU, controller.state);
			Assert.True(controller.screens.menu.buttons.start.gameObject.activeInHierarchy);
		}

		[Fact]
		public void AdHooksAnswerAndBridgeCallsReachTheAndroidStandIn()
		{
			string log = Log(() => LaunchToMenu(StoreMission));
			Assert.Contains("[android] org.roid.sharp.ILBridge.mediaLoadBanner(False)", log);
			log = Log(() => { Click("more"); Wait(1); });
			Assert.Contains("showAD5", log);
			Assert.Contains("[android] org.roid.sharp.ILBridge.mediaLoadNative()", log);
			Click("close");
			Wait(1);

			// The round's end waits for the finish ad, which answers at once; the banner is asked again each minute.
			log = Log(() =>
			{
				PlayRound();
				Wait(61 - Time.realtimeSinceStartup);
			});
			Assert.Equal(Controller.State.FINISH, controller.state);
			Assert.True(controller.screens.finish.states.create);
			Assert.Equal(1, Ad.counters.interstitial);
			Assert.Contains("[android] org.roid.sharp.ILBridge.mediaLoadBanner(False)", log);

			// A rewarded video goes to the bridge, which answers by name.
			bool? rewarded = null;
			log = Log(() => Ad.Show(Ad.Type.INCENTIVIZED, state => rewarded = state));
			Assert.Contains("[android] org.roid.sharp.ILBridge.mediaLoadVideo()", log);
			Assert.Null(rewarded);
			GameObject.Find("MyGameManagerController").SendMessage("VideoFailCallBack", "");
			Assert.False(rewarded);
			GameObject.Find("MyGameManagerController").SendMessage("VideoCallBack", "");
			Assert.True(rewarded);
		}

		[Fact]
		public void NotificationsDropInHoldAndHide()
		{
			LaunchToMenu(() => Storage.SetInt("values.score.best", 5));
			ControllerNotifications notifications = controller.controllers.notifications;

			// A completed mission: it drops in, holds for a second, then leaves.
			controller.environment.OnMissionComplete();
			Assert.True(notifications.mission.states.create);
			Assert.Equal(100, notifications.mission.GetPositionY());
			Wait(0.8);
			float rest = notifications.mission.GetPositionY();
			Assert.True(rest < 0);
			Wait(0.6);
			Assert.Equal(rest, notifications.mission.GetPositionY());
			Wait(0.8);
			Assert.False(notifications.mission.states.create);

			// A colour change while one is shown: the shown one leaves first.
			controller.environment.OnMissionComplete();
			Wait(0.8);
			controller.environment.UpdateColor();
			Assert.False(notifications.color.states.create);
			Wait(0.5);
			Assert.False(notifications.mission.states.create);
			Assert.True(notifications.color.states.create);

			// A new best during a round.
			Wait(2);
			StartRound();
			for (int frame = 0; frame < 120 && !notifications.score.states.create; frame++)
				Player.Frame();
			Assert.True(notifications.score.states.create);
			Assert.True(controller.counter.values.score.current > 5);
		}

		[Fact]
		public void CrossPromotionRemoteConfigAndAttributionConnect()
		{
			string log = Log(() => LaunchToMenu(() =>
			{
				Parameters.Default();
				Parameters.Default("speed", 1.5);
				Parameters.Default("title", "Sky");
			}));
			Assert.Equal(1.5, Parameters.GetDouble("speed"));
			Assert.Equal(1.5f, Parameters.GetFloat("speed"));
			Assert.Equal("Sky", Parameters.GetString("title"));
			Assert.Equal(0, Parameters.GetInt("missing"));
			Parameters.Default();
			Assert.Contains("Tenjin: connect", log);

			ControllerApplications.Structure.Application application = controller.controllers.applications.GetApplication();
			Assert.Equal("Telretor", application.name);
			Assert.Equal("com.example.telretor", application.bundle);
		}

		[Fact]
		public void CameraEffectsRunEachFrameAndLabelsShowTheirText()
		{
			LaunchToMenu();
			Assert.Equal("60", Shown(controller.GetComponentInChildren<ComponentFrames>()));
			Assert.Equal("1.0", Shown(controller.GetComponentInChildren<ComponentVersion>()));

			// The main camera renders once a frame, its effects with it.
			Camera camera = controller.GetCamera();
			Telretor.Post.Grayscale grayscale = camera.GetComponent<Telretor.Post.Grayscale>();
			grayscale.Animate(0.5, 0.8);
			camera.GetComponent<Telretor.Post.Blur>().radius = 0.5f;
			Wait(1);
			Assert.Equal(0.8f, grayscale.intensity);
			Assert.NotEqual(camera.worldToCameraMatrix, camera.cullingMatrix);
			Material bloom = MaterialOf(camera.GetComponent<Telretor.Post.Bloom>());
			Assert.Equal(new Vector4(0, 0, 0.5f, 2), bloom.GetVector("_Parameter"));
			Assert.NotNull(bloom.GetTexture("_Bloom"));
			Assert.Equal(0.5f, MaterialOf(camera.GetComponent<Telretor.Post.Blur>()).GetFloat("radius"));
			Assert.Equal(0.8f, MaterialOf(grayscale).GetFloat("intensity"));

			// A threshold of 1 or more, which the inspector allows, still gives a positive finite boost.
			camera.GetComponent<Telretor.Post.Bloom>().threshhold = 1;
			Wait(0.1);
			Assert.InRange(bloom.GetVector("_Parameter").w, 1, 1000);
		}

		static string Shown(Telretor.Entities.Text text) => text.GetComponent<UnityEngine.UI.Text>().text;

		static Material MaterialOf(MonoBehaviour effect) => (Material)effect.GetType().GetField("material", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(effect);

		/// <summary>A first mission (play three games) that one round cannot complete, so the round ends on the results.</summary>
		static void StoreMission()
		{
			Storage.SetInt("missions.1", 1);
			Storage.SetInt("missions.1.behaviour", (int)Telretor.Application.Misc.Mission.Behaviour.PROGRESSIVE);
			Storage.SetInt("missions.1.state", (int)Telretor.Application.Misc.Mission.State.NORMAL);
			Storage.SetInt("missions.1.type", (int)Telretor.Application.Misc.Mission.Type.GAMES);
			Storage.SetInt("missions.1.values.complete", 3);
		}

		/// <summary>Starts a round from the menu: the first touch ends the prepare screen and the ball falls.</summary>
		static void StartRound()
		{
			Click("start");
			Wait(1);
			Commands.Touch(true, new Vector2(540, 900));
			Commands.Release();
		}

		/// <summary>Starts a round, lets the ball fall without steering and runs until the results show.</summary>
		void PlayRound()
		{
			StartRound();
			for (int frame = 0; frame < 60 * 90 && controller.state != Controller.State.FINISH; frame++)
				Player.Frame();
			Wait(1);
		}

		/// <summary>What the game logs while the action runs.</summary>
		static string Log(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return log.ToString();
		}

		/// <summary>Keeps the texture its camera last rendered into.</summary>
		class RenderProbe : MonoBehaviour
		{
			public RenderTexture target;

			void OnRenderImage(RenderTexture source, RenderTexture destination) => target = destination;
		}

		/// <summary>Runs that many seconds and gives how far the node strayed sideways from where it was.</summary>
		static float Shake(Node node, double seconds)
		{
			float x = node.GetPositionX(), most = 0;
			for (double t = 0; t < seconds; t += Player.FrameTime)
			{
				Player.Frame();
				most = System.Math.Max(most, System.Math.Abs(node.GetPositionX() - x));
			}
			return most;
		}
	}
}
