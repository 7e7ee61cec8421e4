using System;

using Telretor.Application.Misc;

namespace Telretor.Application.Popups
{
	/// <summary>
	/// Unlocks a random locked skin (a wheel or daily prize, or bought from the results) and hands
	/// it to UnlockIndex, which selects it and shows it.
	/// </summary>
	public class UnlockRandom : Popup
	{
		protected Item.Type type;
		protected Action action;
		protected bool pay;

		/// <summary>
		/// With pay, the skin's price is taken from the coins.
		/// </summary>
		public virtual void Show(Item.Type type, Action action, bool pay)
		{
			this.type = type;
			this.action = action;
			this.pay = pay;

			Show(null);
		}

		/// <summary>
		/// Shown without a type, the skin is a ball while one can be won, else a plate.
		/// </summary>
		public override bool CustomShow()
		{
			Item.Type type = this.type;

			if (type == Item.Type.NONE)
			{
				type = controller.controllers.store.GetCurrencyItemsCount(Item.Type.BALL) > 0 ? Item.Type.BALL : Item.Type.PLATE;
			}

			Item item = controller.controllers.store.GetItemByIndex(type, controller.controllers.store.GetRandomIndex(type, false));

			if (pay)
			{
				controller.counter.OnCurrency(-item.price);
				controller.counter.Save();
			}

			controller.popups.unlock.index.Show(item.index, item.type, action);

			this.type = Item.Type.NONE;
			this.action = null;
			this.pay = false;

			return true;
		}
	}
}
