/*
 * A store section header. Its name label is chosen by item category and its count label shows two
 * store counts for the current type and category. Setting either the type or the category
 * refreshes both labels at once.
 */
namespace Telretor.Application.Misc {
	using Telretor.Entities;
	using UnityEngine;
	using UnityEngine.UI;
	using System;

	public class DisplayStoreSeparator : Telretor.Application.Entities.Entity {
		[Header("DisplayStoreSeparator references")]
		public Texts texts;

		[Serializable]
		public struct Texts {
			public Telretor.Entities.Text name;
			public Telretor.Entities.Text count;
		}

		protected Item.Category category;
		protected Item.Type type;

		protected override void OnCreate () {
			base.OnCreate ();
		}

		protected override void OnDestroyed () {
			base.OnDestroyed ();
		}

		/// <summary>
		/// Categories without a case, such as NONE, keep the previous name. The count pairs the
		/// store's count taken with the extra true flag and the plain count for the same type and
		/// category.
		/// </summary>
		public virtual void OnUpdateData () {
			switch(category) {
				case Item.Category.SOCIAL:
					texts.name.SetText("咦？");
				break;
				case Item.Category.CURRENCY:
					texts.name.SetText("条纹球球");
				break;
				case Item.Category.FLAG:
					texts.name.SetText("国旗球球");
				break;
				case Item.Category.VIDEO:
					texts.name.SetText("奖励球球");
				break;
				case Item.Category.MISSION:
					texts.name.SetText("任务球球");
				break;
			}

			texts.count.SetData(controller.controllers.store.GetItemsCount(this.type, this.category, true), controller.controllers.store.GetItemsCount(this.type, this.category));
		}
		
		/// <summary>
		/// Refreshes immediately. When type and category are both set, the first refresh still uses
		/// the other field's old value and only the second refresh is final.
		/// </summary>
		public virtual void SetType (Item.Type type) {
			this.type = type;

			OnUpdateData ();
		}

		public virtual void SetCategory (Item.Category category) {
			this.category = category;

			OnUpdateData ();
		}
	}
}
