/*
 * Keeps a vibration on or off setting, persisted in Storage under "states.vibration", and forwards
 * vibrations to Platform.Vibration only while it is enabled.
 */
using UnityEngine;

namespace Telretor {
	public class Vibration {
		#region VARIABLES
		public enum State {
			ENABLE, DISABLE
		}

		public enum Style {
			NONE, LIGHT, MEDIUM, HEAVY, PEEK, POP, PHONE
		}
		
		/// <summary>
		/// Read once when the class is first used; a stored 0 maps to ENABLE and 1 to DISABLE.
		/// </summary>
		public static State state = (State)Storage.GetInt("states.vibration");
		#endregion

		#region INHERITED
		public static void OnEnable() {
			state = State.ENABLE;
		}

		public static void OnDisable() {
			state = State.DISABLE;
		}
		#endregion

		#region STATIC METHODS
		/// <summary>
		/// Flips the state and saves it at once, returning the new value; for example, ENABLE
		/// becomes DISABLE and 1 is written.
		/// </summary>
		public static State ChangeState() {
			switch(state) {
				case State.ENABLE:
					OnDisable();
					break;
				case State.DISABLE:
					OnEnable();
					break;
			}
			
			Storage.SetInt("states.vibration", (int)state);
			Storage.Save();
			
			return state;
		}

		public static void Vibrate() {
			Vibrate(Style.LIGHT);
		}

		public static void Vibrate(Style style) {
			// A state matching neither case, such as a stored 2, produces no vibration.
			switch(state) {
				case State.ENABLE: Platform.Vibration.Vibrate(style); break;
				case State.DISABLE: break;
			}
		}

		public static bool Support() {
			return Platform.Vibration.Support();
		}
		#endregion
	}
}
