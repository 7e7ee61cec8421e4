using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Misc.Buttons
{
	/// <summary>
	/// On/off switch of the settings screen: ENABLE shows it opaque and DISABLE faded. The
	/// screen's click handler only toggles the global setting, so a click also flips the look here.
	/// </summary>
	public class Switch : Button
	{
		public enum State
		{
			NONE,
			ENABLE,
			DISABLE
		}

		[Header("Switch settings")]
		public double fade = 0.4;

		protected State state;

		public virtual void ChangeState(State state)
		{
			this.state = state;
			this.SetFade(state == State.DISABLE ? fade : 1.0);
		}

		protected override void OnPointerClick()
		{
			base.OnPointerClick();
			ChangeState(state == State.ENABLE ? State.DISABLE : State.ENABLE);
		}
	}
}
