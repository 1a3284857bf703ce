/*
 * Drives the header bar: it shows the map name, the player's status title, money and the combined
 * attack totals, and starts the screenshot share flow. Awake wires the share button to a screen
 * capture, and the capture's finish event opens the SNS popup; both popup callbacks re-enable the
 * button the click disabled. AttackPointTotal adds each unlocked character's level-scaled damage
 * into fields that persist between calls, so ResetTotalAttackDameges must run before a fresh
 * total. MoneyChangeDisplay turns a count into grouped 兆/億/万 text for the attack labels.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Timers;
using Evolve;
using Evolve.Util;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Evolve.Plugin;

/// <summary>
/// ヘッダー表示用のコンポーネント
/// </summary>
public class Header : MonoBehaviour
{
    [SerializeField]
    private Money money;

    [SerializeField]
    private Button snsbutton;
    [SerializeField]
    private Text mapName;
    [SerializeField]
    private Text statusText;

    [SerializeField]
    private Evolve.Util.ScreenCapture screenCapture;
    private Texture2D result;

    /// <summary>
    /// Running totals filled by AttackPointTotal. They keep growing across calls until
    /// ResetTotalAttackDameges sets them to zero.
    /// </summary>
    private long autoAttack;
    private long tapAttack;
    private double skillAttack;

    [SerializeField]
    private Text autoAttackText;
    [SerializeField]
    private Text tapAttackText;
    [SerializeField]
    private Text skillAttackText;

    [SerializeField]
    private GameObject totalDamageGroup; 
    [SerializeField]
    private GameObject attackGroupPanel; 
    

    /// <summary>
    /// 初期化
    /// キャプチャーイベントの設定
    /// SNSボタンイベントの設定
    /// </summary>
    private void Awake()
    {
        screenCapture.finishCapture += (Evolve.Util.ScreenCapture.CaptureResult result) =>
        {
            CreateSnsPopup(result.sprite);
        };
        snsbutton.onClick.AddListener(() => {
            // Stays disabled until a CreateSnsPopup callback turns it back on, which blocks a
            // second capture while one is under way.
            snsbutton.interactable = false;
            SoundManager.Instance.PlaySE("Se/button_push");
            screenCapture.Capture(0, GameConstants.GAME_HEIGHT, GameConstants.GAME_WIDTH, 1169);
        });
        SetMapName();
        SetStatusText();
        PushManager.Instance.DeleteAllLocalPush();
    }
  
    public void SetMapName()
    {
        // Falls back to DEFAULT_MAP_ID when no map has been saved.
        int mapId = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_MAP_ID, GameConstants.DEFAULT_MAP_ID);
        MMap mapmaster = DataManager.Instance.GetMMapById(mapId);
        mapName.text = mapmaster.name;
    }

    public void SetStatusText()
    {
        List<MStatus> statusList = DataManager.Instance.GetStatusMasterData();
        ulong money = PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY);
        // Walks from the last master entry back, so when entries are sorted by ascending money the
        // first hit is the highest status the saved money reaches.
        List<MStatus> newStatusList = statusList.AsEnumerable().Reverse().ToList();

        foreach ( MStatus status  in newStatusList) {
            if (money >= status.money) {
                int statusId = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_STATUS_ID , 1);
                // A saved status at or above the reached one is kept, so the title never drops
                // when money falls; otherwise the reached id is saved. Example: with thresholds 0,
                // 100 and 1000 for ids 1 to 3, money 500 and saved id 1, id 2 is saved and shown.
                // If no threshold is reached, the text stays as it was.
                if (statusId >= status.id)
                {
                    MStatus statuslevel = DataManager.Instance.GetMStatusById(statusId);
                    statusText.text = statuslevel.name;
                }
                else {
                    PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_STATUS_ID, status.id);
                    statusText.text = status.name;
                }
                break;
            }
        }
    }

    /// <summary>
    /// 総ダメージ量算出
    /// </summary>
    public Dictionary<string, double> AttackPointTotal()
    {
        List<MChara> charaList = DataManager.Instance.GetMCharaByCharaType(GameConstants.HIKARI_NUM);
        // The main character set is always included; each of the other two is added only when the
        // prefs flag for its default clothes item is 1.
        var akane_release = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + GameConstants.DEFAULT_AKANE_CLOTHES_ID, 0);
        var aoi_release = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + GameConstants.DEFAULT_AOI_CLOTHES_ID, 0);

        if(akane_release == 1)
        {
            List<MChara> charaListSupport1 = DataManager.Instance.GetMCharaByCharaType(GameConstants.AKANE_NUM);
            charaList.AddRange(charaListSupport1);
        }

        if(aoi_release == 1)
        {
            List<MChara> charaListSupport2 = DataManager.Instance.GetMCharaByCharaType(GameConstants.AOI_NUM);
            charaList.AddRange(charaListSupport2);
        }
        
        foreach (MChara charamaster in charaList)
        {
            var chara_level = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_CHARA + charamaster.id , 1);
            if(charamaster.kind == GameConstants.SKILL_ATTACK_NUM)      //スキルはパーセンテージ分アップ
            {
                // Linear from min_point at level 1: min 10 and max 210 at level 51 give 10 + 200 ×
                // 50 / 100 = 110. At MAX_LEVEL the result is replaced by MAX_SKILL.
                double maxDamages = charamaster.max_point - charamaster.min_point;
                double calcMaxLevel = maxDamages * (chara_level - 1)/ 100;
                double calcdamage = charamaster.min_point + calcMaxLevel;
                if (chara_level == GameConstants.MAX_LEVEL) {
                    calcdamage = GameConstants.MAX_SKILL;
                }
                skillAttack += calcdamage;
            }
            else
            {
                long maxDamages = charamaster.max_point - charamaster.min_point;
                // Same formula in long arithmetic. The product is taken before dividing by 100,
                // and the division truncates: min 10 and max 15 at level 30 give 10 + 145 / 100 =
                // 11.
                long calcMaxLevel = maxDamages * (chara_level - 1) / 100;
                long calcdamage = charamaster.min_point + calcMaxLevel;
                if (charamaster.kind == GameConstants.AUTO_ATTACK_NUM)      //キャラのオート
                {
                    if (chara_level == GameConstants.MAX_LEVEL) {
                        calcdamage = GameConstants.MAX_AUTO;
                    }
                    autoAttack += calcdamage;
                }
                else if (charamaster.kind == GameConstants.TAP_ATTACK_NUM) //キャラの手動
                {   
                    if (chara_level == GameConstants.MAX_LEVEL) {
                        calcdamage = GameConstants.MAX_TAP;
                    }
                    tapAttack += calcdamage;
                }
            }
        }

        Dictionary<string, double> attackDictionary = new Dictionary<string, double>();
        // Caps apply after summing, and the capped values are written back to the fields, so later
        // accumulation starts from the cap.
        if (autoAttack >= GameConstants.TOTAL_MAX_AUTO) {
            autoAttack = GameConstants.TOTAL_MAX_AUTO;
        }
        if (tapAttack >= GameConstants.TOTAL_MAX_TAP) {
            tapAttack = GameConstants.TOTAL_MAX_TAP;
        }
        if (skillAttack >= GameConstants.TOTAL_MAX_SKILL) {
            skillAttack = GameConstants.TOTAL_MAX_SKILL;
        }
        attackDictionary.Add("autoAttack" ,autoAttack);
        attackDictionary.Add("tapAttack" , tapAttack);
        attackDictionary.Add("skillAttack" , skillAttack);

        autoAttackText.text = MoneyChangeDisplay(autoAttack) + "/秒";
        tapAttackText.text = MoneyChangeDisplay(tapAttack) + "/タップ";
        // Skill is shown as a raw number with a percent sign rather than through
        // MoneyChangeDisplay.
        skillAttackText.text = skillAttack.ToString() + "％";

        return attackDictionary;
    }

    //総ダメージを初期化
    public void ResetTotalAttackDameges()
    {
        autoAttack = 0;
        tapAttack = 0;
        skillAttack = 0;
    }

    //総ダメージを表示
    public void SetTotalDamages()
    {
        totalDamageGroup.SetActive(true);
    }


    // SNSポップアップ生成
    public void CreateSnsPopup(Sprite result , UnityAction backAction = null)
    {
        // The first callback posts the image saved under SNS_PICTURE_NAME with the store URL and
        // fixed text. The second runs backAction, if one was given, before re-enabling the share
        // button.
        PopupFactory.SnsPopup("SNS連携", () => {
                snsbutton.interactable = true;
                var image_path = SNSBinding.GetImagePath(ResourcesConfig.SNS_PICTURE_NAME);
                SNSBinding.PostSnsChooser(StringConstants.SNS_WORDS, BaseConfig.APP_ANDROID_STORE_URL, image_path);
            }, () => {
                if (backAction != null)
                {
                    backAction();
                }
                snsbutton.interactable = true;
            },
            result,
            false
        );
    }

    private void Update()
    {			
    }

    #region UI

    /// <summary>
    /// Passes the amount straight to Money for display, whereas UpdateMoney has Money reload from
    /// prefs.
    /// </summary>
    public void UpdateUI(ulong getmoney)
    {
        money.UpdateMoneyText(getmoney);
    }

    //お金を更新
    public void UpdateMoney()
    {
        money.SetPrefsMoney();
    }

    public void SetPanel()
    {
        attackGroupPanel.SetActive(true);
    }

    /// <summary>
    /// お金の表示
    /// </summary>
    /// <param name="money"></param>
    public string MoneyChangeDisplay(long money)
    {
        // Splits the amount, counted in 万 as Money shows it, into 4-digit groups of 兆, 億 and 万:
        // 1000000 gives "100億" and 0 an empty string. Values of 10^12 or more make the string
        // longer than 12, which shifts the groups.
        string strs = money.ToString().PadLeft(12,'0');
        string 出力結果兆 = strs.Substring(0, 4);
        string 出力結果億 = strs.Substring(4, 4);
        string 出力結果万 = strs.Substring(8, 4);
        string 出力結果兆単位 = string.Empty;
        string 出力結果億単位 = string.Empty;
        string 出力結果万単位 = string.Empty;

        // A group of all zeros is dropped together with its unit: 10000 pads to 000000010000 and
        // yields only 1億.
        if (出力結果兆 != "0000") {
            出力結果兆 =  出力結果兆.TrimStart('0');
            出力結果兆単位 = 出力結果兆  + "兆";
        }

        if (出力結果億 != "0000")
        {
            出力結果億 = 出力結果億.TrimStart('0');
            出力結果億単位 = 出力結果億 + "億";
        }

        if (出力結果万 != "0000")
        {
            出力結果万 = 出力結果万.TrimStart('0');
            出力結果万単位 = 出力結果万 + "万";
        }

        return 出力結果兆単位 + 出力結果億単位 +出力結果万単位;
    }
    #endregion
}
