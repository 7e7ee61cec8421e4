/*
 * Shows the best score with an icon, both tinted one fixed colour. When the counter marks the
 * score as updated, the whole display pulses in scale and the icon and text flash white. All three
 * loops share the same 0.6 s period.
 */
using System;
using UnityEngine;
using DG.Tweening;

using Telretor.Application.Entities;

using Math = Telretor.Math;

namespace Telretor.Application.Misc
{
	public class DisplayScore : Entity
	{
		#region Variables

		// -----------------------------------------------
		// Public
		// -----------------------------------------------

		[Header("DisplayScore references")]
		public Node icon;
		public Telretor.Entities.Text text;

		#endregion
		#region Methods

		// -----------------------------------------------
		// Entity
		// -----------------------------------------------

		protected override void OnCreate()
		{
			base.OnCreate();

			Node_Scale.SetScale(this, 1d);

			Node_Color.SetColor(icon, 1.0, 0.7254901960784313, 0.0, 1.0);
			// The text is filled once on creation, so a later change to the best score shows only
			// after the entity is created again.
			text.SetData(new int[] { controller.counter.values.score.best });
			Node_Color.SetColor(text, 1.0, 0.7254901960784313, 0.0, 1.0);

			// Each loop takes 0.3 s to reach the peak or white and 0.3 s to return, giving a 0.6 s
			// cycle that repeats until the tweens are stopped.
			if (controller.counter.values.score.update)
			{
				Sequence
				(
					Tweener_Scale.Scale(this, 0.3, 1.1).SetEase(Ease.InOutSine),
					Tweener_Scale.Scale(this, 0.3, 1.0).SetEase(Ease.InOutSine),
					Tweener_Misc.Loops(this)
				);

				icon.Sequence
				(
					Tweener_Color.Color(icon, 0.3, 1.0, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
					Tweener_Color.Color(icon, 0.3, 1.0, 0.7254901960784313, 0.0, 1.0).SetEase(Ease.InOutSine),
					Tweener_Misc.Loops(icon)
				);

				text.Sequence
				(
					Tweener_Color.Color(text, 0.3, 1.0, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
					Tweener_Color.Color(text, 0.3, 1.0, 0.7254901960784313, 0.0, 1.0).SetEase(Ease.InOutSine),
					Tweener_Misc.Loops(text)
				);
			}
		}

		protected override void OnDestroyed()
		{
			base.OnDestroyed();
		}

		#endregion
	}
}
