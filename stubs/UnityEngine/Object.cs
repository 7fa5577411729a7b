// Stand-in for UnityEngine.Object (Unity engine): identity, name, the "destroyed object == null" rule, Instantiate/Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return m_id; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}

		internal static int NextId() { return ++s_nextId; }
		internal object MemberwiseCloneInternal() { return MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			if (original is GameObject) return EngineHost.CloneTree((GameObject)original, null);
			if (original is Component)
			{
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				EngineHost.CloneTree(((Component)original).gameObject, map);
				return (Object)map[original];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.m_id = ++s_nextId;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.s_objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
