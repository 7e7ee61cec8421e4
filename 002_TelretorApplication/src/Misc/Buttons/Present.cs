/*
 * A button that gives a timed reward and keeps its countdown between sessions in Storage. The
 * target time is "present.time.current" (when the timer was set) plus "present.time.elapsed" (the
 * wait). In NORMAL it shows the time left and switches to ACTIVE once the target passes. In ACTIVE
 * it pulses, and a click restarts the timer from a fixed schedule, shows an ad and opens the
 * present popup. OnNormal and OnActive run the animations for each state, and ChangeState calls
 * them only on a real state change.
 */
using DG.Tweening;
using Telretor.Application.Entities;
using Telretor.Audio;
using Telretor.Entities;
using Telretor.Platform;
using System;
using UnityEngine;

namespace Telretor.Application.Misc.Buttons
{
	public class Present : Button
	{
		public enum State
		{
			NONE,
			NORMAL,
			ACTIVE
		}

		[Serializable]
		public struct Audio
		{
			public AudioSource active1;

			public AudioSource active2;

			public AudioSource active3;

			public AudioSource normal;
		}

		[Header("Entity references")]
		public Controller controller;

		[Header("Button references")]
		public Telretor.Entities.Text text1;

		public Telretor.Entities.Text text2;

		[Header("Present audio references")]
		public Audio audio;

		/// <summary>
		/// Stays as it was between creations of the button. OnCreate therefore replays the
		/// animation for the current state directly, since ChangeState would skip a state it is
		/// already in.
		/// </summary>
		protected State state;

		protected override void OnCreate()
		{
			base.OnCreate();
			switch (state)
			{
			case State.NORMAL:
				OnNormal();
				break;
			case State.ACTIVE:
				OnActive();
				break;
			case State.NONE:
				// If the target is still in the future the button counts down. A target of 0 or
				// less means no timer was ever stored, so the first one is started. Otherwise the
				// reward is ready.
				if (GetTime() >= Times.Now())
				{
					ChangeState(State.NORMAL);
				}
				else if (GetTime() <= 0)
				{
					ChangeTime();
					ChangeState(State.NORMAL);
				}
				else
				{
					ChangeState(State.ACTIVE);
				}
				break;
			}
		}

		protected override void OnDestroyed()
		{
			base.OnDestroyed();
		}

		protected virtual void OnNormal()
		{
			StopTweens();
			// Restores full scale, white colour and full opacity from whatever the ACTIVE
			// animation left. The countdown text then pops in after 0.2 s and the ready text
			// shrinks out and is destroyed.
			Spawn(Sequence(this.Scale(0.2, 1.0)), Sequence(this.Color(0.2, 1.0, 1.0, 1.0, 1.0)), Sequence(this.Fade(0.2, 1.0)));
			text1.Create(true);
			text1.SetScale(0.0);
			text1.SetFade(0.0);
			text1.Spawn(text1.Sequence(text1.Delay(0.2), text1.Scale(0.2, 1.0).SetEase(Ease.InOutSine)), text1.Sequence(text1.Delay(0.2), text1.Fade(0.2, 1.0).SetEase(Ease.InOutSine)));
			text2.Spawn(text2.Sequence(text2.Scale(0.2, 0.0).SetEase(Ease.InOutSine)), text2.Sequence(text2.Fade(0.2, 0.0).SetEase(Ease.InOutSine), text2.Finish(delegate
			{
				text2.Destroy(true);
			})));
		}

		protected virtual void OnActive()
		{
			this.SetScale(1.0);
			this.SetColor(1.0, 1.0, 1.0, 1.0);
			// Three pulses to scale 1.3, each with a vibration and a sound, then a 2 s pause,
			// repeated forever, with a half-alpha blink running beside it. Vibration and sound
			// play only while the controller is in FINISH.
			Spawn(Sequence(this.Scale(0.1, 1.3), this.Finish(delegate
			{
				if (controller.state == Controller.State.FINISH)
				{
					Vibration.Vibrate(Vibration.Style.PEEK);
					Telretor.Audio.Sound.Play(audio.active1);
				}
			}), this.Scale(0.1, 1.0), this.Scale(0.1, 1.3), this.Finish(delegate
			{
				if (controller.state == Controller.State.FINISH)
				{
					Vibration.Vibrate(Vibration.Style.POP);
					Telretor.Audio.Sound.Play(audio.active2);
				}
			}), this.Scale(0.1, 1.0), this.Scale(0.1, 1.3), this.Finish(delegate
			{
				if (controller.state == Controller.State.FINISH)
				{
					Vibration.Vibrate(Vibration.Style.HEAVY);
					Telretor.Audio.Sound.Play(audio.active3);
				}
			}), this.Scale(0.1, 1.0), this.Delay(2.0), this.Loops()), Sequence(this.Fade(0.1, 0.5), this.Fade(0.1, 1.0), this.Fade(0.1, 0.5), this.Fade(0.1, 1.0), this.Fade(0.1, 0.5), this.Fade(0.1, 1.0), this.Delay(2.0), this.Loops()));
			text2.Create(true);
			text2.SetScale(0.0);
			text2.SetFade(0.0);
			// The ready text grows in, then keeps breathing between 0.95 and 1.05.
			text2.Spawn(text2.Sequence(text2.Delay(0.2), text2.Scale(0.2, 0.95).SetEase(Ease.InOutSine), text2.Finish(delegate
			{
				text2.Sequence(text2.Scale(0.5, 1.05).SetEase(Ease.InOutSine), text2.Scale(0.5, 0.95).SetEase(Ease.InOutSine), text2.Loops());
			})), text2.Sequence(text2.Delay(0.2), text2.Fade(0.2, 1.0).SetEase(Ease.InOutSine)));
			text1.Spawn(text1.Sequence(text1.Scale(0.2, 0.0).SetEase(Ease.InOutSine)), text1.Sequence(text1.Fade(0.2, 0.0).SetEase(Ease.InOutSine), text1.Finish(delegate
			{
				text1.Destroy(true);
			})));
		}

		protected override void OnPointerClick()
		{
            GGManager.Log("present click");
                base.OnPointerClick();
			switch (state)
			{
			case State.NORMAL:
				// The shake moves +10, -20, +20, -10, which adds up to zero, so the button ends
				// where it started.
				Sequence(this.MoveBy(0.1, 10.0, 0.0).SetEase(Ease.InSine), this.MoveBy(0.1, -20.0, 0.0).SetEase(Ease.InSine), this.MoveBy(0.1, 20.0, 0.0).SetEase(Ease.InSine), this.MoveBy(0.1, -10.0, 0.0).SetEase(Ease.InSine));
				break;
			case State.ACTIVE:
				// The new target is stored before the switch to NORMAL. Otherwise UpdateNormal
				// would see the old, past target and switch straight back to ACTIVE.
				ChangeTime();
				ChangeState(State.NORMAL);
				Ad.Hide(Ad.Type.BANNER_SCREEN_LEFT);
                GGManager.Log("present click !ACTIVE");
                GGManager.showAD(8);
				controller.popups.currency.present.Show(Telretor.Application.Popups.CurrencyPresent.Type.FIRST);
				break;
			}
		}

		protected override void OnPointerClickAudio()
		{
			// NORMAL plays its own sound instead of the base click sound.
			switch (state)
			{
			case State.NORMAL:
				Telretor.Audio.Sound.Play(audio.normal);
				break;
			case State.ACTIVE:
				base.OnPointerClickAudio();
				break;
			}
		}

		protected virtual int GetTime()
		{
			return Storage.GetInt("present.time.current") + Storage.GetInt("present.time.elapsed");
		}

		/// <summary>
		/// Steps through the waits 5, 15, 30, 60, 15, 45, 60 minutes. After the last one the index
		/// goes back to 1, so 5 minutes is used only once and the rest repeat. An index outside 0
		/// to 6 is left unchanged and gives a wait of 0.
		/// </summary>
		protected virtual void ChangeTime()
		{
			int index = Storage.GetInt("present.index");
			int value = 0;
			switch (index)
			{
			case 0:
				index++;
				value = Times.Minutes(5);
				break;
			case 1:
				index++;
				value = Times.Minutes(15);
				break;
			case 2:
				index++;
				value = Times.Minutes(30);
				break;
			case 3:
				index++;
				value = Times.Minutes(60);
				break;
			case 4:
				index++;
				value = Times.Minutes(15);
				break;
			case 5:
				index++;
				value = Times.Minutes(45);
				break;
			case 6:
				index = 1;
				value = Times.Minutes(60);
				break;
			}
			Storage.SetInt("present.time.current", Times.Now());
			Storage.SetInt("present.time.elapsed", value);
			Storage.SetInt("present.index", index);
			Storage.Save();
		}

		protected virtual void ChangeState(State state)
		{
			if (this.state != state)
			{
				this.state = state;
				switch (this.state)
				{
				case State.NORMAL:
					OnNormal();
					break;
				case State.ACTIVE:
					OnActive();
					break;
				}
			}
		}

		protected virtual void UpdateNormal()
		{
			// Once no seconds are left the button becomes ACTIVE. Until then the text shows the
			// minutes and seconds left, read from the same stored target.
			if (Times.SecondsLeft(GetTime()) < 0)
			{
				ChangeState(State.ACTIVE);
			}
			else
			{
				text1.SetData(Times.Decorate(Times.MinutesLeft(GetTime())), Times.Decorate(Times.SecondsLeft(GetTime())));
			}
		}

		protected virtual void UpdateActive()
		{
		}

		protected override void Update()
		{
			base.Update();
			switch (state)
			{
			case State.NORMAL:
				UpdateNormal();
				break;
			case State.ACTIVE:
				UpdateActive();
				break;
			}
		}
	}
}
