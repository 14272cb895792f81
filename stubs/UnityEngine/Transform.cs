// Stand-in for UnityEngine.Transform and RectTransform: a hierarchy of local poses (position, rotation,
// scale) with world values computed through the parents, matrices, point conversions, reparenting with or
// without keeping the world pose, and enumeration of the direct children. World scale under rotated,
// non-uniformly scaled parents is approximated per axis. RectTransform keeps anchoredPosition in the
// local x/y and a size; it does no layout or anchoring.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World pose is recomputed from the parent chain on every read and write, with nothing cached,
	/// and SetParent moves the transform between its parents' children lists and reports any change
	/// of activity to its object.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? _localPosition : parentTransform.TransformPoint(_localPosition); }
			set { _localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? _localRotation : parentTransform.rotation * _localRotation; }
			set { _localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = FromToRotation(Vector3.up, value); } }
		// The engine uses a look rotation here; the shortest turn is the same for the directions used.
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = FromToRotation(Vector3.forward, value); } }

		static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			if (axis.sqrMagnitude < 1e-12f)
			{
				if (Vector3.Dot(from, to) >= 0)
				{
					return Quaternion.identity;
				}
				axis = Mathf.Abs(from.x) < 0.9f ? Vector3.Cross(from, Vector3.right) : Vector3.Cross(from, Vector3.up);
			}
			return Quaternion.AngleAxis(Vector3.Angle(from, to), axis);
		}

		// Product of the local scales up the hierarchy.
		Vector3 lossyScale { get { return parentTransform == null ? _localScale : Vector3.Scale(parentTransform.lossyScale, _localScale); } }

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// A copy of the children is enumerated, so each child is visited even if children are
		/// reparented inside the loop; Unity enumerates by index, where that skips children.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy)
			{
				gameObject.ActiveChanged(!wasActive);
			}
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		internal void SetWorldPose(Vector3 pos, Quaternion rot)
		{
			position = pos;
			rotation = rot;
		}

		// Takes the place of another transform on the same object (a RectTransform added to a plain object).
		internal void Replace(Transform old)
		{
			_localPosition = old._localPosition;
			_localRotation = old._localRotation;
			_localScale = old._localScale;
			parentTransform = old.parentTransform;
			if (parentTransform != null)
			{
				parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			}
			children = old.children;
			foreach (Transform c in children)
			{
				c.parentTransform = this;
			}
			old.destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>
		/// The rect assumes a centred pivot and takes sizeDelta as the whole size; in Unity the
		/// rect also depends on the pivot and anchors, and sizeDelta equals the size only when the
		/// anchors meet.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }
	}
}
