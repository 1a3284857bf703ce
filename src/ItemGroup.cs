/*
 * Fills the item list for one kind. Each master item becomes an ItemParts row showing its owned
 * count from PlayerPrefs, except the advertise entry, which becomes a native ad row when an ad is
 * available. Button events from each row are forwarded through itemUseGroup and showVideoGroup
 * with the item's master values. Rows are named item<id> so updateItemParts can find one and
 * refresh it, and DestroyObject empties the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Evolve.Util;

public class ItemGroup : MonoBehaviour {

	[SerializeField] private GameObject itemContents;
	[SerializeField] private GameObject itemPrefabs;
	[SerializeField] private GameObject advertisePrefabs;

	public delegate void ItemUseGroup (string name, int type, string detail, int price, int id, int have_item);
	public event ItemUseGroup itemUseGroup;

	public delegate void ShowViedoGroup (string name, int type, string detail, int price, int id, int have_item);
	public event ItemUseGroup showVideoGroup;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Rows follow the order GetMItemByKind returns, and items with no saved count show 0.
	/// </summary>
	public void CreateItem(int kind){
		List<MItem> mItem = DataManager.Instance.GetMItemByKind(kind);

		foreach(MItem item in mItem){
			if(item.id == GameConstants.ADVERTISE_ID){
				displayAdvertise();
				continue;
			}

			string itemKey = PlayerPrefsConfig.PREFS_KEY_ITEM + item.id;
			int have_item = PlayerPrefsUtil.LoadInt(itemKey, 0);

			displayItemObj(item, have_item);
		}
	}

	/**
	 * アイテム商品を生成
	 * */
	private void displayItemObj(MItem item, int have_item){
		GameObject itemObj = GameObjectFactory.CreateGameObject(itemPrefabs, itemContents);
		itemObj.name = "item" + item.id;
		itemObj.GetComponent<ItemParts>().Init(item, have_item);

		// The handler sends the item's values with the count ItemParts passes, which follows
		// updateItemParts.
		itemObj.GetComponent<ItemParts>().itemUse +=
			(string item_name, int item_type, string item_detail,int item_price,int item_id, int item_have_item) => {
				itemUseGroup(item.name, item.type, item.detail, item.price, item.id, item_have_item);
		};

		itemObj.GetComponent<ItemParts>().showVideo +=
			(string item_name, int item_type, string item_detail,int item_price,int item_id, int item_have_item) => {
				showVideoGroup(item.name, item.type, item.detail, item.price, item.id, item_have_item);
		};
	}

	/// <summary>
	/// With no native ad loaded, this returns without adding a row, so the ad slot is left out of
	/// the list.
	/// </summary>
	private void displayAdvertise(){
		GenieeManager.GenieeNativeAd nativeAd = GenieeManager.Instance.GetNativeAd();
		if(nativeAd == null){
			Debug.Log("displayAdvertise nativeAd null");
			return;
		}

		Debug.Log("displayAdvertise nativeAd not null");
		//アイテムタブに広告を追加する
		GameObject itemObj = GameObjectFactory.CreateGameObject(advertisePrefabs, itemContents);
		itemObj.GetComponent<AdvertiseItem>().Init(nativeAd);
	}

	public void updateItemParts(int id, int type, int have_item){
		// Finds the row by name, and GameObject.Find sees only active objects, so the row must be
		// active when this is called.
		GameObject tagObj = GameObject.Find ("item" + id);
		tagObj.GetComponent<ItemParts>().update_text(type, have_item);
	}

	public void DestroyObject() {
		foreach(Transform child in itemContents.transform) {
			Destroy(child.gameObject);
		}
	}
}
