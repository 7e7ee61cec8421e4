/*
 * Adds the shared Controller reference to every application screen. CustomShow and CustomHide
 * return false unless a subclass overrides them.
 */
namespace Telretor.Application.Screens {
	using DG.Tweening;
	using DG.Tweening.Core;
	using DG.Tweening.Plugins.Options;
	using UnityEngine;
	using Telretor.Application.Misc;
	
	public class Screen : Telretor.Screens.Screen {

		[Header("Screen references")]
		public Controller controller;
		
		public Screen() : base() {
		}
		public override bool CustomShow() {
			return false;
		}
		public override bool CustomHide() {
			return false;
		}
	}
}
