/*
 * Recycles instances of one prefab. Live nodes fill elements from 0 to index, and spare ones
 * follow. Create advances index and instantiates only when index reaches capacity. Destroy swaps
 * the released node with the last live one, so live nodes stay contiguous, and records both nodes'
 * new slots through Node_Pool. Pause and Resume act only on nodes whose create state is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telretor
{
	public class Pool : MonoBehaviour
	{
		#region Protected structures

		protected class Parameters
		{
			/// <summary>
			/// count is the number of live nodes, capacity is the number instantiated, and index is
			/// the last live slot, or -1 when none is live.
			/// </summary>
			public int count = 0;
			public int capacity = 0;
			public int index = -1;
		}

		#endregion

		#region Protected variables

		[UnityEngine.Header("Pool references")]
		[UnityEngine.SerializeField]
		protected GameObject reference;

		protected Parameters parameters = new Parameters();
		protected List<Node> elements = new List<Node>();

		#endregion

		#region Public functions

		public Node Create()
		{
			parameters.index++;
			parameters.count++;

			// For example, with capacity 2 and index 1, Create raises index to 2, which equals
			// capacity, so one new instance is appended at slot 2 and returned.
			if (parameters.index >= parameters.capacity)
			{
				CreateElement();
			}

			return Element().Create(true);
		}

		public void Destroy(int index)
		{
			if (parameters.index >= 0)
			{
				// Moving the released node to the end of the live range and then decrementing
				// index drops it from that range; both swapped nodes get their slot rewritten so
				// later lookups by index find them.
				Swap(index, parameters.index);
				Node_Pool.SetPoolIndex(Element(index), index);
				Node_Pool.SetPoolIndex(Element(parameters.index), parameters.index);

				parameters.count--;
				parameters.index--;
			}
		}

		public void CreateElement()
		{
			GameObject element = Object.Instantiate(reference);
			Node node = element.GetComponent<Node>();

			elements.Add(node);
			// The new node's pool index is the slot it is appended to, which equals capacity
			// before the increment.
			Node_Pool.SetPoolIndex(node, parameters.capacity);

			node.states.pool = true;
			node.pool = this;
			parameters.capacity++;
		}

		public void DestroyElement()
		{

		}

		public Node Element()
		{
			return Element(parameters.index);
		}

		public Node Element(int index)
		{
			return elements[index];
		}

		public int Count()
		{
			return parameters.count;
		}

		public List<Node> GetElements()
		{
			return elements;
		}

		public GameObject GetReference()
		{
			return (reference);
		}

		#endregion

		#region Pool control functions

		public void Clear()
		{
			foreach (var element in elements)
			{
				if (element.states.create)
				{
					// The pool flag is lowered only while Destroy(false) runs and is restored
					// afterwards; index drops once per destroyed node.
					element.states.pool = false;
					element.Destroy(false);
					element.states.pool = true;

					parameters.index--;
				}
			}

			parameters.count = 0;
		}

		protected void Swap(int index1, int index2)
		{
			Node node = elements[index1];
			elements[index1] = elements[index2];
			elements[index2] = node;
		}

		#endregion

		#region Public virtual functions

		public virtual void Pause()
		{
			foreach (var element in elements)
			{
				if (element.states.create)
				{
					Node_Pause.Pause(element);
				}
			}
		}

		public virtual void Resume()
		{
			foreach (var element in elements)
			{
				if (element.states.create)
				{
					Node_Pause.Resume(element);
				}
			}
		}

		#endregion
	}
}
