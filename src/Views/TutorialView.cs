/*
 * Drives one tutorial dialog created by TutorialListView. Init picks the investor render shown
 * beside the dialog by the tutorial name's prefix, starts the typewriter animation of the
 * translated message, and fills the static translated labels. The continue button is ignored until
 * that animation ends; after that it marks the tutorial finished and logs a per-step analytics
 * event. The skip button works only in cheat mode: it marks most tutorials finished, resubscribes
 * the list view and starts a game with fixed settings.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine.UI;
using UnityEngine.Assertions;
using System;
using DG.Tweening;
using IXNETEC;
using IXNETEC.Business;
using IXNETEC.Models;
using Melsatra;

namespace IXNETEC.Views {
	public class TutorialView : BaseView {
		public TutorialView() : base() {}
		
		[TextArea(3, 10)]
		public string DialogMessage;
		public Text DialogText;
		private string _dialog = string.Empty;
		public Button SkipTutorialButton;
		
		public TranslateTextObject[] TranslateTextList;
		/// <summary>
		/// False while the dialog text is animating; OnContinueButtonClick does nothing until the
		/// tween's completion sets it back to true.
		/// </summary>
		private bool _enableContinue = true;
		private string _tutorialName;

		public void Init (string tutorialName) {
			_tutorialName = tutorialName;

			if (DialogText != null) {
				// Names starting with Spooky pass 4 as the last argument, Japan passes 2, and
				// every other name passes 1. The render is set up only when the prefab has dialog
				// text.
				if (_tutorialName.StartsWith("Spooky")) {
					ViewManager.CharacterListView.ShowRenderInvestor ("StandIdle", new Vector3(0f, 180f, 0f), 4);
				} else if (_tutorialName.StartsWith("Japan")) {
					ViewManager.CharacterListView.ShowRenderInvestor ("StandIdle", new Vector3(0f, 180f, 0f), 2);
				} else {
					ViewManager.CharacterListView.ShowRenderInvestor ("StandIdle", new Vector3(0f, 180f, 0f), 1);
				}

				AnimateDialog ();
			}
			if (SkipTutorialButton != null) {
				SkipTutorialButton.gameObject.SetActive (IXNETECApplicationDetails.CurrentDetails.EnableCheat);
			}
			foreach (TranslateTextObject ttObj in TranslateTextList) {
				if (ttObj.TranslateText != null) {
					ttObj.TranslateText.text = UserService.GetTranslatedMessage (ttObj.TextValue).Replace("[NEW_LINE]", "\n");
				}
			}
		}

		private void AnimateDialog () {
			_dialog = UserService.GetTranslatedMessage (DialogMessage).Replace("[NEW_LINE]", "\n");
			_dialog = _dialog.Replace ("[PLAYER_NAME]", UserService.UserData.PlayerName);
			_dialog = _dialog.Replace ("[PERCENTAGE]", Converters.FloatText(UserService.GetTrader(101).BaseAccuracy * 100f));
			// The duration scales at 40 characters per second, so a 120-character message takes 3
			// seconds.
			float animationTime = _dialog.Length / 40f;
			_enableContinue = false;
			DialogText.text = string.Empty;
			DialogText.DOText (_dialog, animationTime, true).SetEase (Ease.Linear).OnComplete (() => {
				_enableContinue = true;
			});
		}

		public void OnContinueButtonClick () {
			if (_enableContinue) {
				SoundManager.PlayButtonGeneral ();
				// The tutorial is marked finished before the per-name switch, for every name,
				// including names that have no case.
				UserService.CheckFinishTutorial(_tutorialName);
				switch(_tutorialName) {
				case "AskForNameDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_002_tapnext", 1);
					break;
				case "IntroDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_007_tapnext", 1);
					break;
				case "CoinTapDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_009_tapokay", 1);
					break;
				case "PlayerSkillMenuDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_012_tapokay", 1);
					break;
				case "TapEventDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_018_tapokay", 1);
					break;
				case "TraderMenuDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_021_tapokay", 1);
					break;
				case "TraderInvestmentDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_034_tapokay", 1);
					break;
				case "PlayerInvestmentMenuDialog":
					this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_042_tapokay", 1);
					break;
				case "FinishDialog":
					this.TapjoyManager.TrackEvent("tutorial_step_049_tapokay");
					break;
				case "SpookyIndexResultReadyDialog":
					ViewManager.CloseAllPanel();
					ViewManager.IndexChartPanelView.Show(true);
					ViewManager.IndexChartPanelView.Init();
					break;
				}
			}
		}
		
		public void OnSkipTutorialButtonClick () {
			if (IXNETECApplicationDetails.CurrentDetails.EnableCheat) {
				// ClearDisposables runs before the states change and Subscribe runs after, so the
				// resubscription only picks up tutorials that were left unfinished.
				ViewManager.TutorialListView.ClearDisposables();
				foreach (KeyValuePair<string, UserTutorial> entry in UserService.UserTutorialDictionary) {
					UserTutorial userTutorial = entry.Value;
					// WorldMapDialog, WorldMapButton and every Spooky tutorial keep their current
					// state; all the others are set to Finished and saved.
					if (entry.Key != "WorldMapDialog" && entry.Key != "WorldMapButton" && !entry.Key.StartsWith("Spooky")) {
						userTutorial.ActionType = "Finished";
						UserTutorialDao.Save(userTutorial);
					}
				}

				ViewManager.TutorialListView.Subscribe();
				
				UserService.SkipTutorialInvestorRemainTimeReset ();
				// Starts the game with the fixed name Tester and 101.
				UserService.InitGame("Tester", 101);
				UserService.UpdateEnableFlags();
				ViewManager.HUDView.Init();
				Destroy(gameObject);
			}
		}
	}
}
