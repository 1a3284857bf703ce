// Stand-in for Unity's UnityEngine.Object: names, instance ids, Instantiate, Destroy, FindObjectOfType,
// DontDestroyOnLoad, and the "== null" of destroyed objects.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;

		readonly int instanceId = ++nextId;
		string objectName = string.Empty;
		internal bool destroyed;
		// Loaded by Resources (not made at run time): Destroy refuses it unless assets may be destroyed.
		internal bool isAsset;

		public string name { get { return GetName(); } set { SetName(value); } }

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Runtime.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// The flag must always be passed here, unlike Unity, where allowDestroyingAssets defaults
		/// to false so that DestroyImmediate(obj) alone also compiles.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			if (obj.isAsset && !allowDestroyingAssets)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			Runtime.DestroyNow(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Runtime.FindObjectOfType(type);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Runtime.FindObjectsOfType(typeof(T)).ConvertAll(o => (T)o).ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if (IsNull(go)) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.dontDestroyOnLoad = true;
		}
	}
}
