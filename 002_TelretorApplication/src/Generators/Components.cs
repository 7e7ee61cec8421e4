using UnityEngine;
using Telretor.Application.Entities;

namespace Telretor.Application.Generators
{
	/// <summary>
	/// Base of the course generators: a cursor (position) where the next row goes, rebuilt from
	/// the start for each run, and rows added while the cursor is less than distance ahead of the
	/// ball.
	/// </summary>
	public class Components : Entity
	{
		[Header("Components settings")]
		public float distance;

		protected Vector3 position;

		/// <summary>
		/// Clears the course, ends the streak run on it and moves the cursor back to the start.
		/// </summary>
		public virtual void OnMenu()
		{
			controller.elements.Clear();
			controller.controllers.streak.Reset();
			Reset();
		}

		public virtual void Reset()
		{
			position = new Vector3(0, 0, 0);
		}

		/// <summary>
		/// Subclasses build one row here while State is true.
		/// </summary>
		public virtual void Create()
		{
		}

		/// <summary>
		/// True while the ball is on the course and the cursor is less than distance ahead of it.
		/// </summary>
		public virtual bool State()
		{
			return controller.character.states.create && position.z < controller.character.transform.position.z + distance;
		}
	}
}
