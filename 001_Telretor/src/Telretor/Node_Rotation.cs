/*
 * Gets and sets a Node's local rotation as Euler angles in degrees, through
 * transform.localEulerAngles.
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Rotation
	{
		public static Vector3 GetRotation (this Node node)
		{
			// Unity returns angles normalized to 0 to 360, so setting -30 and then reading gives
			// 330.
			return node.transform.localEulerAngles;
		}

		public static float GetRotationX (this Node node)
		{
			return node.transform.localEulerAngles.x;
		}

		public static float GetRotationY (this Node node)
		{
			return node.transform.localEulerAngles.y;
		}

		public static float GetRotationZ (this Node node)
		{
			return node.transform.localEulerAngles.z;
		}

		public static void SetRotation (this Node node, Vector3 rotation)
		{
			node.transform.localEulerAngles = rotation;
		}

		public static void SetRotation (this Node node, double x, double y, double z)
		{
			node.transform.localEulerAngles = new Vector3 ((float)x, (float)y, (float)z);
		}

		public static void SetRotation (this Node node, double rotation)
		{
			// The one-argument form is a 2D rotation about Z and also sets X and Y to 0.
			node.transform.localEulerAngles = new Vector3 (0, 0, (float)rotation);
		}

		public static void SetRotationX (this Node node, double rotation)
		{
			// The single-axis setters rebuild the vector from the current angles. Unity recomputes
			// those angles from the stored rotation, so the untouched axes can read back as an
			// equivalent but different set of values rather than the ones last set.
			node.transform.localEulerAngles = new Vector3 ((float)rotation, node.transform.localEulerAngles.y, node.transform.localEulerAngles.z);
		}

		public static void SetRotationY (this Node node, double rotation)
		{
			node.transform.localEulerAngles = new Vector3 (node.transform.localEulerAngles.x, (float)rotation, node.transform.localEulerAngles.z);
		}

		public static void SetRotationZ (this Node node, double rotation)
		{
			node.transform.localEulerAngles = new Vector3 (node.transform.localEulerAngles.x, node.transform.localEulerAngles.y, (float)rotation);
		}
	}
}
