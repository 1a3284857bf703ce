/*
 * Shows the saved money as three four-digit groups (cho, oku, man), hiding the cho and oku texts
 * and their unit images when a group is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Evolve.Util;

public class Money : MonoBehaviour {
	[SerializeField] private Text choutext;
	[SerializeField] private Text okutext;
	[SerializeField] private Text mantext;
	[SerializeField] private GameObject choutextObj;
	[SerializeField] private GameObject okutextObj;
	[SerializeField] private GameObject mantextObj;
    [SerializeField] private GameObject chouImg;
    [SerializeField] private GameObject okuImg;
	private ulong haveMoney ;

	// Use this for initialization
	void Start () {
		SetPrefsMoney ();
	}

	public void SetPrefsMoney(){
		haveMoney = PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY);
		Debug.Log("マネー" + haveMoney);
		UpdateMoneyText();
	}

	/// <summary>
	/// getmoney is added only for display and haveMoney itself is not changed. The total is capped
	/// at MAX_MONEY and padded to 12 digits. For example, 123456789 becomes 000123456789: the cho
	/// group 0000 is hidden, oku 0001 shows as 1, and man shows 6789.
	/// </summary>
	public void UpdateMoneyText(ulong getmoney = 0){
		ulong totalMoney = haveMoney + getmoney;
		if(totalMoney >= GameConstants.MAX_MONEY){
			totalMoney = GameConstants.MAX_MONEY;
		}
		string paddedMoney = totalMoney.ToString().PadLeft(12,'0');
		string cho = paddedMoney.Substring(0, 4);
		string oku = paddedMoney.Substring (4, 4);
		string man = paddedMoney.Substring (8, 4);
		if(cho != "0000"){
			choutext.text = cho.TrimStart(new char[] { '0' });
			choutextObj.SetActive(true);
            chouImg.SetActive(true);
        }else {
            chouImg.SetActive(false);
            choutextObj.SetActive(false);
		}

		if(oku != "0000"){
			string okuResult = oku.TrimStart(new char[] { '0' });
			if(okuResult == string.Empty){
				okuResult = "0";
			}
			okutext.text = okuResult;
			okutextObj.SetActive(true);
            okuImg.SetActive(true);

        }else {
            okuImg.SetActive(false);
            okutextObj.SetActive(false);
        }

		string manResult = man.TrimStart(new char[] { '0' });

		if(manResult == string.Empty){
			manResult = "0";
		}
		mantext.text = manResult;
	}
}
