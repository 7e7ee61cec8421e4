/*
 * Treats a UI image's fillAmount as progress. Without an image, GetProgress returns 0 and
 * SetProgress does nothing.
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Progress
	{
		public static float GetProgress (this Node node)
		{
			if (node.GetComponents ().imageRenderer) {
				return node.GetComponents ().imageRenderer.fillAmount;
			}

			return 0;
		}

		public static void SetProgress (this Node node, double value)
		{
			if (node.GetComponents ().imageRenderer) {
				// Unity clamps fillAmount to the range 0 to 1, so 1.5 is stored as 1.
				node.GetComponents ().imageRenderer.fillAmount = (float)value;
			}
		}
	}
}
