namespace Telretor.Application.Popups {
	using UnityEngine;

	/// <summary>
	/// Base for this game's popups, giving each one its controller, like the game's Screen.
	/// </summary>
	public class Popup : Telretor.Popups.Popup {

		[Header("Popup references")]
		public Controller controller;
	}
}
