/*
 * Runs the screen that follows a run's end. It offers one rewarded video ad to continue the run.
 * CustomShow lays out the score, texts, decorations and two buttons with staggered tweens. It also
 * starts a four-second countdown on decoration2 that calls OnClose when it ends. OnAction cancels
 * that countdown and plays the ad. On success it covers the view, hides this screen, resets the
 * environment and moves the controller to GAME, then PREPARE, paused. On failure it shakes the
 * button and falls through to OnClose, which routes by the current mission's state.
 */
namespace Telretor.Application.Screens {
	using System;
	using DG.Tweening;
	using DG.Tweening.Core;
	using DG.Tweening.Plugins.Options;
	using UnityEngine;
	using Telretor.Audio;
	using Telretor.Platform;
	using Telretor.Application.Misc;
	
	/// <summary>
	/// Extends the application Screen so it can reach the shared controller for states, popups and
	/// the environment.
	/// </summary>
	public class Revive : Screen {

		[System.Serializable]
		public struct Texts {
			public Telretor.Entities.Text score;
			public Telretor.Entities.Text decoration;
		}
		[System.Serializable]
		public struct Buttons {
			public Telretor.Entities.Button action;
			public Telretor.Entities.Button close;
		}

		[Header("Revive references")]
		public Buttons buttons;
		public Texts texts;
		public Node score;
		public Node decoration1;
		/// <summary>
		/// Acts as the countdown: its progress runs from 1 to 0, and finishing closes the screen
		/// unless OnAction stopped its tweens first.
		/// </summary>
		public Node decoration2;
		[System.Serializable]
		public struct Audio {
			public AudioSource revive;
		}
		[Header("Revive audio references")]
		public Audio audio;
		
		public Revive() : base() {
		}
		
		public override void OnShow() {
			base.OnShow();
		}
		public override void OnHide() {
			GGManager.Log("Revive OnHide");
			base.OnHide();
			// Score and both buttons are torn down here, after CustomHide's exit tweens have had
			// their 0.3 seconds.
			score.Destroy(true);
			buttons.action.Destroy(true);
			buttons.close.Destroy(true);
		}
		public override bool CustomShow() {
			buttons.close.name = "abcd";
			// Dims the shared background to 0.8 over 0.25 seconds behind the screen.
			controller.environment.background.Sequence (controller.environment.background.Fade (0.25, 0.8));
			Create(true);
			OnShow();
			Sound.Play(audio.revive);
			texts.score.Create(true);
			// The text takes its value as an int array, here holding only the current score.
			texts.score.SetData(new int[]{controller.counter.values.score.current});
			texts.score.SetFade(1);
			// It starts at y -300 and the MoveBy of -200 settles it at -500, starting with no
			// delay.
			texts.score.SetPosition(0, -300);
			texts.score.Spawn(
				texts.score.Sequence(
					texts.score.Delay(0),
					texts.score.MoveBy(0.6, 0, -200).SetEase (Ease.OutElastic, 0f, 0.6f)
				)
			);
			texts.decoration.Create(true);
			texts.decoration.SetFade(1);
			texts.decoration.SetScale(0);
			texts.decoration.Spawn(
				texts.decoration.Sequence(
					texts.decoration.Delay(0.7),
					texts.decoration.Scale(0.6, 1).SetEase (Ease.OutElastic, 0f, 0.6f)
				)
			);
			score.Create(true);
			score.SetFade(0);
			// Enters at 0.5 seconds, rising from -700 to -600 while fading in.
			score.SetPosition(0, -700);
			score.Spawn(
				score.Sequence(
					score.Delay(0.5),
					score.MoveBy(0.6, 0, 100).SetEase (Ease.OutElastic, 0f, 0.6f)
				),
				score.Sequence(
					score.Delay(0.5),
					score.Fade(0.6, 1).SetEase (Ease.OutElastic, 0f, 0.6f)
				)
			);
			buttons.action.Create(true);
			buttons.action.SetFade(0);
			// Ends at 550 after the 1.5 second delay, the last element the player can act on.
			buttons.action.SetPosition(0, 350);
			buttons.action.SetInteractions(true);
			buttons.action.Spawn(
				buttons.action.Sequence(
					buttons.action.Delay(1.5),
					buttons.action.MoveBy(0.6, 0, 200).SetEase (Ease.OutElastic, 0f, 0.6f)
				),
				buttons.action.Sequence(
					buttons.action.Delay(1.5),
					buttons.action.Fade(0.6, 1).SetEase (Ease.OutElastic, 0f, 0.6f)
				)
			);
			buttons.close.Create(true);
			buttons.close.SetFade(0);
			buttons.close.SetPosition(0, 400);
			// The close button stays untouchable until its fade ends at 2.6 seconds, so it cannot
			// be tapped while invisible.
			buttons.close.SetInteractions(false);
			buttons.close.Spawn(
				buttons.close.Sequence(
					buttons.close.Delay(2),
					buttons.close.Fade(0.6, 1).SetEase (Ease.OutElastic, 0f, 0.6f),
					buttons.close.Finish(() => {
						buttons.close.SetInteractions(true);
					})
				)
			);
			decoration1.Create(true);
			decoration1.SetFade(0);
			decoration1.SetRotation(0);
			// The two sequences run side by side. LoopType.Incremental makes each one-second
			// RotateBy add onto the last, so the decoration keeps turning until its tweens are
			// stopped.
			decoration1.Spawn(
				decoration1.Sequence(
					decoration1.Delay(0.5),
					decoration1.Fade(0.6, 0.3).SetEase (Ease.OutElastic, 0f, 0.6f)
				),
				decoration1.Sequence(
					decoration1.RotateBy(1,0,0,10),
					decoration1.Loops(LoopType.Incremental)
				)
			);
			decoration2.Create(true);
			decoration2.SetFade(0);
			// Fades in over 0.6 seconds, then drains progress to 0 over 4 seconds, so the screen
			// closes by itself about 4.6 seconds after showing.
			decoration2.SetProgress(1);
			decoration2.Spawn(
				decoration2.Sequence(
					decoration2.Fade(0.6, 1).SetEase (Ease.OutElastic, 0f, 0.6f),
					decoration2.Progress(4, 0),
					decoration2.Finish(() => {
						OnClose();
					})
				)
			);
			return true;
		}
		public override bool CustomHide() {
			// Stopping first ends the endless rotation and any pending countdown before the 0.2
			// second fade-outs.
			texts.decoration.StopTweens(false);
			texts.decoration.Sequence (texts.decoration.Fade (0.2 , 0));
			decoration1.StopTweens(false);
			decoration1.Sequence (decoration1.Fade (0.2 , 0));
			decoration2.StopTweens(false);
			decoration2.Sequence (decoration2.Fade (0.2 , 0));
			buttons.close.SetInteractions(false);
			buttons.close.StopTweens(false);
			// Close leaves at once and action 0.1 seconds later; both finish by 0.3 seconds,
			// matching the wait below.
			buttons.close.Spawn(
				buttons.close.Sequence(
					buttons.close.Delay(0),
					buttons.close.MoveBy (0.2, 0, -100).SetEase (Ease.InElastic, 0f, 0.6f)
				),
				buttons.close.Sequence(
					buttons.close.Delay(0),
					buttons.close.Fade(0.2, 0).SetEase (Ease.InElastic, 0f, 0.6f)
				)
			);
			buttons.action.SetInteractions(false);
			buttons.action.StopTweens(false);
			buttons.action.Spawn(
				buttons.action.Sequence(
					buttons.action.Delay(0.1),
					buttons.action.MoveBy (0.2, 0, -100).SetEase (Ease.InElastic, 0f, 0.6f)
				),
				buttons.action.Sequence(
					buttons.action.Delay(0.1),
					buttons.action.Fade(0.2, 0).SetEase (Ease.InElastic, 0f, 0.6f)
				)
			);
			Sound.Stop(audio.revive);
			// Waits 0.3 seconds so the exit tweens can finish before OnHide and Destroy remove
			// everything.
			Sequence (this.Delay (0.3), this.Finish (() => {
				OnHide();
				Destroy(true);
			}));
			return true;
		}
		public virtual void OnAction() {
			GGManager.Log("Revive OnAction");
			// Cancels the countdown so OnClose cannot fire while the ad is playing.
			decoration2.StopTweens(false);
			// Both buttons stay locked; on failure OnClose follows, so they never need
			// re-enabling.
			buttons.action.SetInteractions(false);
			buttons.close.SetInteractions(false);
			// The first callback reports whether the ad succeeded. The second shows the process
			// popup while it receives true and hides it on false.
			Ad.Show(
				Ad.Type.VIDEO,
				(bool state) => {
					if (state) {
						// The foreground fades to full over 0.2 seconds to cover the switch. It is
						// faded out and destroyed only inside the Hide callback.
						controller.environment.foreground.Create(true);
						controller.environment.foreground.StopTweens (false);
						controller.environment.foreground.Sequence(
							controller.environment.foreground.Fade(0.2, 1),
							controller.environment.foreground.Finish(() => {
								Hide (() => {
									controller.environment.foreground.Sequence(
										controller.environment.foreground.Fade(0.2, 0),
										controller.environment.foreground.Finish(() => {
											controller.environment.foreground.Destroy(true);
										})
									);
									controller.environment.Reset();
									// The order matters: GAME and then PREPARE, after the
									// environment reset, leaving the controller paused.
									controller.ChangeState(Controller.State.GAME, 0);
									controller.ChangeState(Controller.State.PREPARE, 0);
									controller.Pause();
									controller.environment.background.StopTweens(false);
									controller.environment.background.Sequence(controller.environment.background.Fade(0.2, 0.8));
									controller.environment.background.StopTweens (false);
									controller.environment.background.Sequence (controller.environment.background.Fade (0.2, 0.8));
								});
							})
						);
					} else {
						// A shake of +10, -20, +20, -10 returns to the start after 0.4 seconds,
						// then closes the screen.
						buttons.action.Sequence (
							buttons.action.MoveBy (0.1, 10, 0).SetEase (Ease.InSine),
							buttons.action.MoveBy (0.1, -20, 0).SetEase (Ease.InSine),
							buttons.action.MoveBy (0.1, 20, 0).SetEase (Ease.InSine),
							buttons.action.MoveBy (0.1, -10, 0).SetEase (Ease.InSine),
							buttons.action.Finish(() => {
								OnClose();
							})
						);
					}
				},
				(bool state) => {
					if (state) {
						controller.popups.process.Show();
					} else {
						controller.popups.process.Hide();
					}
				}
			);
		}
		public virtual void OnClose() {
			GGManager.Log("Revive OnClose");
			Hide(() => {
				// NORMAL moves to FINISH and COMPLETE shows the mission currency popup; any other
				// state only hides the screen.
				switch (controller.controllers.mission.GetCurrentMission().state) {
				case Mission.State.NORMAL:
					controller.ChangeState (Controller.State.FINISH);
					break;
				case Mission.State.COMPLETE:
					controller.popups.currency.mission.Show();
					break;
				}
			});
		}
	}
}
