// Jobs of the economy: missions, store and unlocks, prize wheel, daily reward, gift, social reward, free coins.
using System;
using Host;
using Telretor.Application;
using Telretor.Application.Misc;
using UnityEngine;
using Xunit;
using Button = Telretor.Entities.Button;

namespace Telretor.Tests
{
	public class EconomyTests : GameTest
	{
		int Coins => controller.counter.values.currency;

		static string Shown(Telretor.Entities.Text text) => text.GetComponent<UnityEngine.UI.Text>().text;

		Item Skin(Item.Type type, int index) => controller.controllers.store.GetItemByIndex(type, index);

		/// <summary>
		/// Stores values as an earlier session would have (the game reads them as it loads), then launches on
		/// the menu. Mission 1 is one no round completes, unless stored otherwise.
		/// </summary>
		void LaunchWith(Action stored = null)
		{
			Launch(() =>
			{
				StoreMission(1, Mission.Type.SCORE, 1000000000, 10);
				stored?.Invoke();
			});
			LaunchToMenu();
		}

		static void StoreMission(int index, Mission.Type type, int complete, int reward)
		{
			Storage.SetInt("missions." + index, 1);
			Storage.SetInt("missions." + index + ".state", (int)Mission.State.NORMAL);
			Storage.SetInt("missions." + index + ".behaviour", (int)Mission.Behaviour.PROGRESSIVE);
			Storage.SetInt("missions." + index + ".type", (int)type);
			Storage.SetInt("missions." + index + ".values.complete", complete);
			Storage.SetInt("missions." + index + ".values.currency", reward);
		}

		/// <summary>Starts a round with that button, holds a finger still until the ball falls, then waits for the results (or a popup over the loss); the draws from the loss on follow seed.</summary>
		void PlayRound(string button = "start", int seed = 1)
		{
			Click(button);
			Wait(2);
			Commands.Touch(true, new Vector2(540, 900));
			WaitFor(() => controller.state != Controller.State.PREPARE && controller.state != Controller.State.GAME, 120);
			Commands.Release();
			UnityEngine.Random.InitState(seed);
			WaitFor(() => controller.state == Controller.State.FINISH || controller.popups.currency.mission.states.create, 10);
			Wait(2);
		}

		static void WaitFor(Func<bool> condition, double seconds)
		{
			for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
				Player.Frame();
			Assert.True(condition(), "waited " + seconds + " s in vain");
		}

		/// <summary>Clicks a button and checks that it shook in place (moved, then back where it was) and did no more.</summary>
		void ClickShakes(string name, Button button)
		{
			Vector3 start = button.transform.localPosition;
			Click(name);
			Wait(0.15);
			Assert.NotEqual(start, button.transform.localPosition);
			Wait(1);
			Assert.True(Vector3.Distance(start, button.transform.localPosition) < 0.01f, "back in place");
		}

		[Fact]
		public void MissionAdvancesWithPlayAndPaysItsRewardOnceComplete()
		{
			LaunchWith(() => StoreMission(1, Mission.Type.GAMES, 3, 30));
			Mission mission = controller.controllers.mission.GetCurrentMission();

			PlayRound();
			Assert.Equal(Controller.State.FINISH, controller.state);
			Assert.False(controller.popups.currency.mission.states.create);
			Assert.Equal(0, Coins);
			DisplayMission shown = (DisplayMission)controller.screens.finish.missions;
			Assert.Equal("进行 3 游戏", Shown(shown.description));
			Assert.Equal("1/3", Shown(shown.progress));

			// A restarted round counts once, though it passes through the tutorial.
			PlayRound("restart");
			Assert.False(controller.popups.currency.mission.states.create);
			Assert.Equal("2/3", Shown(shown.progress));

			PlayRound("restart");
			Assert.True(controller.popups.currency.mission.states.create);
			Assert.Equal("+30", Shown(controller.popups.currency.mission.text));
			Assert.Equal(30, Coins);
			Assert.Equal(30, Storage.GetInt("values.currency"));
			Wait(2);
			Click("close");
			Wait(1);
			Assert.Equal(Controller.State.FINISH, controller.state);
			Assert.Equal(1, Storage.GetInt("missions.index"));
			Assert.Equal(2, controller.controllers.mission.GetCurrentMissionIndex());
			Assert.Equal(1, Storage.GetInt("missions.2"));
		}

		[Fact]
		public void StoreFromTheResultsSelectsOwnedSkinsForTheNextRound()
		{
			LaunchWith(() =>
			{
				Storage.SetInt("store.element.1.3.state", (int)Item.State.NORMAL);
				Storage.SetInt("store.element.2.1.state", (int)Item.State.NORMAL);
			});
			PlayRound();
			Click("store");
			Wait(1.5);
			Assert.Equal(Controller.State.STORE, controller.state);
			Assert.Equal(32, controller.screens.store.elements.GetElements().Count);

			Click("ball3");
			Click("section2");
			Wait(0.5);
			Click("plate1");
			Assert.Equal((int)Item.State.SELECTED, Storage.GetInt("store.element.1.3.state"));
			Assert.Equal((int)Item.State.NORMAL, Storage.GetInt("store.element.1.0.state"));
			Assert.Equal((int)Item.State.SELECTED, Storage.GetInt("store.element.2.1.state"));

			Click("close");
			Wait(1);
			Assert.Equal(Controller.State.FINISH, controller.state);
			Click("restart");
			Wait(2);
			Assert.Equal(3, controller.environment.index.ball);
			Assert.Equal("3", controller.character.GetComponent<MeshRenderer>().material.mainTexture.name);
			Assert.Equal(1, controller.environment.index.plate);
			foreach (Node plate in controller.elements.plate.GetElements())
				if (plate.states.create)
					Assert.Equal("1", plate.GetComponent<MeshRenderer>().material.mainTexture.name);
		}

		[Fact]
		public void LockedSkinsAreBoughtWithEnoughCoinsAndMissionSkinsOnlyAfterEnoughMissions()
		{
			LaunchWith(() => Storage.SetInt("values.currency", 300));
			Click("store");
			Wait(1.5);
			Click("ball20");
			Assert.Equal(300, Coins);
			Assert.Equal(Item.State.LOCKED, Skin(Item.Type.BALL, 20).state);

			Click("ball2");
			Assert.Equal(50, Coins);
			Assert.Equal(50, Storage.GetInt("values.currency"));
			Assert.True(controller.popups.unlock.index.states.create);
			Click("close");
			Wait(1);
			Assert.Equal(Item.State.SELECTED, Skin(Item.Type.BALL, 2).state);
			Assert.Equal((int)Item.State.SELECTED, Storage.GetInt("store.element.1.2.state"));

			ClickShakes("ball3", (Button)controller.screens.store.elements.GetElements().Find(e => ((DisplayStoreElement)e).GetItem() == Skin(Item.Type.BALL, 3)));
			Assert.Equal(50, Coins);
			Assert.Equal(Item.State.LOCKED, Skin(Item.Type.BALL, 3).state);
			Assert.False(controller.popups.unlock.index.states.create);

			LaunchWith(() => { Storage.SetInt("values.currency", 300); Storage.SetInt("missions.index", 1); });
			Click("store");
			Wait(1.5);
			Click("ball20");
			Assert.Equal(50, Coins);
			Assert.Equal(Item.State.SELECTED, Skin(Item.Type.BALL, 20).state);
		}

		[Fact]
		public void RandomUnlockIsSoldOnTheResultsWhenAffordableAndIsAFreeWheelPrize()
		{
			// Too few coins for any skin: the results offer the wheel, whose spin (seed 3) lands on a ball.
			LaunchWith(() => Storage.SetInt("values.currency", 149));
			PlayRound();
			Assert.False(controller.screens.finish.buttons.unlock1.gameObject.activeInHierarchy);
			Assert.False(controller.screens.finish.buttons.unlock2.gameObject.activeInHierarchy);
			UnityEngine.Random.InitState(3);
			Click("wheel");
			Wait(7);
			Assert.Equal(149, Coins);
			Item won = Skin(Item.Type.BALL, controller.controllers.store.GetCurrentIndex(Item.Type.BALL));
			Assert.Equal(Item.Action.CLOSED, won.action);

			// Enough for a ball: the results (seed 1) sell a random one.
			LaunchWith(() => Storage.SetInt("values.currency", 300));
			PlayRound(seed: 1);
			Click("unlock1");
			Assert.Equal(50, Coins);
			Assert.Equal(50, Storage.GetInt("values.currency"));
			won = Skin(Item.Type.BALL, controller.controllers.store.GetCurrentIndex(Item.Type.BALL));
			Assert.Equal(Item.Action.CLOSED, won.action);
			Assert.Equal((int)Item.State.SELECTED, Storage.GetInt("store.element.1." + won.index + ".state"));
		}

		[Fact]
		public void WheelSpinsFreeOnceAnHourAndItsPaidSpinFindsNoAd()
		{
			LaunchWith();
			PlayRound();
			// Seed 1 lands the spin on the 100-coin slot.
			UnityEngine.Random.InitState(1);
			Click("wheel");
			Wait(7);
			Assert.Equal(Controller.State.WHEEL, controller.state);
			Assert.Equal(100, Coins);
			Assert.Equal(100, Storage.GetInt("values.currency"));
			Assert.InRange(Storage.GetInt("wheel.time") - Times.Now(), 3590, 3600);
			Click("close");
			Wait(2);
			Assert.Matches("^下次 (00:59:[0-9]{2}|01:00:00)$", Shown(((DisplayWheelCounter)controller.screens.wheel.counter).text));
			Assert.False(controller.screens.wheel.buttons.action1.IsInteractable());

			// Closed and opened again during the wait: no free spin.
			int time = Storage.GetInt("wheel.time");
			Click("close");
			Wait(2);
			Click("wheel");
			Wait(7);
			Assert.Equal((100, time), (Coins, Storage.GetInt("wheel.time")));

			// The hour runs out while the wheel is open: the free spin is back.
			Storage.SetInt("wheel.time", Times.Now() - 1);
			Wait(2);
			Assert.False(controller.screens.wheel.counter.gameObject.activeInHierarchy);
			Click("action1");
			Wait(7);
			Assert.InRange(Storage.GetInt("wheel.time") - Times.Now(), 3590, 3600);
			int coins = Coins;
			Click("close");
			Wait(2);

			Click("action2");
			Wait(2);
			Assert.Equal(Controller.State.FINISH, controller.state);
			Assert.Equal(coins, Coins);
		}

		[Fact]
		public void DailyRewardPaysTheDueDayOnceAdvancesAfterADayAndRestartsAfterTwo()
		{
			Launch(() =>
			{
				Storage.SetInt("promotion.time", Times.Now() - Times.Hours(25));
				Storage.SetInt("promotion.index", 2);
			});
			Assert.Equal(Controller.State.PROMOTION, controller.state);
			Assert.Equal(3, Storage.GetInt("promotion.index"));
			Click("element3");
			Click("element3");
			Wait(1);
			Assert.Equal(250, Coins);
			Assert.Equal(250, Storage.GetInt("values.currency"));

			Launch(() => Storage.SetInt("promotion.time", Times.Now() - Times.Hours(49)));
			Assert.Equal(Controller.State.PROMOTION, controller.state);
			Assert.Equal(1, Storage.GetInt("promotion.index"));
			Wait(1);
			Assert.True(controller.screens.promotion.element1.GetComponent<Button>().IsInteractable());

			// After day 7 the cycle starts again at day 1, and the next day is day 2.
			Launch(() =>
			{
				Storage.SetInt("promotion.time", Times.Now() - Times.Hours(25));
				Storage.SetInt("promotion.index", 7);
			});
			Assert.Equal(1, Storage.GetInt("promotion.index"));
			Launch(() => Storage.SetInt("promotion.time", Times.Now() - Times.Hours(25)));
			Assert.Equal(2, Storage.GetInt("promotion.index"));
		}

		[Fact]
		public void GiftPaysOnceItsCooldownHasRunOutAndOnlyShakesBefore()
		{
			LaunchWith();
			PlayRound();
			Telretor.Application.Misc.Buttons.Present present = (Telretor.Application.Misc.Buttons.Present)controller.screens.finish.buttons.present;
			Assert.Equal(Times.Minutes(5), Storage.GetInt("present.time.elapsed"));
			ClickShakes("present", present);
			Assert.Equal(0, Coins);

			Storage.SetInt("present.time.current", Times.Now() - Times.Minutes(5) - 1);
			Wait(1);
			Assert.Equal("FREE GIFT", Shown(present.text2));
			float scale = 0;
			for (int frame = 0; frame < 180; frame++, Player.Frame())
				scale = Mathf.Max(scale, present.transform.localScale.x);
			Assert.True(scale > 1.2f, "the gift button pulses");

			Click("present");
			Wait(1);
			Assert.Equal(50, Coins);
			Assert.Equal(50, Storage.GetInt("values.currency"));
			Assert.Equal(2, Storage.GetInt("present.index"));
			Assert.Equal(Times.Minutes(15), Storage.GetInt("present.time.elapsed"));
			Assert.InRange(Times.Now() - Storage.GetInt("present.time.current"), 0, 5);
		}

		[Fact]
		public void SocialBadgePaysFiftyCoinsOnceThoughTheMenuHidesItsSocialButton()
		{
			// The menu creates one social button with its reward badge, then hides it (this build shows no
			// social networks): no player can tap it, so its taps are delivered as the event system would.
			LaunchWith();
			Telretor.Application.Misc.Buttons.Social social = Array.Find(new[] { controller.screens.menu.buttons.facebook, controller.screens.menu.buttons.twitter, controller.screens.menu.buttons.instagram }, b => b.states.create) as Telretor.Application.Misc.Buttons.Social;
			Assert.False(Commands.Click(social.name));
			Assert.True(social.background.states.create);

			// A second tap while the badge hides, then a quick close: the reward is paid once.
			social.OnPointerClick(null);
			Wait(0.55);
			Assert.Equal(50, Coins);
			Assert.True(Storage.GetBool(social.index));
			social.OnPointerClick(null);
			Click("close");
			Wait(1);
			Assert.Equal(50, Coins);
			Assert.Equal(50, Storage.GetInt("values.currency"));

			social.OnPointerClick(null);
			Wait(1);
			Assert.Equal(50, Coins);
		}

		[Fact]
		public void FreeCoinVideosFindNoAdAndCreditNothing()
		{
			LaunchWith();
			Click("store");
			Wait(2.5);
			ClickShakes("video", controller.screens.store.buttons.video);
			Assert.False(controller.popups.currency.promotion.states.create);
			Click("close");
			Wait(1);

			PlayRound();
			PlayRound("restart");
			ClickShakes("video", controller.screens.finish.buttons.video);
			Assert.False(controller.popups.currency.promotion.states.create);
			Assert.Equal(0, Coins);
		}
	}
}
