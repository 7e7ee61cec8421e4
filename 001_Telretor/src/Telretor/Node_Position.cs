/*
 * Reads and writes a Node's position. UI nodes use the RectTransform's anchoredPosition; all other
 * nodes use transform.localPosition. The single-axis and Vector2 setters read the other axes back
 * and pass everything to SetPosition(Vector3).
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Position
	{
		public static Vector3 GetPosition (this Node node)
		{
			// For UI nodes the anchored position is a Vector2, so the returned z is 0, not the
			// transform's z.
			return node.GetComponents ().rectTransform == null ? node.transform.localPosition : (Vector3)node.GetComponents ().rectTransform.anchoredPosition;
		}

		public static float GetPositionX (this Node node)
		{
			return node.GetComponents ().rectTransform == null ? node.transform.localPosition.x : node.GetComponents ().rectTransform.anchoredPosition.x;
		}

		public static float GetPositionY (this Node node)
		{
			return node.GetComponents ().rectTransform == null ? node.transform.localPosition.y : node.GetComponents ().rectTransform.anchoredPosition.y;
		}

		public static float GetPositionZ (this Node node)
		{
			// Z always comes from localPosition, even for UI nodes, because anchoredPosition has
			// no z.
			return node.transform.localPosition.z;
		}

		public static void SetPosition (this Node node, Vector3 position)
		{
			if (node.GetComponents ().rectTransform == null) {
				node.transform.localPosition = position;
			} else {
				// The cast drops z. On a UI node, SetPositionZ therefore writes back the same x
				// and y and leaves z unchanged.
				node.GetComponents ().rectTransform.anchoredPosition = (Vector2)position;
			}
		}

		public static void SetPosition (this Node node, double x, double y, double z)
		{
			SetPosition (node, new Vector3 ((float)x, (float)y, (float)z));
		}

		public static void SetPosition (this Node node, double x, double y)
		{
			// Building a Vector2 selects the Vector2 overload, which keeps the current z.
			SetPosition (node, new Vector2 ((float)x, (float)y));
		}

		public static void SetPosition (this Node node, Vector2 position)
		{
			SetPosition (node, new Vector3 (position.x, position.y, node.GetPositionZ ()));
		}

		public static void SetPositionX (this Node node, double x)
		{
			SetPosition (node, new Vector2 ((float)x, node.GetPositionY ()));
		}

		public static void SetPositionY (this Node node, double y)
		{
			SetPosition (node, new Vector2 (node.GetPositionX (), (float)y));
		}

		public static void SetPositionZ (this Node node, double z)
		{
			SetPosition (node, new Vector3 (node.GetPositionX (), node.GetPositionY (), (float)z));
		}
	}
}
