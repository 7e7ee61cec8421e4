/*
 * Adds a DOTween field-of-view tween on the node's Camera to the node's sequence and returns the
 * node's tween.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
	public static class Tweener_Camera
	{
		public static Tween Field (this Node node, double time, double value)
		{
			// Needs a Camera on the node. time is the duration in seconds and value is the target
			// field of view in degrees; Append queues the tween after whatever the sequence
			// already holds.
			node.GetSequence ().Append (node.SetTween (node.GetComponent<Camera> ().DOFieldOfView ((float)value, (float)time)));
			return node.GetTween ();
		}
	}
}
