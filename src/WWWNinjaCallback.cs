/*
 * Same shape as the download callbacks: bytes on success, text on failure or timeout.
 */
using UnityEngine;

public interface WWWNinjaCallback {
	void OnSuccess (byte[] result);
	void OnFaild (string result);
	void OnTimeout (string result);
}
