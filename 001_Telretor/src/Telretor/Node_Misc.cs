/*
 * Extension methods for a Node's parent, layer and visual assets. Each asset setter writes only to
 * the sprite renderer, UI image or mesh renderer that GetComponents reports, and skips the ones it
 * lacks. The overloads that take a path load the asset from Resources first. The sprite setters
 * also resize a UI image to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telretor
{
	public static class Node_Misc
	{
		public static Node GetParent (this Node node)
		{
			// Returns null both for a root object and for a parent that has no Node component.
			return node.transform.parent != null ? node.transform.parent.GetComponent<Node> () : null;
		}

		public static void SetParent (this Node node, Node parent, bool worldPositionStays = false)
		{
			// A null parent detaches the node to the scene root. worldPositionStays defaults to
			// false, so the local position, rotation and scale are kept and the world placement
			// changes.
			node.transform.SetParent (parent != null ? parent.transform : null, worldPositionStays);
		}

		public static void SetLayer (this Node node, int layer)
		{
			node.gameObject.layer = layer;
		}

		public static void SetMaterial (this Node node, Material material)
		{
			if (node.GetComponents ().spriteRenderer) {
				node.GetComponents ().spriteRenderer.material = material;
			}

			if (node.GetComponents ().imageRenderer) {
				node.GetComponents ().imageRenderer.material = material;
			}
		}

		public static void SetSprite (this Node node, Sprite sprite)
		{
			if (node.GetComponents ().spriteRenderer) {
				node.GetComponents ().spriteRenderer.sprite = sprite;
			}

			if (node.GetComponents ().imageRenderer) {
				node.GetComponents ().imageRenderer.sprite = sprite;
			}

			if (node.GetComponents ().imageRenderer) {
				node.GetComponents ().imageRenderer.SetNativeSize ();
			}
		}

		public static void SetSprite (this Node node, string path)
		{
			// The as-cast yields null when nothing at the path loads as a Sprite, and that null is
			// still assigned below, clearing the sprite.
			Sprite sprite = Resources.Load (path, typeof(Sprite)) as Sprite;

			if (node.GetComponents ().spriteRenderer) {
				node.GetComponents ().spriteRenderer.sprite = sprite;
			}

			if (node.GetComponents ().imageRenderer) {
				node.GetComponents ().imageRenderer.sprite = sprite;
			}

			if (node.GetComponents ().imageRenderer) {
				node.GetComponents ().imageRenderer.SetNativeSize ();
			}
		}

		/// <summary>
		/// Runs the same steps as SetSprite(Sprite).
		/// </summary>
		public static void ChangeSprite (this Node node, Sprite sprite)
		{
			if (node.GetComponents ().spriteRenderer) {
				node.GetComponents ().spriteRenderer.sprite = sprite;
			}

			if (node.GetComponents ().imageRenderer) {
				node.GetComponents ().imageRenderer.sprite = sprite;
			}

			if (node.GetComponents ().imageRenderer) {
				node.GetComponents ().imageRenderer.SetNativeSize ();
			}
		}

		public static void SetTexture (this Node node, Texture texture)
		{
			if (node.GetComponents ().meshRenderer) {
				// Reading Renderer.material gives this renderer its own material instance, so the
				// texture change does not reach other objects that share the material.
				node.GetComponents ().meshRenderer.material.mainTexture = texture;
			}
		}

		public static void SetTexture (this Node node, string path)
		{
			Texture texture = Resources.Load (path, typeof(Texture)) as Texture;
			if (node.GetComponents ().meshRenderer) {
				node.GetComponents ().meshRenderer.material.mainTexture = texture;
			}
		}
	}
}
