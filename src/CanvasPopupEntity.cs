/*
 * Drives a popup dialog: it registers itself with SceneManager once, grows its window from zero
 * scale when shown, and shrinks and destroys itself when hidden. onCloseListener runs just before
 * each destroy. Buttons live in a serialized list, looked up by role or added at runtime from
 * prefabs under the grid. isOkEnable and isNgEnable record the last enabled state set through
 * these methods. They gate ClickOkEvent and are reported by IsOkButton and IsNgButton. Back-key
 * handling is split between CheckBackKeyEvent, which tells the caller whether the popup consumes
 * the key, and ExecuteBackKeyEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CanvasPopupEntity : MonoBehaviour
{
	/// <summary>
	/// Invoked by ExecuteBackKeyEvent when back-key handling is enabled.
	/// </summary>
	public event BackKeyEvent backKeyEvent;
	/// <summary>
	/// Called right before the GameObject is destroyed, on the animated path, the immediate path
	/// and the scene-loading path in Show.
	/// </summary>
	public OnCloseListener onCloseListener;

	[Serializable]
	public class PopupButton
	{
		public enum ButtonType{
			NORMAL		= 0,
			OK			= 1,
			NG			= 2,
		}
		public Button button;
		public Text buttonText;
		public ButtonType type;
	}

	[SerializeField] private GameObject normalButtonPrefab;
	[SerializeField] private GameObject okButtonPrefab;
	[SerializeField] private GameObject ngButtonPrefab;
	[SerializeField] private GridLayoutGroup grid;
	[SerializeField] private Image bgImage;
	[SerializeField] private List<PopupButton> buttons;
	[SerializeField] private GameObject windowObj;
	[SerializeField] private Text titleText;
	[SerializeField] private Text levelText;
	[SerializeField] private Text enemyPlaceText;
	[SerializeField] private Text haveItemText;
	[SerializeField] private Text detailText;
	[SerializeField] private GameObject ItemImgObj;
	[SerializeField] private GameObject ItemImgObj1;
	[SerializeField] private GameObject ItemImgObj2;
	[SerializeField] private GameObject ItemImgObj3;
	[SerializeField] private Text timeText;
	[SerializeField] private Text moneyText;
	[SerializeField] private Button snsButton;
	[SerializeField] private GameObject screenShot;

	/// <summary>
	/// Used both as the tween length and as the wait in ClosePopup, so the destroy comes after the
	/// shrink finishes.
	/// </summary>
	private float popupAnimeTime = GameConstants.POPUP_ANIMATION_TIME;
	/// <summary>
	/// When false, CheckBackKeyEvent still reports true, so the key is consumed while
	/// ExecuteBackKeyEvent does nothing.
	/// </summary>
	public bool enableBackKey = true;
	private bool isOkEnable = false;
	private bool isNgEnable = false;

	/// <summary>
	/// Ensures registration with SceneManager happens once.
	/// </summary>
	protected bool isInit = false;

	/// <summary>
	/// Set on the first Hide so later calls cannot start a second close or destroy.
	/// </summary>
	protected bool isHide = false;


	private Evolve.UI.LineHeadWrapText _lineHeadWrapText;
	/// <summary>
	/// Adds the wrapping component to detailText's GameObject on first use, so detailText must be
	/// assigned.
	/// </summary>
	protected Evolve.UI.LineHeadWrapText lineHeadWrapText{
		get{
			if(_lineHeadWrapText == null){
				_lineHeadWrapText = detailText.gameObject.AddComponent<Evolve.UI.LineHeadWrapText> ();
			}
			return _lineHeadWrapText;
		}
	}

	private void Init()
	{
		if (this.isInit) {
			return;
		}

		this.bgImage.gameObject.SetActive(false);
		windowObj.SetActive(false);
		// Starting at zero scale lets Show's tween grow the window from nothing.
		windowObj.transform.localScale = Vector3.zero;
		SceneManager.Instance.AddPopupEntity(this);
		this.isInit = true;
	}

	public void Show(bool move = true)
	{
		if (!isInit)
		{
			Init();
		}

		// While a scene is loading the popup is not shown; it closes at once, notifying the
		// listener.
		if (SceneManager.Instance.isSceneLoad)
		{
			if (onCloseListener != null)
			{
				onCloseListener.Invoke();
			}
			Destroy(gameObject);
			return;
		}

		// Moves it last among its siblings so it draws above them.
		this.transform.SetAsLastSibling();
		this.bgImage.gameObject.SetActive(true);
		windowObj.SetActive(true);
		if (move) {
			// easeOutBack overshoots slightly before settling at full size.
			Hashtable iTweenHash = iTween.Hash ("Scale", Vector3.one, "time", popupAnimeTime, "easeType", iTween.EaseType.easeOutBack);
			iTween.ScaleTo (windowObj, iTweenHash);
		} else {
			windowObj.transform.localScale = Vector3.one;
		}
	}

	public void Hide(bool move = true)
	{
		if (isHide) {
			return;
		}
		isHide = true;

		if (move) {
			StartCoroutine (ClosePopup ());
		} else {
			if (onCloseListener != null) {
				onCloseListener.Invoke ();
			}
			Destroy(gameObject);
		}
	}

	private IEnumerator ClosePopup()
	{
		// Stops clicks during the shrink and clears both enabled flags.
		SetButtonInteractable(false);
		Hashtable iTweenHash = iTween.Hash("Scale", Vector3.zero, "time", popupAnimeTime, "easeType", iTween.EaseType.easeInBack);

		iTween.ScaleTo (windowObj, iTweenHash);

		yield return new WaitForSeconds (popupAnimeTime);

		if (onCloseListener != null)
		{
			onCloseListener.Invoke();
		}
		Destroy(gameObject);
	}

	public void SetTitleText(string titleStr, bool isRichText = false)
	{
		if (this.titleText != null) {
			this.titleText.text = titleStr;
			this.titleText.supportRichText = isRichText;
		}
	}

	public void SetLevelText(int level,bool isRichText = false)
	{
		if (this.levelText != null) {
			this.levelText.text = "Lv." + level.ToString();
			this.levelText.supportRichText = isRichText;
		}
	}

	public void SetEnemyPlaceText(string place)
	{
		if (this.enemyPlaceText != null) {
			this.enemyPlaceText.text = "出没地：" + place;
		}
	}

	public void SetTimeText(string time)
	{
		if (this.timeText != null) {
			this.timeText.text = time;
		}
	}

	public void SetMoneyText(string money)
	{
		
		// Uses the same 4-digit unit grouping as AttackPoint.MoneyChangeDisplay, so its result is
		// also empty for zero.
		string newStr = money.PadLeft(12, '0');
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

		// The text is built even when no money label is assigned; it is only shown when one
		// exists.
		if (this.moneyText != null) {
			this.moneyText.text = exStr0 + exStr1 + exStr2 ;
		}
	}

	public void SetHaveItemText(int haveItem, bool isRichText = false)
	{
		if (this.haveItemText != null) {
			this.haveItemText.text = "所持数：" + haveItem.ToString();
			this.haveItemText.supportRichText = isRichText;
		}
	}

	public void SetDetailText(string detailStr, bool isRichText = false)
	{
		if (this.detailText != null) {
			this.detailText.supportRichText = isRichText;

			lineHeadWrapText.Set (detailStr);
		}
	}

	public void SetItemImage(int id)
	{
		Sprite im = Resources.Load<Sprite>(ResourcesConfig.ITEM_IMAGE_PATH + id.ToString());
		this.ItemImgObj.GetComponent<Image>().sprite = im;
	}

	public void SetEnemyImage(int id,string suffix)
	{
		Sprite sp = Resources.Load<Sprite> (ResourcesConfig.ENEMY_ICON_PATH + id.ToString () + suffix);
		// Uses the same image slot as SetItemImage, replacing whichever sprite was set last.
		this.ItemImgObj.GetComponent<Image> ().sprite = sp;
	}

	/// <summary>
	/// Shows an item sprite only when its saved owned count is nonzero; otherwise the slot keeps
	/// its current sprite. Only the third slot has an id of 0 meaning absent, which hides it.
	/// </summary>
	public void SetDropItemImage(int id1,int id2,int id3)
	{
		int haveItem = Evolve.Util.PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + id1.ToString(), 0);
		int haveItem2 = Evolve.Util.PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + id2.ToString(), 0);

		if (haveItem != 0) {
			Sprite im = Resources.Load<Sprite> (ResourcesConfig.ITEM_IMAGE_PATH + id1.ToString ());
			this.ItemImgObj1.GetComponent<Image> ().sprite = im;
		}
		if (haveItem2 != 0) {
			Sprite im = Resources.Load<Sprite> (ResourcesConfig.ITEM_IMAGE_PATH + id2.ToString ());
			this.ItemImgObj2.GetComponent<Image> ().sprite = im;
		}
		if (id3 != 0) {
			int haveItem3 = Evolve.Util.PlayerPrefsUtil.LoadInt(PlayerPrefsConfig.PREFS_KEY_ITEM + id3.ToString(), 0);
			if (haveItem3 != 0) {
				Sprite im = Resources.Load<Sprite> (ResourcesConfig.ITEM_IMAGE_PATH + id3.ToString ());
				this.ItemImgObj3.GetComponent<Image> ().sprite = im;
			}
		} else {
			this.ItemImgObj3 .SetActive(false);
		}
	}

	public void SetSnsButtons(UnityAction snsAction, Sprite sprite)
	{
		// Adds rather than replaces, so repeated calls stack listeners.
		this.snsButton.onClick.AddListener (snsAction);
		this.screenShot.GetComponent<Image>().sprite = sprite;
	}

	public void SetOkText(string okText, bool isRichText = false)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.OK);
		if (pb == null) {
			return;
		}
		pb.buttonText.text = okText;
		pb.buttonText.supportRichText = isRichText;
	}

	public void SetNgText(string ngText, bool isRichText = false)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.NG);
		if (pb == null) {
			return;
		}
		pb.buttonText.text = ngText;
		pb.buttonText.supportRichText = isRichText;
	}

	public void SetOkAction(UnityAction action, bool interactable = true)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.OK);
		if (pb == null) {
			return;
		}
		pb.button.interactable = interactable;
		// Each call adds another action and sound listener pair; the action was added first, so it
		// runs before the sound.
		pb.button.onClick.AddListener(action);
		pb.button.onClick.AddListener ( ()=> SoundManager.Instance.PlaySE ("Se/button_push") );
		this.isOkEnable = interactable;
	}

	public void SetNgAction(UnityAction action, bool interactable = true)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.NG);
		if (pb == null) {
			return;
		}
		pb.button.interactable = interactable;
		pb.button.onClick.AddListener(action);
		pb.button.onClick.AddListener (()=>SoundManager.Instance.PlaySE ("Se/cancel") );
		this.isNgEnable = interactable;
	}

	private PopupButton GetPopupButton(PopupButton.ButtonType type)
	{
		// Returns the first entry of the given role, so a later button of the same role is never
		// found here.
		for (int i = 0; i < this.buttons.Count; i++) {
			if (this.buttons [i].type == type) {
				return this.buttons [i];
			}
		}
		return null;
	}

	public PopupButton GetPopupButtonByIndex(int index)
	{
		// Returns null for an index at or past the end of the list.
		if (index >= this.buttons.Count) {
			return null;
		}
		return this.buttons [index];
	}

	public void SetAllButtonActive(bool active)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.OK);
		if (pb != null) {
			// Toggles the GameObject, which is separate from the Button's interactable flag.
			pb.button.gameObject.SetActive(active);
			this.isOkEnable = active;
		}
		pb = this.GetPopupButton(PopupButton.ButtonType.NG);
		if (pb != null) {
			pb.button.gameObject.SetActive(active);
			this.isNgEnable = active;
		}
	}

	public void SetOkButtonActive(bool active)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.OK);
		if (pb == null) {
			return;
		}
		pb.button.gameObject.SetActive(active);
		this.isOkEnable = active;
	}

	public void SetOkButtonInteractable(bool active)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.OK);
		if (pb == null) {
			return;
		}
		pb.button.interactable = active;
		this.isOkEnable = active;
	}

	public void SetNgButtonActive(bool active)
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.NG);
		if (pb == null) {
			return;
		}
		pb.button.gameObject.SetActive(active);
		this.isNgEnable = active;
	}


	public void SetButtonInteractable(bool interactable)
	{
		PopupButton pb = this.GetPopupButton (PopupButton.ButtonType.OK);
		if (pb != null) {
			pb.button.interactable = interactable;
			this.isOkEnable = interactable;
		}
		pb = this.GetPopupButton (PopupButton.ButtonType.NG);
		if (pb != null) {
			pb.button.interactable = interactable;
			this.isNgEnable = interactable;
		}
	}


	public void ClickOkEvent()
	{
		PopupButton pb = this.GetPopupButton(PopupButton.ButtonType.OK);
		// Lets code press OK programmatically, firing every listener including the sound, but only
		// while OK is marked enabled.
		if (pb != null && this.isOkEnable) {
			pb.button.onClick.Invoke();
		}
	}

	public bool IsOkButton()
	{
		return this.isOkEnable;
	}

	public bool IsNgButton()
	{
		return this.isNgEnable;
	}


	public void SetOrderInLayer(int layer)
	{
		// Only affects a Canvas on this same GameObject.
		if (this.gameObject.GetComponent<Canvas>() != null)
		{
			this.gameObject.GetComponent<Canvas> ().sortingOrder = layer;
		}
	}

	public int CreatePopupButton(PopupButton.ButtonType type, string buttonText, UnityAction action)
	{
		GameObject buttonObj;
		// Unknown types fall back to the normal prefab; OK and NG also mark their role as enabled.
		switch (type) {
		case PopupButton.ButtonType.NORMAL:
		default:
			buttonObj = Evolve.Util.GameObjectFactory.CreateGameObject(this.normalButtonPrefab, this.grid.gameObject);
			break;
		case PopupButton.ButtonType.OK:
			buttonObj = Evolve.Util.GameObjectFactory.CreateGameObject(this.okButtonPrefab, this.grid.gameObject);
			isOkEnable = true;
			break;
		case PopupButton.ButtonType.NG:
			buttonObj = Evolve.Util.GameObjectFactory.CreateGameObject(this.ngButtonPrefab, this.grid.gameObject);
			isNgEnable = true;
			break;
		}

		Button button = buttonObj.GetComponent<Button>();
		// Only the given action is attached here; no sound listener is added, unlike SetOkAction
		// and SetNgAction.
		button.onClick.AddListener(action);
		Text buttonTextComponent = buttonObj.GetComponentInChildren<Text>();
		buttonTextComponent.text = buttonText;

		PopupButton pb = new PopupButton();
		pb.button = button;
		pb.buttonText = buttonTextComponent;
		pb.type = type;

		this.buttons.Add(pb);

		// The index refers to the new entry and can be passed to GetPopupButtonByIndex.
		return this.buttons.Count - 1;
	}

	public bool CheckBackKeyEvent()
	{
		// True means the popup consumes the back key, either to handle it or to block it.
		return this.backKeyEvent != null || !this.enableBackKey;
	}

	public void ExecuteBackKeyEvent()
	{
		if (!this.enableBackKey) {
			return;
		}

		if (this.backKeyEvent != null)
		{
			this.backKeyEvent();
		}
	}

	public void SetBgEnabled(bool isEnabled)
	{
		if (this.bgImage == null) {
			return;
		}
		// Hides the image component only, whereas Init and Show toggle its whole GameObject.
		this.bgImage.enabled = isEnabled;
	}

	public delegate void OnCloseListener();

	public delegate void BackKeyEvent();


}
