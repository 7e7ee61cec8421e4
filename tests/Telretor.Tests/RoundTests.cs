// Jobs of a round: launch, start, play, pause, revive offer, results.
using System.Linq;
using Host;
using Telretor.Application;
using UnityEngine;
using Xunit;
using Plate = Telretor.Application.Entities.Plate;

namespace Telretor.Tests
{
	public class RoundTests : GameTest
	{
		/// <summary>
		/// The course and the missions are drawn at random: the same draws for each test (with these,
		/// the first mission is not completed by the short rounds, so closing the revive offer leads
		/// straight to the results).
		/// </summary>
		public RoundTests() => UnityEngine.Random.InitState(3);

		static string Shown(Telretor.Entities.Text text) => text.GetComponent<UnityEngine.UI.Text>().text;

		Vector3 Ball => controller.character.transform.position;

		/// <summary>From the menu or the tutorial: a finger goes down at the screen centre (the ball is at x 0) and stays; play starts.</summary>
		void StartRound()
		{
			if (controller.state != Controller.State.PREPARE)
				Click("start");
			Wait(1);
			Commands.Release();
			Commands.Touch(true, new Vector2(UnityEngine.Screen.width / 2f, 900));
			Wait(0.2);
		}

		/// <summary>Drags the finger so that the ball heads for x (the drag is relative to the press at x 0).</summary>
		void Steer(float x) => Commands.Touch(false, new Vector2(UnityEngine.Screen.width / 2f + x * controller.control.scale, 900));

		/// <summary>The plate with colliders (first segment of a row) that the ball is over or will reach next.</summary>
		Plate NextPlate() => controller.elements.plate.GetElements().Cast<Plate>()
			.Where(p => p.states.create && p.collider1.enabled && p.transform.position.z + 15.63f * p.GetSize() > Ball.z)
			.OrderBy(p => p.transform.position.z).First();

		/// <summary>Runs frames until the game is in that state, for at most that many seconds.</summary>
		void WaitFor(Controller.State state, double seconds)
		{
			for (int frame = 0; frame < seconds * 60 && controller.state != state; frame++)
				Player.Frame();
			Assert.Equal(state, controller.state);
		}

		/// <summary>Steers off the course and waits for the loss to open the revive offer.</summary>
		void FallToRevive()
		{
			Steer(100);
			WaitFor(Controller.State.REVIVE, 10);
		}

		[Fact]
		public void LaunchOpensDailyRewardFirstThenMenuWithStoredBestAndCoins()
		{
			Launch();
			Assert.Equal(Controller.State.PROMOTION, controller.state);

			Launch(() =>
			{
				Storage.SetInt("promotion.time", Times.Now());
				Storage.SetInt("values.score.best", 42);
				Storage.SetInt("values.currency", 7);
			});
			Wait(1);
			Assert.Equal(Controller.State.MENU, controller.state);
			Assert.Equal("BEST 42", Shown(((Telretor.Application.Misc.DisplayScore)controller.screens.menu.score).text));
			Assert.Equal("7", Shown(controller.counter.texts.currency));
			Assert.True(controller.screens.menu.buttons.start.gameObject.activeInHierarchy);
		}

		[Fact]
		public void StartShowsTutorialAndFirstTouchPlaysWithScoreOnHud()
		{
			LaunchToMenu();
			Click("start");
			Wait(1);
			Assert.Equal(Controller.State.PREPARE, controller.state);
			Assert.True(controller.screens.prepare.tutorial.gameObject.activeInHierarchy);
			Assert.Equal(0, controller.counter.values.score.current);

			StartRound();
			Wait(1);
			Assert.Equal(Controller.State.GAME, controller.state);
			Assert.False(controller.screens.prepare.gameObject.activeSelf);
			Assert.True(controller.counter.values.score.current > 0);
			Assert.Equal(controller.counter.values.score.current.ToString(), Shown(controller.screens.game.texts.score));

			// The course laid far ahead: the row after a run of trampolines steps on from the last one.
			controller.generator.distance = 100000;
			Wait(2.5);
			Vector3[] trampolines = controller.elements.trampoline.GetElements().Where(t => t.states.create).Select(t => t.transform.position).ToArray();
			Assert.NotEmpty(trampolines);
			Assert.DoesNotContain(controller.elements.plate.GetElements(), p => p.states.create && trampolines.Any(t => t.y == p.transform.position.y && t.z == p.transform.position.z));
		}

		/// <summary>
		/// Onto plate centres until a coin is taken, then 2 off centre until the streak breaks, then
		/// off the course. Each landing that moves the streak is checked against the ball's distance
		/// from the centre of the plate it landed on and against that frame's score gain.
		/// </summary>
		[Fact]
		public void SteeredRoundScoresPerfectLandingsAndAirtimeTakesCoinsAndEndsWhenItFalls()
		{
			UnityEngine.Random.InitState(2);
			LaunchToMenu();
			StartRound();
			float offset = 0;
			int perfect = 0, airtime = 0;
			for (int frame = 0; offset < 100; frame++)
			{
				Assert.True(frame < 60 * 60, "the steered round never broke its streak");
				int streak = controller.controllers.streak.GetIndex(), score = controller.counter.values.score.current, time = controller.counter.values.time;
				float x = Ball.x;
				if (offset == 0 && streak >= 3 && controller.counter.values.currency > 0)
					offset = 2;
				Steer(NextPlate().transform.position.x + offset);
				Player.Frame();
				Assert.Equal(Controller.State.GAME, controller.state);
				int now = controller.controllers.streak.GetIndex(), gained = controller.counter.values.score.current - score - 1;
				if (now == streak)
					continue;
				// The ball now rests on the plate it landed on; its x moved only after the landing.
				Plate plate = controller.elements.plate.GetElements().Cast<Plate>().Where(p => p.states.create && p.collider1.enabled && p.transform.position.z < Ball.z)
					.OrderBy(p => Mathf.Abs(Ball.y - p.transform.position.y)).First();
				bool centre = Mathf.Abs(x - plate.transform.position.x) < 1;
				Assert.Equal(centre ? (streak + 1, 100 * (streak + 1) * (streak + 1) + time) : (0, time), (now, gained));
				perfect += centre ? 1 : 0;
				airtime += centre && time > 0 ? 1 : 0;
				offset = centre ? offset : 100;
			}
			Assert.True(perfect >= 3 && airtime > 0 && controller.counter.values.currency > 0);

			// Off the course: the ball stops at the edge, the camera rig follows it within its own range.
			Steer(100);
			Wait(0.5);
			Assert.Equal(controller.control.elementPositionRange, Ball.x);
			Assert.Equal(controller.control.cameraPositionRange * controller.control.cameraPositionFactor, controller.cameras.parent.transform.position.x);
			Plate[] plates = controller.elements.plate.GetElements().Cast<Plate>().Where(p => p.states.create).ToArray();
			Assert.True(plates.All(p => p.transform.position.z > Ball.z - 102) && plates.Max(p => p.transform.position.z) > Ball.z + 300);

			WaitFor(Controller.State.REVIVE, 10);
			Assert.Equal(controller.counter.values.currency, Storage.GetInt("values.currency"));
		}

		[Fact]
		public void PauseFreezesTheRoundUntilTheNextTouch()
		{
			LaunchToMenu();
			StartRound();
			// In the air after the first springboard, while the camera widens its view.
			Wait(2);
			Camera camera = controller.cameras.main.GetComponent<Camera>();
			Click("pause");
			(int, Vector3, float) frozen = (controller.counter.values.score.current, Ball, camera.fieldOfView);
			Wait(2);
			Assert.Equal((Controller.State.PREPARE, true), (controller.state, controller.IsPause()));
			Assert.Equal(frozen, (controller.counter.values.score.current, Ball, camera.fieldOfView));

			StartRound();
			Wait(0.3);
			Assert.Equal((Controller.State.GAME, false), (controller.state, controller.IsPause()));
			Assert.True(controller.counter.values.score.current > frozen.Item1 && Ball != frozen.Item2 && camera.fieldOfView != frozen.Item3);
		}

		[Fact]
		public void ReviveOfferWithoutAdAndAfterItsCountdownClosesToResults()
		{
			LaunchToMenu();
			StartRound();
			FallToRevive();
			Wait(2);
			Assert.InRange(controller.screens.revive.decoration2.GetProgress(), 0.1f, 0.9f);
			Click("action");
			Wait(1.5);
			Assert.Equal(Controller.State.FINISH, controller.state);

			Click("restart");
			Wait(1);
			StartRound();
			FallToRevive();
			WaitFor(Controller.State.FINISH, 6);
		}

		[Fact]
		public void ResultsSaveNewBestWithCoinsAcrossRestartsAndOpenStoreAndMore()
		{
			LaunchToMenu(() =>
			{
				Storage.SetInt("values.score.best", 50);
				Storage.SetInt("values.currency", 3);
			});
			StartRound();
			Wait(1.5);
			Assert.Equal(1, controller.controllers.streak.GetIndex());
			FallToRevive();
			WaitFor(Controller.State.FINISH, 6);
			int score = controller.counter.values.score.current;
			Assert.True(score > 50);
			Assert.Equal(score.ToString(), Shown(controller.screens.finish.texts.score));
			Assert.Equal("BEST " + score, Shown(((Telretor.Application.Misc.DisplayScore)controller.screens.finish.score).text));

			Click("store");
			Wait(1);
			Assert.Equal(Controller.State.STORE, controller.state);
			Click("close");
			Wait(1);
			Click("more");
			Wait(1);
			Assert.Equal(Controller.State.MORE, controller.state);
			Click("close");
			Wait(1);
			Click("restart");
			Wait(1);
			Assert.Equal((Controller.State.PREPARE, 0, 0), (controller.state, controller.counter.values.score.current, controller.controllers.streak.GetIndex()));

			Launch();
			Wait(1);
			Assert.Equal("BEST " + score, Shown(((Telretor.Application.Misc.DisplayScore)controller.screens.menu.score).text));
			Assert.Equal("3", Shown(controller.counter.texts.currency));
		}
	}
}
