/*
 * Shows one album item cell. Owned items (flag 1 or 2) get their image, loaded from
 * ITEM_IMAGE_PATH plus the id, and their name; others show question marks. A tap raises
 * collectionSelect with the same values whatever the flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 図鑑のアイテム1つ分。所持していれば画像と名前を表示する
/// </summary>
public class CollectionParts : MonoBehaviour {

	[SerializeField] private Button button;
	[SerializeField] private Image itemImage;
	[SerializeField] private Text nameText;

	public delegate void CollectionSelect (int id, string name, string detail, int first_flg);
	public event CollectionSelect collectionSelect;

	/// <param name="flg">所持フラグ(0:未所持 1,2:所持)</param>
	public void Init(int id, string name, string detail, int flg){
		if(flg == 1 || flg == 2){
			itemImage.sprite = Resources.Load<Sprite>(ResourcesConfig.ITEM_IMAGE_PATH + id.ToString());
			nameText.text = name;
		}else{
			nameText.text = "？？？";
		}

		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(()=>{
			if(collectionSelect != null){
				collectionSelect(id, name, detail, flg);
			}
		});
	}
}
