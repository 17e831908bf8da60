using System.Collections.Generic;
using IXNETEC.Business;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// Bottom panel listing the trader spots 1..MaxTraderSpot. A row is a GameObject "Spot<n>" with an
	/// Image "Head" and a Text "Name" (the seated trader, or empty).
	/// </summary>
	public class TraderMenuPanelView : BaseBottomPanelView {
		public ScrollRect ScrollRect;
		public VerticalLayoutGroup TraderElementGrid;
		public Text TraderCountText;
		public List<GameObject> Rows = new List<GameObject>();
		// Set by Init, so the scene's start-up CloseAllPanel does not count as the player closing the menu.
		private bool _opened;

		public void Init() {
			_opened = true;
			ClearRows(Rows);
			for (int spot = 1; spot <= UserService.GeneralConfig.MaxTraderSpot; spot++) {
				UserTrader userTrader = UserService.GetUserTraderBySpot(spot);
				GameObject row = AddRow(Rows, TraderElementGrid.transform, "Spot" + spot);
				Image head = AddChild<Image>(row, "Head");
				head.gameObject.SetActive(userTrader != null);
				Text name = AddChild<Text>(row, "Name");
				name.text = UserService.GetTranslatedMessage("Empty Spot");
				if (userTrader != null) {
					head.sprite = ViewManager.GetHeadSprite(userTrader.Trader);
					name.text = UserService.GetTranslatedMessage(userTrader.Trader.Name);
				}
			}
			ScrollRect.verticalNormalizedPosition = 1f;
			UpdateTraderCount();
		}

		/// <summary>Owned traders against the spots, e.g. "2/4".</summary>
		public void UpdateTraderCount() {
			TraderCountText.text = UserService.OwnedUserTraderList.Count + "/" + UserService.GeneralConfig.MaxTraderSpot;
		}

		/// <summary>
		/// Scrolls to the first seated trader's row, whose detail button the tutorial points at
		/// (1 is the top row, 0 the bottom one).
		/// </summary>
		public void ScrollToSwitchTraderSpot() {
			int index = 0;
			while (index < Rows.Count - 1 && UserService.GetUserTraderBySpot(index + 1) == null) {
				index++;
			}
			ScrollRect.verticalNormalizedPosition = Rows.Count > 1 ? 1f - index / (float)(Rows.Count - 1) : 1f;
		}

		public void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			ViewManager.ToggleClose(this);
			ViewManager.MenuButtonView.ToggleHighlight();
		}

		/// <summary>
		/// Closing the menu is what the "TraderDetailButton" tutorial step waits for.
		/// </summary>
		public override void Close(bool transition = true) {
			bool opened = _opened;
			_opened = false;
			base.Close(transition);
			if (opened) {
				UserService.CheckFinishTutorial("TraderDetailButton");
			}
		}
	}
}
