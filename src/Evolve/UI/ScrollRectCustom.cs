/*
 * Shows or hides optional edge cursors and the scrollbars of a ScrollRect, and switches
 * RectAlphaMaskFade's top and bottom fades, from the content's size and the scroll position. Start
 * caches the ScrollRect, its content, its scrollbars and an optional RectAlphaMaskFade on the same
 * object. Update then recomputes every flag each frame. Each setter returns when its target is
 * missing.
 */
namespace Evolve.UI
{
	using UnityEngine;
	using UnityEngine.UI;

	// ScrollRectコンポーネントを持つことを強制する
	[RequireComponent(typeof(ScrollRect))]
	public class ScrollRectCustom : MonoBehaviour
	{
		/// <summary>
		/// Each cursor is optional, but when it is set it needs an Image, because only
		/// Image.enabled is toggled.
		/// </summary>
		[SerializeField]
		private GameObject upCursor;
		[SerializeField]
		private GameObject downCursor;
		[SerializeField]
		private GameObject leftCursor;
		[SerializeField]
		private GameObject rightCursor;

		private	ScrollRect		scrollRect;
		private GameObject	content;
		private Scrollbar horizontalBar;
		private Scrollbar verticalBar;

		private RectAlphaMaskFade	rectAlphaMaskFade;



		// Use this for initialization
		void Start () 
		{
			//------------------------------------//
			// プロパティ設定
			//------------------------------------//
			// スクロールコンポーネント取得
			scrollRect = this.GetComponent<ScrollRect>();
			// The ScrollRect must have its content assigned by the time Start runs.
			content = scrollRect.content.gameObject;

			horizontalBar = scrollRect.horizontalScrollbar;
			verticalBar = scrollRect.verticalScrollbar;

			rectAlphaMaskFade = this.gameObject.GetComponent<RectAlphaMaskFade>();

			// The vertical bar is hidden at once; Update shows it again only when the content is
			// taller than the view.
			SetActiveVerticalScrollBar(false);

		}

		// Update is called once per frame
		void Update () 
		{
			// normalizedPosition runs from 0 to 1 on each axis, with y equal to 1 at the top.
			var scrollPosition = this.GetComponent<ScrollRect>().normalizedPosition;
			var viewSize = this.GetComponent<RectTransform>().sizeDelta;
			var contentSize = content.GetComponent<RectTransform>().sizeDelta;

			// Horizontal cursors hide within 0.01 of each end. For example, at x 0.995 only the
			// left cursor shows.
			if (viewSize.x < contentSize.x) {
				SetActiveRightCursor( scrollPosition.x < 0.99f );
				SetActiveLeftCursor( scrollPosition.x > 0.01f );

				SetActiveHorizontalScrollBar(true);
			} else {
				SetActiveRightCursor(false);
				SetActiveLeftCursor(false);

				SetActiveHorizontalScrollBar(false);
			}

			if (viewSize.y < contentSize.y) {

				// topUp is true when the content is not at the top, and bottomDown is true when it
				// is not at the bottom.
				var topUp = scrollPosition.y < 0.9999f;
				var bottomDown  = scrollPosition.y > 0.0001f;
				SetActiveUpCursor ( topUp );
				SetActiveDownCursor ( bottomDown );

				SetActiveVerticalScrollBar(true);

				// The top fade is switched on only at the top and the bottom fade only at the
				// bottom, so each fade is off while more content lies past that edge.
				SetActiveTopMaskFade(!topUp);
				SetActiveBottomMaskFade(!bottomDown);
			} else {
				SetActiveUpCursor (false);
				SetActiveDownCursor (false);

				SetActiveVerticalScrollBar(false);

				// Content that does not scroll vertically keeps both fades on.
				SetActiveTopMaskFade(true);
				SetActiveBottomMaskFade(true);
			}
		}

		private void SetActiveUpCursor(bool enable) {
			if (upCursor == null) {
				return;
			}

			var _image = upCursor.GetComponent<Image>();

			// Toggling only the Image leaves the cursor object and any of its other components
			// active.
			_image.enabled = enable;
		}

		private void SetActiveDownCursor(bool enable) {
			if (downCursor == null) {
				return;
			}
			var _image = downCursor.GetComponent<Image>();

			_image.enabled = enable;

		}

		private void SetActiveLeftCursor(bool enable) {
			if (leftCursor == null) {
				return;
			}
			var _image = leftCursor.GetComponent<Image>();

			_image.enabled = enable;
		}

		private void SetActiveRightCursor(bool enable) {
			if (rightCursor == null) {
				return;
			}
			var _image = rightCursor.GetComponent<Image>();
			_image.enabled = enable;
		}

		private void SetActiveHorizontalScrollBar(bool enable) {
			if (horizontalBar == null) {
				return;
			}

			horizontalBar.gameObject.SetActive(enable);

		}

		private void SetActiveVerticalScrollBar(bool enable) {
			if (verticalBar == null) {
				return;
			}
			verticalBar.gameObject.SetActive(enable);
		}

		private void SetActiveTopMaskFade(bool enable) {
			if (rectAlphaMaskFade == null) {
				return;
			}

			rectAlphaMaskFade.SetTopFadeDispFlag(enable);
		}

		private void SetActiveBottomMaskFade(bool enable) {
			if (rectAlphaMaskFade == null) {
				return;
			}

			rectAlphaMaskFade.SetButtomFadeDispFlag(enable);
		}
	}

}
