/*
 * Raises onLongPress once when the pointer stays down for longTapDuration seconds of real time,
 * which is unaffected by timeScale. It raises onLongPressRelease when that pointer is lifted.
 */
namespace Evolve.UI {
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class UGuiLongTap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{
		private bool pressed;
		private bool longPressed;
		private float nextTime;
		[SerializeField]
		private float longTapDuration = 0.5f;
		public UnityEvent onLongPress = new UnityEvent();
		public UnityEvent onLongPressRelease = new UnityEvent();

		// Update is called once per frame
		void Update () {
			// pressed is cleared on firing, so one hold gives only one event.
			if (pressed && nextTime < Time.realtimeSinceStartup)
			{
				pressed = false;
				longPressed = true;
				onLongPress.Invoke();
			}
		}

		public void OnPointerDown(PointerEventData eventData){
			pressed = true;
			nextTime = Time.realtimeSinceStartup + longTapDuration;
		}

		public void OnPointerUp(PointerEventData eventData){
			pressed = false;
			if (longPressed)
			{
				longPressed = false;
				onLongPressRelease.Invoke();
			}
		}
	}
}
