#region Using

using System;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using UnityEngine;

#endregion

namespace Telretor.Application
{
	/// <summary>
	/// The world around the course: its container, the fade layers over it, the menu music, the
	/// level colours and the ball and plate skins in use.
	/// </summary>
	public class Environment : Entity
	{
		#region Types

		[Serializable]
		public struct Audio
		{
			public AudioSource menu;
		}

		public struct Index
		{
			public int ball;
			public int plate;
		}

		#endregion

		#region Variables

		[Header("Environment references")]
		public Node parent;
		public Node background;
		public Node foreground;
		public Audio audio;

		[HideInInspector]
		public Index index;

		#endregion

		#region Methods

		/// <summary>
		/// Puts the camera rig back at the start and lays the course out again, with a new level
		/// colour.
		/// </summary>
		public virtual void Reset()
		{
			Node_Position.SetPosition(controller.cameras.parent, 0, 0, 0);
			controller.cameras.main.StopTweens(false);
			Node_Position.SetPosition(controller.cameras.main, 0, 9, -2);
			controller.generator.OnMenu();

			Color color = GetColor(Math.Random(0.0, 1.0));
			controller.control.SetColor(color);
			controller.cameras.main.SetColor(GetBackgroundColor(color));
		}

		/// <summary>
		/// Takes the skins selected in the store; a selected random item stands for any owned one.
		/// </summary>
		public virtual void UpdateIndex()
		{
			index.ball = GetIndex(Item.Type.BALL);
			index.plate = GetIndex(Item.Type.PLATE);
		}

		protected virtual int GetIndex(Item.Type type)
		{
			int index = controller.controllers.store.GetCurrentIndex(type);

			return controller.controllers.store.GetItemByIndex(type, index).action == Item.Action.RANDOM ? controller.controllers.store.GetRandomIndex(type, true) : index;
		}

		/// <summary>
		/// The level colour at t along the hue circle, 0 to 1.
		/// </summary>
		public virtual Color GetColor(double t)
		{
			return Color.HSVToRGB((float)t, 0.5f, 0.9f);
		}

		public virtual Color GetBackgroundColor()
		{
			return Node_Color.GetColor(controller.cameras.main);
		}

		protected virtual Color GetBackgroundColor(Color color)
		{
			return new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f);
		}

		/// <summary>
		/// Moves the level to a new colour over a second.
		/// </summary>
		public virtual void UpdateColor()
		{
			Color color = GetColor(Math.Random(0.0, 1.0));

			controller.control.StopTweens(false);
			controller.control.Sequence(controller.control.Color(1, color));
			controller.cameras.main.Sequence(controller.cameras.main.Color(1, GetBackgroundColor(color)));
			controller.controllers.notifications.Show(ControllerNotifications.Type.COLOR);
		}

		public virtual void OnBest()
		{
			controller.controllers.notifications.Show(ControllerNotifications.Type.SCORE);
		}

		public virtual void OnMissionComplete()
		{
			controller.controllers.notifications.Show(ControllerNotifications.Type.MISSION);
		}

		#endregion
	}
}
