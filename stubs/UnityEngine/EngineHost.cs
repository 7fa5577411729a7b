// Not a Unity API: the stand-in engine's own driver. Lets the example and the tests register and load scenes and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		internal static List<GameObject> s_objects = new List<GameObject>();
		static List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static string s_pendingScene;
		internal static bool s_inStep;

		public static void RegisterScene(string name, Action builder) { s_scenes[name] = builder; }

		/// <summary>A prefab: a GameObject asset outside the scene, for a scene builder to hand a serialized prefab field.</summary>
		public static GameObject Prefab<T>() where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name, true);
			go.AddComponent<T>();
			return go;
		}
		/// <summary>The host's, not Unity's: gives a prefab an empty child (a bone, an attach point).</summary>
		public static Transform PrefabChild(GameObject prefab, string name)
		{
			GameObject go = new GameObject(name, true);
			go.transform.SetParentRaw(prefab.transform);
			return go.transform;
		}
		/// <summary>The host's, not Unity's: a placeholder prefab that Resources.Load returns for the path.</summary>
		public static void RegisterResource(string path, Object asset) { s_resources[path] = asset; }
		internal static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();

		public static void LoadScene(string name)
		{
			Action builder;
			if (!s_scenes.TryGetValue(name, out builder)) { Debug.Log("Scene '" + name + "' has no builder registered; nothing loaded."); return; }
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null && !go.m_keep) DestroyNow(go);
			Application.s_loadedLevelName = name;
			Time.LevelLoaded();
			builder();
		}
		internal static void RequestScene(string name)
		{
			if (s_inStep) s_pendingScene = name;
			else LoadScene(name);
		}

		public static void Step() { Step(1); }
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) OneFrame();
		}
		public static bool StepUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				OneFrame();
			}
			return done();
		}

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null) DestroyNow(go);
			s_objects.Clear();
			s_pendingStart.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pendingDestroy.Clear();
			s_pendingScene = null;
			s_resources.Clear();
			s_scenes.Clear();
			Application.s_loadedLevelName = "";
			Time.Reset();
			Random.seed = 0;
			PlayerPrefs.Load();
		}

		static void OneFrame()
		{
			s_inStep = true;
			try
			{
				Time.Advance();
				while (s_pendingStart.Count > 0)
				{
					MonoBehaviour b = s_pendingStart[0];
					s_pendingStart.RemoveAt(0);
					if (b.m_started || !b.m_live) continue;
					b.m_started = true;
					object r = Call(b, "Start", null);
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
				}
				// Only Update and LateUpdate are sent each frame. FixedUpdate, OnGUI and physics
				// messages, which Unity also sends, are never called by this loop.
				ForEachLive("Update");
				RunInvokes();
				RunCoroutines(false);
				ForEachLive("LateUpdate");
				RunCoroutines(true);
				for (int i = 0; i < s_pendingDestroy.Count; i++)
				{
					if (s_pendingDestroy[i].Value > Time.time) continue;
					Object o = s_pendingDestroy[i].Key;
					s_pendingDestroy.RemoveAt(i--);
					if (!o.m_destroyed) DestroyNow(o);
				}
			}
			finally { s_inStep = false; }
			if (s_pendingScene != null)
			{
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadScene(scene);
			}
		}

		static void ForEachLive(string message)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.m_live && b.m_started && !b.m_destroyed) Call(b, message, null);
				}
			}
		}

		// Awake (then OnApplicationPause(false), as on starting) when the object first is active,
		// OnEnable/OnDisable when the live state changes.
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.m_destroyed) return;
			bool active = b.m_gameObject.activeInHierarchy;
			if (active && !b.m_awoken)
			{
				b.m_awoken = true;
				Call(b, "Awake", null);
				Call(b, "OnApplicationPause", false);
			}
			bool live = active && b.enabled && !b.m_destroyed;
			if (live && !b.m_live)
			{
				b.m_live = true;
				Call(b, "OnEnable", null);
				if (!b.m_started) s_pendingStart.Add(b);
			}
			else if (!live && b.m_live)
			{
				b.m_live = false;
				Call(b, "OnDisable", null);
			}
			if (!active) StopCoroutines(b);
		}
		internal static void RefreshTree(GameObject go)
		{
			if (go.m_isAsset) return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_children.ToArray()) RefreshTree(child.gameObject);
		}

		internal static void QueueDestroy(Object o, float delay)
		{
			s_pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}
		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
				go.transform.SetParentRaw(null);
				go.m_destroyed = true;
				s_objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.m_gameObject.m_components.Remove(comp); return; }
			o.m_destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.m_live) { b.m_live = false; Call(b, "OnDisable", null); }
				if (b.m_awoken) Call(b, "OnDestroy", null);
				StopCoroutines(b);
				CancelInvoke(b);
			}
			c.m_destroyed = true;
		}

		// Messages: instance methods of any access, found on the type or its bases, cached per type.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition)
					{
						if (m == null || candidate.GetParameters().Length < m.GetParameters().Length) m = candidate;
					}
			}
			s_methods[key] = m;
			return m;
		}
		static object Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return null;
			return Invoke(b, m, arg);
		}
		static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool got = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), name);
				if (m == null) continue;
				if (arg != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) continue;
				got = true;
				object r = Invoke(b, m, arg);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
			}
			return got;
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
		}
		static void Advance(Coroutine co)
		{
			co.m_lastFrame = Time.frameCount;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); more = false; co.m_stack.Clear(); co.m_stack.Push(top); }
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { co.m_done = true; s_coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				co.m_wait = y;
				if (y is WaitForSeconds) co.m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed) { StopCoroutines(co.m_owner); continue; }
				object w = co.m_wait;
				if ((w is WaitForEndOfFrame) != endOfFrame) continue;
				if (co.m_lastFrame == Time.frameCount && !endOfFrame) continue;
				if (w is WaitForSeconds && Time.time < co.m_resumeAt - 1e-4f) continue;
				if (w is WWW && !((WWW)w).isDone) continue;
				if (w is Coroutine && !((Coroutine)w).m_done) continue;
				Advance(co);
			}
		}

		// Invoke timers
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.due = Time.time + time;
			e.repeat = repeat;
			s_invokes.Add(e);
		}
		internal static void CancelInvoke(MonoBehaviour owner)
		{
			s_invokes.RemoveAll(delegate(InvokeEntry e) { return e.owner == (object)owner; });
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.due > Time.time + 1e-4f || !s_invokes.Contains(e)) continue;
				if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
				if (e.repeat > 0f) e.due += e.repeat;
				else s_invokes.Remove(e);
				if (e.owner.m_gameObject.activeInHierarchy) Call(e.owner, e.method, null);
			}
		}

		// Instantiate: clones the tree, shallow-copies components, re-points references into the tree to the clones.
		internal static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
		{
			if (map == null) map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> clones = new List<GameObject>();
			GameObject root = CloneObject(original, null, map, clones);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			root.transform.localRotation = original.transform.rotation;
			root.transform.localScale = original.transform.lossyScale;
			foreach (GameObject go in clones)
				foreach (Component c in go.m_components)
					if (!(c is Transform)) Repoint(c, map);
			foreach (GameObject go in clones) s_objects.Add(go);
			RefreshTree(root);
			return root;
		}
		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> clones)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_isAsset = false;
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			clones.Add(go);
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				// This copies every field, private and non-serialized ones too, which Unity's
				// Instantiate does not copy because it works through serialization.
				Component copy = (Component)c.MemberwiseCloneInternal();
				copy.m_id = Object.NextId();
				copy.m_gameObject = go;
				MonoBehaviour b = copy as MonoBehaviour;
				if (b != null) { b.m_awoken = false; b.m_live = false; b.m_started = false; }
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children) CloneObject(child.gameObject, go.transform, map, clones);
			return go;
		}
		// A serialized plain class inside a component (an array element) is copied with it, its references re-pointed.
		static object CloneSerialized(object o, Dictionary<object, object> map)
		{
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
			foreach (FieldInfo f in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object v = f.GetValue(copy), mapped;
				if (v != null && map.TryGetValue(v, out mapped)) f.SetValue(copy, mapped);
			}
			return copy;
		}
		static void Repoint(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v == null) continue;
					object mapped;
					if (v is Object && map.TryGetValue(v, out mapped)) f.SetValue(c, mapped);
					else if (v is Array && f.FieldType.IsArray)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
						{
							object e = a.GetValue(i);
							if (e != null && map.TryGetValue(e, out mapped)) a.SetValue(mapped, i);
							else if (e != null && !(e is Object) && !(e is string) && e.GetType().IsClass && Attribute.IsDefined(e.GetType(), typeof(SerializableAttribute))) a.SetValue(CloneSerialized(e, map), i);
						}
						f.SetValue(c, a);
					}
					else if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						// Unlike the array elements handled above, plain serializable class
						// entries of a List stay shared with the original here, where Unity's
						// Instantiate gives the clone its own copies.
						foreach (object e in (IList)v) l.Add(e != null && map.TryGetValue(e, out mapped) ? mapped : e);
						f.SetValue(c, l);
					}
				}
			}
		}
	}
}
