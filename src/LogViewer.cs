/*
 * Shows the queued debug log lines from EV_Debug in a draggable window, one 18-pixel row per line.
 * The window is drawn at a 750 by 1334 reference size and scaled to the screen.
 */
using UnityEngine;

public class LogViewer : MonoBehaviour {
	private Vector2 guiScreenSize = new Vector2(750f, 1334f);
	private Rect windowRect = new Rect(0, 0, 1000, 400);

	void OnGUI() {
		// Storing the returned rect keeps the window where the user dragged it.
		windowRect = GUI.Window( 0, windowRect, this.DrawWindow, "Log Window");
	}

	void DrawWindow( int windowId ) {
		GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / guiScreenSize.x, Screen.height / guiScreenSize.y), Vector2.zero);
		GUI.backgroundColor = new Color( 0.0f, 0.0f, 0.0f, 0.25f);
		GUIStyle style = new GUIStyle();
		GUIStyleState styleState = new GUIStyleState();
		styleState.background = Texture2D.whiteTexture;
		styleState.textColor = Color.white;
		style.normal = styleState;
		style.fontSize = 16;
		int i = 0;
		foreach (string log in EV_Debug.getLogQueue()) {

			GUI.Label(new Rect(10, 20 + i * 18, 600, 18), log, style);
			i++;
		}
		// ログ取ったらMatrixを元に戻す
		GUI.matrix = Matrix4x4.identity;
		GUI.DragWindow();
	}
}
