/*
 * Base for screen scripts. It holds the header and footer set in the inspector and gives
 * subclasses short calls that show or hide them. Money, total-damage, map-name and SNS-share work
 * is passed on to Header. attackData keeps the last dictionary returned by
 * Header.AttackPointTotal.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// 各画面のアクションの基底。画面のヘッダーとフッターを扱う
/// </summary>
public class EV_Action : MonoBehaviour
{
	[SerializeField]
	private Header header;
	[SerializeField]
	protected Footer footer;
	//大阪マップ用の白パネル
	[SerializeField]
	private GameObject whitePanel;

	//総ダメージ(autoAttack、tapAttack、skillAttack)
	protected Dictionary<string, double> attackData;

	/// <summary>
	/// 常駐しているローディング画面をフェードイン・アウトする
	/// </summary>
	protected void SetLoadingObj(bool enable)
	{
		// GameObject.Find matches only active objects with this exact name; if none is found, the
		// call is skipped.
		GameObject loading = GameObject.Find("LoadingObject");
		if (loading != null)
		{
			loading.GetComponent<SceneLoading>().SetEnabled(enable);
		}
	}

	protected void SetHeaderVisible(bool visible)
	{
		header.gameObject.SetActive(visible);
	}

	protected void SetFooterVisible(bool visible)
	{
		footer.gameObject.SetActive(visible);
	}

	/// <summary>
	/// 獲得予定金額を足してヘッダーの所持金を表示
	/// </summary>
	protected void UpdateHeader(ulong getMoney)
	{
		header.UpdateUI(getMoney);
	}

	/// <summary>
	/// セーブした所持金をヘッダーに表示し直す
	/// </summary>
	protected void UpdatePrefsData()
	{
		header.UpdateMoney();
	}

	/// <summary>
	/// 総ダメージを取得してヘッダーに表示
	/// </summary>
	protected void SetTotalDamageData()
	{
		attackData = header.AttackPointTotal();
		header.SetTotalDamages();
		header.SetPanel();
	}

	/// <summary>
	/// 総ダメージを計算し直す(キャラ追加・レベルアップ後)
	/// </summary>
	protected void UpdateTotalDamageData()
	{
		// The header total is reset first, so attackData is filled from a reset header.
		header.ResetTotalAttackDameges();
		attackData = header.AttackPointTotal();
	}

	/// <summary>
	/// 金額を兆・億・万の表記にする
	/// </summary>
	protected string ReplaceMoneyText(int price)
	{
		return header.MoneyChangeDisplay(price);
	}

	protected void UpdateMapName()
	{
		header.SetMapName();
	}

	protected void SetWhitePanel()
	{
		// Only turns the panel on; nothing in this class turns it off.
		whitePanel.SetActive(true);
	}

	/// <summary>
	/// SNSシェアのポップアップを表示
	/// </summary>
	protected void ShareSns(Sprite sprite, UnityAction backAction)
	{
		header.CreateSnsPopup(sprite, backAction);
	}
}
