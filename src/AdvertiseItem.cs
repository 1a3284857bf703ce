/*
 * Fills one native-ad row with the ad's title and description, and wires its button to report the
 * ad click to GenieeManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一覧に入るネイティブ広告。タップで広告を開く
/// </summary>
public class AdvertiseItem : MonoBehaviour {

	[SerializeField] private Text titleText;
	[SerializeField] private Text descriptionText;
	[SerializeField] private Button button;

	public void Init(GenieeManager.GenieeNativeAd nativeAd){
		titleText.text = nativeAd.title;
		descriptionText.text = nativeAd.description;

		// Clearing first means a row given Init again reports one click per tap.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(()=>{
			GenieeManager.Instance.ClickNativeAd();
		});
	}
}
