// Stand-in for Unity's serialization as Instantiate and AddComponent see it: which fields are
// serialized (public or [SerializeField], of a serializable type), serialized lists/arrays never
// null, copies of a hierarchy with references into it pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 10;

		// ---- which fields Unity serializes ----

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializableType(f.FieldType);
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return IsSerializableClass(t);
		}

		static bool IsElementType(Type t)
		{
			return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);
		}

		// A [Serializable] class or struct of the game (not .NET's own collections, dates, delegates).
		static bool IsSerializableClass(Type t)
		{
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition) return false;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return !t.IsGenericType;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (IsSerializedField(f)) yield return f;
		}

		static object NewInstance(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		// A copy of a serialized value; references into the copied hierarchy go to the copies. A null
		// list, array or serializable class becomes an empty one, as Unity deserializes it.
		internal static object CopyValue(object value, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return value;
			if (typeof(Object).IsAssignableFrom(t))
			{
				Object o = value as Object;
				Object mapped;
				if ((object)o != null && map != null && map.TryGetValue(o, out mapped)) return mapped;
				return value;
			}
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array src = value as Array;
				Array dst = Array.CreateInstance(e, src == null ? 0 : src.Length);
				for (int i = 0; src != null && i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), e, map, depth + 1), i);
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = t.GetGenericArguments()[0];
				IList dst = (IList)Activator.CreateInstance(t);
				IList src = value as IList;
				if (src != null)
					foreach (object item in src) dst.Add(CopyValue(item, e, map, depth + 1));
				return dst;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine") return value;
			if (depth > MaxDepth) return t.IsValueType ? value : null;
			object copy = NewInstance(t);
			foreach (FieldInfo f in SerializedFields(t))
				f.SetValue(copy, CopyValue(value == null ? f.GetValue(copy) : f.GetValue(value), f.FieldType, map, depth + 1));
			return copy;
		}

		static void CopySerialized(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(to.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
		}

		// A new component as Unity makes one: field initialisers run, serialized lists/arrays and
		// serializable classes that are null become empty ones.
		internal static Component CreateComponent(Type type, GameObject go)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent asking for invalid type " + type.FullName);
			Component c = (Component)NewInstance(type);
			c.m_GameObject = go;
			Normalize(c);
			return c;
		}

		internal static void Normalize(object target)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				f.SetValue(target, CopyValue(null, f.FieldType, null, 0));
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if ((object)go != null) return CloneTree(go, false);
			Component comp = original as Component;
			if ((object)comp != null)
			{
				Dictionary<Object, Object> map;
				CloneTree(comp.gameObject, false, out map);
				return map[comp];
			}
			ScriptableObject so = original as ScriptableObject;
			if ((object)so != null)
			{
				ScriptableObject copy = ScriptableObject.CreateInstance(so.GetType());
				CopySerialized(so, copy, null);
				copy.name = so.name + "(Clone)";
				return copy;
			}
			Material mat = original as Material;
			if ((object)mat != null) return new Material(mat) { name = mat.name + "(Clone)" };
			// Objects other than game objects, components, ScriptableObjects and materials (a
			// texture or a mesh, for example) throw here, whereas Unity's Instantiate copies any
			// Object.
			throw new NotSupportedException("Instantiate of " + original.GetType().Name);
		}

		internal static GameObject CloneTree(GameObject original, bool keepName)
		{
			Dictionary<Object, Object> map;
			return CloneTree(original, keepName, out map);
		}

		// Copies the hierarchy into the scene, then runs Awake/OnEnable on its active part.
		internal static GameObject CloneTree(GameObject original, bool keepName, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = CloneNode(original, map, pairs);
			foreach (Component[] p in pairs) CopySerialized(p[0], p[1], map);
			root.name = keepName ? original.name : original.name + "(Clone)";
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject go in all) Runtime.Register(go);
			Runtime.Activate(root);
			return root;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
		}

		static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			Transform t = src.transform is RectTransform ? new RectTransform() : new Transform();
			GameObject go = new GameObject(src.name, t);
			go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component copy;
				if (c is Transform) copy = go.transform;
				else
				{
					copy = CreateComponent(c.GetType(), go);
					go.components.Add(copy);
				}
				map[c] = copy;
				pairs.Add(new Component[] { c, copy });
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject childCopy = CloneNode(child.gameObject, map, pairs);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}
	}
}
