/*
 * Turns a Node's TrailRenderer on or off and clears it; each method does nothing when the node has
 * no trail.
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Trail
	{
		public static void EnableTrail (this Node node, bool clear = true)
		{
			if (node.GetComponents ().trailRenderer) {
				node.GetComponents ().trailRenderer.enabled = true;

				// Clearing by default drops points recorded before the trail was turned off, so
				// re-enabling after a jump does not draw a streak from the old position.
				if (clear) {
					node.ClearTrail ();
				}
			}
		}

		public static void DisableTrail (this Node node)
		{
			if (node.GetComponents ().trailRenderer) {
				node.GetComponents ().trailRenderer.enabled = false;
			}
		}

		public static void ClearTrail (this Node node)
		{
			if (node.GetComponents ().trailRenderer) {
				node.GetComponents ().trailRenderer.Clear ();
			}
		}
	}
}
