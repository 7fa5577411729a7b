// Stand-in for UnityEngine.GameObject (Unity engine): components, active state, messages, lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;
		internal bool m_isAsset;
		Transform m_transform;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) EngineHost.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The layer setter here stores any int, whereas Unity accepts only 0 to 31 and reports an
		/// error for other values.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			EngineHost.RefreshTree(this);
		}
		public void SetActiveRecursively(bool state)
		{
			m_activeSelf = state;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.SetActiveRecursively(state);
			EngineHost.RefreshTree(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour && !m_isAsset) EngineHost.Refresh((MonoBehaviour)c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_components) if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in go.m_transform.m_children) Collect(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) return false;
			bool got = EngineHost.Send(go, methodName, parameter);
			foreach (Transform child in go.m_transform.m_children.ToArray()) got |= Broadcast(child.gameObject, methodName, parameter);
			return got;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (!go.activeInHierarchy || go.m_transform.parent != null) continue;
				if (go.name == name) return go;
				int slash = name.IndexOf('/');
				if (slash > 0 && go.name == name.Substring(0, slash))
				{
					Transform t = go.m_transform.Find(name.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			foreach (GameObject go in EngineHost.s_objects)
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
