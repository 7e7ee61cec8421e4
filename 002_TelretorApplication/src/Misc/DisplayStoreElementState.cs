/*
 * Fills a store item's state label with a number that depends on the item's category.
 */
namespace Telretor.Application.Misc {
	using Telretor.Application.Entities;
	using Telretor.Entities;
	using UnityEngine;
	using UnityEngine.UI;

	public class DisplayStoreElementState : Entity {
		[Header("DisplayStoreElementState references")]
		public Telretor.Entities.Text text;

		protected override void OnCreate () {
			base.OnCreate ();
		}

		protected override void OnDestroyed () {
			base.OnDestroyed ();
		}

		/// <summary>
		/// VIDEO shows item.video. MISSION shows how many more missions must be completed, e.g. 5
		/// required with 3 complete shows 2, and shows the price once the requirement is met. Other
		/// categories leave the text as it was.
		/// </summary>
		public virtual void Create (Item item) {
			Create (true);

			switch(item.category) {
				case Item.Category.VIDEO:
					text.SetData(item.video);
				break;
				case Item.Category.MISSION:
					if(item.missions > controller.controllers.mission.GetCompleteMissions()) {
						text.SetData(item.missions - controller.controllers.mission.GetCompleteMissions());
					} else {
						text.SetData(item.price);
					}
				break;
			}
		}
	}
}
