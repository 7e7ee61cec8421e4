/*
 * A wheel slot that shows one of three child nodes according to its type. If the store has no item
 * of the slot's kind, it falls back to the currency look. DisplayWheel calls UpdateStates again on
 * every slot after each spin.
 */
namespace Telretor.Application.Entities {
	using Telretor.Application.Misc;
	using Telretor.Entities;
	using UnityEngine;
	using UnityEngine.UI;
	using System;

	public class DisplayWheelElement : Entity {
		[Header("DisplayWheelElement references")]
		public States states;

		[Header("DisplayWheelElement settings")]
		public DisplayWheel.Type type;
		public int parameter;

		[Serializable]
		public struct States {
			public Node currency;
			public Node plate;
			public Node ball;
		}

		protected override void OnCreate () {
			base.OnCreate ();

			UpdateStates();
		}

		protected override void OnDestroyed () {
			base.OnDestroyed ();

			states.currency.Destroy(true);
			states.plate.Destroy(true);
			states.ball.Destroy(true);
		}

		/// <summary>
		/// Hides all three nodes first, so at most one stays visible. A PLATE or BALL slot needs at
		/// least one matching currency item in the store. Without one, its type is rewritten to
		/// CURRENCY for good and the method recurses once; the recursion ends because the CURRENCY
		/// case never recurses. NONE leaves every node hidden.
		/// </summary>
		public virtual void UpdateStates () {
			states.currency.Destroy(true);
			states.plate.Destroy(true);
			states.ball.Destroy(true);

			switch(type) {
				case DisplayWheel.Type.CURRENCY:
					states.currency.Create(true);
				break;
				case DisplayWheel.Type.PLATE:
					if(controller.controllers.store.GetCurrencyItemsCount(Item.Type.PLATE, false) >= 1) {
						states.plate.Create(true);
					} else {
						type = DisplayWheel.Type.CURRENCY;
						UpdateStates();
					}
				break;
				case DisplayWheel.Type.BALL:
					if(controller.controllers.store.GetCurrencyItemsCount(Item.Type.BALL, false) >= 1) {
						states.ball.Create(true);
					} else {
						type = DisplayWheel.Type.CURRENCY;
						UpdateStates();
					}
				break;
			}
		}
	}
}
