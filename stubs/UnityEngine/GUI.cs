// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIUtility): nothing is
// drawn; the labels and window titles of the frame are kept for the host (EngineHost.GuiLabels).
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static void BeginFrame()
		{
			contentColor = Color.white;
			backgroundColor = Color.white;
			matrix = Matrix4x4.identity;
		}

		public static void Label(Rect position, string text)
		{
			Runtime.guiLabels.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Runtime.guiLabels.Add(text);
		}

		// The window's title is kept as a label; its contents are drawn by func at once.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Runtime.guiLabels.Add(text);
			func(id);
			return clientRect;
		}

		public static void DragWindow() { }
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
			Runtime.guiLabels.Add(text);
		}

		public static void BeginArea(Rect screenRect) { }

		public static void EndArea() { }

		public static void BeginVertical(params GUILayoutOption[] options) { }

		public static void EndVertical() { }

		public static void FlexibleSpace() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	}

	public class GUIUtility
	{
		// GUI.matrix = translate(pivot) * scale * translate(-pivot) * GUI.matrix, as in Unity.
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.identity;
			m.m00 = scale.x;
			m.m11 = scale.y;
			m.m03 = pivotPoint.x - scale.x * pivotPoint.x;
			m.m13 = pivotPoint.y - scale.y * pivotPoint.y;
			GUI.matrix = m * GUI.matrix;
		}
	}
}
