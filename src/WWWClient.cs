/*
 * Sends one form POST per component. AddData fills the form, and Execute starts a coroutine that
 * adds platform, version, OS and device headers, optional basic auth and the caller's headers,
 * then waits. The callback gets OnSuccess with the body, OnFaild with the error, or OnTimeout. The
 * component then destroys itself, so each request needs a new WWWClient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// APIへの通信。フォームをHttpConfigのヘッダー付きでPOSTし、結果をWWWCallbackに返す
/// </summary>
public class WWWClient : MonoBehaviour
{
	private WWWForm form = new WWWForm();

	public void AddData(string key, string value)
	{
		form.AddField(key, value);
	}

	/// <param name="url">URL</param>
	/// <param name="timeout">タイムアウト(秒)</param>
	/// <param name="addHeaders">追加のヘッダー(nullなら無し)</param>
	/// <param name="callback">結果の通知先</param>
	public void Execute(string url, float timeout, Dictionary<string, string> addHeaders, WWWCallback callback)
	{
		StartCoroutine(Request(url, timeout, addHeaders, callback));
	}

	private IEnumerator Request(string url, float timeout, Dictionary<string, string> addHeaders, WWWCallback callback)
	{
		Dictionary<string, string> headers = form.headers;
		// The terminal type is "1" on iPhone and "2" on every other platform, including the
		// editor.
		headers[HttpConfig.HEADER_KEY_TERMINAL_TYPE] = (Application.platform == RuntimePlatform.IPhonePlayer) ? "1" : "2";
		headers[HttpConfig.HEADER_KEY_APP_VER] = BaseConfig.APP_VERSION_NO;
		headers[HttpConfig.HEADER_KEY_APP_CODE] = BaseConfig.APP_VERSION_CODE.ToString();
		headers[HttpConfig.HEADER_KEY_OS_VERSION] = SystemInfo.operatingSystem;
		headers[HttpConfig.HEADER_KEY_DEVICEMODEL] = SystemInfo.deviceModel;
		if (BaseConfig.API_BASIC_AUTH != string.Empty)
		{
			headers[HttpConfig.HEADER_KEY_BASIC_AUTH] = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(BaseConfig.API_BASIC_AUTH));
		}
		if (addHeaders != null)
		{
			foreach (var header in addHeaders)
			{
				// Caller headers are set last, so they replace any built-in header with the same
				// key.
				headers[header.Key] = header.Value;
			}
		}

		WWW www = new WWW(url, form.data, headers);

		//タイムアウトまで待つ
		float time = 0f;
		while (!www.isDone)
		{
			// Time.deltaTime is scaled, so the wait does not advance while timeScale is 0.
			if (time >= timeout)
			{
				www.Dispose();
				callback.OnTimeout("TIMEOUT");
				Destroy(this);
				yield break;
			}
			time += Time.deltaTime;
			yield return null;
		}

		if (!string.IsNullOrEmpty(www.error))
		{
			callback.OnFaild(www.error);
		}
		else
		{
			callback.OnSuccess(www.text);
		}
		www.Dispose();
		Destroy(this);
	}
}
