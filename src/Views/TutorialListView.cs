/*
 * Shows tutorial dialogs as the user's tutorial states change. Subscribe watches every tutorial
 * that is not yet finished and shows at once any that are already started. Each later ActionType
 * change goes through OnActionTypeChanged into UpdateTutorial. When a tutorial starts, its prefab
 * is loaded by name and stretched over this view. When one finishes, all children are destroyed
 * and the follow-up panel for that tutorial name is opened.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Melsatra;
using System;
using IXNETEC.Business;

namespace IXNETEC.Views {
	public class TutorialListView : BaseView {
		public TutorialListView() : base() {}
		public void Init() {
			Subscribe();
		}
		/// <summary>
		/// Finished tutorials are skipped entirely, so a tutorial that is already Finished when
		/// this runs never gets a subscription.
		/// </summary>
		public void Subscribe () {
			foreach (KeyValuePair<string, UserTutorial> entry in UserService.UserTutorialDictionary) {
				UserTutorial userTutorial = entry.Value;
				if (userTutorial.ActionType != "Finished") {
					AddDisposable (PropertyWeakSubscription.Subscribe<UserTutorial, string> (userTutorial, () => userTutorial.ActionType, OnActionTypeChanged, userTutorial));
					if (userTutorial.ActionType == "Started") {
						UpdateTutorial(userTutorial);
					}
				}
			}
		}
		public void OnActionTypeChanged(object userTutorial) {
			UpdateTutorial(userTutorial as UserTutorial);
		}
		public void UpdateTutorial (UserTutorial userTutorial) {
			if (userTutorial.ActionType == "Finished") {
				// Destroying every child removes whatever tutorial dialog is on screen, not only
				// the one for the tutorial that finished.
				foreach (Transform t in transform) {
					Destroy(t.gameObject);
				}
				switch (userTutorial.TutorialName) {
					case "AskForNameDialog":
						ViewManager.InitGamePanelView.Show(true);
						ViewManager.InitGamePanelView.Init();
						break;
					case "CoinTapDialog":
						ViewManager.HUDView.Init();
						break;
					case "TraderInvestmentDialog":
						ViewManager.TraderInvestmentPanelView.Show(true);
						ViewManager.TraderInvestmentPanelView.Init(UserService.UserData.BuyRecommendInvestment);
						break;
					case "JapanMargineTradeDialog":
						ViewManager.TraderInvestmentMarginalPanelView.Show(true);
						ViewManager.TraderInvestmentMarginalPanelView.Init(UserService.UserData.BuyRecommendInvestment);
						UserService.CheckStartTutorial("JapanMargineTradeAcceptButton");
						break;
				}
			} else if (userTutorial.ActionType == "Started") {
				Debug.Log ("start tutorial " + userTutorial.TutorialName);
				// The prefab path is built from the tutorial name, so AskForNameDialog loads
				// Views/UI/Tutorial/AskForNameDialog. A missing prefab only logs a warning, and
				// the name-specific panel switch below still runs.
				GameObject prefab = (GameObject) Resources.Load ("Views/UI/Tutorial/" + userTutorial.TutorialName);
				if (prefab != null) {
					GameObject tutorialView = GameObject.Instantiate (prefab);
					Debug.Log ("load prefab for tutorial " + userTutorial.TutorialName);
					RectTransform rect = tutorialView.GetComponent<RectTransform>();
					rect.SetParent(transform);
					rect.anchoredPosition = Vector2.zero;
					// Zero offsets stretch the dialog to fill this view's rect.
					rect.offsetMax = Vector2.zero;
					rect.offsetMin = Vector2.zero;
					tutorialView.transform.localScale = Vector3.one;
					tutorialView.GetComponent<TutorialView>().Init(userTutorial.TutorialName);
				} else {
					Debug.LogWarning ("no prefab found for tutorial " + userTutorial.TutorialName);
				}
				switch (userTutorial.TutorialName) {
					case "PlayerSkillUpgrade":
						if (ViewManager.ToggleShow(ViewManager.PlayerSkillMenuPanelView)) {
							ViewManager.PlayerSkillMenuPanelView.Init ();
						}
						break;
					case "TraderDetailButton":
						if (ViewManager.ToggleShow(ViewManager.TraderMenuPanelView)) {
							ViewManager.TraderMenuPanelView.Init ();
							ViewManager.TraderMenuPanelView.ScrollToSwitchTraderSpot ();
						}
						break;
				}
			}
		}
	}
}
