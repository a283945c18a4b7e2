// Stand-in for Unity's Transform: the parent/child hierarchy with local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1,
	}

	public class Transform : Component, IEnumerable
	{
		#region Variables and Properties

		internal readonly List<Transform> m_children = new List<Transform>();
		private Transform m_parent;

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null) { t = t.m_parent; }
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * localRotation : localRotation; }
			set { localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, localScale) : localScale; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		#endregion

		#region Hierarchy

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (m_parent == parent) { return; }
			for (Transform t = parent; t != null; t = t.m_parent)
			{
				if (t == this)
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own children.");
					return;
				}
			}

			Vector3 world_position = position;
			Quaternion world_rotation = rotation;
			Vector3 world_scale = lossyScale;

			detach();
			attach(parent);

			if (worldPositionStays)
			{
				position = world_position;
				rotation = world_rotation;
				Vector3 parent_scale = m_parent != null ? m_parent.lossyScale : Vector3.one;
				localScale = new Vector3(divide(world_scale.x, parent_scale.x), divide(world_scale.y, parent_scale.y), divide(world_scale.z, parent_scale.z));
			}

			Engine.refresh_active(gameObject);
		}

		internal void detach()
		{
			if (m_parent != null) { Engine.remove_reference(m_parent.m_children, this); }
			m_parent = null;
		}

		internal void attach(Transform parent)
		{
			m_parent = parent;
			if (m_parent != null) { m_parent.m_children.Add(this); }
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				for (int i = 0; i < current.m_children.Count; ++i)
				{
					if (current.m_children[i].name == part) { next = current.m_children[i]; break; }
				}
				if (next == null) { return null; }
				current = next;
			}
			return current;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_parent)
			{
				if (t == parent) { return true; }
			}
			return false;
		}

		public int GetSiblingIndex()
		{
			// A transform with no parent gives 0 in this stub, unlike Unity, which gives its index
			// among the scene's root objects.
			return m_parent != null ? Engine.index_of_reference(m_parent.m_children, this) : 0;
		}

		public void SetSiblingIndex(int index)
		{
			// Without a parent this does nothing in this stub, unlike Unity, which reorders the
			// scene's root objects.
			if (m_parent == null) { return; }
			Engine.remove_reference(m_parent.m_children, this);
			m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		#endregion

		#region Placement

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return m_parent != null ? m_parent.TransformPoint(local) : local;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = (m_parent != null ? m_parent.InverseTransformPoint(point) : point) - localPosition;
			local = Quaternion.Inverse(localRotation) * local;
			return new Vector3(divide(local.x, localScale.x), divide(local.y, localScale.y), divide(local.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion delta = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) { localRotation = localRotation * delta; }
			else { rotation = delta * rotation; }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		private static float divide(float value, float by)
		{
			return by == 0.0f ? 0.0f : value / by;
		}

		#endregion
	}
}
