/*
 * A store item whose state, mission count and video count are stored under keys built from its
 * type and index. Selecting an item deselects any other selected item of the same type across all
 * store categories.
 */
namespace Telretor.Application.Misc {
	using System;
	using UnityEngine;

	[Serializable]
	public class Item {
		public State state;
		public Action action;
		public Category category;
		public Type type;
		public int index;
		public int price;
		public int missions;
		public int video;
		public int update;

		public enum Action {
			NONE, RANDOM, FACEBOOK, INSTAGRAM, TWITTER, YOUTUBE, CLOSED
		}

		public enum State {
			NONE, NORMAL, SELECTED, LOCKED
		}

		public enum Category {
			NONE, SOCIAL, CURRENCY, FLAG, VIDEO, MISSION
		}

		public enum Type {
			NONE, BALL, PLATE
		}

		/// <summary>
		/// Deselected items save with recursive set, which skips Storage.Save. The flush happens
		/// once, when this item saves with recursive false. States other than SELECTED are only set
		/// and saved.
		/// </summary>
		public virtual void ChangeState (Controller controller, State state, bool recursive = false) {
			this.state = state;

			switch(this.state) {
				case State.SELECTED:
					foreach(Item[][] categories in controller.controllers.store.GetTypes()) {
						foreach(Item[] items in categories) {
							foreach(Item element in items) {
								if(element.type == type) {
									switch(element.state) {
										case State.SELECTED:
											if(element != this) {
												element.ChangeState(controller, State.NORMAL, true);
											}
										break;
									}
								}
							}
						}
					}
				break;
			}

			Save(recursive);
		}

		public virtual void Reset () {
			// Stored values are applied only when the stored state is above NONE. An item that was
			// never saved keeps its configured state, missions and video.
			State state = (State)Storage.GetInt(string.Format("store.element.{0}.{1}.state", (int)type, index));
			int missions = Storage.GetInt(string.Format("store.element.{0}.{1}.missions", (int)type, index));
			int video = Storage.GetInt(string.Format("store.element.{0}.{1}.video", (int)type, index));

			if(state > State.NONE) {
				this.state = state;
				this.missions = missions;
				this.video = video;
			}
		}

		public virtual void Save (bool recursive = false) {
			Storage.SetInt(string.Format("store.element.{0}.{1}.state", (int)type, index), (int)state);
			Storage.SetInt(string.Format("store.element.{0}.{1}.missions", (int)type, index), missions);
			Storage.SetInt(string.Format("store.element.{0}.{1}.video", (int)type, index), video);

			if(!recursive) {
				Storage.Save();
			}
		}
	}
}
