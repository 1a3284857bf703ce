/*
 * Drives the popup stack after a full boot of the game. Each test creates popups with
 * PopupFactory, sends typed commands such as back, tap and wait through Host, and advances time
 * with EngineHost.Run. It then checks which popups still exist and whose Bg image is enabled. Bg
 * reads the enabled flag of the Bg child's Image, which marks the topmost popup. A destroyed popup
 * compares equal to null through Unity's object equality, so the == null asserts detect a close.
 */
using Evolve.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Units
{
	public class PopupStackTests : UnitTest
	{
		static bool Bg(CanvasPopupEntity popup) { return popup.transform.Find("Bg").GetComponent<Image>().enabled; }

		[Fact]
		public void Back_ClosesOnlyTheTop_AndTheOneBelowGetsItsBackgroundBack()
		{
			Boot();
			CanvasPopupEntity first = PopupFactory.CreateOkPopup("first", "", "OK", null);
			CanvasPopupEntity second = PopupFactory.CreateOkPopup("second", "", "OK", null);
			// With two popups open, only the newer one shows its background, and it also sorts
			// above the older one.
			Assert.Equal((false, true), (Bg(first), Bg(second)));
			Assert.True(second.GetComponent<Canvas>().sortingOrder > first.GetComponent<Canvas>().sortingOrder);

			// a popup that takes no back key swallows it
			CanvasPopupEntity locked = PopupFactory.CreateOkPopup("locked", "", "OK", null);
			locked.enableBackKey = false;
			Host.Execute("back");
			EngineHost.Run(0.5f);
			// The locked popup survives the back command. Hiding it directly then gives second its
			// Bg back within the 0.1 s wait.
			Assert.True(locked != null);
			locked.Hide(false);
			Host.Execute("wait 0.1");
			Assert.True(Bg(second));

			Host.Execute("back");
			EngineHost.Run(0.5f);
			// Each back closes one popup only: second goes, and first stays and regains its Bg.
			Assert.True(second == null);
			Assert.True(first != null);
			Assert.True(Bg(first));

			Host.Execute("back");
			EngineHost.Run(0.5f);
			Assert.True(first == null);
		}

		// the first popup ends its close after its button opened the second: it leaves the stack
		// itself, and the back key then closes the second
		[Fact]
		public void APopupOpenedByAnotherPopupsButton_ClosesByBack()
		{
			Boot();
			CanvasPopupEntity second = null;
			// The OK callback assigns second while first is closing. The tap must still remove
			// first and leave second topmost with its background.
			CanvasPopupEntity first = PopupFactory.CreateOkPopup("first", "", "OK", () => second = PopupFactory.CreateOkPopup("second", "", "OK", null));
			Host.Execute("tap OkButton");
			EngineHost.Run(0.5f);
			Assert.True(first == null);
			Assert.True(Bg(second));

			Host.Execute("back");
			EngineHost.Run(0.5f);
			Assert.True(second == null);
		}

		[Fact]
		public void AnOkActionSetNotInteractable_IsNotRunByTheOkEvent()
		{
			Boot();
			CanvasPopupEntity popup = PopupFactory.MakePopupWindow();
			int runs = 0;
			popup.CreatePopupButton(CanvasPopupEntity.PopupButton.ButtonType.OK, "OK", () => runs++);
			// The flag false replaces the button's action and marks it not interactable, so
			// ClickOkEvent runs neither action and IsOkButton reports false.
			popup.SetOkAction(() => runs++, false);
			popup.ClickOkEvent();
			Assert.Equal((0, false), (runs, popup.IsOkButton()));
		}

		[Fact]
		public void APopupShownDuringAScreenLoad_ClosesAtOnce()
		{
			Boot();
			Host.Execute("tap ItemButton");
			// The tap starts a screen load at once, before any time is run.
			Assert.True(SceneManager.Instance.isSceneLoad);

			bool closed = false;
			CanvasPopupEntity popup = PopupFactory.MakePopupWindow();
			popup.onCloseListener += () => closed = true;
			popup.Show(true);
			// The close listener fires synchronously inside Show, before any frame, and the object
			// is gone after the next short wait.
			Assert.True(closed);
			Host.Execute("wait 0.1");
			Assert.True(popup == null);

			// after the load popups show again
			EngineHost.Run(3f);
			Assert.False(SceneManager.Instance.isSceneLoad);
			popup = PopupFactory.CreateOkPopup("after", "", "OK", null);
			EngineHost.Run(0.5f);
			Assert.True(popup != null && popup.transform.Find("Window").gameObject.activeSelf);
		}
	}
}
