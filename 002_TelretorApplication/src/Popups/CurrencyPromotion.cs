/*
 * Shows a coin reward: Show(int) stores the amount, and CustomShow credits it to the counter,
 * saves it, plays the sound and animates the backdrop, coin badge and close button in. CustomHide
 * animates them out and, once its delay ends, destroys each part and then the popup itself.
 */
namespace Telretor.Application.Popups
{
	using Telretor.Entities;

	using DG.Tweening;
	using UnityEngine;

	/// <summary>
	/// Reward popup for a given amount of coins (social badge, rewarded videos, wheel, daily
	/// reward): the amount is credited and saved as the popup opens.
	/// </summary>
	public class CurrencyPromotion: Popup
	{
		[System.Serializable]
		public struct Audio
		{
			public AudioSource action;
		}

		[System.Serializable]
		public struct Texts
		{
			public Text currency;
		}

		[System.Serializable]
		public struct Buttons
		{
			public Telretor.Entities.Button close;
		}

		[Header("CurrencyPromotion references")]
		public CurrencyPromotion.Buttons buttons;
		public CurrencyPromotion.Texts texts;
		[Header("CurrencyPromotion audio references")]
		public CurrencyPromotion.Audio audio;

		[Header("CurrencyPromotion references")]
		public Node currency;
		public Node background;

		/// <summary>
		/// Kept between showings, so Show(null) without Show(int) credits the amount stored last.
		/// </summary>
		protected int value;

		public virtual void Show(int currency)
		{
			this.value = currency;
			this.Show(null);
		}

		public override bool CustomShow()
		{
			base.Create();
			this.OnShow();

			this.background.Create();
			this.background.SetColor(1, 1, 1, 1);
			// The backdrop starts white and darkens to a near-black colour 0.05 s in.
			this.background.Sequence(this.background.Delay(0.05f), this.background.Color(0.3f, 0.12f, 0.12f, 0.12f, 1));

			this.texts.currency.SetData(this.value);

			this.currency.Create();
			this.currency.SetScale(0);
			// The coin grows from zero with an elastic bounce, from 0.5 s to 1.1 s.
			this.currency.Sequence(this.currency.Delay(0.5f), this.currency.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f));

			// Coins are credited on show, not on close, so closing never changes the amount given.
			this.controller.counter.OnCurrency(this.value);
			this.controller.counter.Save();

			Telretor.Audio.Sound.Play(this.audio.action);

			this.buttons.close.Create();
			this.buttons.close.SetFade(0);
			this.buttons.close.SetPosition(0, 300);
			this.buttons.close.SetInteractions(true);
			// The close button starts fading in at 1 s, while the coin bounce is still ending.
			this.buttons.close.Sequence(this.buttons.close.Delay(1), this.buttons.close.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f));

			return true;
		}

		public override bool CustomHide()
		{
			this.background.Sequence(this.background.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
			this.currency.StopTweens();
			this.currency.Sequence(this.currency.Scale(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
			// The button takes no more clicks while it fades out.
			this.buttons.close.SetInteractions(false);
			this.buttons.close.StopTweens();
			this.buttons.close.Sequence(this.buttons.close.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));

			// The 0.3 s delay outlasts every 0.2 s hide tween, so nothing is destroyed
			// mid-animation.
			this.Sequence(this.Delay(0.3f), this.Finish(() => {
				this.OnHide();

				this.buttons.close.Destroy();
				this.currency.Destroy();
				this.background.Destroy();
				base.Destroy(true);
			}));

			return true;
		}

		public virtual void OnClose()
		{
			this.Hide(null);
		}
	}
}
