/*
 * Every frame, shows the time left until the stored "wheel.time" moment, and resets the wheel
 * screen once that moment has passed.
 */
namespace Telretor.Application.Misc {
	using Telretor.Entities;
	using UnityEngine;
	using UnityEngine.UI;

	public class DisplayWheelCounter : Telretor.Application.Entities.Entity {
		[Header("DisplayWheelCounter references")]
		public Telretor.Entities.Text text;

		protected override void OnCreate () {
			base.OnCreate ();
		}

		protected override void OnDestroyed () {
			base.OnDestroyed ();
		}

		public virtual int GetTime () {
			return Storage.GetInt("wheel.time");
		}

		protected override void Update () {
			base.Update ();

			text.SetData(Times.Decorate(Times.HoursLeft(GetTime())), Times.Decorate(Times.MinutesLeft(GetTime())), Times.Decorate(Times.SecondsLeft(GetTime())));

			// The reset waits until neither the wheel's background spin nor this counter's own
			// "animation" tween is running, so a spin in progress finishes first. Until then the
			// check repeats every frame.
			if(GetTime() - Times.Now() <= 0) {
				if(controller.screens.wheel.wheel.background.GetTween("animation") == null && GetTween("animation") == null) {
					controller.screens.wheel.OnReset();
				}
			}
		}
	}
}
