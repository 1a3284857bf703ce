/*
 * Fills one enemy album cell. For each form slot i from 1, the icon ENEMY_ICON_PATH + id + "_i" is
 * loaded only if the PlayerPrefs key for that enemy and form exists. A tap raises popupEvent with
 * the id.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 敵図鑑の敵1体分。見たことのあるフォーム(3つ)のアイコンを表示する
/// </summary>
public class EnemyParts : MonoBehaviour {

	[SerializeField] private Button button;
	[SerializeField] private Image[] formImages;

	public delegate void PopupEvent (int id);
	public event PopupEvent popupEvent;

	public void Init(int id){
		for(int i = 1; i <= formImages.Length; i++){
			string path = "_" + i;
			if(PlayerPrefs.HasKey(PlayerPrefsConfig.PREFS_KEY_ENEMY_IMAGE + id + path)){
				formImages[i - 1].sprite = Resources.Load<Sprite>(ResourcesConfig.ENEMY_ICON_PATH + id + path);
			}
		}

		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(()=>{
			if(popupEvent != null){
				popupEvent(id);
			}
		});
	}
}
