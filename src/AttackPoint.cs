/*
 * Totals auto, tap and skill attack values for all characters of a type and shows them in three
 * labels. Each character's level comes from PlayerPrefs (default 1). Its value moves from
 * min_point toward max_point by one hundredth of the range per level above 1, and a fixed constant
 * replaces it at MAX_LEVEL. The totals add up across calls, so callers run ResetAttackDameges
 * before recomputing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackPoint :  MonoBehaviour
{
	/// <summary>
	/// Running totals; only ResetAttackDameges clears them.
	/// </summary>
	long autoAttack;
	long tapAttack;
	double skillAttack;

	[SerializeField] private Text autoAttackText;
	[SerializeField] private Text tapAttackText;
	[SerializeField] private Text skillAttackText;

	public void AttackPointChara( int type )
	{
		List<MChara> charaList = DataManager.Instance.GetMCharaByCharaType (type);
		foreach (MChara mChara in charaList) {
			int level = Evolve.Util.PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_CHARA + mChara.id, 1);
			// Skill values use double arithmetic, so fractional percentages survive.
			if (mChara.kind == GameConstants.SKILL_ATTACK_NUM) {
				double np = (double)mChara.max_point - (double)mChara.min_point;
				double np2 = np * (level - 1) / 100;
				double m_np = mChara.min_point + np2;
				if (level == GameConstants.MAX_LEVEL) {
					m_np = GameConstants.MAX_SKILL;
				}
				skillAttack += m_np;
			} else {
				long ap = mChara.max_point - mChara.min_point;
				// Integer division truncates. For example min 100, max 1100 and level 51 give 1000
				// * 50 / 100 = 500, so m_ap = 600.
				long ap2 = ap * (level - 1) / 100;
				long m_ap = mChara.min_point + ap2;
				// A kind matching none of the three constants adds nothing to any total.
				if (mChara.kind == GameConstants.AUTO_ATTACK_NUM) {
					if (level == GameConstants.MAX_LEVEL) {
						m_ap = GameConstants.MAX_AUTO;

					}
					autoAttack = autoAttack + m_ap;
				} else if (mChara.kind == GameConstants.TAP_ATTACK_NUM) {
					if (level == GameConstants.MAX_LEVEL) {
						m_ap = GameConstants.MAX_TAP;
					}
					tapAttack = tapAttack + m_ap;
				}
			}

		}
		SetAttackDamegesText ();
	}

	public void ResetAttackDameges()
	{
		autoAttack = 0;
		tapAttack = 0;
		skillAttack = 0;
	}
	void SetAttackDamegesText(){
		autoAttackText.text = "放置攻撃\n"  + MoneyChangeDisplay (autoAttack);
		tapAttackText.text = "タップ攻撃\n"  + MoneyChangeDisplay (tapAttack);
		// Shows the raw double followed by a percent sign, without unit grouping.
		skillAttackText.text = "スキル攻撃\n"  + skillAttack.ToString () + "％";
	}

	/// <summary>
	/// Splits the number, counted in 万 as the header's Money shows it, into 4-digit groups for 兆,
	/// 億 and 万 after padding to 12 digits. For example, 123456789 gives "1兆2345億6789万", and 0
	/// gives an empty string.
	/// </summary>
	public string MoneyChangeDisplay (long money){
		string newStr = money.ToString().PadLeft(12, '0');
		string str0 ;
		string str1 ;
		string str2 ;
		str0 = newStr.Substring (0, 4);
		str1 = newStr.Substring (4, 4);
		str2 = newStr.Substring (8, 4);

		string exStr0 = string.Empty;
		string exStr1 = string.Empty;
		string exStr2 = string.Empty;
		if (str0 != "0000") {
			str0 = str0.TrimStart(new char[]{'0'});
			exStr0 = str0 + "兆";
		}
		if (str1 != "0000") {
			str1 = str1.TrimStart(new char[]{'0'});
			exStr1 = str1 + "億";
		}
		if (str2 != "0000") {
			str2 = str2.TrimStart(new char[]{'0'});
			exStr2 = str2 + "万";
		}
		return exStr0 + exStr1 + exStr2;
	}
		
}
