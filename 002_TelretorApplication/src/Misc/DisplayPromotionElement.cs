/*
 * Runs one step of a promotion track as a button whose look and clickability follow a small state
 * machine. On creation the step compares its index with the promotion screen's index and starts as
 * COMPLETE if behind it, CURRENT if equal, or NORMAL if ahead. ChangeState always runs the shared
 * cleanup in OnStateChanged first. It then records the outgoing state in previous and calls the
 * handler for the new state. Clicking the CURRENT step shows its reward and moves it to COMPLETE,
 * which in turn notifies the promotion screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Telretor.Application.Entities;

using Math  = Telretor.Math;

namespace Telretor.Application.Misc
{
	public class DisplayPromotionElement : Telretor.Entities.Button
	{
		#region Variables

		// -----------------------------------------------
		// Public
		// -----------------------------------------------

		[Header("Entity references")]
		public Controller controller;

		/// <summary>
		/// text1 is shown in NORMAL and COMPLETE and text2 only in CURRENT. OnStateChanged destroys
		/// both before each handler recreates the one it needs.
		/// </summary>
		[Header("DisplayPromotionElement references")]
		public Telretor.Entities.Text text1;
		public Telretor.Entities.Text text2;
		public Node decoration1;
		public Node decoration2;

		/// <summary>
		/// index places this step against the promotion screen's index. Values 1 to 6 share one
		/// reward path and one colour set, and 7 has its own. Any other value gets a reward amount
		/// of 0 and no colour from the switches.
		/// </summary>
		[Header("DisplayPromotionElement settings")]
		public int index = 0;

		// -----------------------------------------------
		// Protected
		// -----------------------------------------------

		protected State previous = State.NONE;
		/// <summary>
		/// Both fields start at NONE, so the first ChangeState records NONE as previous.
		/// </summary>
		protected State state = State.NONE;

		#endregion
		#region Methods

		// -----------------------------------------------
		// Entity
		// -----------------------------------------------

		protected override void OnCreate()
		{
			base.OnCreate();

			// Starts at full size; the CURRENT pulse animates between 1.00 and 1.02 from here.
			Node_Scale.SetScale(this, 1d);

			// These three checks split the track. If the screen index is 3, steps 1 and 2 become
			// COMPLETE, step 3 becomes CURRENT, and steps 4 onward become NORMAL.
			if (index == controller.screens.promotion.GetIndex())
			{
				ChangeState(State.CURRENT);
			}

			if (index < controller.screens.promotion.GetIndex())
			{
				ChangeState(State.COMPLETE);
			}

			if (index > controller.screens.promotion.GetIndex())
			{
				ChangeState(State.NORMAL);
			}
		}

		protected override void OnDestroyed()
		{
			base.OnDestroyed();
		}

		// -----------------------------------------------
		// Button
		// -----------------------------------------------

		protected override void OnPointerClick()
		{
			base.OnPointerClick();

			// The amount is picked before the state check. For example, index 4 gives 500, and an
			// index outside 1 to 7 leaves 0.
			var currency = 0;

			switch (index)
			{
				case 1 : currency = 50;   break;
				case 2 : currency = 100;  break;
				case 3 : currency = 250;  break;
				case 4 : currency = 500;  break;
				case 5 : currency = 800;  break;
				case 6 : currency = 1500; break;
				case 7 : currency = 5000; break;
			}

			// Only the CURRENT step claims. The NORMAL and COMPLETE handlers also turn
			// interactions off.
			switch (state)
			{
				case State.CURRENT : Claim(); break;
			}

			// The OnComplete method of the class runs through ChangeState(State.COMPLETE) at the
			// end of this local function.
			void Claim()
			{
				switch (index)
				{
					case 1 :
					case 2 :
					case 3 :
					case 4 :
					case 5 : 
					case 6 : controller.popups.currency.promotion.Show(currency); break;
					// The final step closes the promotion screen first. If the store reports any
					// currency items for Item.Type.NONE, it offers a random unlock popup;
					// otherwise it shows the 5000 currency popup.
					case 7 :

						controller.screens.promotion.OnClose();

						if (controller.controllers.store.GetCurrencyItemsCount(Item.Type.NONE) > 0)
						{
							controller.popups.unlock.random.Show(null);
						}
						else
						{
							controller.popups.currency.promotion.Show(currency);
						}
					
					break;
				}
				// The state changes right after the popup is shown, without waiting on any popup
				// callback. An index outside 1 to 7 still completes, with no popup.
				ChangeState(State.COMPLETE);
			}
		}

		// -----------------------------------------------
		// OnNormal
		// -----------------------------------------------

		protected virtual void OnNormal()
		{
			// Steps ahead of the current one are shown but cannot be pressed.
			SetInteractions(false);

			switch (index)
			{
				case 1 :
				case 2 :
				case 3 :
				case 4 :
				case 5 :	
				case 6 : Node_Color.SetColor(this, 0.22745098039215686, 0.5529411764705883, 0.7058823529411765, 1.0); break;
				case 7 : Node_Color.SetColor(this, 0.7215686274509804, 0.12549019607843137, 1.0, 1.0); break;
			}

			// text1 is recreated here because OnStateChanged destroyed it.
			text1.Create();
		}

		// -----------------------------------------------
		// OnCurrent
		// -----------------------------------------------

		protected virtual void OnCurrent()
		{
			// CURRENT is the only state that turns interactions on, which makes it the only
			// claimable step.
			SetInteractions(true);

			switch (index)
			{
				case 1 :
				case 2 :
				case 3 :
				case 4 :
				case 5 :	
				case 6 : 
					Node_Color.SetColor(this, 0.22745098039215686, 0.5529411764705883, 0.7058823529411765, 1.0);

					// Two looping sequences run side by side, and both last 1.6 s per loop. The
					// scale loop is 0.6 + 4×0.1 + 0.6 and the colour loop is 0.2 + 0.1 + 0.2 + 0.1
					// + 1.0, so the pulse and the flash stay in step.
					Spawn
					(
						Sequence
						(
							Tweener_Delay.Delay(this, 0.6),
							Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
							Tweener_Scale.Scale(this, 0.1, 1.00).SetEase(Ease.InOutSine),
							Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
							Tweener_Scale.Scale(this, 0.1, 1.00).SetEase(Ease.InOutSine),
							Tweener_Delay.Delay(this, 0.6),
							Tweener_Misc.Loops(this)
						),
						Sequence
						(
							Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
							Tweener_Color.Color(this, 0.1, 0.22745098039215686, 0.5529411764705883, 0.7058823529411765, 1.0).SetEase(Ease.InOutSine),
							Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
							Tweener_Color.Color(this, 0.1, 0.22745098039215686, 0.5529411764705883, 0.7058823529411765, 1.0).SetEase(Ease.InOutSine),
							Tweener_Delay.Delay(this, 1.0),
							Tweener_Misc.Loops(this)
						)
					);
				break;
				// The final step uses the same timing but flashes back to its own base colour.
				case 7 : 

					Node_Color.SetColor(this, 0.7215686274509804, 0.12549019607843137, 1.0, 1.0);

					Spawn
					(
						Sequence
						(
							Tweener_Delay.Delay(this, 0.6),
							Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
							Tweener_Scale.Scale(this, 0.1, 1.00).SetEase(Ease.InOutSine),
							Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
							Tweener_Scale.Scale(this, 0.1, 1.00).SetEase(Ease.InOutSine),
							Tweener_Delay.Delay(this, 0.6),
							Tweener_Misc.Loops(this)
						),
						Sequence
						(
							Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
							Tweener_Color.Color(this, 0.1, 0.7215686274509804, 0.12549019607843137, 1.0, 1.0).SetEase(Ease.InOutSine),
							Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
							Tweener_Color.Color(this, 0.1, 0.7215686274509804, 0.12549019607843137, 1.0, 1.0).SetEase(Ease.InOutSine),
							Tweener_Delay.Delay(this, 1.0),
							Tweener_Misc.Loops(this)
						)
					);
				break;
			}

			text2.Create();
		}

		// -----------------------------------------------
		// OnComplete
		// -----------------------------------------------

		protected virtual void OnComplete()
		{
			// Interactions go off so a completed step cannot be claimed twice.
			SetInteractions(false);

			// Index 7 has no case here, so it keeps the colour set by its prior state.
			switch (index)
			{
				case 1 :
				case 2 :
				case 3 :
				case 4 :
				case 5 : 
				case 6 : Node_Color.SetColor(this, 0.0, 0.5686274509803921, 0.37254901960784315, 1.0); break;
			}

			// previous is the state before this change, so the screen is told of completion only on a
			// CURRENT→COMPLETE move, not when a step starts out complete on creation.
			switch (previous)
			{
				case State.CURRENT : controller.screens.promotion.OnComplete(); break;
			}

			text1.Create();
			// decoration2 is created for every index, but OnStateChanged destroys it only for
			// indices 1 to 6.
			decoration2.Create();
		}

		// -----------------------------------------------
		// OnStateChanged
		// -----------------------------------------------

		protected virtual void OnStateChanged()
		{
			// Stops the looping CURRENT animations so they do not keep overriding the colour and
			// scale set by the next handler.
			StopTweens(false);

			text1.Destroy();
			text2.Destroy();

			switch (index)
			{
				case 1 :
				case 2 :
				case 3 :
				case 4 :
				case 5 :	
				case 6 : decoration2.Destroy(); break;
			}
    	}

    	// -----------------------------------------------
		// ChangeState
		// -----------------------------------------------

		protected virtual void ChangeState(State state)
		{
			// Runs before state is reassigned so cleanup sees the outgoing state, and previous then
			// records it for the handlers.
			OnStateChanged();

			// previous must be set before the switch, since OnComplete reads it.
			previous = this.state;
			this.state = state;

			switch (this.state)
			{
				case State.NORMAL   : OnNormal();   break;
				case State.COMPLETE : OnComplete(); break;
				case State.CURRENT  : OnCurrent();  break;
			}
		}

		// -----------------------------------------------
		// Enum
		// -----------------------------------------------

		public enum State
		{
			/// <summary>
			/// NONE is only the initial value, and ChangeState has no handler for it.
			/// </summary>
			NONE, 
			NORMAL, 
			COMPLETE,
			CURRENT
		}

		#endregion
	}
}
