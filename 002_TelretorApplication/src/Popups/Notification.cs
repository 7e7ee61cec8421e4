/*
 * A popup that drops in with an elastic ease, stays for one second and then hides itself,
 * destroying itself after it moves out.
 */
namespace Telretor.Application.Popups {
	using Telretor.Popups;
	using UnityEngine;
	using UnityEngine.UI;
	using DG.Tweening;

	public class Notification : Popup {
		[Header("Notification references")]
		public Controller controller;

		public override bool CustomShow () {
			Create (true);
			this.SetPosition(0, 100);

			Spawn(
				Sequence(
					this.Move(0.6f, 0, -150, 0).SetEase(Ease.OutElastic, 0f, 0.6f),
				  	this.Delay(1),
					this.Finish(() => {
						OnShow();
						Hide();
					})
				)
			);

			return true;
		}

		public override bool CustomHide () {
			// Stops running tweens first, so a hide does not overlap a show sequence still in
			// progress.
			StopTweens(false);
			Spawn(
				Sequence(
				  	this.Move(0.4f, 0, 100, 0).SetEase(Ease.InElastic, 0f, 0.6f),
					this.Finish(() => {
						OnHide();
						Destroy(true);
					})
				)
			);

			return true;
		}
	}
}
