/*
 * Shows the reward popup for a completed mission and credits the current mission's currency value
 * to the counter. CustomShow runs everything as nested tween sequences, and each Finish callback
 * starts the next stage. The mission panel slides in first. When its first move ends, the currency
 * icon, a burst of 100 coins and the decorations start. When its second move ends, the close
 * button appears. CustomHide fades the parts out, then runs OnHide and destroys the popup after
 * half a second. OnClose hides the popup and then moves the controller to its FINISH state.
 */
namespace Telretor.Application.Popups
{
	using Telretor.Entities;

	using DG.Tweening;
	using UnityEngine;

	public class CurrencyMission: Popup
	{
		[System.Serializable]
		public struct Audio
		{
			public AudioSource action;
		}

		[System.Serializable]
		public struct Buttons
		{
			public Telretor.Entities.Button close;
		}

		[Header("CurrencyMission references")]
		public CurrencyMission.Buttons buttons;
		[Header("CurrencyMission audio references")]
		public CurrencyMission.Audio audio;

		[Header("CurrencyMission references")]
		public Text text;
		public Node mission;
		public Node currency;
		public Node background;
		public Node decoration1;
		public Node decoration2;

		protected override void OnCreate()
		{
			base.OnCreate();

			// A random sprite index from Math.Random(1, 6) is picked on every creation, so the
			// gift decoration can change between showings.
			decoration2.SetSprite(string.Format("present.{0}", Math.Random(1, 6)));
		}
		protected override void OnDestroyed()
		{
			base.OnDestroyed();

			this.mission.Destroy();

			this.currency.Destroy();

			this.decoration1.Destroy();
			this.decoration2.Destroy();
		}
		public override void OnShow()
		{
			base.OnShow();

			// CustomShow calls OnShow itself, so this ad request and log entry happen once per
			// showing.
			GGManager.showAD(10);
			GGManager.Log("任务完成");
		}
		public override void OnHide()
		{
			base.OnHide();
		}

		public override bool CustomShow()
		{
			base.Create();
			this.OnShow();

			this.background.Create();
			// The background starts white. After 0.05 seconds it tints over 0.3 seconds to 0.12 on
			// each colour channel, at full alpha.
			this.background.SetColor(1, 1, 1, 1);
			this.background.Sequence(this.background.Delay(0.05f), this.background.Color(0.3f, 0.12f, 0.12f, 0.12f, 1));

			// The shown amount and the credited amount each read the current mission's currency
			// value separately.
			this.text.SetData(this.controller.controllers.mission.GetCurrentMission().values.currency);

			this.mission.Create();
			// The panel starts invisible at (0, -200). After 0.4 seconds it fades in and moves to
			// (0, 0) at the same time, both over one second.
			this.mission.SetFade(0);
			this.mission.SetPosition(0, -200);
			this.mission.Spawn(this.mission.Sequence(this.mission.Delay(0.4f), this.mission.Fade(1, 1).SetEase(Ease.OutElastic, 0, 0.6f)), this.mission.Sequence(this.mission.Delay(0.4f), this.mission.Move(1, 0, 0, 0).SetEase(Ease.OutElastic, 0, 0.6f), this.mission.Finish(() => {
				// Stage two starts as soon as the panel reaches the centre, and the icon and both
				// decorations begin together.
				this.currency.Create();
				this.currency.SetFade(0);
				this.currency.SetScale(0);
				this.currency.Spawn(this.currency.Sequence(this.currency.Delay(0.5f), this.currency.Finish(() => {
					// Each of the 100 pooled coins is placed at a random spot (x from -400 to 400,
					// y from -500 to 600) on the background. It pops to scale 1, then fades out
					// and drops 200 to 400 units over 0.2 seconds, and finally destroys itself.
					for(int i = 0; i < 100; i++)
					{
						var element = this.controller.elements.currency.Create();
						element.SetParent(this.background, false);
						element.SetFade(1);
						element.SetScale(0);
						element.SetRotation(0, 0, 0);
						element.SetPosition(Math.Random(-400d, 400d), Math.Random(-500d, 600d), 0);
						element.Sequence(element.Delay(0, 0.1f), element.Scale(0.6f, 1).SetEase(Ease.OutElastic, 3, 0), element.Delay(0, 0.2f), element.Finish(delegate {
							element.Spawn(element.Sequence(element.Fade(0.2f, 0).SetEase(Ease.InSine), element.Finish(() => {
								element.Destroy(true);
							})), element.Sequence(element.MoveBy(0.2f, 0, Math.Random(-400d, -200d)).SetEase(Ease.InSine)));
						}));
					}

					// The reward is credited and saved when the icon's 0.5 second delay ends,
					// alongside the burst, and not when the popup is closed.
					this.controller.counter.OnCurrency(this.controller.controllers.mission.GetCurrentMission().values.currency);
					this.controller.counter.Save();

					Telretor.Audio.Sound.Play(this.audio.action);
				}), this.currency.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)), this.currency.Sequence(this.currency.Delay(0.5f), this.currency.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)));

				this.decoration1.Create();
				this.decoration1.SetFade(0);
				this.decoration1.SetScale(0);
				this.decoration1.SetRotation(0);
				// The third sequence rotates by (0, 0, 10) each second. Incremental looping keeps
				// adding to the rotation until CustomHide stops the tweens.
				this.decoration1.Spawn(this.decoration1.Sequence(this.decoration1.Delay(0.3f), this.decoration1.Fade(0.6f, 0.4f).SetEase(Ease.OutElastic, 0, 0.6f)), this.decoration1.Sequence(this.decoration1.Delay(0.3f), this.decoration1.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)), this.decoration1.Sequence(this.decoration1.RotateBy(1, 0, 0, 10), this.decoration1.Loops(DG.Tweening.LoopType.Incremental)));

				this.decoration2.Create();
				this.decoration2.SetFade(0);
				this.decoration2.SetScale(0);
				this.decoration2.Spawn(this.decoration2.Sequence(this.decoration2.Delay(0.2f), this.decoration2.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)), this.decoration2.Sequence(this.decoration2.Delay(0.2f), this.decoration2.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)));
			}), this.mission.Move(1, 0, -400, 0).SetEase(Ease.OutElastic, 0, 0.6f), this.mission.Finish(() => {
				// This runs after the panel's second move, to (0, -400). Interactions stay off
				// until the fade-in ends, so the button cannot be pressed mid-animation.
				this.buttons.close.Create();
				this.buttons.close.GetComponentInChildren<Text>().SetText("好的");
				this.buttons.close.SetFade(0);
				this.buttons.close.SetScale(1);
				this.buttons.close.SetPosition(0, 300);
				this.buttons.close.SetInteractions(false);
				this.buttons.close.Spawn(this.buttons.close.Sequence(this.buttons.close.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f), this.buttons.close.Finish(() => {
					this.buttons.close.SetInteractions(true);
				})));
			})));

			if(this.text.GetComponents().text != null) Debug.Log("[*&^%$#@!`] CurrencyMission: " + this.text.GetComponents().text.text);
			if(this.text.GetComponents().textMesh != null) Debug.Log("[*&^%$#@!`] CurrencyMission: " + this.text.GetComponents().textMesh.text);

			return true;
		}
		public override bool CustomHide()
		{
			// Nodes with running or looping tweens are stopped before their 0.2 second fade-out,
			// so the old animations do not carry on during the exit.
			this.background.Sequence(this.background.Delay(0.3f), this.background.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
			this.decoration1.StopTweens();
			this.decoration1.Sequence(this.decoration1.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
			this.decoration2.StopTweens();
			this.decoration2.Spawn(this.decoration2.Sequence(this.decoration2.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)), this.decoration2.Sequence(this.decoration2.Scale(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)));
			this.currency.StopTweens();
			this.currency.Spawn(this.currency.Sequence(this.currency.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)), this.currency.Sequence(this.currency.Scale(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)));
			this.mission.StopTweens();
			this.mission.Sequence(this.mission.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
			// Disabling the button first keeps OnClose from firing again while the popup leaves.
			this.buttons.close.SetInteractions(false);
			this.buttons.close.StopTweens();
			this.buttons.close.Spawn(this.buttons.close.Sequence(this.buttons.close.MoveBy(0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)), this.buttons.close.Sequence(this.buttons.close.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)));

			// The 0.5 second wait covers the background's 0.3 second delay plus its 0.2 second
			// fade, which is the longest exit animation.
			this.Sequence(this.Delay(0.5f), this.Finish(() => {
				this.OnHide();

				base.Destroy(true);
			}));

			return true;
		}

		public virtual void OnClose()
		{
			this.Hide(() => {
				// The state change is passed as Hide's callback rather than run at once.
				controller.ChangeState(Controller.State.FINISH);
			});
		}
	}
}
