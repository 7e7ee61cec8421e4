using UnityEngine;

namespace Telretor
{
	/// <summary>
	/// Velocity helpers over the node's cached Rigidbody (or Rigidbody2D, whose angular velocity is
	/// the z of the vector). A node without a body reads zero and ignores writes.
	/// </summary>
	public static class Node_Physics
	{
		public static void ResetVelocity (this Node node)
		{
			node.SetVelocity (Vector3.zero);
			node.SetAngularVelocity (Vector3.zero);
		}

		public static Vector3 GetVelocity (this Node node)
		{
			if (node.GetComponents ().rigidBody) {
				return node.GetComponents ().rigidBody.velocity;
			}

			return node.GetComponents ().rigidBody2d ? (Vector3)node.GetComponents ().rigidBody2d.velocity : Vector3.zero;
		}

		public static float GetVelocityX (this Node node)
		{
			return node.GetVelocity ().x;
		}

		public static float GetVelocityY (this Node node)
		{
			return node.GetVelocity ().y;
		}

		public static float GetVelocityZ (this Node node)
		{
			return node.GetVelocity ().z;
		}

		public static void SetVelocity (this Node node, Vector3 velocity)
		{
			if (node.GetComponents ().rigidBody) {
				node.GetComponents ().rigidBody.velocity = velocity;
			}

			if (node.GetComponents ().rigidBody2d) {
				node.GetComponents ().rigidBody2d.velocity = velocity;
			}
		}

		public static void SetVelocity (this Node node, double x, double y, double z)
		{
			node.SetVelocity (new Vector3 ((float)x, (float)y, (float)z));
		}

		public static void SetVelocityY (this Node node, double y)
		{
			node.SetVelocity (node.GetVelocityX (), y, node.GetVelocityZ ());
		}

		public static Vector3 GetAngularVelocity (this Node node)
		{
			if (node.GetComponents ().rigidBody) {
				return node.GetComponents ().rigidBody.angularVelocity;
			}

			return node.GetComponents ().rigidBody2d ? new Vector3 (0, 0, node.GetComponents ().rigidBody2d.angularVelocity) : Vector3.zero;
		}

		public static void SetAngularVelocity (this Node node, Vector3 velocity)
		{
			if (node.GetComponents ().rigidBody) {
				node.GetComponents ().rigidBody.angularVelocity = velocity;
			}

			if (node.GetComponents ().rigidBody2d) {
				node.GetComponents ().rigidBody2d.angularVelocity = velocity.z;
			}
		}

		/// <summary>
		/// False freezes the body (a 3D body turns kinematic: no gravity, no movement); true lets it
		/// move again. Velocities are carried across the switch, so one set just before
		/// SetSimulate(true), as Node_Pause.Resume does, is kept.
		/// </summary>
		public static void SetSimulate (this Node node, bool state)
		{
			Vector3 velocity = node.GetVelocity ();
			Vector3 angularVelocity = node.GetAngularVelocity ();

			if (node.GetComponents ().rigidBody) {
				node.GetComponents ().rigidBody.isKinematic = !state;
			}

			if (node.GetComponents ().rigidBody2d) {
				node.GetComponents ().rigidBody2d.simulated = state;
			}

			node.SetVelocity (velocity);
			node.SetAngularVelocity (angularVelocity);
		}
	}
}
