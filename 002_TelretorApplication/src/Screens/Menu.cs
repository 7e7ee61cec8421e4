/*
 * Drives the main menu screen: it animates a title, a score, the menu buttons and an optional
 * badge onto the screen, and animates them off again. CustomShow fades the shared background,
 * creates the nodes and calls OnShow, which starts the badge pulse and, for some controller
 * states, the menu music. It then places each node off its final spot at zero fade and slides and
 * fades it in with staggered delays. CustomHide disables input, stops running tweens, plays short
 * exit tweens and schedules OnHide and Destroy. The button handlers either open an external page
 * right away or hide the menu first and then switch the controller state.
 */
using System;
using UnityEngine;
using System.Threading;
using Telretor.Application;
using Telretor.Application.Screens;
using Telretor.Audio;
using Telretor.Entities;
using Telretor.Platform;
using Telretor.Screens;
using DG.Tweening;
using Screen = Telretor.Screens.Screen;

namespace Telretor.Application.Screens
{
	/// <summary>
	/// Menu screen built on the shared Screen base. Its Node and Button references come from
	/// serialized fields, so they must be assigned in the Inspector before the show tweens
	/// reference them.
	/// </summary>
	public class Menu : Screen
	{
		/// <summary>
		/// Serializable so the seven button references can be assigned as one group in the
		/// Inspector; CustomShow, CustomHide and OnHide all reach the buttons through this struct.
		/// </summary>
		[Serializable]
		public struct Buttons
		{
			public Button start;
			public Button rate;
			public Button store;
			public Button more;
			public Button facebook;
			public Button twitter;
			public Button instagram;
		};

		[Serializable]
		public struct Texts
		{
		};

		[Header ("Menu references")]
		public Buttons buttons;
		public Texts texts;
		[Header ("Menu references")]
		public Node name;
		public Node update;
		public Node score;
		public Node currency;

		/// <summary>
		/// Counts calls to CustomShow. It is static, so the count is shared by every Menu and
		/// survives this screen being destroyed.
		/// </summary>
		public static int showRandomFlag = 0;

		static Menu ()
		{}

		/// <summary>
		/// Called from CustomShow after Create(true), so the update node is shown only while the
		/// menu is being built.
		/// </summary>
		public override void OnShow ()
		{
			MyGameManagerController.GetInstance ();
			base.OnShow ();
			// The badge only appears while the stored flag under this key is false; once that flag
			// is true, the whole badge animation is skipped.
			if (!Storage.GetBool ("update.store.1.1")) {
				update.Create (true);
				// The badge starts at scale 0 and is tinted with the colour values 1,0,0,1. After
				// a 0.5 s delay it grows to scale 1 over 0.2 s, and only then does the looping
				// attention effect start.
				Node_Scale.SetScale (update, 0);
				Node_Color.SetColor (update, 1, 0, 0, 1);
				update.Sequence (
					Tweener_Delay.Delay (update, 0.5f),
					Tweener_Scale.Scale (update, 0.2f, 1.0f),
					Tweener_Misc.Finish (update, () => {
						// Two looping sequences are spawned together, and each lasts 2.6 s: six
						// 0.1 s steps plus a 2 s pause. The scale pulse (1.1/1.0 three times) and
						// the colour flicker between 1,1,1,1 and 1,0,0,1 therefore stay in step on
						// every loop.
						update.Spawn (
							update.Sequence (
								Tweener_Scale.Scale (update, 0.1f, 1.1f),
								Tweener_Scale.Scale (update, 0.1f, 1.0f),
								Tweener_Scale.Scale (update, 0.1f, 1.1f),
								Tweener_Scale.Scale (update, 0.1f, 1.0f),
								Tweener_Scale.Scale (update, 0.1f, 1.1f),
								Tweener_Scale.Scale (update, 0.1f, 1.0f),
								Tweener_Delay.Delay (update, 2.0f),
								Tweener_Misc.Loops (update)),
							update.Sequence (

								Tweener_Color.Color (update, 0.1f, 1, 1, 1, 1),
								Tweener_Color.Color (update, 0.1f, 1, 0, 0, 1),
								Tweener_Color.Color (update, 0.1f, 1, 1, 1, 1),
								Tweener_Color.Color (update, 0.1f, 1, 0, 0, 1),
								Tweener_Color.Color (update, 0.1f, 1, 1, 1, 1),
								Tweener_Color.Color (update, 0.1f, 1, 0, 0, 1),
								Tweener_Delay.Delay (update, 2.0f),
								Tweener_Misc.Loops (update))
						);
					}
					)
				);
			}
			// The menu music fades only when the controller arrives from the PROMOTION, GAME or
			// NONE state. For any other state the current audio is left as it is. The fade is
			// started from a Finish step on this screen's own sequence, not called directly.
			switch (controller.p) {
			case Controller.State.PROMOTION:
			case Controller.State.GAME:
			case Controller.State.NONE:
				this.Sequence (
					Tweener_Misc.Finish (this, () => {
						Music.Fade (controller.environment.audio.menu, 1.0f, 0.0f, 1.0f, (AudioSource source) => {
						});
					})
				);
				break;
			}
		}

		/// <summary>
		/// Runs from the delayed Finish step at the end of CustomHide, before Destroy. It tears
		/// down the score, the update badge and all seven buttons.
		/// </summary>
		public override void OnHide ()
		{
			base.OnHide ();

			// Score may already have been destroyed by its own exit tween in CustomHide, so this
			// is a second Destroy on the same node.
			score.Destroy (true);
			update.Destroy (true);

			buttons.start.Destroy (true);
			buttons.rate.Destroy (true);
			buttons.store.Destroy (true);
			buttons.more.Destroy (true);
			buttons.facebook.Destroy (true);
			buttons.twitter.Destroy (true);
			buttons.instagram.Destroy (true);
		}

		/// <summary>
		/// The order matters here. Create(true) must come before OnShow, because OnShow animates
		/// the update child. Each element is then reset to zero fade at an offset spot before its
		/// spawn tweens begin.
		/// </summary>
		public override bool CustomShow ()
		{
			// Fades the shared background to 0.8 over 0.5 s, so the game scene behind it stays
			// partly visible.
			controller.environment.background.Sequence (
				Tweener_Color.Fade (controller.environment.background, 0.5f, 0.8f)
			);

			Create (true);

			OnShow ();

			name.Create (true);

			Node_Color.SetFade (name, 0);
			// The title starts at y -310 and its MoveBy of -200 brings it to rest at y -510. A 0.1
			// s delay keeps it just after the score and start button.
			Node_Position.SetPosition (name, 0, -310);

			// Move and fade are paired in Spawn with the same delay, duration and ease, so
			// position and opacity settle together.
			name.Spawn (
				name.Sequence (
					Tweener_Delay.Delay (name, 0.1f),
					Tweener_Move.MoveBy (name, 0.6f, 0, -200).SetEase (Ease.OutElastic, 0, 0.6f)
				),
				name.Sequence (
					Tweener_Delay.Delay (name, 0.1f),
					Tweener_Color.Fade (name, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
				)
			);

			score.Create (true);

			Node_Color.SetFade (score, 0);
			// The score starts at y -770 and moves by -200 to rest at y -970, with no delay.
			Node_Position.SetPosition (score, 0, -770);

			score.Spawn (
				score.Sequence (
					Tweener_Delay.Delay (score, 0),
					Tweener_Move.MoveBy (score, 0.6f, 0, -200).SetEase (Ease.OutElastic, 0, 0.6f)
				),
				score.Sequence (
					Tweener_Delay.Delay (score, 0),
					Tweener_Color.Fade (score, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
				)
			);

			buttons.start.Create (true);

			Node_Color.SetFade (buttons.start, 0);
			// The start button moves up by 200, from y -400 to y -200. Interactions are enabled
			// before the tween, so it can be tapped while it is still sliding in.
			Node_Position.SetPosition (buttons.start, 0, -400);
			buttons.start.SetInteractions (true);

			buttons.start.Spawn (
				buttons.start.Sequence (
					Tweener_Delay.Delay (buttons.start, 0),
					Tweener_Move.MoveBy (buttons.start, 0.6f, 0, 200).SetEase (Ease.OutElastic, 0, 0.6f)
				),
				buttons.start.Sequence (
					Tweener_Delay.Delay (buttons.start, 0),
					Tweener_Color.Fade (buttons.start, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
				)
			);
			buttons.rate.Create (true);

			Node_Color.SetFade (buttons.rate, 0);
			// The rate button moves up from y -580 to y -380, 0.1 s after the start button.
			Node_Position.SetPosition (buttons.rate, 0, -580);
			buttons.rate.SetInteractions (true);

			buttons.rate.Spawn (
				buttons.rate.Sequence (
					Tweener_Delay.Delay (buttons.rate, 0.1f),
					Tweener_Move.MoveBy (buttons.rate, 0.6f, 0, 200).SetEase (Ease.OutElastic, 0, 0.6f)
				),
				buttons.rate.Sequence (
					Tweener_Delay.Delay (buttons.rate, 0.1f),
					Tweener_Color.Fade (buttons.rate, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
				)
			);

			// Exactly one social button is created per show, chosen by this random value. All
			// three use the same bottom-left slot at x -170, y -760.
			int rand = Math.Random (0, 2);

			switch (rand) {
			case 0:
				{
					buttons.facebook.Create (true);

					Node_Color.SetFade (buttons.facebook, 0);
					Node_Position.SetPosition (buttons.facebook, -170, -760);
					buttons.facebook.SetInteractions (true);

					buttons.facebook.Spawn (
						buttons.facebook.Sequence (
							Tweener_Delay.Delay (buttons.facebook, 0.2f),
							Tweener_Move.MoveBy (buttons.facebook, 0.6f, 0, 200).SetEase (Ease.OutElastic, 0, 0.6f)
						),
						buttons.facebook.Sequence (
							Tweener_Delay.Delay (buttons.facebook, 0.2f),
							Tweener_Color.Fade (buttons.facebook, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
						)
					);
				}
				break;
			case 1:
				{
					buttons.twitter.Create (true);

					Node_Color.SetFade (buttons.twitter, 0);
					Node_Position.SetPosition (buttons.twitter, -170, -760);
					buttons.twitter.SetInteractions (true);

					buttons.twitter.Spawn (
						buttons.twitter.Sequence (
							Tweener_Delay.Delay (buttons.twitter, 0.2f),
							Tweener_Move.MoveBy (buttons.twitter, 0.6f, 0, 200).SetEase (Ease.OutElastic, 0, 0.6f)
						),
						buttons.twitter.Sequence (
							Tweener_Delay.Delay (buttons.twitter, 0.2f),
							Tweener_Color.Fade (buttons.twitter, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
						)
					);
				}
				break;
			case 2:
				{
					buttons.instagram.Create (true);

					Node_Color.SetFade (buttons.instagram, 0);
					Node_Position.SetPosition (buttons.instagram, -170, -760);
					buttons.instagram.SetInteractions (true);

					buttons.instagram.Spawn (
						buttons.instagram.Sequence (
							Tweener_Delay.Delay (buttons.instagram, 0.2f),
							Tweener_Move.MoveBy (buttons.instagram, 0.6f, 0, 200).SetEase (Ease.OutElastic, 0, 0.6f)
						),
						buttons.instagram.Sequence (
							Tweener_Delay.Delay (buttons.instagram, 0.2f),
							Tweener_Color.Fade (buttons.instagram, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
						)
					);
				}
				break;
			}


			// The bottom row ends at y -560 after the 200 move: social button at x -170, store at
			// x 0, more at x 170. Their delays of 0.2, 0.3 and 0.4 s make them appear left to
			// right.
			buttons.store.Create (true);

			Node_Color.SetFade (buttons.store, 0);
			Node_Position.SetPosition (buttons.store, 0, -760);
			buttons.store.SetInteractions (true);

			buttons.store.Spawn (
				buttons.store.Sequence (
					Tweener_Delay.Delay (buttons.store, 0.3f),
					Tweener_Move.MoveBy (buttons.store, 0.6f, 0, 200).SetEase (Ease.OutElastic, 0, 0.6f)
				),
				buttons.store.Sequence (
					Tweener_Delay.Delay (buttons.store, 0.3f),
					Tweener_Color.Fade (buttons.store, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
				)
			);

			buttons.more.Create (true);

			Node_Color.SetFade (buttons.more, 0);
			Node_Position.SetPosition (buttons.more, 170, -760);
			buttons.more.SetInteractions (true);

			buttons.more.Spawn (
				buttons.more.Sequence (
					Tweener_Delay.Delay (buttons.more, 0.4f),
					Tweener_Move.MoveBy (buttons.more, 0.6f, 0, 200).SetEase (Ease.OutElastic, 0, 0.6f)
				),
				buttons.more.Sequence (
					Tweener_Delay.Delay (buttons.more, 0.4f),
					Tweener_Color.Fade (buttons.more, 0.6f, 1).SetEase (Ease.OutElastic, 0, 0.6f)
				)
			);

			// These four buttons are set inactive right after their tweens are spawned.
			buttons.instagram.gameObject.SetActive (false);
			buttons.facebook.gameObject.SetActive (false);
			buttons.twitter.gameObject.SetActive (false);
			buttons.rate.gameObject.SetActive (false);

			// Replaces the start button's label by writing to the first Text component found among
			// its children.
			buttons.start.gameObject.GetComponentInChildren<Telretor.Entities.Text> ().SetText ("开始游戏");


			// Both counters go up on every show; Screen.randomFlag is a static counter on the base
			// class.
			showRandomFlag++;
			Screen.randomFlag++;

			return true;
		}

		/// <summary>
		/// StopTweens runs before each exit Spawn so that unfinished entry tweens do not keep
		/// moving or fading a node during its exit. Buttons lose interactions first so that a
		/// handler cannot fire during the exit.
		/// </summary>
		public override bool CustomHide ()
		{
			name.StopTweens ();
			name.Spawn (
				name.Sequence (
					Tweener_Delay.Delay (name, 0),
					Tweener_Move.MoveBy (name, 0.2f, 0, 100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				name.Sequence (
					Tweener_Delay.Delay (name, 0),
					Tweener_Color.Fade (name, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			score.StopTweens ();
			// Score is the only element that destroys itself when its own exit move finishes,
			// after 0.1 s plus 0.2 s.
			score.Spawn (
				score.Sequence (
					Tweener_Delay.Delay (score, 0.1f),
					Tweener_Move.MoveBy (score, 0.2f, 0, 100).SetEase (Ease.InElastic, 0, 0.6f),
					Tweener_Misc.Finish (score, () => {
						score.Destroy (true);
					})
				),
				score.Sequence (
					Tweener_Delay.Delay (score, 0.1f),
					Tweener_Color.Fade (score, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			buttons.start.SetInteractions (false);
			buttons.start.StopTweens ();
			// The start button exits last, after a 0.2 s delay, and moves down by 100 while the
			// title and score move up.
			buttons.start.Spawn (
				buttons.start.Sequence (
					Tweener_Delay.Delay (buttons.start, 0.2f),
					Tweener_Move.MoveBy (buttons.start, 0.2f, 0, -100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				buttons.start.Sequence (
					Tweener_Delay.Delay (buttons.start, 0.2f),
					Tweener_Color.Fade (buttons.start, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			buttons.rate.SetInteractions (false);
			buttons.rate.StopTweens ();
			buttons.rate.Spawn (
				buttons.rate.Sequence (
					Tweener_Delay.Delay (buttons.rate, 0.1f),
					Tweener_Move.MoveBy (buttons.rate, 0.2f, 0, -100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				buttons.rate.Sequence (
					Tweener_Delay.Delay (buttons.rate, 0.1f),
					Tweener_Color.Fade (buttons.rate, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			buttons.facebook.SetInteractions (false);
			buttons.facebook.StopTweens ();
			buttons.facebook.Spawn (
				buttons.facebook.Sequence (
					Tweener_Delay.Delay (buttons.facebook, 0.0f),
					Tweener_Move.MoveBy (buttons.facebook, 0.2f, 0, -100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				buttons.facebook.Sequence (
					Tweener_Delay.Delay (buttons.facebook, 0.0f),
					Tweener_Color.Fade (buttons.facebook, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			buttons.twitter.SetInteractions (false);
			buttons.twitter.StopTweens ();
			buttons.twitter.Spawn (
				buttons.twitter.Sequence (
					Tweener_Delay.Delay (buttons.twitter, 0.0f),
					Tweener_Move.MoveBy (buttons.twitter, 0.2f, 0, -100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				buttons.twitter.Sequence (
					Tweener_Delay.Delay (buttons.twitter, 0.0f),
					Tweener_Color.Fade (buttons.twitter, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);
			buttons.instagram.SetInteractions (false);
			buttons.instagram.StopTweens ();
			buttons.instagram.Spawn (
				buttons.instagram.Sequence (
					Tweener_Delay.Delay (buttons.instagram, 0.0f),
					Tweener_Move.MoveBy (buttons.instagram, 0.2f, 0, -100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				buttons.instagram.Sequence (
					Tweener_Delay.Delay (buttons.instagram, 0.0f),
					Tweener_Color.Fade (buttons.instagram, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			buttons.store.SetInteractions (false);
			buttons.store.StopTweens ();
			buttons.store.Spawn (
				buttons.store.Sequence (
					Tweener_Delay.Delay (buttons.store, 0.0f),
					Tweener_Move.MoveBy (buttons.store, 0.2f, 0, -100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				buttons.store.Sequence (
					Tweener_Delay.Delay (buttons.store, 0.0f),
					Tweener_Color.Fade (buttons.store, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			buttons.more.SetInteractions (false);
			buttons.more.StopTweens ();
			buttons.more.Spawn (
				buttons.more.Sequence (
					Tweener_Delay.Delay (buttons.more, 0),
					Tweener_Move.MoveBy (buttons.more, 0.2f, 0, -100).SetEase (Ease.InElastic, 0, 0.6f)
				),
				buttons.more.Sequence (
					Tweener_Delay.Delay (buttons.more, 0),
					Tweener_Color.Fade (buttons.more, 0.2f, 0).SetEase (Ease.InElastic, 0, 0.6f)
				)
			);

			// The longest exit is the start button, with a 0.2 s delay plus 0.2 s of tween, so 0.4
			// s. The 0.5 s wait therefore lets every exit tween finish before OnHide and Destroy
			// remove the nodes.
			Sequence (
				Tweener_Delay.Delay (this, 0.5f),
				Tweener_Misc.Finish (this, () => {
					OnHide ();
					Destroy (true);
				})
			);

			return true;
		}

		/// <summary>
		/// Hides the menu first and changes the controller to PREPARE only in the Hide callback, so
		/// the next state starts after the exit animation.
		/// </summary>
		public virtual void OnStart ()
		{
			Hide (() => {
				controller.ChangeState (Controller.State.PREPARE);
			});
		}

		/// <summary>
		/// Opens the review page directly; the menu stays on screen.
		/// </summary>
		public virtual void OnRate ()
		{
			Media.OpenReview ();
		}

		/// <summary>
		/// Like OnStart, the state changes to STORE only once Hide has finished.
		/// </summary>
		public virtual void OnStore ()
		{
			Hide (() => {
				controller.ChangeState (Controller.State.STORE);
			}
			);
		}

		/// <summary>
		/// Switches the controller to MORE after the menu has hidden.
		/// </summary>
		public virtual void OnMore ()
		{
			Hide (() => {
				controller.ChangeState (Controller.State.MORE);
			});
		}

		/// <summary>
		/// The three social handlers open a publisher page without hiding the menu or changing the
		/// controller state.
		/// </summary>
		public virtual void OnFacebook ()
		{
			Media.OpenPublisherFacebook ();
		}

		public virtual void OnTwitter ()
		{
			Media.OpenPublisherTwitter ();
		}

		public virtual void OnInstagram ()
		{
			Media.OpenPublisherInstagram ();
		}

		public static Thread bannerThread;


		void LoadBanner ()
		{
		}

		void Awake ()
		{
			// Calls the base Screen's Awake before logging, so the base class runs its own Awake
			// setup for this screen.
			base.Awake ();

			Debug.Log ("[@!] LoadBanner  catch one.");
		}
	}
}
