/*
 * Shows a gift popup that credits a fixed 50 currency with the same coin burst as the mission
 * reward. Show(Type) stores the type, shows the popup and relabels the buttons. CustomShow then
 * acts on the type. FIRST adds an action button and a close button. SECOND hides the popup two
 * seconds later. OnAction plays a rewarded ad; on success it drops the current popup at once and
 * shows it again as SECOND, which credits another 50. While the ad runs, the process popup is
 * shown or hidden through the ad's state callback.
 */
namespace Telretor.Application.Popups
{
	using Telretor.Entities;

	using DG.Tweening;
	using UnityEngine;

	public class CurrencyPresent: Popup
	{
		[System.Serializable]
		public struct Audio
		{
			public AudioSource action;
		}
		/// <summary>
		/// NONE matches no case in CustomShow, so it creates no buttons and sets up no automatic
		/// hide.
		/// </summary>
		public enum Type
		{
			NONE,
			FIRST,
			SECOND
		}

		[System.Serializable]
		public struct Texts
		{
			public Text currency;
		}
		[System.Serializable]
		public struct Buttons
		{
			public Telretor.Entities.Button action;
			public Telretor.Entities.Button close;
		}

		[Header("CurrencyPresent references")]
		public CurrencyPresent.Buttons buttons;
		[Header("CurrencyPresent audio references")]
		public CurrencyPresent.Audio audio;

		public CurrencyPresent.Texts texts;
		public Node currency;
		public Node background;
		public Node decoration1;
		public Node decoration2;

		/// <summary>
		/// CustomShow branches on this value, so Show(Type) assigns it before starting the show.
		/// </summary>
		protected CurrencyPresent.Type type;

		protected override void OnCreate()
		{
			base.OnCreate();

			decoration2.SetSprite(string.Format("present.{0}", Math.Random(1, 6)));
		}
		protected override void OnDestroyed()
		{
			base.OnDestroyed();
		}
		public override void OnShow()
		{
			base.OnShow();
		}
		/// <summary>
		/// The buttons are destroyed here rather than in OnDestroyed because OnAction calls OnHide
		/// directly when it rebuilds the popup for SECOND.
		/// </summary>
		public override void OnHide()
		{
			base.OnHide();

			this.buttons.action.Destroy();
			this.buttons.close.Destroy();
		}
		public virtual void Show(CurrencyPresent.Type type)
		{
			this.type = type;
			this.Show(null);
			// The labels are set again after Show(null), in addition to the patchUI call at the
			// end of CustomShow.
			this.patchUI();
		}

		public override bool CustomShow()
		{
			base.Create();
			this.OnShow();

			this.background.Create();
			this.background.SetColor(1, 1, 1, 1);
			this.background.Sequence(this.background.Delay(0.05f), this.background.Color(0.3f, 0.12f, 0.12f, 0.12f, 1));

			// The shown amount is a constant and must match the 50 credited in the burst below.
			this.texts.currency.SetData(50);

			this.currency.Create();
			this.currency.SetFade(0);
			this.currency.SetScale(0);
			// The Finish callback fires at 0.5 seconds, which starts the burst and the credit. The
			// icon then scales up over 0.6 seconds while a parallel sequence fades it in.
			this.currency.Spawn(this.currency.Sequence(this.currency.Delay(0.5f), this.currency.Finish(() => {
				for(int i = 0; i < 100; i++)
				{
					var element = this.controller.elements.currency.Create();
					element.SetParent(this.background, false);
					element.SetFade(1);
					element.SetScale(0);
					element.SetRotation(0, 0, 0);
					// The coin spread here reaches y = -600, lower than the mission popup's -500.
					element.SetPosition(Math.Random(-400d, 400d), Math.Random(-600d, 600d), 0);
					element.Sequence(element.Delay(0, 0.1f), element.Scale(0.6f, 1).SetEase(Ease.OutElastic, 3, 0), element.Delay(0, 0.2f), element.Finish(delegate {
						element.Spawn(element.Sequence(element.Fade(0.2f, 0).SetEase(Ease.InSine), element.Finish(() => {
							element.Destroy(true);
						})), element.Sequence(element.MoveBy(0.2f, 0, Math.Random(-400d, -200d)).SetEase(Ease.InSine)));
					}));
				}

				// The credit runs on every CustomShow, so the first showing and each successful ad
				// reshow add 50 apiece.
				this.controller.counter.OnCurrency(50);
				this.controller.counter.Save();

				Telretor.Audio.Sound.Play(this.audio.action);
			}), this.currency.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)), this.currency.Sequence(this.currency.Delay(0.5f), this.currency.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)));

			this.decoration1.Create();
			this.decoration1.SetFade(0);
			this.decoration1.SetScale(0);
			this.decoration1.SetRotation(0);
			this.decoration1.Spawn(this.decoration1.Sequence(this.decoration1.Delay(0.3f), this.decoration1.Fade(0.6f, 0.4f).SetEase(Ease.OutElastic, 0, 0.6f)), this.decoration1.Sequence(this.decoration1.Delay(0.3f), this.decoration1.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)), this.decoration1.Sequence(this.decoration1.RotateBy(1, 0, 0, 10), this.decoration1.Loops(DG.Tweening.LoopType.Incremental)));

			this.decoration2.Create();
			this.decoration2.SetFade(0);
			this.decoration2.SetScale(0);
			this.decoration2.Spawn(this.decoration2.Sequence(this.decoration2.Delay(0.2f), this.decoration2.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)), this.decoration2.Sequence(this.decoration2.Delay(0.2f), this.decoration2.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)));

			switch(this.type)
			{
				case CurrencyPresent.Type.FIRST:
				{
					this.buttons.action.Create();
					this.buttons.action.SetFade(0);
					this.buttons.action.SetScale(1);
					// The action button starts at (0, 250). After 1.5 seconds it moves up by 200
					// to (0, 450) and fades in. Its interactions are on from creation.
					this.buttons.action.SetPosition(0, 250);
					this.buttons.action.SetInteractions(true);
					this.buttons.action.Spawn(this.buttons.action.Sequence(this.buttons.action.Delay(1.5f), this.buttons.action.MoveBy(0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)), this.buttons.action.Sequence(this.buttons.action.Delay(1.5f), this.buttons.action.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)));

					this.buttons.close.Create();
					this.buttons.close.SetFade(0);
					this.buttons.close.SetScale(1);
					this.buttons.close.SetPosition(0, 300);
					this.buttons.close.SetInteractions(false);
					// The close button waits 2 seconds, half a second after the action button, and
					// it becomes pressable only when its fade ends.
					this.buttons.close.Spawn(this.buttons.close.Sequence(this.buttons.close.Delay(2), this.buttons.close.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f), this.buttons.close.Finish(() => {
						this.buttons.close.SetInteractions(true);
					})));
				}break;
				case CurrencyPresent.Type.SECOND:
				{
					// SECOND shows no buttons and hides itself after 2 seconds with no callback.
					this.Sequence(this.Delay(2), this.Finish(() => {
						this.Hide(null);
					}));
				}break;
			}
			this.patchUI();

			return true;
		}
		public override bool CustomHide()
		{
			this.background.Sequence(this.background.Delay(0.3f), this.background.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
			this.decoration1.StopTweens();
			this.decoration1.Sequence(this.decoration1.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
			this.decoration2.StopTweens();
			this.decoration2.Spawn(this.decoration2.Sequence(this.decoration2.Delay(0.2f), this.decoration2.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)), this.decoration2.Sequence(this.decoration2.Delay(0.2f), this.decoration2.Scale(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)));
			this.currency.StopTweens();
			this.currency.Spawn(this.currency.Sequence(this.currency.Delay(0.2f), this.currency.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)), this.currency.Sequence(this.currency.Delay(0.2f), this.currency.Scale(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)));
			// The close button leaves at once and the action button 0.1 seconds later. Each moves
			// down 100 while fading over 0.2 seconds.
			this.buttons.close.SetInteractions(false);
			this.buttons.close.StopTweens();
			this.buttons.close.Spawn(this.buttons.close.Sequence(this.buttons.close.Delay(0), this.buttons.close.MoveBy(0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)), this.buttons.close.Sequence(this.buttons.close.Delay(0), this.buttons.close.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)));

			this.buttons.action.SetInteractions(false);
			this.buttons.action.StopTweens();
			this.buttons.action.Spawn(this.buttons.action.Sequence(this.buttons.action.Delay(0.1f), this.buttons.action.MoveBy(0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)), this.buttons.action.Sequence(this.buttons.action.Delay(0.1f), this.buttons.action.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)));

			// The 0.5 second wait covers the longest exits: the background's 0.3 plus 0.2 seconds
			// and the currency's 0.2 plus 0.2 seconds.
			this.Sequence(this.Delay(0.5f), this.Finish(() => {
				this.OnHide();

				base.Destroy(true);
			}));

			return true;
		}

		public virtual void OnAction()
		{
			// The first callback reports whether the reward was earned. The second passes a
			// boolean that shows or hides the process popup.
			Telretor.Platform.Ad.Show(Telretor.Platform.Ad.Type.REWARDED_CURRENCY, delegate(bool success) {
				if(success)
				{
					// On success the exit animation is skipped: the instance is destroyed, OnHide
					// runs directly, and the popup is shown again as SECOND.
					this.Destroy(true);
					this.OnHide();

					this.Show(CurrencyPresent.Type.SECOND);
				}
			}, delegate(bool state) {
				if(state)
				{
					controller.popups.process.Show();
				}
				else
				{
					controller.popups.process.Hide();
				}
			});
		}
		public virtual void OnClose()
		{
			// The empty callback means this close changes no controller state, unlike the mission
			// popup.
			this.Hide(() => {});
		}

		public void patchUI()
		{
			// Passing true makes GetComponentInChildren also search inactive children, so the
			// label is found even when its object is inactive.
			this.buttons.action.GetComponentInChildren<Text>(true).SetText("再来一次");
			this.buttons.close.GetComponentInChildren<Text>(true).SetText("返回");
		}
	};
}
