/*
 * Displays one item row and raises itemUse or showVideo when its buttons are pressed. Init sets
 * the name, image, texts and buy button, with special layouts for the present video item and the
 * two stay tickets. It then calls update_text, which stores the owned count and sets the use
 * button and the owned state of the buy button. Button handlers read haveItem at click time, so
 * they send the count from the latest update_text, not the one given to Init.
 */
using UnityEngine;
using UnityEngine.UI;
using Evolve.Util;

public class ItemParts : MonoBehaviour {

	[SerializeField] private Text itemText;
	[SerializeField] private Text ownedText;
	[SerializeField] private Button buyButton;
	[SerializeField] private Text buyButtonText;
	[SerializeField] private Button useButton;
	[SerializeField] private GameObject useButtonObj;
	[SerializeField] private GameObject buyButtonObj;
	[SerializeField] private Text SubTitleText;
	[SerializeField] private Text DetailText;
	[SerializeField] private Text daysText;
	[SerializeField] private GameObject TextObj;
	[SerializeField] private GameObject ItemImg;

	public delegate void ItemUse (string name, int type, string detail, int price, int id, int have_item);
	public event ItemUse itemUse;

	public delegate void ShowVideo (string name, int type, string detail, int price, int id, int have_item);
	public event ShowVideo showVideo;

	// The count last shown by update_text.
	private int haveItem;

	// Use this for initialization
	void Start () {
		SetEvent();
	}

	private void SetEvent() {
	}
	
	/// <summary>
	/// Listeners are added, not replaced, so each call adds one more handler to each button.
	/// </summary>
	public void Init(MItem item, int have_item){
		itemText.text = item.name;

		// アイテムのイメージを読み込む
		Sprite spr = Resources.Load<Sprite>(ResourcesConfig.ITEM_IMAGE_PATH + item.id.ToString());
		ItemImg.GetComponent<Image>().sprite = spr;

		if(item.sub_title != null){
			SubTitleText.text = item.sub_title;
		}

		if(item.detail != null){
			DetailText.text = item.detail;
		}
		// Both counts are read for every item, but each is shown only on its own ticket row, in
		// place of the buy button.
		int tokyoStayTimes = PlayerPrefsUtil.LoadInt (PlayerPrefsConfig.PREFS_KEY_USE_TOKYO_TICKET, 0);
		int osakaStayTimes = PlayerPrefsUtil.LoadInt (PlayerPrefsConfig.PREFS_KEY_USE_OSAKA_TICKET, 0);

		//ID:201動画ボタンの場合
		if(item.id == GameConstants.PRESENT_ID){
			buyButtonText.text = "動画を見る";
			buyButton.onClick.AddListener(()=>{
				showVideo(item.name, item.type, item.detail, item.price, item.id, haveItem);
				SoundManager.Instance.PlaySE("Se/button_push");
			});

		}else if(item.id == GameConstants.OSAKA_TICKET_ID){
			buyButtonObj.SetActive(false);
			TextObj.SetActive(true);
			daysText.text = osakaStayTimes.ToString();

		}else if(item.id == GameConstants.TOKYO_TICKET_ID){
			buyButtonObj.SetActive(false);
			TextObj.SetActive(true);
			daysText.text = tokyoStayTimes.ToString();

		}

		update_text(item.type, have_item);

		//使うボタン
		useButton.onClick.AddListener(()=>{
			itemUse(item.name, item.type, item.detail, item.price, item.id, haveItem);
			SoundManager.Instance.PlaySE("Se/button_push");
		});
	}

	public void update_text(int type, int have_item){
		haveItem = have_item;
		//消費系アイテムの場合
		if(type == GameConstants.SINGLE_USE_ITEM_TYPE){
			ownedText.text = "所持数" + have_item;
			if(have_item >= 1){
				useButtonObj.SetActive(true);
			}else{
				useButtonObj.SetActive(false);
			}
		}

		//動画ボタン,所持アイテム,初期化アイテムの場合
		if(type == GameConstants.NORMAL_ITEM_TYPE && have_item == 1 || type == GameConstants.MAP_ITEM_TYPE && have_item == 1 || type == GameConstants.CLOTHES_ITEM_TYPE && have_item == 1){
			Sprite spr = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + "black_gray");
			buyButton.GetComponent<Image> ().sprite = spr;
			buyButtonText.text = "<size=15><color=#696969>すでに所持</color></size>";
			buyButtonObj.SetActive(true);
			buyButton.interactable = false;
		}
	}
}
