/*
 * Download callbacks: success receives the bytes, while failure and timeout receive a string.
 */
using UnityEngine;

public interface WWWDLCallback {
	void OnSuccess (byte[] bytes);
	void OnFaild (string result);
	void OnTimeout (string result);
}
