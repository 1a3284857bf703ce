/*
 * Callbacks for a live-ops popup: one for a click on the popup and one for a click on its cancel
 * button.
 */
namespace IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
	internal interface IgawLiveOpsPopupUnityEventListener
	{
		void onPopupClick();
		void onCancelPopupBtnClick();
	}
}
