/*
 * Pause saves the node's linear and angular velocity in node.pause, turns off simulation and
 * pauses its tweens; Resume restores them in the same order. The pause.state flag turns a repeated
 * Pause or Resume into a no-op, so the saved velocities are not overwritten.
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Pause
	{
		public static void Pause (this Node node)
		{
			if (!node.pause.state) {
				node.pause.state = true;
				node.pause.velocity = node.GetVelocity ();
				node.pause.angularVelocity = node.GetAngularVelocity ();
				node.SetSimulate (false);
				node.PauseTweens ();
			}
		}

		public static void Resume (this Node node)
		{
			if (node.pause.state) {
				node.pause.state = false;
				node.SetVelocity (node.pause.velocity);
				node.SetAngularVelocity (node.pause.angularVelocity);
				node.SetSimulate (true);
				node.ResumeTweens ();
			}
		}
	}
}
