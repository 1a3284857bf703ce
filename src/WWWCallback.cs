/*
 * Callbacks for a request with a text result: success, failure and timeout.
 */
using UnityEngine;

public interface WWWCallback {
	void OnSuccess (string result);
	void OnFaild (string result);
	void OnTimeout (string result);
}
