/*
 * Getter and setter for a Node's poolIndex; SetPoolIndex returns the value it assigned, so the
 * call can be used inline.
 */
using UnityEngine;

namespace Telretor
{
	public static class Node_Pool
	{
		public static int SetPoolIndex (this Node node, int index)
		{
			return node.poolIndex = index;
		}

		public static int GetPoolIndex (this Node node)
		{
			return node.poolIndex;
		}
	}
}
