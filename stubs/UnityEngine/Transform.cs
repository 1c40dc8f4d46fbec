// Stand-in for UnityEngine.Transform and RectTransform: hierarchy and position/rotation/scale.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Place of an object in the hierarchy; world = parent world composed with the local values.</summary>
	public class Transform : Component
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentValue == null ? localScl : Vector3.Scale(parentValue.lossyScale, localScl);
		public Quaternion rotation
		{
			get => parentValue == null ? localRot : parentValue.rotation * localRot;
			set => localRot = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parentValue == null ? localPos : parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, localPos);
			set
			{
				if (parentValue == null) { localPos = value; return; }
				Vector3 p = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position), s = parentValue.lossyScale;
				localPos = new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => parentValue; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p) => SetParent(p, true);
		/// <summary>Re-parents; keeps the world position/rotation/scale when worldPositionStays.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentValue) return;
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			Attach(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			if (was != go.activeInHierarchy) EngineHost.ActivationChanged(go, !was);
		}
		internal void Attach(Transform p)
		{
			parentValue?.children.Remove(this);
			parentValue = p;
			p?.children.Add(this);
		}
		internal void CopyLocal(Transform t)
		{
			localPos = t.localPos;
			localRot = t.localRot;
			localScl = t.localScl;
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here and nothing changes. In Unity, root objects also
			// have a sibling order within their scene, and this call reorders them.
			if (parentValue == null) return;
			List<Transform> list = parentValue.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
	}

	/// <summary>Transform of UI elements; every GameObject's transform is one.</summary>
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		Vector2 offMin = new Vector2(-50, -50), offMax = new Vector2(50, 50);
		public Vector2 sizeDelta
		{
			get => offMax - offMin;
			// There is no pivot or anchor here, so resizing keeps the rectangle's centre fixed.
			// This matches Unity only for a pivot of (0.5, 0.5), since Unity keeps the pivot point
			// where it is.
			set { Vector2 c = (offMin + offMax) / 2; offMin = c - value / 2; offMax = c + value / 2; }
		}
		public Vector2 offsetMin { get => offMin; set => offMin = value; }
		public Vector2 offsetMax { get => offMax; set => offMax = value; }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 s = sizeDelta;
			if (axis == Axis.Horizontal) s.x = size; else s.y = size;
			sizeDelta = s;
		}
		internal void CopyRect(RectTransform r)
		{
			offMin = r.offMin;
			offMax = r.offMax;
		}
	}
}
