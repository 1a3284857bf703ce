// Stand-in for Unity's player loop: the scene's objects, the life-cycle messages in Unity's order
// (Awake, OnEnable, Start, Update, coroutines, LateUpdate, OnGUI, end of frame, Destroy/OnDestroy),
// scene activation and the frame clock that the host drives (see EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Child, Async }

		internal const float FrameTime = 1f / 30f;

		// Frames run since Init; Time.time is frame / 30.
		internal static int frame;
		/// <summary>
		/// Time here moves a fixed 1/30 s per Step, whatever real time passes between Steps, while
		/// Unity's Time.time follows the real length of each frame. So a WaitForSeconds(1) yielded
		/// at frame 0 resumes at frame 30, where time is exactly 1.0.
		/// </summary>
		internal static double time { get { return frame / 30.0; } }

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
		internal static readonly List<string> guiLabels = new List<string>();

		static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

		// ---- objects in the scene ----

		internal static void Register(GameObject go)
		{
			if (go.inScene) return;
			go.inScene = true;
			sceneObjects.Add(go);
			foreach (Component c in go.components) RegisterComponent(c);
		}

		internal static void RegisterComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) behaviours.Add(mb);
		}

		internal static List<GameObject> SceneObjects() { return sceneObjects; }

		static void Subtree(GameObject go, List<GameObject> list, bool activeOnly)
		{
			if (activeOnly && !go.activeInHierarchy) return;
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Subtree(child.gameObject, list, activeOnly);
		}

		internal static List<GameObject> ActiveSubtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			Subtree(go, list, true);
			return list;
		}

		// Awake (first activation) and OnEnable for the active part of the hierarchy under go.
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) ActivateBehaviour(mb);
				if (!go.activeInHierarchy) return;
			}
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		// Awake once, then OnEnable if enabled, for one behaviour of an active object.
		internal static void ActivateBehaviour(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.gameObject.activeInHierarchy && mb.enabled && !mb.onEnableCalled && !mb.destroyed)
			{
				mb.onEnableCalled = true;
				Send(mb, "OnEnable");
			}
		}

		// OnDisable for the objects of before that are no longer active; their coroutines stop.
		internal static void Deactivate(List<GameObject> before)
		{
			foreach (GameObject go in before)
			{
				if (go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null) continue;
					StopCoroutines(mb);
					if (mb.onEnableCalled)
					{
						mb.onEnableCalled = false;
						Send(mb, "OnDisable");
					}
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				Send(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Send(mb, "OnDisable");
			}
		}

		internal static Object FindObjectOfType(Type type)
		{
			List<Object> found = FindObjectsOfType(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		// Objects of active GameObjects in the scene, in creation order.
		internal static List<Object> FindObjectsOfType(Type type, bool firstOnly = false)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in sceneObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
				if (firstOnly && found.Count > 0) break;
			}
			return found;
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj.isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, t > 0f ? time + t : -1.0));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Subtree(go, all, false);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if ((object)mb != null && mb.onEnableCalled)
						{
							mb.onEnableCalled = false;
							Send(mb, "OnDisable");
						}
					}
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if ((object)mb == null) continue;
						StopCoroutines(mb);
						if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
					}
				Transform parent = go.transform.parentTransform;
				if ((object)parent != null) parent.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
					{
						c.destroyed = true;
						MonoBehaviour mb = c as MonoBehaviour;
						if ((object)mb != null) behaviours.Remove(mb);
					}
					sceneObjects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if ((object)comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				MonoBehaviour mb = comp as MonoBehaviour;
				if ((object)mb != null)
				{
					if (mb.onEnableCalled)
					{
						mb.onEnableCalled = false;
						Send(mb, "OnDisable");
					}
					StopCoroutines(mb);
					if (mb.awoken) Send(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			obj.destroyed = true;
		}

		static void ProcessDestroys()
		{
			while (true)
			{
				List<Object> due = new List<Object>();
				for (int i = 0; i < pendingDestroys.Count; i++)
				{
					KeyValuePair<Object, double> p = pendingDestroys[i];
					if (p.Value < 0 || time + 1e-6 >= p.Value)
					{
						due.Add(p.Key);
						pendingDestroys.RemoveAt(i--);
					}
				}
				if (due.Count == 0) return;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMessage(Type type, string name, int argCount)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + argCount;
			MethodInfo found;
			if (messageCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters) { found = m; break; }
				if (found != null) break;
			}
			messageCache[key] = found;
			return found;
		}

		internal static MethodInfo FindMessage(Type type, string name, bool withArg)
		{
			return FindMessage(type, name, withArg ? 1 : 0) ?? FindMessage(type, name, withArg ? 0 : 1);
		}

		internal static void Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), name, args.Length);
			if (m != null) Invoke(mb, m, args.Length == 0 ? null : args);
		}

		// Calls a message the way Unity does: an exception is logged and the frame goes on; a
		// message returning IEnumerator (Start) runs as a coroutine.
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			if (args == null && m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
			}
			object result;
			try
			{
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (c.finished) return;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (c.finished) return;
			if (!more)
			{
				Finish(c);
				return;
			}
			object y = c.routine.Current;
			c.waitFrame = frame;
			c.waitFor = null;
			c.wait = Wait.Frame;
			if (y is WaitForSeconds)
			{
				c.wait = Wait.Seconds;
				c.waitUntil = time + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				c.wait = Wait.EndOfFrame;
			}
			else if (y is AsyncOperation)
			{
				c.wait = Wait.Async;
				c.waitFor = y;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine ?? StartCoroutine(c.owner, (IEnumerator)y);
				if (!child.finished)
				{
					c.wait = Wait.Child;
					c.waitFor = child;
				}
			}
		}

		static void Finish(Coroutine c)
		{
			c.finished = true;
			coroutines.Remove(c);
			foreach (Coroutine parent in coroutines.ToArray())
				if (parent.wait == Wait.Child && parent.waitFor == c && !parent.finished) Advance(parent);
		}

		internal static void StopCoroutine(Coroutine c)
		{
			c.finished = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if ((object)c.owner == owner) StopCoroutine(c);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished) continue;
				if (c.owner.destroyed) { StopCoroutine(c); continue; }
				if (frame <= c.waitFrame) continue;
				bool ready = false;
				switch (c.wait)
				{
					case Wait.Frame: ready = true; break;
					case Wait.Seconds: ready = time + 1e-6 >= c.waitUntil; break;
					case Wait.Async: ready = ((AsyncOperation)c.waitFor).isDone; break;
				}
				if (ready) Advance(c);
			}
		}

		static void ResumeEndOfFrame()
		{
			List<Coroutine> waiting = coroutines.FindAll(c => c.wait == Wait.EndOfFrame);
			foreach (Coroutine c in waiting)
			{
				if (c.finished || c.wait != Wait.EndOfFrame) continue;
				if (c.owner.destroyed) { StopCoroutine(c); continue; }
				Advance(c);
			}
		}

		// ---- scenes ----

		static void ProcessSceneLoads()
		{
			// A load whose allowSceneActivation is true finishes inside the first Step that sees
			// it: the old root objects are destroyed and the view is opened at once, whereas
			// Unity's asynchronous load takes as many frames as loading needs. A held load sits at
			// progress 0.9 until activation is allowed, as in Unity.
			foreach (AsyncOperation op in sceneLoads.ToArray())
			{
				op.progressValue = 0.9f;
				if (!op.allowSceneActivation) continue;
				sceneLoads.Remove(op);
				foreach (GameObject go in sceneObjects.ToArray())
					if ((object)go.transform.parentTransform == null && !go.dontDestroyOnLoad) DestroyNow(go);
				OpenView(op.scenePath);
				op.progressValue = 1f;
				op.done = true;
			}
		}

		// Instantiates the view at a Resources path as a root object of the scene, keeping its name.
		internal static GameObject OpenView(string path)
		{
			GameObject asset = Resources.Load(path, typeof(GameObject)) as GameObject;
			if (asset == null)
			{
				Debug.LogError("Scene '" + path + "' couldn't be loaded: no view at that Resources path.");
				return null;
			}
			return Cloner.CloneTree(asset, true);
		}

		// ---- the frame ----

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// No FixedUpdate is ever sent in a Step, while Unity calls it on its own fixed time step
		/// ahead of Update.
		/// </summary>
		internal static void Step()
		{
			frame++;
			Input.BeginFrame();
			ProcessSceneLoads();

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && mb.awoken && !mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			// Behaviours get Start, Update, LateUpdate and OnGUI in the order they were
			// registered. In Unity the order between scripts follows the Script Execution Order
			// settings and is otherwise not defined.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && mb.started) Send(mb, "Update");

			ResumeCoroutines();

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && mb.started) Send(mb, "LateUpdate");

			guiLabels.Clear();
			GUI.BeginFrame();
			// OnGUI is sent once per Step here, whereas Unity calls it once for each GUI event, so
			// usually several times a frame (at least layout and repaint).
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && mb.started) Send(mb, "OnGUI");

			ResumeEndOfFrame();
			ProcessDestroys();
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, args);
		}

		internal static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && (object)go.transform.parentTransform == null)
					DestroyNow(go);
			sceneObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			sceneLoads.Clear();
			guiLabels.Clear();
			frame = 0;
		}
	}
}
