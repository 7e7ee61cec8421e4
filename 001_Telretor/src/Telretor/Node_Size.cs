/*
 * Reads and writes a Node's size from its mesh renderer, sprite renderer or RectTransform. Width
 * and height getters prefer the sprite over the rect, and the scaled getters multiply by the
 * transform scale. Setters write to every matching component.
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Size
	{
		public static Vector3 GetSize (this Node node)
		{
			// Uses the mesh renderer's world-space bounds, so scale and rotation are already
			// included. Needs a MeshRenderer on the node.
			return node.GetComponents ().meshRenderer.bounds.size;
		}

		public static float GetWidth (this Node node)
		{
			// Sprite width is the sprite's unscaled bounds; UI width comes from the rect; 0 when
			// the node has neither (or its sprite is unset).
			if (node.GetComponents ().spriteRenderer && node.GetComponents ().spriteRenderer.sprite) {
				return node.GetComponents ().spriteRenderer.sprite.bounds.size.x;
			} else if (node.GetComponents ().rectTransform) {
				return node.GetComponents ().rectTransform.rect.width;
			} else
				return 0;
		}

		public static float GetHeight (this Node node)
		{
			if (node.GetComponents ().spriteRenderer && node.GetComponents ().spriteRenderer.sprite) {
				return node.GetComponents ().spriteRenderer.sprite.bounds.size.y;
			} else if (node.GetComponents ().rectTransform) {
				return node.GetComponents ().rectTransform.rect.height;
			} else
				return 0;
		}

		public static float GetWidthScaled (this Node node)
		{
			// Width is multiplied by X scale and height by Y scale: width 4 at scale (2,3,1) gives 8.
			return node.GetWidth () * node.GetScale ();
		}

		public static float GetHeightScaled (this Node node)
		{
			return node.GetHeight () * node.GetScaleY ();
		}

		public static void SetSize (this Node node, double width, double height)
		{
			// Width is set before height; each setter keeps the other dimension it reads back.
			node.SetWidth (width);
			node.SetHeight (height);
		}

		public static void SetWidth (this Node node, double width)
		{
			if (node.GetComponents ().spriteRenderer) {
				// SpriteRenderer.size affects drawing only in Sliced or Tiled draw mode. GetWidth
				// reads the sprite's own bounds rather than this size, so the value set here is
				// not what it returns.
				node.GetComponents ().spriteRenderer.size = new Vector2 ((float)width, node.GetComponents ().spriteRenderer.size.y);
			}

			if (node.GetComponents ().rectTransform) {
				// sizeDelta equals the rect's width only when the anchors coincide; with stretched
				// anchors it is an offset added to the anchor span.
				node.GetComponents ().rectTransform.sizeDelta = new Vector2 ((float)width, node.GetComponents ().rectTransform.sizeDelta.y);
			}
		}

		public static void SetHeight (this Node node, double height)
		{
			if (node.GetComponents ().spriteRenderer) {
				node.GetComponents ().spriteRenderer.size = new Vector2 (node.GetComponents ().spriteRenderer.size.x, (float)height);
			}

			if (node.GetComponents ().rectTransform) {
				node.GetComponents ().rectTransform.sizeDelta = new Vector2 (node.GetComponents ().rectTransform.sizeDelta.x, (float)height);
			}
		}
	}
}
