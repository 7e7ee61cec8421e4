// Stand-in for UnityEngine's Transform and RectTransform (the Unity engine is not on this machine):
// parent/children in sibling order, local TRS (Euler degrees, Z then X then Y), world values through the
// parent chain. RectTransform keeps anchoredPosition (= local x/y, anchors at the centre) and sizeDelta.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentRef;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;
		// The Euler angles last set, read back (wrapped to 0..360) while the rotation is unchanged.
		Vector3 eulerHint;
		bool hasEulerHint;

		public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
		public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
		public Quaternion localRotation { get => localRotationValue; set { localRotationValue = value; hasEulerHint = false; } }
		public Vector3 localEulerAngles
		{
			get => hasEulerHint ? Mathf.Wrap360(eulerHint) : localRotationValue.eulerAngles;
			set { localRotationValue = Quaternion.Euler(value); eulerHint = value; hasEulerHint = true; }
		}

		public Vector3 position
		{
			get => parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue);
			set => localPositionValue = parentRef == null ? value : parentRef.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue;
			set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
		}
		public Vector3 eulerAngles
		{
			get => parentRef == null ? localEulerAngles : rotation.eulerAngles;
			set { if (parentRef == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}
		/// <summary>World scale as the product of the local scales (rotation skew ignored).</summary>
		public Vector3 lossyScale => parentRef == null ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
			return parentRef == null ? v : parentRef.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotationValue) * ((parentRef == null ? p : parentRef.InverseTransformPoint(p)) - localPositionValue);
			return new Vector3(Div(v.x, localScaleValue.x), Div(v.y, localScaleValue.y), Div(v.z, localScaleValue.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform parent { get => parentRef; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
		public int GetSiblingIndex() => parentRef == null ? 0 : parentRef.children.IndexOf(this);

		public void SetParent(Transform p) => SetParent(p, true);
		/// <summary>With worldPositionStays the world position, rotation and scale are kept; else the local ones.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentRef)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentRef != null)
				parentRef.children.Remove(this);
			parentRef = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy)
				Engine.Sync(gameObject);
		}

		/// <summary>Rotates about the world axis through point: moves the position and turns the rotation.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>Puts another transform (a RectTransform) in this one's place: same values, parent and children.</summary>
		internal Transform ReplaceWith(Transform t)
		{
			t.gameObject = gameObject;
			t.localPositionValue = localPositionValue;
			t.localRotationValue = localRotationValue;
			t.localScaleValue = localScaleValue;
			t.eulerHint = eulerHint;
			t.hasEulerHint = hasEulerHint;
			t.parentRef = parentRef;
			if (parentRef != null)
				parentRef.children[parentRef.children.IndexOf(this)] = t;
			t.children = children;
			foreach (Transform child in children)
				child.parentRef = t;
			gameObject.components[0] = t;
			destroyed = true;
			return t;
		}
	}

	public class RectTransform : Transform
	{
		Vector2 sizeDeltaValue = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 sizeDelta { get => sizeDeltaValue; set => sizeDeltaValue = value; }
		/// <summary>The rectangle around the pivot (the centre), as large as sizeDelta.</summary>
		public Rect rect => new Rect(-sizeDeltaValue.x / 2, -sizeDeltaValue.y / 2, sizeDeltaValue.x, sizeDeltaValue.y);
	}
}
