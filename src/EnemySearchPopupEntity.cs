/*
 * Shows a search popup whose progress slider fills over a random 2 to 4 seconds, then retitles the
 * popup and enables OK. OK runs the caller's action, hides the rectangle banner ad that Init
 * showed, and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EnemySearchPopupEntity : CanvasPopupEntity {

	[SerializeField]
	private Slider slider;

	private	float MIN_SEARCH_TIME = 2.0f;
	private	float MAX_SEARCH_TIME = 4.0f;

	private float searchTime = 3.0f;
	private float time;

	public void Init(UnityEngine.Events.UnityAction action) {
		SetTitleText( "金持ちを探索中");
		SetDetailText("探索中・・・");
		SetOkButtonActive(false);
		SetOkAction(()=>{
			action();
			GenieeManager.Instance.HideRectangleBannerAd();
			Hide();
		});
		GenieeManager.Instance.ShowRectangleBannerAd();
		searchTime =  Random.Range (MIN_SEARCH_TIME, MAX_SEARCH_TIME);
		time = 0;
		slider.value = 0;
	}

	void Update() {
		// When time reaches searchTime, FinishSearch runs once, and after that the slider is held
		// at 1.
		if(time < searchTime) {
			time += Time.deltaTime;
			slider.value = time / searchTime;
			if(time >= searchTime) {
				FinishSearch();
			}
		} else {
			slider.value = 1;
		}
	}

	private void FinishSearch() {
		SetTitleText("金持ちを見つけた！");
		SetDetailText (string.Empty);
		slider.gameObject.SetActive (false);
		SetOkButtonActive (true);
	}
}
