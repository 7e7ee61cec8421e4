/*
 * Keeps a text in sync with the best score by rewriting it on every frame in Update. No tweens or
 * colours are set, so the look comes entirely from the scene setup.
 */
using System;
using UnityEngine;

using Telretor.Application.Entities;

using Math = Telretor.Math;

namespace Telretor.Application.Misc
{
	public class DisplayScoreShare : Entity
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
		}

		protected override void OnDestroyed()
		{
			base.OnDestroyed();
		}

		protected override void Update()
		{
			base.Update();

			// A new array is passed each frame, so any change to the best score shows on the next
			// frame.
			text.SetData(new int[] { controller.counter.values.score.best });
		}

		#endregion
	}
}
