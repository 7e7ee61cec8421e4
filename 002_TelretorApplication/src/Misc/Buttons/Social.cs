using DG.Tweening;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Misc.Buttons
{
	/// <summary>
	/// Promotion button: pays a one-time reward, remembered under the storage key named by index.
	/// </summary>
	public class Social : Button
	{
		[Header("Entity references")]
		public Controller controller;

		[Header("Social references")]
		public Node background;

		[Header("SocialButton settings")]
		public string index;

		protected override void OnCreate()
		{
			base.OnCreate();
			// The badge is shown only while the reward has not been claimed.
			if (!Storage.GetBool(index))
			{
				background.Create(true);
				background.SetPosition(0.0, 35.0);
				background.SetFade(0.0);
				background.Spawn(background.Sequence(background.Delay(1.0), background.Fade(0.6, 1.0).SetEase(Ease.OutElastic, 0f, 0.6f)), background.Sequence(background.Delay(1.0), background.MoveBy(0.6, 0.0, -100.0).SetEase(Ease.OutElastic, 0f, 0.6f)));
			}
		}

		protected override void OnDestroyed()
		{
			base.OnDestroyed();
			background.Destroy(true);
		}

		protected override void OnPointerClick()
		{
			base.OnPointerClick();
			// Only the first click while the badge is showing pays out, so later clicks give
			// nothing, also while the badge hides.
			if (background.states.create && !Storage.GetBool(index))
			{
				background.Spawn(background.Sequence(background.Fade(0.6, 0.0).SetEase(Ease.InElastic, 0f, 0.6f)), background.Sequence(background.MoveBy(0.6, 0.0, 100.0).SetEase(Ease.InElastic, 0f, 0.6f), background.Finish(delegate
				{
					background.Destroy(true);
				})));
				// The flag is saved at once and the popup shown after 0.5 s, while the badge hide
				// animation is running.
				Storage.SetBool(index, true);
				Sequence(this.Delay(0.5), this.Finish(delegate
				{
					controller.popups.currency.promotion.Show(50);
				}));
			}
		}
	}
}
