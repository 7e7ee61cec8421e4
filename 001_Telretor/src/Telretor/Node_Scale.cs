/*
 * Gets and sets a Node's transform.localScale, with every setter overload ending in
 * SetScale(Vector3), plus the sprite flip flags. GetScale reports only X, so it equals a uniform
 * scale only when all three axes are equal.
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Scale
	{
		public static float GetScale (this Node node)
		{
			return node.transform.localScale.x;
		}

		public static float GetScaleX (this Node node)
		{
			return node.transform.localScale.x;
		}

		public static float GetScaleY (this Node node)
		{
			return node.transform.localScale.y;
		}

		public static float GetScaleZ (this Node node)
		{
			return node.transform.localScale.z;
		}

		public static void SetScale (this Node node, double scale)
		{
			// Uniform scale: SetScale(2) gives (2,2,2).
			SetScale (node, new Vector3 ((float)scale, (float)scale, (float)scale));
		}

		public static void SetScale (this Node node, double x, double y, double z)
		{
			SetScale (node, new Vector3 ((float)x, (float)y, (float)z));
		}

		public static void SetScale (this Node node, Vector3 scale)
		{
			node.transform.localScale = scale;
		}

		public static void SetScaleX (this Node node, double scale)
		{
			// The other axes are read back so that only X changes: from (1,3,1), SetScaleX(2)
			// gives (2,3,1).
			SetScale (node, new Vector3 ((float)scale, node.GetScaleY (), node.GetScaleZ ()));
		}

		public static void SetScaleY (this Node node, double scale)
		{
			SetScale (node, new Vector3 (node.GetScaleX (), (float)scale, node.GetScaleZ ()));
		}

		public static void SetScaleZ (this Node node, double scale)
		{
			SetScale (node, new Vector3 (node.GetScaleX (), node.GetScaleY (), (float)scale));
		}

		public static bool GetFlipX (this Node node)
		{
			// The flip accessors need a SpriteRenderer on the node. Flipping mirrors only how the
			// sprite is drawn; localScale is left unchanged.
			return node.GetComponents ().spriteRenderer.flipX;
		}

		public static bool GetFlipY (this Node node)
		{
			return node.GetComponents ().spriteRenderer.flipY;
		}

		public static void SetFlipX (this Node node, bool state)
		{
			node.GetComponents ().spriteRenderer.flipX = state;
		}

		public static void SetFlipY (this Node node, bool state)
		{
			node.GetComponents ().spriteRenderer.flipY = state;
		}
	}
}
