/*
 * Each frame shows or hides the four menu buttons from UserData.EnableMenu and lights each
 * highlight while its bottom panel's GameObject is active. A click goes through Toggle. Toggle
 * plays the button sound and lets ViewManager.ToggleShow open the panel, closing any other open
 * bottom panel, or close it. It runs the panel's Init only when the panel was opened, then
 * refreshes the highlights.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// The bottom menu: each button opens or closes its bottom panel (one open at a time) and the
	/// open one's button is highlighted. The buttons show once the menu is enabled.
	/// </summary>
	public class MenuButtonView : BaseView {
		public Button StoreButton;
		public Button DecorationButton;
		public Button TraderButton;
		public Button SkillButton;
		public GameObject StoreHighlight;
		public GameObject DecorationHighlight;
		public GameObject TraderHighlight;
		public GameObject SkillHighlight;

		/// <summary>
		/// Polling every frame keeps the highlights right even when a panel is closed elsewhere,
		/// such as by its own close button or ViewManager.CloseAllPanel.
		/// </summary>
		private void Update() {
			bool enableMenu = UserService.UserData.EnableMenu;
			StoreButton.gameObject.SetActive(enableMenu);
			DecorationButton.gameObject.SetActive(enableMenu);
			TraderButton.gameObject.SetActive(enableMenu);
			SkillButton.gameObject.SetActive(enableMenu);
			ToggleHighlight();
		}

		public void ToggleHighlight() {
			StoreHighlight.SetActive(ViewManager.StorePanelView.gameObject.activeSelf);
			DecorationHighlight.SetActive(ViewManager.DecorationMenuPanelView.gameObject.activeSelf);
			TraderHighlight.SetActive(ViewManager.TraderMenuPanelView.gameObject.activeSelf);
			SkillHighlight.SetActive(ViewManager.PlayerSkillMenuPanelView.gameObject.activeSelf);
		}

		public void OnStoreButtonClick() {
			Toggle(ViewManager.StorePanelView, ViewManager.StorePanelView.Init);
		}

		public void OnDecorationButtonClick() {
			Toggle(ViewManager.DecorationMenuPanelView, ViewManager.DecorationMenuPanelView.Init);
		}

		public void OnTraderButtonClick() {
			Toggle(ViewManager.TraderMenuPanelView, ViewManager.TraderMenuPanelView.Init);
		}

		public void OnSkillButtonClick() {
			Toggle(ViewManager.PlayerSkillMenuPanelView, ViewManager.PlayerSkillMenuPanelView.Init);
		}

		/// <summary>
		/// Init runs after ToggleShow has already called Show, so it fills a panel that is now
		/// active; ToggleHighlight then shows the new state in this same frame rather than waiting
		/// for the next Update.
		/// </summary>
		private void Toggle(BaseBottomPanelView panel, Action init) {
			SoundManager.PlayButtonGeneral();
			if (ViewManager.ToggleShow(panel)) {
				init();
			}
			ToggleHighlight();
		}
	}
}
