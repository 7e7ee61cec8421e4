#region Using

using System;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Application.Popups;
using UnityEngine;

#endregion

namespace Telretor.Application
{
	/// <summary>
	/// Main game controller: holds every part of the scene, moves the game from state to state and
	/// hands each change and each frame to the parts that handle it.
	/// </summary>
	public class Controller : Telretor.Controllers.Controller
	{
		#region Types

		public enum State
		{
			NONE,
			MENU,
			PREPARE,
			GAME,
			LOSE,
			REVIVE,
			FINISH,
			STORE,
			RENT,
			MORE,
			WHEEL,
			CAPTURE,
			PROMOTION
		}

		[Serializable]
		public struct ScreenReferences
		{
			public Screens.Menu menu;
			public Screens.Prepare prepare;
			public Screens.Game game;
			public Screens.Finish finish;
			public Screens.Revive revive;
			public Screens.Store store;
			public Screens.Rent rent;
			public Screens.More more;
			public Screens.Wheel wheel;
			public Screens.Promotion promotion;
			public Screens.Capture capture;
		}

		[Serializable]
		public struct CurrencyPopupReferences
		{
			public CurrencyPromotion promotion;
			public CurrencyPresent present;
			public CurrencyMission mission;
		}

		[Serializable]
		public struct UnlockPopupReferences
		{
			public UnlockIndex index;
			public UnlockRandom random;
		}

		[Serializable]
		public struct PopupReferences
		{
			public Process process;
			public CurrencyPopupReferences currency;
			public UnlockPopupReferences unlock;
		}

		[Serializable]
		public struct ControllerReferences
		{
			public ControllerMissions mission;
			public ControllerStore store;
			public ControllerStreak streak;
			public ControllerApplications applications;
			public ControllerNotifications notifications;
		}

		[Serializable]
		public struct CameraReferences
		{
			public Node main;
			public Node parent;
			public Node share;
		}

		#endregion

		#region Variables

		[Header("Controller references")]
		public ScreenReferences screens;
		public PopupReferences popups;
		public ControllerReferences controllers;
		public CameraReferences cameras;

		[Header("Controller references")]
		public Counter counter;
		public Control control;
		public Character character;
		public Generators.Plate generator;
		public Elements elements;
		public Environment environment;
		public RenderTexture shareRenderTexture;

		[Header("Controller settings")]
		public float loseDelay = 1;

		[HideInInspector]
		public State state;
		/// <summary>
		/// Previous state.
		/// </summary>
		[HideInInspector]
		public State p;

		#endregion

		#region Callbacks

		/// <summary>
		/// Starts the platform parts, then opens the daily reward when it is due, else the menu.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			Platform.Ad.Connect();
			Platform.Firebase.Connect();
			Platform.Tenjin.Connect();

			ChangeState(screens.promotion.State() ? State.PROMOTION : State.MENU);
		}

		public override Camera GetCamera()
		{
			return cameras.main.GetComponent<Camera>();
		}

		protected override void OnPause()
		{
			elements.Pause();
			Node_Pause.Pause(character);
			cameras.main.PauseTweens();
		}

		protected override void OnResume()
		{
			elements.Resume();
			Node_Pause.Resume(character);
			cameras.main.ResumeTweens();
		}

		/// <summary>
		/// A restored or already owned "noads" purchase disables ads, as buying it does.
		/// </summary>
		public override void OnPurchaseRestore(string parameter)
		{
			OnPurchaseReady(parameter);
		}

		public override void OnPurchaseReady(string parameter)
		{
			if (parameter == "noads")
			{
				Platform.Ad.Disable();
			}
		}

		#endregion

		#region States

		/// <summary>
		/// NONE goes back to the state an overlay was opened from (the menu at start) and shows its
		/// screen again. Any other state is handed to the parts while state still holds the one
		/// being left, and p holds it afterwards.
		/// </summary>
		public virtual void ChangeState(State s, double delay = 0)
		{
			if (delay > 0)
			{
				this.Sequence(this.Delay(delay), this.Finish(() => ChangeState(s)));
				return;
			}

			if (s == State.NONE)
			{
				if (p == State.NONE)
				{
					ChangeState(State.MENU);
					return;
				}

				s = p;
				p = state;
				state = s;
				Show(s);
				return;
			}

			// A loss can be reported several times in one frame.
			if (s == state)
			{
				return;
			}

			p = state;
			environment.UpdateIndex();

			switch (s)
			{
				case State.MENU:
					environment.Reset();
					character.OnMenu();
					controllers.mission.OnMenu();
					control.OnMenu();
					counter.OnMenu();
					Platform.Ad.OnMenu();
					break;
				case State.PREPARE:
					character.OnPrepare();
					break;
				case State.GAME:
					character.OnGame();
					control.OnGame();
					counter.OnGame();
					Platform.Ad.OnGame();
					break;
				case State.LOSE:
					character.OnLose();
					control.OnLose();
					counter.OnLose();
					screens.game.Hide();
					this.Sequence(this.Delay(loseDelay), this.Finish(OnLose));
					break;
				case State.REVIVE:
					character.OnRevive();
					controllers.mission.OnRevive();
					control.OnRevive();
					counter.OnRevive();
					break;
				case State.FINISH:
					character.OnFinish();
					controllers.mission.OnFinish();
					control.OnFinish();
					counter.OnFinish();
					break;
				case State.STORE:
					character.OnStore();
					controllers.mission.OnStore();
					control.OnStore();
					counter.OnStore();
					break;
				case State.RENT:
					character.OnRent();
					controllers.mission.OnRent();
					control.OnRent();
					counter.OnRent();
					break;
				case State.MORE:
					character.OnMore();
					controllers.mission.OnMore();
					control.OnMore();
					counter.OnMore();
					break;
				case State.WHEEL:
					character.OnWheel();
					controllers.mission.OnWheel();
					control.OnWheel();
					counter.OnWheel();
					break;
				case State.CAPTURE:
					character.OnCapture();
					controllers.mission.OnCapture();
					control.OnCapture();
					counter.OnCapture();
					break;
				case State.PROMOTION:
					character.OnPromotion();
					controllers.mission.OnPromotion();
					control.OnPromotion();
					counter.OnPromotion();
					break;
			}

			// A round starts when play is entered from the menu or the results; GAME entered again
			// after the tutorial (a pause, a revive, a restart) goes on with the same round.
			if ((s == State.PREPARE || s == State.GAME) && (p == State.MENU || p == State.FINISH))
			{
				controllers.mission.OnGame();
			}

			state = s;

			switch (s)
			{
				// The finish screen waits for the round-end ad, which answers at once when none
				// is shown.
				case State.FINISH:
					Platform.Ad.OnFinish((bool shown) => Show(State.FINISH));
					break;
				default:
					Show(s);
					break;
			}
		}

		/// <summary>
		/// After a loss: the revive offer while one is left, else the mission reward when the
		/// mission is complete, else the results.
		/// </summary>
		protected virtual void OnLose()
		{
			if (counter.reset > 1)
			{
				ChangeState(State.REVIVE);
				return;
			}

			switch (controllers.mission.GetCurrentMission().state)
			{
				case Mission.State.NORMAL:
					ChangeState(State.FINISH);
					break;
				case Mission.State.COMPLETE:
					popups.currency.mission.Show();
					break;
			}
		}

		protected virtual void Show(State s)
		{
			switch (s)
			{
				case State.MENU: screens.menu.Show(); break;
				case State.PREPARE: screens.game.Show(); screens.prepare.Show(); break;
				case State.GAME: screens.game.Show(); break;
				case State.REVIVE: screens.revive.Show(); break;
				case State.FINISH: screens.finish.Show(); break;
				case State.STORE: screens.store.Show(); break;
				case State.RENT: screens.rent.Show(); break;
				case State.MORE: screens.more.Show(); break;
				case State.WHEEL: screens.wheel.Show(); break;
				case State.CAPTURE: screens.capture.Show(); break;
				case State.PROMOTION: screens.promotion.Show(); break;
			}
		}

		#endregion

		#region Updates

		protected override void Update()
		{
			base.Update();

			switch (state)
			{
				case State.MENU: character.UpdateMenu(); control.UpdateMenu(); counter.UpdateMenu(); break;
				case State.PREPARE: character.UpdatePrepare(); control.UpdatePrepare(); counter.UpdatePrepare(); break;
				case State.GAME: character.UpdateGame(); control.UpdateGame(); counter.UpdateGame(); break;
				case State.FINISH: character.UpdateFinish(); control.UpdateFinish(); counter.UpdateFinish(); break;
				case State.REVIVE: character.UpdateRevive(); control.UpdateRevive(); counter.UpdateRevive(); break;
				case State.STORE: character.UpdateStore(); control.UpdateStore(); counter.UpdateStore(); break;
				case State.RENT: character.UpdateRent(); control.UpdateRent(); counter.UpdateRent(); break;
				case State.MORE: character.UpdateMore(); control.UpdateMore(); counter.UpdateMore(); break;
				case State.WHEEL: character.UpdateWheel(); control.UpdateWheel(); counter.UpdateWheel(); break;
				case State.CAPTURE: character.UpdateCapture(); control.UpdateCapture(); counter.UpdateCapture(); break;
				case State.PROMOTION: character.UpdatePromotion(); control.UpdatePromotion(); counter.UpdatePromotion(); break;
			}

			// The course is built ahead of the ball, one row a frame.
			generator.Create();
		}

		#endregion
	}
}
