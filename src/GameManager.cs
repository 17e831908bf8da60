/*
 * Awake works out whether a set-aside iCloud copy waits for the player's choice, registers the
 * services with SC and loads the save. Start then goes to the backup prompt, the new-player flow
 * or the returning-player flow. Choosing restore replaces the save with the copy, reloads
 * UserService and runs Start again; declining deletes the copy and starts a new player. Update
 * advances the game by frame time, and quitting commits the save.
 */
using System.IO;
using UnityEngine;
using Melsatra;
using Melsatra.FacebookService;
using iCloud;
using IXNETEC.Models;
using IXNETEC.Services;
using IXNETEC.Views;

namespace IXNETEC {
	/// <summary>
	/// Starts the game: loads the save, registers the services, then opens what the player sees first.
	/// </summary>
	public class GameManager : MonoBehaviour {
		public const string LastVersionKey = "LastSeenVersion";

		public ViewManager ViewManager;
		public TapjoyManager TapjoyManager;

		private UserService _userService;
		private bool _hasCloudBackup;

		private void Awake() {
			// A copy still set aside is an offer the player left unanswered: it is made again.
			_hasCloudBackup = File.Exists(UserDatabase.CloudCopyPath) || !File.Exists(UserDatabase.FilePath) && iCloudStorage.HasBackup(UserDatabase.FileName)
				&& iCloudStorage.Restore(UserDatabase.FileName, UserDatabase.CloudCopyPath);
			SC.Register(ViewManager);
			SC.Register(TapjoyManager);
			SC.Register(new IAPService());
			SC.Register(new FacebookService());
			SC.Register(new AdColonyService());
			// Start and Update both use the UserService created here, so it must exist before
			// either runs.
			LoadUserService();
		}

		private void LoadUserService() {
			_userService = new UserService();
			_userService.Load();
			SC.Register(_userService);
			TapjoyManager.Init(_userService);
		}

		private void Start() {
			ViewManager.CloseAllPanel();
			ViewManager.HUDView.gameObject.SetActive(false);
			ViewManager.TutorialListView.Init();
			if (_hasCloudBackup) {
				ViewManager.iCloudBackupRestorePanelView.Show();
				ViewManager.iCloudBackupRestorePanelView.Init(OnCloudBackupChoice);
			} else if (_userService.IsNewPlayer || string.IsNullOrEmpty(_userService.UserData.PlayerName)) {
				StartNewPlayer();
			} else {
				StartReturningPlayer();
			}
		}

		private void OnCloudBackupChoice(bool restore) {
			ViewManager.iCloudBackupRestorePanelView.Close();
			if (restore) {
				UserDatabase.Close();
				// The open connection is closed before its file is overwritten. The copy is then
				// deleted so that Commit uploads to iCloud again.
				File.Copy(UserDatabase.CloudCopyPath, UserDatabase.FilePath, true);
				File.Delete(UserDatabase.CloudCopyPath);
				// Cleared so that the Start called again below skips the backup prompt and picks
				// the new or returning flow.
				_hasCloudBackup = false;
				LoadUserService();
				ViewManager.TutorialListView.ClearDisposables();
				// The restored save starts as it would on the device that made it.
				Start();
			} else {
				File.Delete(UserDatabase.CloudCopyPath);
				StartNewPlayer();
			}
		}

		private void StartNewPlayer() {
			// New players store the version too, so What's New does not appear on their first
			// return.
			SaveSeenVersion();
			if (_userService.IsTutorialFinished("AskForNameDialog")) {
				// The player left before confirming a name: the name panel comes back.
				ViewManager.InitGamePanelView.Show(true);
				ViewManager.InitGamePanelView.Init();
			} else {
				_userService.CheckStartTutorial("AskForNameDialog");
			}
		}

		private void StartReturningPlayer() {
			ViewManager.HUDView.Init();
			// Any stored value other than the current version, including none at all, shows What's
			// New once. The daily bonus check runs when that panel calls back.
			if (PlayerPrefs.GetString(LastVersionKey) != IXNETECApplicationDetails.CurrentDetails.ApplicationVersion) {
				SaveSeenVersion();
				ViewManager.WhatsNewPanelView.Show();
				ViewManager.WhatsNewPanelView.Init(ShowClaimableDailyBonus);
			} else {
				ShowClaimableDailyBonus();
			}
		}

		private void SaveSeenVersion() {
			PlayerPrefs.SetString(LastVersionKey, IXNETECApplicationDetails.CurrentDetails.ApplicationVersion);
			PlayerPrefs.Save();
		}

		private void ShowClaimableDailyBonus() {
			if (_userService.CanClaimDailyBonus()) {
				ViewManager.DailyBonusPanelView.Show();
				ViewManager.DailyBonusPanelView.Init(_userService.GetNextClaimableDailyBonus(), true);
			}
		}

		private void Update() {
			_userService.Tick(Time.deltaTime);
		}

		private void OnApplicationQuit() {
			_userService.CommitDatabase();
		}
	}
}
