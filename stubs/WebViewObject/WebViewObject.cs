// Stand-in for WebViewObject (the native web view plug-in for Unity). A web view is a renderer:
// this keeps what it was asked to show, and a message from the page (CallFromJS, as the native
// side calls it) reaches the callback given to Init.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	private Action<string> callback;

	public string Url { get; private set; }
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }
	public bool Visible { get; private set; }

	public void Init(Action<string> cb, bool transparent, string ua) {
		callback = cb;
	}

	public void LoadURL(string url) {
		Url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom) {
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
	}

	public void SetVisibility(bool v) {
		Visible = v;
	}

	// No page runs here, so there is nothing to evaluate the script in.
	public void EvaluateJS(string js) {
	}

	// A message sent by the page.
	public void CallFromJS(string message) {
		if (callback != null) {
			callback(message);
		}
	}
}
