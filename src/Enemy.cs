/*
 * Drives the battle enemy on screen: spawning it with a scale-in, lowering the HP bar as damage
 * arrives, switching its sprite and speech balloon at damage thresholds, and scaling it out on
 * defeat or escape. enemyFadeIn has to run first, because it creates enemyObject, finds the HP bar
 * and enemy image by name, and resets the damage fraction and stage flags that hpDown reads. For a
 * rare enemy it also loads a deadline and shows the countdown, which Update redraws each frame and
 * turns into one time-up event. Timing comes from coroutines and iTween tweens, so several effects
 * can overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Spine.Unity;
using Evolve.Util;

public class Enemy : MonoBehaviour {
	[SerializeField] private GameObject canvas;
	[SerializeField] private GameObject balloonCanvas;
	[SerializeField] private GameObject enemyPrefabs;
	[SerializeField] private GameObject enemyGroup;
	[SerializeField] private GameObject levelPrefab;
	[SerializeField] private GameObject limitTimeGroup;
	[SerializeField] private Text limitTimeText;
	[SerializeField] private GameObject doubleTextObj;
	[SerializeField] private SpineGameObjectHelper spineHelper;
	[SerializeField] private GameObject SpineHelperObj;
	[SerializeField] private Text levelText;
	[SerializeField] private GameObject levelGroup;
	[SerializeField] private GameObject enemyBalloonPrefab_2;
	[SerializeField] private GameObject enemyBalloonPrefab_3;
	[SerializeField] private GameObject enemyBalloonPrefab_4;
	[SerializeField] private GameObject effectLinePrefab;
	private GameObject enemyBalloonObj;
	private GameObject effectLineObj;
	[SerializeField] private GameObject flashPanel;


	//敵セリフフラグ
	private bool flglevel1 = true;
	private bool flglevel2 = true;
	private bool flglevel3 = true;

	//制限時間
	private DateTime limitTime;

	//制限時間タイムオーバーイベント
	public delegate void EnemyTimeUpEvent();
	public event EnemyTimeUpEvent enemyTimeUpEvent;

	private GameObject enemyObject;
	private Animator enemy_animator;
	private GameObject hpBarGroup;
	private GameObject hpBar;
	private GameObject enemyImage;
	/// <summary>
	/// Damage dealt as a fraction of max HP. hpDown compares it with 0.33, 0.66 and 1.0 to pick the
	/// sprite stage.
	/// </summary>
	private float totalDamagePer;
	/// <summary>
	/// True while the spawn tween runs. EnemyShack skips the shake and hit sound until ChangeFlg
	/// clears it.
	/// </summary>
	private bool isMoving;
	private bool timeupFlg;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Runs only while the countdown is shown and the deadline has not yet been reported.
		if(limitTimeGroup.activeInHierarchy && timeupFlg == false){
			//制限時間カウントダウン
			DateTime now = DateTime.Now;
			TimeSpan ts = limitTime - now;
			TimeSpan dt = new TimeSpan(0,0,0);
			if(ts >= dt) {
				// Under a day, TimeSpan text starts hh:mm:ss, so five characters from index 3 give
				// mm:ss. For example, 00:04:07.5 becomes 04:07.
				limitTimeText.text = ts.ToString().Substring(3, 5);
			}else {
				if(timeupFlg == false) {
					// Set before raising the event so the time-up event fires only once; the next
					// rare enemy's enemyFadeIn clears it.
					timeupFlg = true;
					//制限時間タイムオーバーイベント発行
					enemyTimeUpEvent();
				}			
			}
		}
	}

	/// <summary>
	/// Works in two modes. With remainHp given, the damage already dealt is maxhp - remainHp, and
	/// its fraction is added to the total (remainHp of 0 or less sets the total to exactly 1.0).
	/// Otherwise this hit's fraction is added: maxhp 1000 and damage 250 give 0.25, so the bar fill
	/// drops by 0.25. The stage check then runs, and the flags keep each stage from repeating.
	/// </summary>
	public void hpDown(int id, long maxhp, ulong damage, float remainHp = -1){
		if(remainHp != -1){
			//前回までに与えていたダメージ量
			float damage_total = maxhp - remainHp;
			if(remainHp <= 0) {
				hpBar.GetComponent<Image> ().fillAmount = hpBar.GetComponent<Image> ().fillAmount - 1.0f;
				totalDamagePer = 1.0f;
			} else {
				//前回までにに与えていたダメージ割合
				float damage_total_per = damage_total / maxhp ;
				totalDamagePer = totalDamagePer + damage_total_per;
				hpBar.GetComponent<Image> ().fillAmount = hpBar.GetComponent<Image> ().fillAmount - totalDamagePer;
				Debug.Log("前回までに与えていたダメージ数" + damage_total);
				Debug.Log("前回までに与えていたダメージ割合" + damage_total_per);
			}
		}else{
			//今回与えたダメージによるダメージ割合
			double damage_par = Math.Round((damage * 1.0 / maxhp), 4);
			Debug.Log("１ダメージの割合" + damage_par);
			totalDamagePer = totalDamagePer + (float)damage_par;
			hpBar.GetComponent<Image> ().fillAmount = hpBar.GetComponent<Image> ().fillAmount - (float)damage_par;
		}
		Debug.Log("累計ダメージ割合：" + totalDamagePer);
		// The highest threshold is tested first, so one big hit jumps straight to the highest
		// stage reached. Passing 0.66 also clears flglevel1, so stage _2 never shows afterwards.
		// Exactly 1.0 switches to the _3 sprite without a flash or balloon.
		if(totalDamagePer == 1.0f && flglevel3){
			flglevel3 = false;
			flglevel2 = false;
			flglevel1 = false;
			ChangeEnemyImage(id, "_3");
		}else if(totalDamagePer >= 0.66 && flglevel2){
			StartCoroutine(FlashPanel());
			ChangeEnemyImage(id, "_3");
			StartCoroutine(ShowEnemyBalloon(id, "_3"));
			flglevel2 = false;
			flglevel1 = false;
		}else if(totalDamagePer >= 0.33 && flglevel1){
			StartCoroutine(FlashPanel());
			ChangeEnemyImage(id, "_2");
			StartCoroutine(ShowEnemyBalloon(id, "_2"));
			flglevel1 = false;
		}
		EnemyShack();
	}

	/// <summary>
	/// Loads sprite enemy_&lt;id&gt;&lt;path&gt; from the enemy folder and saves 1 under a
	/// PlayerPrefs key built from the same id and path.
	/// </summary>
	public void ChangeEnemyImage(int id, string path) {
		Sprite spr = ResourcesLoader.Load2DSprite(ResourcesConfig.CHARA_ENEMY_DIR, "enemy_" + id.ToString() + path);
		enemyImage.GetComponent<Image>().sprite = spr;
		PlayerPrefsUtil.SaveInt (PlayerPrefsConfig.PREFS_KEY_ENEMY_IMAGE + id.ToString() + path, 1);
	}

	/// <summary>
	/// Waits 0.6 s, then builds the balloon for stage _2, _3 or the defeat stage _4. Stage balloons
	/// stay 3 s and then shrink away. The defeat balloon comes with an effect line and stays 2.5 s;
	/// then the level UI is cleared and the enemy scales to zero over 3 s before it is destroyed.
	/// </summary>
	public IEnumerator ShowEnemyBalloon(int id, string path){
		yield return new WaitForSeconds(0.6f);
		if(path == "_2") {
			enemyBalloonObj = GameObjectFactory.CreateGameObject(enemyBalloonPrefab_2, balloonCanvas);
			//位置補正は枝狩りの結果、お祈りしてきめた
			enemyBalloonObj.transform.localPosition = new Vector3(215f, 270f,0);
		}else if(path == "_3") {
			enemyBalloonObj = GameObjectFactory.CreateGameObject(enemyBalloonPrefab_3, balloonCanvas);
			//位置補正は枝狩りの結果、お祈りしてきめた
			enemyBalloonObj.transform.localPosition = new Vector3(-215f, 245f,0);
		}else if(path == "_4") {
			effectLineObj = GameObjectFactory.CreateGameObject(effectLinePrefab, balloonCanvas);
			enemyBalloonObj = GameObjectFactory.CreateGameObject(enemyBalloonPrefab_4, balloonCanvas);
			enemyBalloonObj.transform.localPosition = new Vector3(0,57,0);
		}

		Sprite image = ResourcesLoader.Load2DSprite(ResourcesConfig.CHARA_ENEMY_BALLOON_DIR, "balloon_"+ id.ToString() + path);
		enemyBalloonObj.GetComponent<Image>().sprite = image;
		if(path == "_4") {
			iTween.ScaleFrom(effectLineObj, iTween.Hash("x", 0.5,"y", 0.5,"z", 0.5,"time", 0.3));
			yield return new WaitForSeconds(2.5f);
		}else {
			iTween.ScaleFrom(enemyBalloonObj, iTween.Hash("x", 0.5,"y", 0.5,"z", 0.5,"time", 0.3));
			yield return new WaitForSeconds(3.0f);
			StartCoroutine(FadeOutEnemyBalloon(path));
		}

		if(path == "_4") {
			RemoveEnemyLevel();
			// The defeat balloon is looked up by name rather than through enemyBalloonObj.
			GameObject tagObj = GameObject.Find ("balloonImage_4");
			Destroy (tagObj);
			Destroy(effectLineObj);
			iTween.ScaleTo(enemyObject,iTween.Hash("x", 0, "y", 0, "z", 0, "time", 3));
			yield return new WaitForSeconds(3.0f);
			Destroy(enemyObject);
		}
	}

	/// <summary>
	/// Shrinks the balloon named balloonImage_2 or balloonImage_3 over 0.3 s, then destroys it. For
	/// _4 it does nothing.
	/// </summary>
	private IEnumerator FadeOutEnemyBalloon(string path){
		if(path != "_4"){
			GameObject tagObj = GameObject.Find ("balloonImage" + path);
			iTween.ScaleTo(tagObj,iTween.Hash("x", 0, "y", 0, "z",0 ,"time", 0.3));
			yield return new WaitForSeconds(0.3f);
			Destroy (tagObj);
		}
	}

	private IEnumerator FlashPanel() {
		flashPanel.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		flashPanel.SetActive (false);	
	}

	/// <summary>
	/// flg 1 scales the enemy in over 3 seconds; flg 2 shows it at once. A rare enemy (type 2)
	/// starts its timer either way.
	/// </summary>
	public void enemyFadeIn(int id, int type, string name, int limit_time, int flg ,string limit_time_pref = null){
		enemyObject = GameObjectFactory.CreateGameObject(enemyPrefabs, enemyGroup);
		isMoving = true;
		// isMoving stays true for 3 s with the normal flag and 0.5 s with the restart flag. With
		// any other flag it is cleared before this call returns, because the coroutine then has no
		// yield.
		StartCoroutine(ChangeFlg(flg));
		if(flg == GameConstants.NORMAL_FADEIN_FLG) {
			iTween.ScaleFrom(enemyObject,iTween.Hash("x", 0, "y", 0, "z", 0, "time", 3));
		}
		if(type == GameConstants.RARE_ENEMY_TYPE) {
			//key=PREFS_KEY_BATTLE_LIMIT_DATE
			//value="2016年8月13日 10:37:48"
			//日時をdatetime形式にパースする
			if(limit_time_pref == null){
				// DateTime.Parse throws if the stored text is not a date it can read under the
				// current culture.
				limitTime = DateTime.Parse(PlayerPrefsUtil.LoadString(PlayerPrefsConfig.PREFS_KEY_BATTLE_LIMIT_DATE));
				Debug.Log("レア敵タイムリミット：" + limitTime);
			}else{
				limitTime = DateTime.Parse(limit_time_pref);
				Debug.Log("保存されていた制限時間：" + limitTime);
			}
			limitTimeGroup.SetActive(true);
			doubleTextObj.SetActive(true);
			// Re-arms the time-up event that Update raised for the previous rare enemy.
			timeupFlg = false;
		}
		if(flg == GameConstants.RESTART_FADEIN_FLG) {
			iTween.ScaleFrom(enemyObject, iTween.Hash("x", 0,"y", 0,"z", 0,"time", 0));
		}

		// GameObject.Find returns only active objects, so objects with these three names must be
		// active when this runs.
		hpBarGroup = GameObject.Find("HpGroup");
		hpBar = GameObject.Find ("hp_bar");
		enemyImage = GameObject.Find ("EnemyImg");
		ChangeEnemyImage(id, "_1");
		hpBarGroup.SetActive(true);
		// Resets damage and stage flags so a new enemy starts at the first stage.
		totalDamagePer = 0;
		flglevel1 = true;
		flglevel2 = true;
		flglevel3 = true;
	}

	public IEnumerator ChangeFlg(int flg){
		if(flg == GameConstants.NORMAL_FADEIN_FLG) {
			yield return new WaitForSeconds(3);
		}
		if(flg == GameConstants.RESTART_FADEIN_FLG) {
			yield return new WaitForSeconds(0.5f);
		}
		isMoving = false;
	}

	public void EnemyShack(){
		if(isMoving == false) {
			iTween.ShakePosition(enemyImage, iTween.Hash("x",0.3f,"y",0.3f,"time",0.3f));
			SoundManager.Instance.PlaySE("Se/hit");
		}
	}

	public void enemyFadeOut(int id){
		StartCoroutine(enemyFadeOut_motion(id, GameConstants.FADEOUT_FLG));	
	}

	public void DestroyBalloonImage() {
		if(enemyBalloonObj != null) {
			Destroy(enemyBalloonObj);
		}
	}

	public void ClearHpBar() {
		if(hpBar.GetComponent<Image> ().fillAmount > 0) {
			hpBar.GetComponent<Image> ().fillAmount = 0;
		}
	}

	public void enemyThrough(int id){
		StartCoroutine(enemyFadeOut_motion(id, GameConstants.THROUGH_FLG));	
	}

	/// <summary>
	/// FADEOUT_FLG hands the whole defeat sequence to ShowEnemyBalloon, which also destroys the
	/// enemy. THROUGH_FLG scales the enemy out over 3 s and destroys it after 2 s. In both cases
	/// the timer and double text are then hidden.
	/// </summary>
	public IEnumerator enemyFadeOut_motion(int id, int flg){
		if(flg == GameConstants.FADEOUT_FLG) {
			StartCoroutine(ShowEnemyBalloon(id, "_4"));
		}

		if(flg == GameConstants.THROUGH_FLG) {
			iTween.ScaleTo(enemyObject,iTween.Hash("x", 0, "y", 0, "z", 0, "time", 3));
			if (enemyBalloonObj) {
				Destroy (enemyBalloonObj);
			}
			yield return new WaitForSeconds(2.0f);
			Destroy(enemyObject);
		}

		if(limitTimeGroup.activeInHierarchy) {
			limitTimeGroup.SetActive(false);
			doubleTextObj.SetActive(false);
		}
	}

	/// <summary>
	/// Levels at or above MAX_LEVEL show MAX_LEVEL as a number, while encountEffect shows the word
	/// MAX.
	/// </summary>
	public void SetEnemyLevel(int level) {
		levelGroup.SetActive(true);
		if(level >= GameConstants.MAX_LEVEL) {
			levelText.text = GameConstants.MAX_LEVEL.ToString();
		} else {
			levelText.text = level.ToString();
		}
	}

	public void RemoveEnemyLevel() {
		levelGroup.SetActive(false);
		hpBarGroup.SetActive(false);
		if(limitTimeGroup.activeInHierarchy) {
			limitTimeGroup.SetActive(false);
		}
		if(doubleTextObj.activeInHierarchy) {
			doubleTextObj.SetActive(false);
		}
	}

	public void encountSpine(int id, int enemyLevel) {
		StartCoroutine(encountEffect(id, enemyLevel));
	}
		
	/// <summary>
	/// Plays the encounter Spine animation. After 0.3 s it pins a level badge to the lv bone and
	/// swaps in the name, balloon and enemy attachments, and 3 s later it destroys the badge.
	/// </summary>
	public IEnumerator encountEffect(int id, int enemyLevel) {
		Sprite nameimage = ResourcesLoader.Load2DSprite (ResourcesConfig.EFFECT_IMAGE_PATH, "name_" + id.ToString ());
		Sprite balloonimage = ResourcesLoader.Load2DSprite (ResourcesConfig.EFFECT_IMAGE_PATH, "balloon_" + id.ToString ());
		Sprite enemyimage = ResourcesLoader.Load2DSprite (ResourcesConfig.CHARA_ENEMY_DIR, "enemy_" + id.ToString () + "_1");
		string path = ResourcesConfig.EFFECT_SPINE_PATH + "encounteffect/encounter_SkeletonData";
		var skeletonDataAsset = Resources.Load (path) as SkeletonDataAsset;
		spineHelper.LoadAnimation (skeletonDataAsset, ProjectSpineUtil.PLAYER.DEFAULT_SKIN_NAME, ProjectSpineUtil.PLAYER.MN_ENCOUNT, false);
		spineHelper.PlayAnimation (ProjectSpineUtil.PLAYER.MN_ENCOUNT, false);
		yield return new WaitForSeconds (0.3f);
		GameObject levelObj = GameObjectFactory.CreateGameObject(levelPrefab, canvas, 10000);
		GameObject text = levelObj.transform.FindChild("Text").gameObject;
		if(enemyLevel >= GameConstants.MAX_LEVEL) {
			text.GetComponent<Text>().text = "MAX";
		} else {
			text.GetComponent<Text>().text = enemyLevel.ToString();
		}
		spineHelper.ChangeAttachment (nameimage, "name");
		spineHelper.ChangeAttachment (balloonimage, "balloon");
		spineHelper.ChangeAttachment (enemyimage, "chara");
		spineHelper.FollowBone("lv", levelObj);
		yield return new WaitForSeconds (3.0f);
		Destroy(levelObj);
	}
}
