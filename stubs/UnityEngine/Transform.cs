// Stand-in for UnityEngine.Transform (Unity engine): hierarchy and local/world position, rotation and scale kept as state.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}
		public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }
		public Vector3 InverseTransformPoint(Vector3 position) { return localToWorldMatrix.inverse.MultiplyPoint3x4(position); }

		public void Rotate(Vector3 axis, float angle) { m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent == value) return;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				if (value != null)
				{
					Vector3 ps = value.lossyScale;
					m_localScale = new Vector3(ps.x == 0f ? 0f : worldScale.x / ps.x, ps.y == 0f ? 0f : worldScale.y / ps.y, ps.z == 0f ? 0f : worldScale.z / ps.z);
				}
				else m_localScale = worldScale;
				EngineHost.RefreshTree(gameObject);
			}
		}
		internal void SetParentRaw(Transform value)
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = value;
			if (value != null) value.m_children.Add(this);
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// A bad index throws the list's ArgumentOutOfRangeException here, whereas Unity throws its
		/// own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.gameObject.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}
