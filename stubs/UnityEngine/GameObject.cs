// Stand-in for Unity's UnityEngine.GameObject: components, active state, Find by name or path,
// SendMessage by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_Transform;
		internal bool activeSelfValue = true;
		// In the scene (made by new, Instantiate or a scene load); false for assets loaded by Resources.
		internal bool inScene;
		internal bool dontDestroyOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, (Transform)null)
		{
			Runtime.Register(this);
		}

		// A bare object with a Transform, not registered in the scene yet (views and clones).
		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			SetTransform(transform ?? new Transform());
		}

		internal void SetTransform(Transform t)
		{
			Transform old = m_Transform;
			t.m_GameObject = this;
			if ((object)old != null)
			{
				t.CopyHierarchyFrom(old);
				components[components.IndexOf(old)] = t;
				old.destroyed = true;
			}
			else components.Insert(0, t);
			m_Transform = t;
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		// Active with all parents, ignoring whether it is in the scene.
		internal bool ActiveInTree
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}

		public bool activeInHierarchy { get { return inScene && !destroyed && ActiveInTree; } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			if (!inScene)
			{
				activeSelfValue = value;
				return;
			}
			List<GameObject> before = Runtime.ActiveSubtree(this);
			activeSelfValue = value;
			if (value) Runtime.Activate(this);
			else Runtime.Deactivate(before);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			}
			Component c = Cloner.CreateComponent(componentType, this);
			c.isAsset = isAsset;
			components.Add(c);
			if (inScene)
			{
				Runtime.RegisterComponent(c);
				if (c is MonoBehaviour) Runtime.ActivateBehaviour((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		// Depth first from this object, on active objects only.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectInChildren(this, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, List<T> list)
		{
			if (!go.ActiveInTree) return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform child in go.m_Transform.children.ToArray())
				CollectInChildren(child.gameObject, list);
		}

		// Calls the method of that name (any access) on every MonoBehaviour of this active object.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null || mb.destroyed) continue;
					MethodInfo m = Runtime.FindMessage(mb.GetType(), methodName, value != null);
					if (m == null) continue;
					received = true;
					object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
					Runtime.Invoke(mb, m, args);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only; "a/b" names a child b of an object a.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Runtime.SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parentTransform;
					match = (object)t != null && t.gameObject.name == parts[i];
				}
				if (match && name.StartsWith("/") && (object)t.parentTransform != null) match = false;
				if (match) return go;
			}
			return null;
		}
	}
}
