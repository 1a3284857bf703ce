// Stand-in for Unity's rendering-side components without a renderer: Camera (an orthographic
// camera as plain arithmetic), Canvas, Renderer, RectTransformUtility, Animator (keeps its
// parameters) and AssetBundle (there are no bundles here).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField]
		float m_OrthographicSize = 5f;

		// The first enabled camera on an active object, null when there is none.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.SceneObjects())
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if ((object)c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * m_OrthographicSize / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 rel = position - transform.position;
			return new Vector3(Screen.width / 2f + rel.x / UnitsPerPixel, Screen.height / 2f + rel.y / UnitsPerPixel, rel.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}

	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		int m_SortingOrder;
		[SerializeField]
		bool m_OverrideSorting;

		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

		public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField]
		int m_SortingOrder;

		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
	}

	public static class RectTransformUtility
	{
		// Without a camera (a screen-space overlay canvas) world units are screen pixels.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		string state;

		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		public void Play(string stateName) { state = stateName; }
	}

	// No bundles are built for this stand-in: loading one finds nothing.
	public sealed class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) { return null; }

		public bool Contains(string name) { return false; }

		public T LoadAsset<T>(string name) where T : Object { return null; }

		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}
