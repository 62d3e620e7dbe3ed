// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and is false as a bool.
	/// </summary>
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return o is null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>Takes effect at the end of the current frame (or of the next one when called between frames).</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.pendingDestroy.Add(obj);
		}

		/// <summary>Keeps the object's whole hierarchy (from its root) through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsNull(go)) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.Walk(true))
			{
				if (go is T found) return found;
				foreach (Component c in go.components)
				{
					if (c is T t && !c.destroyed) return t;
				}
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject src = SourceOf(original);
			return Clone(original, src.transform.position, src.transform.eulerAngles);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			SourceOf(original);
			return Clone(original, position, rotation.eulerAngles);
		}

		static GameObject SourceOf(Object original)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (IsNull(go)) throw new ArgumentException("The Object you want to instantiate is null.");
			return go;
		}

		/// <summary>
		/// Copies the hierarchy under original's game object and every component's instance fields (down to the
		/// engine's base classes). References to objects inside the copied hierarchy point at their copies; lists,
		/// arrays, dictionaries and UnityEvents are new instances. A UnityEvent keeps its listeners, and a listener
		/// that is a method of a component inside the hierarchy is bound to that component's copy.
		/// </summary>
		static T Clone<T>(T original, Vector3 position, Vector3 euler) where T : Object
		{
			GameObject src = SourceOf(original);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(src, map, pairs);
			copy.name = src.name + "(Clone)";
			foreach (var pair in pairs)
			{
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
				if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabledValue = b.enabledValue;
			}
			copy.transform.localPosition = position;
			copy.transform.localEulerAngles = euler;
			Engine.roots.Add(copy);
			if (copy.activeSelf) Engine.Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, false);
			go.activeSelfValue = src.activeSelfValue;
			go.transform.CopyValues(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			for (int i = 1; i < src.components.Count; i++)
			{
				Component c = src.components[i];
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = go;
				go.components.Add(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map, pairs);
				cg.transform.parentT = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case UnityEventBase e:
					var ne = (UnityEventBase)Activator.CreateInstance(e.GetType(), true);
					foreach (Delegate d in e.listeners)
					{
						bool rebind = d.Target is Object target && map.ContainsKey(target) && d.GetInvocationList().Length == 1;
						ne.listeners.Add(rebind ? Delegate.CreateDelegate(d.GetType(), map[(Object)d.Target], d.Method) : d);
					}
					return ne;
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
					return na;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var dict = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in (IDictionary)value) dict[entry.Key] = Remap(entry.Value, map);
				return dict;
			}
			return value;
		}
	}

	/// <summary>
	/// A scene object. new GameObject(name) is an active scene root whose transform is a RectTransform.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool dontDestroyOnLoad;
		readonly RectTransform rectTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool asRoot)
		{
			this.name = name;
			rectTransform = new RectTransform();
			rectTransform.owner = this;
			components.Add(rectTransform);
			if (asRoot) Engine.roots.Add(this);
		}

		public Transform transform
		{
			get { return rectTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = rectTransform; t is not null; t = t.parentT)
				{
					if (!t.owner.activeSelfValue) return false;
				}
				return true;
			}
		}

		/// <summary>Becoming active in the hierarchy wakes (Awake, OnEnable) the components below; becoming inactive sends OnDisable and stops their coroutines.</summary>
		public void SetActive(bool value)
		{
			if (value == activeSelfValue || destroyed) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			if (activeInHierarchy != before) Engine.Refresh(this);
		}

		/// <summary>On an object active in the hierarchy the new component gets Awake and OnEnable at once.</summary>
		public T AddComponent<T>() where T : Component
		{
			if (rectTransform is T existing) return existing;
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		/// <summary>The first component assignable to T, else null.</summary>
		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t) return t;
			}
			return default;
		}

		/// <summary>Looks at this object, then its parents, skipping objects inactive in the hierarchy.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = rectTransform; t is not null; t = t.parentT)
			{
				if (!t.owner.activeInHierarchy) continue;
				foreach (Component c in t.owner.components)
				{
					if (c is T found) return found;
				}
			}
			return default;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner?.transform; }
		}

		/// <summary>A component's name is its game object's name.</summary>
		public override string name
		{
			get { return owner is null ? base.name : owner.name; }
			set
			{
				if (owner is null) base.name = value;
				else owner.name = value;
			}
		}

		public T GetComponent<T>()
		{
			return owner is null ? default : owner.GetComponent<T>();
		}

		public T GetComponentInParent<T>()
		{
			return owner is null ? default : owner.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		internal bool enableSent;

		/// <summary>Disabling sends OnDisable (coroutines go on); enabling sends OnEnable when the object is active.</summary>
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (owner is null || !awoken || destroyed || !owner.activeInHierarchy) return;
				if (value) Engine.Wake(this);
				else Engine.SendDisable(this);
			}
		}
	}

	/// <summary>
	/// Base of the game's scripts. One made with new (not AddComponent) has no game object and is a plain object.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield now; on an inactive object prints an error and starts nothing.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		/// <summary>Starts the instance method of that name (public or not, no parameters) as a coroutine.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			if (!Engine.CanStartCoroutine(this)) return null;
			MethodInfo m = null;
			for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Console.Out.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
