/*
 * Runs the main battle screen: the player's character and up to two bought sub-characters hit an
 * enemy picked from the current map, and every point of tap, one-second automatic or skill damage
 * is added to pending money. Start restores state from PlayerPrefs and attaches handlers. It then
 * either resumes a saved battle, crediting automatic damage for the time away, or shows the search
 * or wait button. A fight runs encount, encountMotion, battle and AutoAttack; attack then leads to
 * broken, through_motion or timeUp, which bank money with saveData and clear the saved battle.
 * SaveBattleData stores a running battle on pause, quit or scene change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Evolve.Util;
using System.Collections.Generic;
using UnityEngine.Events;
using Spine.Unity;
using System;

/// <summary>
/// All battle state lives in fields shared by several coroutines and callbacks (AutoAttack,
/// ShowDamage, broken, timeUp, popups), so timed sequences can overlap and read the same hp, enemy
/// and getMoney.
/// </summary>
public class GameAction : EV_Action
{
	//プッシュ通知を登録し直す
	private const int SAVE_PUSH_DELETE = 1;
	//プッシュ通知はそのまま
	private const int SAVE_PUSH_KEEP = 2;
	//攻撃の種類
	private const int ATTACK_KIND_AUTO = 0;
	/// <summary>
	/// attack branches on these values; only the automatic and tap kinds reach attackEffect and
	/// ShowDamage, while the skill kind draws its number through skillEffect instead.
	/// </summary>
	private const int ATTACK_KIND_ONTAP = 1;
	private const int ATTACK_KIND_SKILL = 2;
	//時間切れの発生場所
	private const int FORE_GROUND = 0;
	/// <summary>
	/// timeUp with BACK_GROUND comes from CheckBattleData when a saved rare battle's limit has
	/// already passed; it skips the flee animation and the money save, because the pending money
	/// was banked when the battle was saved.
	/// </summary>
	private const int BACK_GROUND = 1;
	//4けたのゼロ
	private const string ZERO_4 = "0000";
	/// <summary>
	/// ZERO_4 marks an all-zero four-digit group and ZERO_CHARS strips leading zeros from a group
	/// in AttackDamageCalculate and DamageCalculate.
	/// </summary>
	private static readonly char[] ZERO_CHARS = { '0' };

	[SerializeField]
	Button searchButton;
	[SerializeField]
	GameObject searchButtonObj;
	[SerializeField]
	Text searchButtonText;
	[SerializeField]
	Button waitButton;
	[SerializeField]
	GameObject waitButtonObj;
	[SerializeField]
	Enemy enemyGroup;
	/// <summary>
	/// Parent for the tap effects, money images and damage numbers created during a battle.
	/// </summary>
	[SerializeField]
	GameObject enemyGroupObj;
	/// <summary>
	/// One shared Spine helper replays every automatic hit, unlike tap hits, which each get a fresh
	/// instance of tapSpinePrefab.
	/// </summary>
	[SerializeField]
	SpineGameObjectHelper autoSpineHelper;
	[SerializeField]
	GameObject tapSpinePrefab;
	[SerializeField]
	GameObject moneyImagePrefab;
	[SerializeField]
	SpineGameObjectHelper skillspineHelper;
	[SerializeField]
	GameObject autoAttackEffectObj;
	[SerializeField]
	GameObject skillEffectObj;
	[SerializeField]
	Text NextButtleTimeText;
	/// <summary>
	/// Image whose fillAmount waitTimeUpdate sets from the elapsed part of the 15-minute wait.
	/// </summary>
	[SerializeField]
	GameObject nextBar;
	[SerializeField]
	GameObject AttackButtonObj;
	[SerializeField]
	Button AttackButton;
	[SerializeField]
	GameObject background;
	[SerializeField]
	GameObject canvas;
	/// <summary>
	/// AttackDamageCalculate picks one of these three prefabs by the highest non-zero four-digit
	/// group of the damage.
	/// </summary>
	[SerializeField]
	GameObject manDamagePrefab;
	[SerializeField]
	GameObject okuDamagePrefab;
	[SerializeField]
	GameObject chouDamagePrefab;
	[SerializeField]
	GameObject skillDamagePrefab;
	/// <summary>
	/// Shown only while the matching sub-character isn't owned; tapping it offers to buy that
	/// character through itemBuy.
	/// </summary>
	[SerializeField]
	Button telAkaneButton;
	[SerializeField]
	Image akaneShadowImg;
	[SerializeField]
	Button telAoiButton;
	[SerializeField]
	Image aoiShadowImg;
	[SerializeField]
	Evolve.Util.ScreenCapture screenCapture;
	[SerializeField]
	GameObject searchPopupPrefab;

	//獲得予定金額
	private ulong getMoney = 0;
	//バトル中の敵残りHP
	private long hp;
	//敵の最大hp
	private long enemyHp;
	//敵のレベル
	private int enemyLevel;

	/// <summary>
	/// CreateCharaModel rebuilds these objects; the sub-character fields stay unset until the
	/// matching item is owned, which is why every animation step checks them before triggering.
	/// </summary>
	GameObject modelPrefab;
	GameObject modelObj;
	Animator animator;
	GameObject subchara1Obj;
	Animator subCharaAnimater_1;
	GameObject subchara2Obj;
	Animator subCharaAnimater_2;

	//タイムリミット
	private string limit_time_pref;

	//hpがなくなったらfalse
	bool isAttacking = false;
	//バトル終了したらfalse
	bool isBroken = false;
	//バトル中falseならホーム
	bool isBattle = false;
	/// <summary>
	/// Read from PlayerPrefs before each use; CheckBattleData shows the review popup when it equals
	/// 3, and broken stores it plus one after each defeat.
	/// </summary>
	int playTimes;
	//バトルPlayMap
	int mapId;
	//大阪ステイ日数
	int osakaStayDays;
	//東京ステイ日数
	int tokyoStayDays;
	//つぎの遭遇時間
	DateTime nextBattleTime;

	//敵のスペックを取得
	MEnemy enemy;
	//ドロップアイテム
	MItem dropItem;

	//タップ攻撃の回数
	int tapAttackTimes;
	//ダメージ
	ulong damage;
	//自動攻撃力
	ulong autoAttackDamage;

	/// <summary>
	/// Order matters: the daily skill count is reset before battle() reads it, and SetEvent runs
	/// before CheckBattleData so the time-up, footer and capture handlers are attached before a
	/// saved battle restarts.
	/// </summary>
	void Start()
	{
		this.SetLoadingObj(false);
		this.SetHeaderVisible(true);
		this.SetFooterVisible(true);

		PushManager.Instance.Init();
		PushManager.Instance.SetEnablePushByTag(StringConstants.PUSH_TAG, true);

		this.CreateTutorialPopup();

		// データ取得
		this.mapId = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_MAP_ID, GameConstants.DEFAULT_MAP_ID);
		// Stay-day counts decide the map in CheckBattleData and are reduced by broken after each
		// defeat on the Osaka or Tokyo map.
		this.osakaStayDays = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, 0);
		this.tokyoStayDays = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, 0);

		// 背景を変える
		this.ChangeBackGround(this.mapId);
		// The same Osaka map ID that CheckBattleData assigns when stay days remain.
		if (this.mapId == GameConstants.OSAKA_MAP_ID)
		{
			this.SetWhitePanel();
		}

		//インタースティシャル広告で広告レベルをあげる
		GenieeManager.Instance.ShowInterstitialAd();

		//初期アイテム「家出」
		PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_ITEM + GameConstants.DEFAULT_CLOTHES_ID, 1);

		//着てる服を呼び出す
		this.CreateCharaModel();

		//エネルギーボタン有効
		this.footer.SetThroughButton();

		//スキル使用日にちが違う場合スキル回数とスキルゲージをリセット
		DateTime now = DateTime.Now;
		// Resets the daily skill count before any resumed battle reads it to enable or disable the
		// skill button.
		CheckSkillAndThrough(now);
		SetTotalDamageData();

		SceneManager.Instance.ClearSceneStack();

		//各ボタン押されたとき
		SetEvent();

		//前回の中断バトル状態から再開
		CheckBattleData(now, BattleDataSaveOk());
	}

	void Update()
	{
		// Counts down to nextBattleTime only while the wait button is visible; once that time
		// passes, the search button replaces it so a new encounter can start.
		if (waitButtonObj.activeInHierarchy == true)
		{
			// 待機中時間表示
			DateTime now = DateTime.Now;
			TimeSpan waitTime = nextBattleTime - now;
			TimeSpan zero = new TimeSpan(0, 0, 0);
			if (waitTime >= zero)
			{
				waitTimeUpdate(waitTime);
			}
			else
			{
				waitButtonObj.SetActive(false);
				searchButtonObj.SetActive(true);
			}
		}
	}

	void OnApplicationQuit()
	{
		// Quit and the back key both save with SAVE_PUSH_DELETE, so earlier local pushes are
		// replaced by one for the new estimated end time.
		SaveBattleData(SAVE_PUSH_DELETE);
	}

	public void BackKeyDataSave()
	{
		SaveBattleData(SAVE_PUSH_DELETE);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Nothing is saved while a reward ad is playing, so leaving the app for the ad neither
		// saves nor reloads the battle; outside a battle nothing is saved either.
		if (AppLovinManager.Instance.isPlayAd)
		{
			return;
		}
		if (isBattle == false)
		{
			return;
		}
		if (pauseStatus == true)
		{
			SaveBattleData(SAVE_PUSH_DELETE);
		}
		else
		{
			// On resume the game scene is reloaded, so Start runs again and CheckBattleData
			// credits the automatic damage dealt while paused.
			SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_GAME), true);

			GenieeManager.Instance.HideRectangleBannerAd();
		}
	}

	//服情報
	private void CreateCharaModel()
	{
		//charaClothe
		int charaClothesId = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_CLOTHES_ID, GameConstants.DEFAULT_CLOTHES_ID);
		// Clothes ids double as resource names: CHARA_PATH plus the id names the prefab to load.
		modelPrefab = Resources.Load<GameObject>(ResourcesConfig.CHARA_PATH + charaClothesId.ToString());
		modelObj = GameObjectFactory.CreateModelGameObject(modelPrefab, canvas);
		modelObj.name = "model";

		int akaneItem = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + GameConstants.DEFAULT_AKANE_CLOTHES_ID, 0);
		int aoiItem = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + GameConstants.DEFAULT_AOI_CLOTHES_ID, 0);

		// A sub-character is created only when its item flag is exactly 1; otherwise its TEL
		// button and shadow are shown instead.
		if (akaneItem == 1)
		{
			//サブキャラ茜
			subchara1Obj = CreateSubChara(
				PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_AKANE_CLOTHES_ID, GameConstants.DEFAULT_AKANE_CLOTHES_ID));
			subchara1Obj.transform.localPosition = new Vector3(250f, -404f, -605f);
		}
		else
		{
			//TEL
			telAkaneButton.gameObject.SetActive(true);
			akaneShadowImg.gameObject.SetActive(true);
			// Listeners are cleared first because this method runs again after every purchase, and
			// each run would otherwise add one more listener.
			telAkaneButton.onClick.RemoveAllListeners();
			telAkaneButton.onClick.AddListener(() => {
				SoundManager.Instance.PlaySE("Se/button_push");
				this.itemBuy(GameConstants.DEFAULT_AKANE_CLOTHES_ID);
			});
		}

		if (aoiItem == 1)
		{
			//サブキャラ葵
			subchara2Obj = CreateSubChara(
				PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_AOI_CLOTHES_ID, GameConstants.DEFAULT_AOI_CLOTHES_ID));
			subchara2Obj.transform.localPosition = new Vector3(-250f, -404f, -605f);
		}
		else
		{
			//TEL
			telAoiButton.gameObject.SetActive(true);
			aoiShadowImg.gameObject.SetActive(true);
			telAoiButton.onClick.RemoveAllListeners();
			telAoiButton.onClick.AddListener(() => {
				SoundManager.Instance.PlaySE("Se/button_push");
				this.itemBuy(GameConstants.DEFAULT_AOI_CLOTHES_ID);
			});
		}

		// Animators are looked up after both branches because the sub-character objects may have
		// just been created above.
		animator = modelObj.GetComponent<Animator>();
		if (subchara1Obj)
		{
			subCharaAnimater_1 = subchara1Obj.GetComponent<Animator>();
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2 = subchara2Obj.GetComponent<Animator>();
		}
	}

	/// <summary>
	/// Removes the models and hides all TEL buttons and shadows; CreateCharaModel then shows again
	/// only those whose character is still not owned.
	/// </summary>
	private void DestroyCharaModel()
	{
		UnityEngine.Object.Destroy(modelObj);
		this.telAkaneButton.gameObject.SetActive(false);
		this.akaneShadowImg.gameObject.SetActive(false);
		this.telAoiButton.gameObject.SetActive(false);
		this.aoiShadowImg.gameObject.SetActive(false);
		if (subchara1Obj)
		{
			UnityEngine.Object.Destroy(subchara1Obj);
		}
		if (subchara2Obj)
		{
			UnityEngine.Object.Destroy(subchara2Obj);
		}
	}

	/// <summary>
	/// スキル日にち更新
	/// </summary>
	private void CheckSkillAndThrough(DateTime now)
	{
		// The stored value is the full date-time text written by the skill button handler; both
		// times are reduced to yyyyMMdd, so only a change of calendar day, not 24 hours, resets
		// the count to 0.
		string lastSkillDate = PlayerPrefsUtil.LoadString(PlayerPrefsConfig.PREFS_KEY_SKILL_LAST_DATE);
		// When the stored string is empty the skill has no recorded use and nothing is reset.
		if (lastSkillDate != string.Empty)
		{
			string today = now.ToString("yyyyMMdd");
			string lastSkillDay = DateTime.Parse(lastSkillDate).ToString("yyyyMMdd");

			if (today != lastSkillDay)
			{
				PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES, 0);
			}
		}
	}

	/// <summary>
	/// TELボタンより
	/// サブキャラを呼ぶアイテムの購入
	/// </summary>
	private void itemBuy(int id)
	{
		MItem itemM = DataManager.Instance.GetMItemById(id);
		string target_item = PlayerPrefsConfig.PREFS_KEY_ITEM + id;
		// The balance is read when the popup opens and used later, when the player confirms.
		ulong money = PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY);

		PopupFactory.CreateSimpleYesNoPopup(itemM.detail + "にTELする", itemM.detail + "をよびますか？\n金額： " + this.ReplaceMoneyText(itemM.price), "呼ぶ",
			delegate() {
				// isBroken blocks purchases once the enemy has been defeated and the result
				// sequence is running.
				if (this.isBroken == false)
				{
					// First path: the saved balance alone covers the price, so pending getMoney
					// stays unbanked.
					if (money >= (ulong)itemM.price)
					{
						this.moneySave(money, itemM.price);

						//キャラの服を変えた情報をセーブ
						this.UpdatePrefsData();

						//PlayerPrefを買った服のIDをonに
						PlayerPrefsUtil.SaveInt(target_item, 1);

						//Player着せ替え
						this.DestroyCharaModel();

						//Player着せ替え
						this.CreateCharaModel();

						//TEL購入
						if (isBattle == true)
						{
							// When bought mid-battle, the freshly built models are turned and the
							// called character walks in and starts fighting.
							StartCoroutine(this.MyCharaBattleMotion(id));
						}

						//アイテムによるダメージ
						this.UpdateTotalDamageData();
					}
					else if (getMoney + money >= 400000)
					{
						// Second path: pending money is banked and zeroed first, then the price is
						// taken from the newly loaded balance, so the purchase can use money
						// earned in the current battle.
						this.saveData(getMoney);

						getMoney = 0;

						this.moneySave(PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY), itemM.price);

						//キャラの服を変えた情報をセーブ
						this.UpdatePrefsData();

						//PlayerPrefを買った服のIDをonに
						PlayerPrefsUtil.SaveInt(target_item, 1);

						//Player着せ替え
						this.DestroyCharaModel();

						//Player着せ替え
						this.CreateCharaModel();

						//TEL購入
						if (isBattle == true)
						{
							StartCoroutine(this.MyCharaBattleMotion(id));
						}

						//アイテムによるダメージ
						this.UpdateTotalDamageData();
					}
					else
					{
						//所持金額不足のエラーポップアップ
						PopupFactory.CreateSimplePopup("エラー", "所持金額が足りません", delegate() {
							return;
						});
					}
				}
			},
			"閉じる", delegate() {
				return;
		});
	}

	/// <summary>
	/// 金額を減らす
	/// </summary>
	public void moneySave(ulong money, int price)
	{
		//金額を減らす
		ulong saveMoney = money - (ulong)price;
		// The balance comes from the caller rather than being reloaded here, so the caller's value
		// must be current.
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, saveMoney);
	}

	/// <summary>
	/// バトル中断状態ならバトル再開
	/// そうでなければサーチボタン表示
	/// </summary>
	private void CheckBattleData(DateTime now, bool saveOk)
	{
		// saveOk is true only when every key written by SaveBattleData is present, as checked by
		// BattleDataSaveOk.
		if (saveOk == true)
		{
			int enemy_id = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID, 0);
			SoundManager.Instance.PlayBGM("Bgm/battle");

			// Pushes for this battle are removed because the app is open again before the
			// scheduled end.
			PushManager.Instance.DeleteAllLocalPush();

			hp = PlayerPrefsUtil.LoadLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP);
			limit_time_pref = PlayerPrefsUtil.LoadString(PlayerPrefsConfig.PREFS_KEY_BATTLE_LIMIT_DATE);
			enemy = DataManager.Instance.GetMEnemyById(enemy_id);
			// autoAttackDamage is the value stored at quit time, so offline damage uses the attack
			// power of that moment even if items changed since.
			autoAttackDamage = PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_AUTO_ATTACK_DAMAGE);

			//レアの場合
			if (enemy.type == GameConstants.RARE_ENEMY_TYPE)
			{
				// For a rare enemy, a limit already past ends the battle through
				// timeUp(BACK_GROUND) instead of resuming it; otherwise limit_time_pref is handed
				// to the enemy display in battleRestart.
				DateTime limit_time = DateTime.Parse(limit_time_pref);
				TimeSpan span = limit_time - now;
				TimeSpan zero = new TimeSpan(0, 0, 0);
				if (span <= zero)
				{
					StartCoroutine(this.timeUp(BACK_GROUND));
				}
				else
				{
					this.BattleRestartDataSet(now);
				}
			}
			else
			{
				this.BattleRestartDataSet(now);
			}
		}
		else
		{
			// 背景音楽変更
			SoundManager.Instance.PlayBGM("Bgm/home");

			// 滞在日数の残りがあるか
			if (osakaStayDays >= 1)
			{
				// Osaka stay days take precedence over Tokyo ones; when both are used up the
				// default map is chosen, saved and shown.
				mapId = GameConstants.OSAKA_MAP_ID;
				SetWhitePanel();
			}
			else if (tokyoStayDays >= 1)
			{
				mapId = GameConstants.TOKYO_MAP_ID;
			}
			else
			{
				mapId = GameConstants.DEFAULT_MAP_ID;
			}

			// データを保存
			PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_MAP_ID, mapId);
			this.ChangeBackGround(mapId);

			UpdateMapName();

			//レビュー保存と呼び出し
			playTimes = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_PLAY_TIMES, 0);
			// The review popup appears once, on the home screen when the play count is 3, and the
			// flag key stops it from showing again.
			if ((playTimes == 3) && (!PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_REVIEW_FLG)))
			{
				PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_REVIEW_FLG, 1);
				StartCoroutine(this.CreateReviewPopup());
			}

			string nextBattleTimeText = PlayerPrefsUtil.LoadString(PlayerPrefsConfig.PREFS_KEY_NEXT_BATTLE_DATE);
			// No stored next-battle time means no wait, so searching is allowed at once.
			if (nextBattleTimeText == string.Empty)
			{
				searchButtonObj.SetActive(true);
			}
			else
			{
				nextBattleTime = DateTime.Parse(nextBattleTimeText);
				TimeSpan span = nextBattleTime - now;
				TimeSpan zero = new TimeSpan(0, 0, 0);
				// While the wait is still running, the wait button is shown unless a reward ad
				// already unlocked searching (flag 1).
				if (span >= zero)
				{
					if (PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_SEARCH_BUTTON_FLG, 0) == 1)
					{
						searchButtonObj.SetActive(true);
					}
					else
					{
						waitButtonObj.SetActive(true);
					}
				}
				else
				{
					searchButtonObj.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// バトル中断後再開する時の処理。
	/// </summary>
	/// <param name="now"> 現在の日付データ </param>
	private void BattleRestartDataSet(DateTime now)
	{
		//中断した時間
		string battle_quit_time = PlayerPrefsUtil.LoadString(PlayerPrefsConfig.PREFS_KEY_BATTLE_QUIT_DATE);
		// Both dates were written by SaveBattleData with DateTime.ToString and are read back with
		// DateTime.Parse, so they must round-trip under the same culture.
		DateTime battle_quit_time_dt = DateTime.Parse(battle_quit_time);
		string estimate_end_time = PlayerPrefsUtil.LoadString(PlayerPrefsConfig.PREFS_KEY_BATTLE_ESTIMATE_END_DATE);
		DateTime estimate_end_time_dt = DateTime.Parse(estimate_end_time);

		// レベルの取得
		this.EnemyLevelCheck(enemy.id);

		//バトル画面へ
		if (estimate_end_time_dt > now)
		{
			//中断時間から今までの秒数
			TimeSpan battle_quit_timespan = now - battle_quit_time_dt;
			long quit_seconds = battle_quit_timespan.Ticks / TimeSpan.TicksPerSecond;
			Debug.Log("中断時間から今までの秒数：" + quit_seconds);

			//攻撃力×quit_seconds = 中断時間から今までの間の攻撃力
			getMoney = (ulong)quit_seconds * autoAttackDamage;

			isBattle = true;
		}
		else
		{
			// Otherwise the enemy would already be beaten, so the whole remaining hp becomes
			// pending money; isBattle stays false, battleRestart brings hp to 0 and the first
			// automatic attack a second later runs the defeat path.
			getMoney = (ulong)hp;
		}

		this.battleRestart();
	}

	/// <summary>
	/// バトルデータがきちんと保存されていることをチェック
	/// </summary>
	private bool BattleDataSaveOk()
	{
		//enemyid
		if (!PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID))
		{
			this.deletePrefsData();
			return false;
		}
		//hp
		if (!PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP))
		{
			this.deletePrefsData();
			return false;
		}
		//バトル中断時間
		if (!PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_BATTLE_QUIT_DATE))
		{
			this.deletePrefsData();
			return false;
		}
		//自動攻撃値
		if (!PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_AUTO_ATTACK_DAMAGE))
		{
			this.deletePrefsData();
			return false;
		}
		//自動攻撃で倒せる時間
		if (!PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_BATTLE_ESTIMATE_END_DATE))
		{
			this.deletePrefsData();
			return false;
		}
		return true;
	}

	/// <summary>
	/// バトル中断データを保存
	/// </summary>
	// @param	checkFlg	プッシュ通知を登録し直すか判定するフラグ
	private void SaveBattleData(int checkFlg)
	{
		// Only a running battle is written; after defeat, through or time-up isBattle is false and
		// nothing is saved.
		if (isBattle == true)
		{
			//敵id
			PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID, enemy.id);
			//敵残りhp
			PlayerPrefsUtil.SaveLong(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP, hp);
			//所持しているお金（保存している額＋獲得予定）
			this.saveData(getMoney);
			// Pending money is banked and zeroed, so on resume getMoney holds only the damage
			// credited for the time away and nothing is counted twice.
			getMoney = 0;
			//バトル中断時間
			DateTime now = DateTime.Now;
			PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_QUIT_DATE, now.ToString());
			// Seconds until automatic attacks alone would empty hp: 6000 hp at 50 per second gives
			// 120, so the estimated end is now plus 120 seconds.
			ulong defeat_seconds = (ulong)hp / (ulong)attackData["autoAttack"];
			DateTime estimate_end_date = now.AddSeconds(defeat_seconds);
			Debug.Log("バトル中断時間：" + now);
			Debug.Log("敵のこりHP：" + hp);
			Debug.Log("自動攻撃で撃破できる残り秒数：" + defeat_seconds);
			Debug.Log("自動攻撃で撃破できる時間：" + estimate_end_date);
			//自動攻撃値
			PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_AUTO_ATTACK_DAMAGE, (ulong)attackData["autoAttack"]);
			//自動攻撃で倒せる時間
			PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_ESTIMATE_END_DATE, estimate_end_date.ToString());

			// SAVE_PUSH_KEEP, used when the footer changes scene, saves the battle but leaves the
			// scheduled pushes as they are.
			if (checkFlg == SAVE_PUSH_DELETE)
			{
				PushManager.Instance.DeleteAllLocalPush();
				PushManager.Instance.SetLocalPush(estimate_end_date, StringConstants.PUSH_WORDS, StringConstants.PUSH_TAG);
			}
		}
	}

	/// <summary>
	/// ボタンイベントを設定する
	/// </summary>
	private void SetEvent()
	{
		// Search hides itself and opens the enemy-search popup; that popup's completion callback
		// clears the wait-skip flag and starts the encounter.
		searchButton.onClick.AddListener(() =>
		{
			SoundManager.Instance.PlaySE("Se/button_push");

			//二回押し防止
			searchButton.enabled = false;
			searchButtonObj.SetActive(false);

			// 敵出現ポップアップ作成
			GameObject childObj = GameObjectFactory.CreateGameObject(this.searchPopupPrefab, null);
			PopupFactory.MakePopupWindow(childObj);

			// ポップアップ演出
			EnemySearchPopupEntity script = childObj.GetComponent<EnemySearchPopupEntity>();
			script.Init(() =>
			{
				PlayerPrefsUtil.Delete(PlayerPrefsConfig.PREFS_KEY_SEARCH_BUTTON_FLG);
				encount();
			});
			script.Show(true);
		});

		AttackButton.onClick.AddListener(() =>
		{
			this.attack(ATTACK_KIND_ONTAP);
		});

		// Watching a reward ad skips the remaining wait; flag 1 makes CheckBattleData show the
		// search button on later loads until the next search clears it.
		waitButton.onClick.AddListener(() =>
		{
			SoundManager.Instance.PlaySE("Se/button_push");

			PopupFactory.CreateSimpleYesNoPopup("動画を見てすぐに探索", "動画を見ますか？", "動画を見る",
				delegate()
				{
					//報酬有りの場合
					print("start reward");
					AppLovinManager.Instance.ShowReward(delegate (){
						print("end reward");
						//待機ボタン処理
						PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_SEARCH_BUTTON_FLG, 1);
						this.waitButtonObj.SetActive(false);
						this.searchButtonObj.SetActive(true);
					}, null);
				}, "閉じる",
				delegate()
				{
				});
		});

		//スルーボタン
		this.footer.SetThroughButtonClickEvent(delegate() {
			SoundManager.Instance.PlaySE("Se/button_push");

			PopupFactory.CreateSimpleYesNoPopup("★スルー★", "この男イケてないから、スマホで動画でも見ながらスルーしよーっと♪", "動画をみる",
				delegate()
				{
					//報酬有りの場合
					if (this.isAttacking == true)
					{
						// isAttacking is cleared before the ad so the AutoAttack loop stops
						// dealing damage while it plays; the cancel callback restores the attack
						// button and the flag.
						this.isAttacking = false;
						this.AttackButtonObj.SetActive(false);
						this.footer.SetThroughButton();

						print("start reward");
						AppLovinManager.Instance.ShowReward(delegate() {
							print("end reward");
							StartCoroutine(this.through_motion());
						}, delegate() {
							// 途中で止めて動画閉じられた時バトルに戻す
							this.isAttacking = true;
							this.AttackButtonObj.SetActive(true);
							this.footer.throughButtonSetActive();
						});
					}
				}, "見ない",
				delegate()
				{
				});
		});

		this.footer.SetSkillButtonClickEvent(delegate()
		{
			//回数加算して保存
			int times = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES, 0);
			// The count is incremented and saved before the limit check, so a press past the limit
			// is still counted until a reward ad resets it to 0.
			times++;
			PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES, times);

			//今の時間保存
			DateTime now = DateTime.Now;
			// This time is what CheckSkillAndThrough compares with today on the next Start.
			PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_SKILL_LAST_DATE, now.ToString());

			int skillTimes = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES, 0);
			Debug.Log("スキル使用回数：" + skillTimes);
			// 3以上押せないように
			if (skillTimes > GameConstants.SKILL_LIMIT_TIMES)
			{
				PopupFactory.CreateSimpleYesNoPopup("スキル使用回数オーバー", "動画を見るとスキル制限回数をリセットすることができる。", "動画をみる",
					delegate()
					{
						//報酬有りの場合
						print("start reward");
						AppLovinManager.Instance.ShowReward(delegate() {
							print("end reward");
							//スキル使用回数のリセット
							PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES, 0);
							footer.skillButtonSetActive();
						}, null);
					}, "見ない",
					delegate()
					{
					});
			}
			else
			{
				StartCoroutine(this.skillAction());

				// With a limit of N, presses 1 to N run the skill and the Nth disables the button;
				// a count above N opens the ad popup instead.
				if (skillTimes == GameConstants.SKILL_LIMIT_TIMES)
				{
					footer.SkillButtonNotActive();
				}
			}
		});

		//フッターのボタンタップシーンに遷移できるように
		this.footer.GetComponent<Footer>().sceneChangeEvent +=
			new Footer.SceneChangeEvent(delegate()
			{
				this.enemyGroup.DestroyBalloonImage();
				this.SaveBattleData(SAVE_PUSH_KEEP);
			});

		//バトル中、時間切れ呼び出し
		this.enemyGroup.enemyTimeUpEvent +=
			new Enemy.EnemyTimeUpEvent(delegate()
			{
				// A time-up reported by the enemy display ends the battle through the foreground
				// path, with its flee animation and money save.
				StartCoroutine(this.timeUp(FORE_GROUND));
			});

		//シェア
		this.screenCapture.finishCapture += 
			new Evolve.Util.ScreenCapture.FinishCapture(delegate (Evolve.Util.ScreenCapture.CaptureResult result) {
				// After the result-screen capture finishes, the image is shared, with the
				// drop-item popup passed as the follow-up callback.
				this.ShareSns(result.sprite,
					delegate() {
						CreateItemDropPopUp(this.dropItem);
					});
			});
	}

	/// <summary>
	/// チュートリアルを呼び出すかの判定
	/// </summary>
	private void CreateTutorialPopup()
	{
		if (!PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_FIRST_MAIN_SCENE))
		{
			//チュートリアルポップアップ
			GameObjectFactory.CreateGameObject(ResourcesConfig.PREFAB_PATH + "Common/Prologue-Popup", null);
		}
	}

	/// <summary>
	/// レビュー誘導ポップアップを呼び出す（３回目の時に呼ぶ）
	/// </summary>
	private IEnumerator CreateReviewPopup()
	{
		// Waits frame by frame until the scene load finishes so the popup isn't created during the
		// transition.
		while (SceneManager.Instance.isSceneLoad == true)
		{
			yield return null;
		}
		PopupFactory.CreateSimpleYesNoPopup(string.Empty, StringConstants.REVIEW_WORDS, "楽しい！",
			delegate ()
			{
				Application.OpenURL(BaseConfig.APP_ANDROID_STORE_URL);
			}, "断る",
			delegate ()
			{
			});
	}

	/// <summary>
	/// ファーストチュートリアルポップアップを呼び出す
	/// </summary>
	private IEnumerator CreateFirstBattlePopup()
	{
		while (SceneManager.Instance.isSceneLoad == true)
		{
			yield return null;
		}
		PopupFactory.CreateSimplePopup("金持ち発見！", "金持ちを見つけた！\nタップしたり、放置しているとお金を巻き上げる事ができるよ。", delegate()
		{
			// Closing the popup sets the first-encounter flag, so battle() shows it only until it
			// has been dismissed once.
			PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_FIRST_ENCOUNT, 1);
		}, false);
	}

	/// <summary>
	/// backbar 次の戦闘までの時間アップデート
	/// </summary>
	/// <param name="waitTime"> 次の戦闘まで残り時間 </param>
	private void waitTimeUpdate(TimeSpan waitTime)
	{
		//ゲージ作成
		long waitTicks = waitTime.Ticks;
		//15分（待機時間）
		long maxWaitTime = TimeSpan.FromMinutes(15).Ticks;

		// Elapsed part of the 15-minute wait, the same interval broken adds to the next battle
		// time.
		long elapsedTicks = maxWaitTime - waitTicks;

		var targetData = elapsedTicks.ToString();
		// Fifteen minutes is 9,000,000,000 ticks, ten digits, so the first three of ten
		// zero-padded digits are whole seconds (max 900). With 5 minutes left, elapsed is
		// 6,000,000,000 ticks, giving 600 / 900 = 0.667 fill.
		if (targetData.Length <= 9)
		{
			targetData = elapsedTicks.ToString().PadLeft(10, '0');
			targetData = targetData.Substring(0, 3);
		}
		else
		{
			targetData = targetData.Substring(0, 3);
		}
		var MaxTargetData = maxWaitTime.ToString().Substring(0, 3);

		//double型に変更
		double target = double.Parse(targetData);
		double max = double.Parse(MaxTargetData);

		var fillRate = System.Math.Round(target / max, 3);

		nextBar.GetComponent<Image>().fillAmount = (float)fillRate;

		// TimeSpan text is hh:mm:ss.fffffff, so characters 3 to 7 are mm:ss; 00:04:59.5 shows
		// 04:59.
		NextButtleTimeText.text = waitTime.ToString().Substring(3, 5);
	}

	/// <summary>
	/// 背景を変える
	/// </summary>
	private void ChangeBackGround(int id)
	{
		Sprite sprite = Resources.Load<Sprite>(ResourcesConfig.BACKGROUND_PATH + id);
		background.GetComponent<Image>().sprite = sprite;
	}

	/// <summary>
	/// プレハブを生成してオブジェクトを返す（サブキャラ用）
	/// </summary>
	/// <param name="charaId"> PlayerPrefabに保存されているキャラクターID </param>
	/// <returns> 生成したプレハブ </returns>
	private GameObject CreateSubChara(int charaId)
	{
		GameObject model = Resources.Load<GameObject>(ResourcesConfig.CHARA_PATH + charaId);
		return GameObjectFactory.CreateModelGameObject(model, this.canvas);
	}

	/// <summary>
	/// 遭遇判定
	/// </summary>
	public void encount()
	{
		//新規判定用
		isBroken = false;
		//ガメる予定金額
		getMoney = 0;
		//中断から再開したレア敵の制限時間は使わない
		limit_time_pref = null;
		//遭遇判定
		int enemy_id = RamdamEnemy(this.mapId);
		//敵のステータスを取り出す
		enemy = DataManager.Instance.GetMEnemyById(enemy_id);
		//レベルに応じたプレースホルダー（体力）の設定
		this.EnemyLevelCheck(enemy_id);
		// A new encounter starts at full hp for the enemy's stored level.
		hp = enemyHp;
		//敵のID確認
		Debug.Log("敵のID：" + enemy.id);

		//バトル開始時間を保存
		DateTime now = DateTime.Now;
		// The start time is read only by broken, to show how long the fight took.
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_START_DATE, now.ToString());

		//レア限定のタイムリミット設定
		if((enemy.type == GameConstants.RARE_ENEMY_TYPE) && this.limit_time_pref == null)
		{
			// Rare enemies get a deadline limit_time minutes from now, stored so a resumed battle
			// can check it.
			DateTime limit_time = now.AddMinutes(enemy.limit_time);
			PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_BATTLE_LIMIT_DATE, limit_time.ToString());
			Debug.Log("レア敵タイムリミット：" + limit_time.ToString());
		}

		// isBattle is set before the entry animation, so a pause during it already saves the
		// battle.
		isBattle = true;

		StartCoroutine(this.encountMotion());

		// BGMをバトルに変える
		SoundManager.Instance.PlayBGM("Bgm/battle");

		// Footer buttons stay disabled during the entry animation; battle() enables them.
		footer.SetButtonsNotActive();
	}

	/// <summary>
	/// 敵のレベル確認
	/// </summary>
	/// <param name="id"> 敵id </param>
	private void EnemyLevelCheck (int id)
	{
		//レベルを取得、なければ１
		this.enemyLevel = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_ENEMY + id, 1);
		// レベル100で固定
		if (this.enemyLevel >= GameConstants.MAX_LEVEL)
		{
			// Stored levels at or above MAX_LEVEL are held there. Formula example: minhp 1000,
			// maxhp 11000, level 51 gives 10000 × 50 / 100 = 5000, so enemyHp is 6000; level 1
			// always gives minhp. The id only selects the level key; enemy must already be set.
			this.enemyLevel = GameConstants.MAX_LEVEL;
		}

		// 最大と最小から乗算級数で算出
		// minHp + （（maxHp - minHp） × （レベル - 1） ÷ 100）を切り捨て
		// hpMaxとHPの差
		long hpDistance = enemy.maxhp - enemy.minhp;
		// hpMaxとHPの差　×　レベルの差
		long sa = ((hpDistance * (enemyLevel - 1)) / 100);
		// 相手の最小HP + sa
		enemyHp = enemy.minhp + sa;

		//HP確認
		Debug.Log("敵のHP：" + enemyHp);
	}

	/// <summary>
	/// 遭遇時演出
	/// </summary>
	private IEnumerator encountMotion()
	{
		// Entry timeline: walking for 2 seconds, then the enemy fades in, then 1.5 seconds before
		// the fighting poses and battle().
		MyCharaRunning();
		enemyGroup.encountSpine(enemy.id, enemyLevel);
		yield return new WaitForSeconds(2);
		enemyGroup.enemyFadeIn(enemy.id, enemy.type, enemy.name, enemy.limit_time, GameConstants.NORMAL_FADEIN_FLG);
		yield return new WaitForSeconds(1.5f);
		animator.SetTrigger("fighting");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("fighting");
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("fighting");
		}

		battle();
	}

	/// <summary>
	/// 遭遇時足音
	/// </summary>
	private void MyCharaRunning()
	{
		// Each model is turned 180 degrees here; broken's win pose and the through popup turn them
		// back.
		animator.SetTrigger("walking");
		modelObj.transform.Rotate(new Vector3(0, 180, 0));
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("walking");
			subchara1Obj.transform.Rotate(new Vector3(0, 180, 0));
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("walking");
			subchara2Obj.transform.Rotate(new Vector3(0, 180, 0));
		}
	}

	//サブキャラ登場モーション
	private IEnumerator MyCharaBattleMotion(int id)
	{
		// The main model, and any sub-character already present, turn and switch to the
		// not-finished state, while the called character turns, walks in and starts fighting after
		// 2 seconds.
		modelObj.transform.Rotate(new Vector3(0, 180, 0));
		animator.SetTrigger("notfinished");
		//茜を呼ぶ
		if (id == GameConstants.DEFAULT_AKANE_CLOTHES_ID)
		{
			//すでに葵が戦闘してたら葵変身解除
			if (subchara2Obj)
			{
				subchara2Obj.transform.Rotate(new Vector3(0, 180, 0));
				subCharaAnimater_2.SetTrigger("notfinished");
			}

			//茜を登場
			subchara1Obj.transform.Rotate(new Vector3(0, 180, 0));
			subCharaAnimater_1.SetTrigger("walking");

			yield return new WaitForSeconds(2f);

			//バトル
			subCharaAnimater_1.SetTrigger("fighting");
		}

		//葵を呼ぶ
		if (id == GameConstants.DEFAULT_AOI_CLOTHES_ID)
		{
			//すでに茜が戦闘してたら茜変身解除
			if (subchara1Obj)
			{
				subchara1Obj.transform.Rotate(new Vector3(0, 180, 0));
				subCharaAnimater_1.SetTrigger("notfinished");
			}

			//葵を登場
			subchara2Obj.transform.Rotate(new Vector3(0, 180, 0));
			subCharaAnimater_2.SetTrigger("walking");

			yield return new WaitForSeconds(2f);

			//バトル
			subCharaAnimater_2.SetTrigger("fighting");
		}
	}

	/// <summary>
	/// 戦闘アクションはじめ
	/// </summary>
	private void battle()
	{
		if (PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_FIRST_ENCOUNT, 0) == 0)
		{
			StartCoroutine(this.CreateFirstBattlePopup());
		}

		//戦闘呼び出し
		SoundManager.Instance.PlayBGM("Bgm/battle");

		footer.SetButtonsActive();

		// Only shadows still showing, for characters not yet owned, get the battle-time back
		// image.
		if (telAkaneButton.gameObject.activeInHierarchy)
		{
			Sprite akaneShadowSprite = Resources.Load<Sprite>(ResourcesConfig.CHARA_SHADOW_PATH + "akane_back");
			akaneShadowImg.sprite = akaneShadowSprite;
		}
		if (telAoiButton.gameObject.activeInHierarchy)
		{
			Sprite aoiShadowSprite = Resources.Load<Sprite>(ResourcesConfig.CHARA_SHADOW_PATH + "aoi_back");
			aoiShadowImg.sprite = aoiShadowSprite;
		}

		isAttacking = true;

		//スルーボタン有効
		this.footer.throughButtonSetActive();

		//スキルの使用回数確認
		footer.SetSkillButton();
		int times = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_SKILL_TIMES, 0);
		Debug.Log("スキル使用回数　　戦闘開始" + times);
		// The skill button is enabled only while today's count is below the limit.
		if (times >= GameConstants.SKILL_LIMIT_TIMES)
		{
			footer.SkillButtonNotActive();
		}
		else
		{
			footer.skillButtonSetActive();
		}

		//タップ攻撃ボタン設置
		AttackButtonObj.SetActive(true);
		// As last sibling the attack button is drawn above the other canvas children, so taps
		// reach it.
		AttackButtonObj.transform.SetAsLastSibling();

		//レベルをセットする
		enemyGroup.SetEnemyLevel(this.enemyLevel);

		//自動攻撃
		StartCoroutine(this.AutoAttack());
	}

	/// <summary>
	/// 自動攻撃
	/// </summary>
	private IEnumerator AutoAttack()
	{
		// isAttacking is checked again after each one-second wait, so a defeat, through or time-up
		// during the wait stops the loop without one more hit.
		while (isAttacking)
		{
			//1秒ごとに自動攻撃を呼んでいる
			yield return new WaitForSeconds(1);
			if (isAttacking) attack(ATTACK_KIND_AUTO);
		}
	}

	/// <summary>
	/// 攻撃処理
	/// </summary>
	private void attack(int attackKind)
	{
		//hpがなくなったら攻撃停止
		if (this.hp <= 0)
		{
			// Defeat runs on the attack call after hp reaches 0, not on the hit that empties it.
			this.AttackButtonObj.SetActive(false);
			this.footer.SetSkillButton();
			this.isAttacking = false;
			this.isBattle = false;

			// isBroken makes the defeat path run once even when several attack calls arrive;
			// pending money is banked before broken starts.
			if (!this.isBroken)
			{
				this.isBroken = true;

				this.saveData(this.getMoney);
				enemyGroup.ClearHpBar();
				StartCoroutine(this.broken());
			}
		}
		else
		{
			//アイテムで増えたダメージ計算(手動攻撃)
			if (attackKind == ATTACK_KIND_ONTAP)
			{
				// Example: tapAttack 100 and a factor of 107 give 107, doubled to 214 against a
				// rare enemy. Unity's integer Random.Range excludes its upper bound, so the factor
				// runs from 95 to 114.
				damage = (ulong)attackData["tapAttack"];
				//タップ攻撃数値のゆらぎ95〜115、小数第一位切り捨て
				int tapDamagePercent = UnityEngine.Random.Range(95, 115);
				damage = (ulong)((long)damage * tapDamagePercent) / 100;
				//レアは2倍
				if (enemy.type == GameConstants.RARE_ENEMY_TYPE)
				{
					damage = damage * 2;
				}

				this.TapCharaMotion(damage, attackKind);
			}
			//アイテムで増えたダメージ計算(自動攻撃)
			else if (attackKind == ATTACK_KIND_AUTO)
			{
				//自動攻撃力
				this.autoAttackDamage = (ulong)attackData["autoAttack"];

				// The automatic value is re-read on every hit, so a purchase that changes
				// attackData affects the next hit.
				damage = this.autoAttackDamage;
				//レアは2倍
				if (enemy.type == GameConstants.RARE_ENEMY_TYPE)
				{
					damage = damage * 2;
				}

				this.charaMotion(this.damage, attackKind);
			}
			//スキル
			else if (attackKind == ATTACK_KIND_SKILL)
			{
				// Skill damage is a percentage of the enemy's full hp, not of what is left:
				// enemyHp 6000 at 10 percent deals 600, or 1200 against a rare enemy.
				double skillPercent = attackData["skillAttack"];

				double skillDamage = this.enemyHp * skillPercent / 100;
				Debug.Log("スキルダメージ" + skillDamage);

				this.damage = (ulong)skillDamage;
				//レアは2倍
				if (enemy.type == GameConstants.RARE_ENEMY_TYPE)
				{
					damage = damage * 2;
				}
				StartCoroutine(this.skillEffect(this.damage));
			}

			Debug.Log("攻撃力:" + damage);

			//相手の残りHPが自分のダメージよりも小さかったら、次の数値の表示時自分の攻撃力が反映されて相手の残HPが0未満になる
			if (hp < (long)damage)
			{
				// Clamping keeps hp at 0 rather than negative and makes the money gained equal the
				// hp removed: with 50 hp left, 214 damage deals 50.
				damage = (ulong)hp;
			}

			hp = hp - (long)damage;	//ダメージ減る

			//バー減る
			enemyGroup.hpDown(enemy.id, this.enemyHp, damage, -1f);

			//タップしたぶん貯る
			getMoney = getMoney + damage;
			// getMoney grows by exactly the damage dealt, so at defeat it equals the hp removed
			// since it was last zeroed.
			this.UpdateHeader(getMoney);
			Debug.Log("攻撃累計/手に入れた金額：" + getMoney);
			Debug.Log("敵残りHP：" + hp);
		}
	}

	/// <summary>
	/// 自動攻撃モーション
	/// </summary>
	private void charaMotion(ulong attackDamage, int kind)
	{
		// Unity's integer Random.Range excludes 3, so rnd is 1 (punch, first effect animation) or
		// 2 (kick, second effect animation).
		int rnd = UnityEngine.Random.Range(1, 3);
		if (rnd == 1)
		{
			//パンチ
			animator.SetTrigger("punching");
			if (subchara1Obj)
			{
				subCharaAnimater_1.SetTrigger("punching");
			}
			if (subchara2Obj)
			{
				subCharaAnimater_2.SetTrigger("punching");
			}
			this.attackEffect(rnd, attackDamage, kind);
		}
		else
		{
			//キック
			animator.SetTrigger("kicking");
			if (subchara1Obj)
			{
				subCharaAnimater_1.SetTrigger("kicking");
			}
			if (subchara2Obj)
			{
				subCharaAnimater_2.SetTrigger("kicking");
			}
			this.attackEffect(rnd, attackDamage, kind);
		}
	}

	/// <summary>
	/// タップ攻撃モーション
	/// </summary>
	private void TapCharaMotion(ulong attackDamage, int kind)
	{
		// Taps cycle right punch, left punch, kick; after the kick the counter is reset to 0
		// before attackEffect, so the three taps pass 1, 2 and 0 and only the first uses the first
		// effect animation.
		tapAttackTimes++;
		if (tapAttackTimes == 1)
		{
			//パンチ
			animator.SetTrigger("tappunchright");
			if (subchara1Obj)
			{
				subCharaAnimater_1.SetTrigger("tappunchright");
			}
			if (subchara2Obj)
			{
				subCharaAnimater_2.SetTrigger("tappunchright");
			}
		}
		else if (tapAttackTimes == 2)
		{
			//左パンチ
			animator.SetTrigger("tappunchleft");
			if (subchara1Obj)
			{
				subCharaAnimater_1.SetTrigger("tappunchleft");
			}
			if (subchara2Obj)
			{
				subCharaAnimater_2.SetTrigger("tappunchleft");
			}
		}
		else
		{
			//キック
			animator.SetTrigger("tapkick");
			if (subchara1Obj)
			{
				subCharaAnimater_1.SetTrigger("tapkick");
			}
			if (subchara2Obj)
			{
				subCharaAnimater_2.SetTrigger("tapkick");
			}
			tapAttackTimes = 0;
		}
		this.attackEffect(tapAttackTimes, attackDamage, kind);
	}

	/// <summary>
	/// 攻撃演出
	/// </summary>
	// @param	attackDamage	攻撃力
	// @param	kind			攻撃タイプ
	private void attackEffect(int randam, ulong attackDamage, int kind)
	{
		//自動攻撃
		if (kind == ATTACK_KIND_AUTO)
		{ 
			//autoAttackEffectObjに攻撃エフェクト
			string EffectFilePath = ResourcesConfig.EFFECT_SPINE_PATH + "attackeffect/effect_SkeletonData";
			// Automatic hits reuse one scene effect object: the skeleton is reloaded and the
			// object moved to a random point on each hit.
			SkeletonDataAsset skeletonDataAsset = Resources.Load(EffectFilePath) as SkeletonDataAsset;
			autoSpineHelper.LoadAnimation(skeletonDataAsset, ProjectSpineUtil.PLAYER.DEFAULT_SKIN_NAME, ProjectSpineUtil.PLAYER.MN_ATTACK_1, false);

			//ランダムな位置にする
			autoAttackEffectObj.transform.position = new Vector3(UnityEngine.Random.Range(-1.9f, 1.9f), UnityEngine.Random.Range(-1.9f, 1.9f), 0);


			if (randam == 1)
			{
				autoSpineHelper.PlayAnimation(ProjectSpineUtil.PLAYER.MN_ATTACK_1, false);
			}
			else
			{
				autoSpineHelper.PlayAnimation(ProjectSpineUtil.PLAYER.MN_ATTACK_2, false);
			}

			StartCoroutine(this.ShowDamage(attackDamage, kind));
		}
		//タップ攻撃
		else if (kind == ATTACK_KIND_ONTAP)
		{
			//タップ攻撃スパインを生成
			GameObject TapEffectObj = GameObjectFactory.CreateGameObject(tapSpinePrefab, enemyGroupObj);
			SpineGameObjectHelper tapSpinehelper = TapEffectObj.GetComponent<SpineGameObjectHelper>();

			//タップ攻撃	
			string EffectFilePath = ResourcesConfig.EFFECT_SPINE_PATH + "tapattackeffect/effect_SkeletonData";
			SkeletonDataAsset skeletonDataAsset = Resources.Load(EffectFilePath) as SkeletonDataAsset;
			tapSpinehelper.LoadAnimation(skeletonDataAsset, ProjectSpineUtil.PLAYER.DEFAULT_SKIN_NAME, ProjectSpineUtil.PLAYER.MN_ATTACK_1, false);

			//ランダムな位置にする
			TapEffectObj.transform.position = new Vector3(UnityEngine.Random.Range(-1.9f, 1.9f), UnityEngine.Random.Range(-1.9f, 1.9f), -8);

			if (randam == 1)
			{
				tapSpinehelper.PlayAnimation(ProjectSpineUtil.PLAYER.MN_ATTACK_1, false);
			}
			else
			{
				tapSpinehelper.PlayAnimation(ProjectSpineUtil.PLAYER.MN_ATTACK_2, false);
			}

			StartCoroutine(this.ShowDamage(attackDamage, kind, TapEffectObj, tapSpinehelper));
		}
	}

	/// <summary>
	/// バトル中のダメージ表記
	/// </summary>
	/// <param name="attackDamage"> 攻撃力 </param>
	/// <param name="kind"> 攻撃の種類（0=自動、1=タップ、2=スキル） </param>
	/// <param name="spineObj"> スパインを呼ぶオブジェクト </param>
	/// <param name="spineHelper"> スパインのヘルパー </param>
	private IEnumerator ShowDamage(ulong attackDamage, int kind, GameObject spineObj = null, SpineGameObjectHelper spineHelper = null)
	{
		// A number and a money image are created for every hit, and the number follows the
		// effect's "number" bone. Timeline: the money image scales in over 0.5 s, starts moving
		// and fading at 0.2 s, and both objects are destroyed 0.5 s later, 0.7 s in all.
		GameObject damageObject = AttackDamageCalculate(attackDamage);

		GameObject moneyObject = GameObjectFactory.CreateGameObject(moneyImagePrefab, enemyGroupObj);

		if (kind == ATTACK_KIND_AUTO)
		{
			//スパイン位置取得
			Vector3 pos = autoAttackEffectObj.transform.localPosition;
			//number表示
			autoSpineHelper.FollowBone("number", damageObject);
			//円ダメージの表示
			moneyObject.transform.localPosition = pos;
			iTween.ScaleFrom(moneyObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.5f));	//表示
			yield return new WaitForSeconds(0.2f);
			iTween.MoveTo(moneyObject, iTween.Hash("y", moneyObject.transform.position.y - 0.3f, "time", 4)); //上昇移動
			moneyObject.GetComponent<Evolve.UI.ImageTweenAlpha>().Init(0.5f, Evolve.UI.ImageTweenAlpha.TWEEN_TYPE.GRADUALLY);
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Object.Destroy(damageObject);
			UnityEngine.Object.Destroy(moneyObject);
		}
		else if (kind == ATTACK_KIND_ONTAP)
		{
			//スパイン位置取得
			Vector3 pos = spineObj.transform.localPosition;
			//number表示
			spineHelper.FollowBone("number", damageObject);
			//円ダメージの表示
			moneyObject.transform.localPosition = pos;
			iTween.ScaleFrom(moneyObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.5f));	//表示
			yield return new WaitForSeconds(0.2f);
			iTween.MoveTo(moneyObject, iTween.Hash("y", moneyObject.transform.position.y - 0.3f, "time", 4)); //上昇移動
			moneyObject.GetComponent<Evolve.UI.ImageTweenAlpha>().Init(0.5f, Evolve.UI.ImageTweenAlpha.TWEEN_TYPE.GRADUALLY);
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Object.Destroy(damageObject);
			// Only tap effects are destroyed here; the automatic effect object is shared and
			// stays.
			UnityEngine.Object.Destroy(spineObj);
			UnityEngine.Object.Destroy(moneyObject);
		}
	}

	/// <summary>
	/// タップ攻撃のダメージ計算
	/// </summary>
	private GameObject AttackDamageCalculate(ulong damage)
	{
		//表記　4けたごと
		string damageString = damage.ToString().PadLeft(12, '0');
		// Damage is padded to 12 digits and split into three four-digit groups; only the highest
		// non-zero group is shown, with its own prefab. 123456789 becomes 000123456789, so chou is
		// 0001 and the text is 1.
		string chou = damageString.Substring(0, 4);
		string oku = damageString.Substring(4, 4);
		string man = damageString.Substring(8, 4);

		GameObject bakudanObj;
		string damageText;
		if (chou != ZERO_4)
		{
			damageText = chou.TrimStart(ZERO_CHARS);
			damageText = damageText + "\n";
			bakudanObj = GameObjectFactory.CreateGameObject(chouDamagePrefab, this.enemyGroupObj);
		}
		else if (oku != ZERO_4)
		{
			damageText = oku.TrimStart(ZERO_CHARS);
			damageText = damageText + "\n";
			bakudanObj = GameObjectFactory.CreateGameObject(okuDamagePrefab, this.enemyGroupObj);
		}
		else
		{
			damageText = man.TrimStart(ZERO_CHARS);
			damageText = damageText + "\n";
			// Zero damage leaves every group at 0000 and the trimmed text empty, so 0 is shown.
			if (man == ZERO_4)
			{
				damageText = "0";
			}
			bakudanObj = GameObjectFactory.CreateGameObject(manDamagePrefab, this.enemyGroupObj);
		}
		GameObject damageObj = bakudanObj.transform.FindChild("damageText").gameObject;
		damageObj.GetComponent<Text>().text = damageText;
		return bakudanObj;
	}

	/// <summary>
	/// - スキルアクション。
	/// </summary>
	private IEnumerator skillEffect(ulong damage)
	{
		//音
		SoundManager.Instance.PlaySE("Se/skill_sound");

		string EffectFilePath = ResourcesConfig.EFFECT_SPINE_PATH + "skilleffect/effect_SkeletonData";
		SkeletonDataAsset skeletonDataAsset = Resources.Load(EffectFilePath) as SkeletonDataAsset;
		skillspineHelper.LoadAnimation(skeletonDataAsset, ProjectSpineUtil.PLAYER.DEFAULT_SKIN_NAME, ProjectSpineUtil.PLAYER.MN_SKILL, false);
		this.skillspineHelper.PlayAnimation(ProjectSpineUtil.PLAYER.MN_SKILL, false);
		//最前面に出して演出
		skillspineHelper.SetSortingLayer(15000);

		//ダメージ文字番号の呼び出し
		GameObject damageObject = GameObjectFactory.CreateGameObject(skillDamagePrefab, this.canvas);
		// Unlike tap and automatic hits, the skill shows every non-zero group at once in one
		// prefab, destroyed after 2 seconds.
		this.DamageCalculate(damage, damageObject);
		skillspineHelper.FollowBone("number", damageObject);

		yield return new WaitForSeconds(2);
		UnityEngine.Object.Destroy(damageObject);
	}

	/// <summary>
	/// ダメージ文字表示を計算
	/// </summary>
	/// <param name="damage"> ダメージ量 </param>
	/// <param name="damageObj"> ダメージ表示用オブジェクト </param>
	private void DamageCalculate(ulong damage, GameObject damageObj)
	{
		//表示添付するのこいつとこいつ
		GameObject chouObj = damageObj.transform.FindChild("chou").gameObject;
		GameObject okuObj = damageObj.transform.FindChild("oku").gameObject;
		GameObject manObj = damageObj.transform.FindChild("man").gameObject;

		GameObject manDamageObj = manObj.transform.FindChild("manDamage").gameObject;
		GameObject okuDamageObj = okuObj.transform.FindChild("okuDamage").gameObject;
		GameObject chouDamageObj = chouObj.transform.FindChild("chouDamage").gameObject;

		//表記　4けたごと
		string damageString = damage.ToString().PadLeft(12, '0');
		string chou = damageString.Substring(0, 4);
		string oku = damageString.Substring(4, 4);
		string man = damageString.Substring(8, 4);

		// Each non-zero group sets its text and activates its object; 100000000 pads to
		// 000100000000, so only chou is shown, as 1, while oku and man keep their prefab state.
		if (chou != ZERO_4)
		{
			chouDamageObj.GetComponent<Text>().text = chou.TrimStart(ZERO_CHARS) + "\n";
			chouObj.SetActive(true);
		}
		if (oku != ZERO_4)
		{
			string stringDamage = oku.TrimStart(ZERO_CHARS);
			if (stringDamage == string.Empty)
			{
				stringDamage = "0";
			}
			okuDamageObj.GetComponent<Text>().text = stringDamage + "\n";
			okuObj.SetActive(true);
		}
		if (man != ZERO_4)
		{
			string stringDamage = man.TrimStart(ZERO_CHARS);
			if (stringDamage == string.Empty)
			{
				stringDamage = "0";
			}
			manDamageObj.GetComponent<Text>().text = stringDamage + "\n";
			manObj.SetActive(true);
		}
	}

	/// <summary>
	/// 獲得したお金をセーブ
	/// </summary>
	private void saveData(ulong getMoney)
	{
		// Callers pass pending getMoney, or enemyHp in broken's popup callback; the cap keeps the
		// stored balance at or below MAX_MONEY.
		ulong save = PlayerPrefsUtil.LoadUlong(PlayerPrefsConfig.PREFS_KEY_MONEY);
		save = getMoney + save;
		//12けた以上の場合12けたにする
		if(save >= GameConstants.MAX_MONEY)
		{
			save = GameConstants.MAX_MONEY;
		}
		PlayerPrefsUtil.SaveUlong(PlayerPrefsConfig.PREFS_KEY_MONEY, save);
		Debug.Log("セーブしたマネー" + save);
	}

	/// <summary>
	/// - 倒すの処理
	/// </summary>
	private IEnumerator broken()
	{
		//ボタンを非表示
		footer.SetButtonsNotActive();
		// All battle buttons and TEL purchases are disabled for the result sequence.
		footer.SetThroughButton();
		this.telAkaneButton.interactable = false;
		this.telAoiButton.interactable = false;

		//次回戦闘時間更新
		DateTime nowTime = DateTime.Now;
		// Starts the 15-minute wait that CheckBattleData and waitTimeUpdate count down.
		DateTime nextTime = nowTime.AddMinutes(15);
		PlayerPrefsUtil.SaveString(PlayerPrefsConfig.PREFS_KEY_NEXT_BATTLE_DATE, nextTime.ToString());
		//プレイ回数増加
		playTimes = PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_PLAY_TIMES, 0);
		PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_PLAY_TIMES, playTimes + 1);

		// 滞在日数の消化
		if (mapId == GameConstants.OSAKA_MAP_ID)
		{
			// Stay counts use the values loaded in Start, so each defeat on the Osaka or Tokyo map
			// uses up one stay day.
			PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, this.osakaStayDays - 1);
		}
		else if(mapId == GameConstants.TOKYO_MAP_ID)
		{
			PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, this.tokyoStayDays - 1);
		}

		//グッズドロップ確認
		dropItem = ItemDropAndSave();

		//その敵レベルのセーブ
		PlayerPrefsUtil.SaveInt(PlayerPrefsConfig.PREFS_KEY_LEVEL_OF_ENEMY + enemy.id, enemyLevel + 1);

		//撃破時間を計算
		string start_time_pref = PlayerPrefsUtil.LoadString(PlayerPrefsConfig.PREFS_KEY_BATTLE_START_DATE);
		// The elapsed text is built before deletePrefsData removes the start date; days are folded
		// into hours, so 1 day 2 h 3 min 4 s reads 26時間3分4秒.
		DateTime startTime = DateTime.Parse(start_time_pref);
		TimeSpan brokenTimes = nowTime - startTime;
		int daysToHours = brokenTimes.Days * 24;
		int daysAndHours = daysToHours + brokenTimes.Hours;
		string minutes = brokenTimes.Minutes.ToString();
		string seconds = brokenTimes.Seconds.ToString();
		string brokenTimeText = daysAndHours.ToString() + "時間" + minutes + "分" + seconds + "秒";
		deletePrefsData();

		//敵消滅
		enemyGroup.enemyFadeOut(enemy.id);
		//敵撃破振り向きモーション
		animator.SetTrigger("ending");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("ending");
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("ending");
		}
		// Win sequence: the enemy fades out and the characters play the ending for 2 seconds, then
		// turn and play happy for 3 seconds before the result popup.
		yield return new WaitForSeconds(2);

		//勝ちポーズモーション	
		modelObj.transform.Rotate(new Vector3(0, 180, 0));
		animator.SetTrigger("happy");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("happy");
			subchara1Obj.transform.Rotate(new Vector3(0, 180, 0));
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("happy");
			subchara2Obj.transform.Rotate(new Vector3(0, 180, 0));
		}
		yield return new WaitForSeconds(3);

		//撃破ポップアップ
		PopupFactory.CreateResultPopup(enemy, brokenTimeText, enemyHp, this.enemyLevel, delegate()
		{
			// The first popup button captures the screen, which fires the finishCapture handler
			// attached in SetEvent, and adds enemyHp to the stored balance.
			screenCapture.Capture(0, GameConstants.GAME_HEIGHT, GameConstants.GAME_WIDTH, 1169);
			this.saveData((ulong)enemyHp);
		}, delegate()
		{
			CreateItemDropPopUp(this.dropItem);
		}, false);
	}

	/// <summary>
	/// ドロップアイテムポップアップを生成
	/// </summary>
	// @param	dropItem	ドロップアイテム
	private void CreateItemDropPopUp(MItem dropItem)
	{
		// Closing the drop popup reloads the game scene, so Start runs again and shows the wait
		// button for the new next battle time.
		PopupFactory.CreateCollectionPopup(dropItem.id, dropItem.name, dropItem.detail, "閉じる",
			delegate()
			{
				SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_GAME), true);
			}, false);
	}

	//ドロップしたグッズを保存する
	private MItem ItemDropAndSave()
	{
		int id = RandamDrop(enemy.line_1, enemy.line_2);
		MItem mItem = DataManager.Instance.GetMItemById(id);
		//撃破ポップアップにドロップアイテム名と説明文
		string target_item = PlayerPrefsConfig.PREFS_KEY_ITEM + mItem.id.ToString();
		int haveItem = PlayerPrefsUtil.LoadInt(target_item, 0);

		// An item already owned stays owned; the popup shows it either way.
		if (haveItem == 0)
		{
			PlayerPrefsUtil.SaveInt(target_item, 1);
		}
		Debug.Log("ドロップアイテム" + mItem.name);
		return mItem;
	}

	/// <summary>
	/// スルーアクション
	/// </summary>
	public IEnumerator through_motion()
	{
		this.footer.SetButtonsNotActive();
		this.footer.SetThroughButton();

		//事前にセーブ
		saveData(getMoney);
		//バトル終了、中断データ削除
		isBattle = false;
		// The battle is ended and its saved keys removed before the animation, so a pause during
		// the 3-second wait saves nothing.
		this.deletePrefsData();
		//キャラクターの服セーブ
		this.UpdatePrefsData();

		//レベル表示消す
		enemyGroup.RemoveEnemyLevel();

		//敵流れる
		enemyGroup.enemyThrough(enemy.id);

		animator.SetBool("punching", false);
		animator.SetBool("kicking", false);
		animator.SetBool("fighting", false);

		yield return new WaitForSeconds(3);

		//すべてスルー後の演出
		animator.SetTrigger("through");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("through");
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("through");
		}

		// The popup button turns the models back from the walking turn and immediately starts the
		// next encounter, with no wait or search.
		PopupFactory.CreateSimplePopup("スルー成功！", "次の金持ちを探しに行こう♪", delegate()
		{
			//次のキャラにする
			modelObj.transform.Rotate(new Vector3(0, 180, 0));
			if (subchara1Obj)
			{
				subchara1Obj.transform.Rotate(new Vector3(0, 180, 0));
			}
			if (subchara2Obj)
			{
				subchara2Obj.transform.Rotate(new Vector3(0, 180, 0));
			}
			encount();
		}, false);
	}

	/// <summary>
	/// - スキルアクションコルーチン。
	/// </summary>
	private IEnumerator skillAction()
	{
		animator.SetTrigger("skill");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("skill");
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("skill");
		}
		// The skill hit lands at once while the skill animation plays; 1.3 seconds later the
		// characters return to fighting.
		attack(ATTACK_KIND_SKILL);
		yield return new WaitForSeconds(1.3f);

		animator.SetTrigger("fighting");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("fighting");
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("fighting");
		}
	}

	/// <summary>
	/// タイムアップ処理
	/// </summary>
	/// <param name="timeUpPlace"> アプリ外から時間経過で処理する時BACK_GROUND </param>
	public IEnumerator timeUp(int timeUpPlace)
	{
		// Automatic attacks stop first; the foreground path then hides the controls, lets the
		// enemy leave for 2 seconds and banks the pending money.
		isAttacking = false;
		//切れたときに敵消失演出
		if (timeUpPlace == FORE_GROUND)
		{
			this.AttackButtonObj.SetActive(false);
			this.footer.SetSkillButton();
			this.footer.SetThroughButton();
			enemyGroup.enemyThrough(enemy.id);
			yield return new WaitForSeconds(2);

			//獲得金額セーブ
			saveData(getMoney);
		}

		isBattle = false;
		animator.SetTrigger("through");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("through");
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("through");
		}

		//セーブ削除
		this.deletePrefsData();

		//飛ばしている時は画面遷移後にポップアップ表示を行う
		if (timeUpPlace == BACK_GROUND)
		{
			// After an offline time-up the popup waits until the scene has finished loading.
			while (SceneManager.Instance.isSceneLoad == true)
			{
				yield return null;
			}
		}
		PopupFactory.CreateSimplePopup("TimeUp", enemy.name + "は足早に逃げていった。。。", delegate()
		{
			// Both paths end by reloading the game scene, which returns to the home state.
			SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_GAME), true);
		});
	}

	/// <summary>
	/// 再開
	/// </summary>
	private void battleRestart()
	{
		// Each model turns once, as MyCharaRunning does for a new encounter, but with the
		// not-finished trigger and no walk-in.
		modelObj.transform.Rotate(new Vector3(0, 180, 0));
		animator.SetTrigger("notfinished");
		if (subchara1Obj)
		{
			subCharaAnimater_1.SetTrigger("notfinished");
			subchara1Obj.transform.Rotate(new Vector3(0, 180, 0));
		}
		if (subchara2Obj)
		{
			subCharaAnimater_2.SetTrigger("notfinished");
			subchara2Obj.transform.Rotate(new Vector3(0, 180, 0));
		}
		enemyGroup.enemyFadeIn(enemy.id, enemy.type, enemy.name, enemy.limit_time, GameConstants.RESTART_FADEIN_FLG, limit_time_pref);

		//セーブされているダメージを最大HPからマイナスする
		hp = hp - (long)getMoney;
		// Offline damage is applied to the bar and header at once; hpDown gets the new hp directly
		// here, whereas attack passes -1.
		enemyGroup.hpDown(enemy.id, this.enemyHp, getMoney, hp);//hpバー更新
		Debug.Log("残っているHP" + hp);
		this.UpdateHeader(getMoney);

		//battleの復活版作って開始
		this.battle();
	}

	/// <summary>
	/// アプリ情報削除
	/// プレイヤープレフの中
	/// 敵id、hp、バトル開始日時、バトル制限時間（レア）、自動攻撃で倒せる時間
	/// </summary>
	private void deletePrefsData()
	{					
		// The quit date and automatic attack value are kept, but BattleDataSaveOk fails on the
		// missing enemy id first, so the next Start treats the game as not in battle.
		PlayerPrefsUtil.Delete(PlayerPrefsConfig.PREFS_KEY_ENEMY_ID);
		PlayerPrefsUtil.Delete(PlayerPrefsConfig.PREFS_KEY_ENEMY_HP);
		PlayerPrefsUtil.Delete(PlayerPrefsConfig.PREFS_KEY_BATTLE_START_DATE);
		PlayerPrefsUtil.Delete(PlayerPrefsConfig.PREFS_KEY_BATTLE_LIMIT_DATE);
		PlayerPrefsUtil.Delete(PlayerPrefsConfig.PREFS_KEY_BATTLE_ESTIMATE_END_DATE);
	}

	/// <summary>
	/// ライン1＞ライン2＞ライン3の３つの値でドロップアイテムを呼ぶ、ランダム関数
	/// </summary>
	/// <param name="line_1"> ライン１の数値 </param>
	/// <param name="line_2"> ライン２の数値 </param>
	/// <returns> 返すアイテム番号 </returns>
	int RandamDrop(int line_1, int line_2)
	{
		int ranDrop = UnityEngine.Random.Range(1, 100); //1から99のあいだでRandomな数字

		// Thresholds are cumulative: line_1 30 and line_2 80 give item 1 for rolls 1 to 30, item 2
		// for 31 to 80 and item 3 for 81 to 99.
		if (ranDrop <= line_1)
		{
			return enemy.item_id_1;
		}
		else if (ranDrop <= line_2)
		{
			return enemy.item_id_2;
		}
		return enemy.item_id_3;
	}

	/// <summary>
	/// enemyデータベースからライン1＞ライン2＞ライン3＞ライン4の数値で4体からランダムに遭遇する
	/// </summary>
	/// <param name="mapId"> MAP番号 </param>
	/// <returns> 敵番号 </returns>
	int RamdamEnemy(int mapId)
	{
		MMap mapM = DataManager.Instance.GetMMapById(mapId);

		int ranEnemy = UnityEngine.Random.Range(1, 100); //1から99のあいだでRandomな数字
		// Same cumulative scheme over four enemies: a roll above line_3 picks enemy 4.
		if (ranEnemy <= mapM.line_1)
		{
			return mapM.enemy_id_1;
		}
		else if (ranEnemy <= mapM.line_2)
		{
			return mapM.enemy_id_2;
		}
		else if (ranEnemy <= mapM.line_3)
		{
			return mapM.enemy_id_3;
		}
		return mapM.enemy_id_4;
	}
}
