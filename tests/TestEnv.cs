using System;
using System.IO;
using Host;
using IXNETEC;
using IXNETEC.Business;
using IXNETEC.Models;
using IXNETEC.Services;
using Melsatra;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Tests {
	/// Each test starts on fresh save and iCloud folders with the engine, SC and the stand-ins reset.
	public static class TestEnv {
		public static string Fresh () {
			string root = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));
			Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", Path.Combine (root, "persistent"));
			Environment.SetEnvironmentVariable ("ICLOUD_PATH", Path.Combine (root, "icloud"));
			UnityHost.Reset ();
			SC.Clear ();
			Tapjoy.Reset ();
			AppStore.Paid = false;
			UnityEngine.Random.InitState (1);
			return root;
		}

		public static UserService NewUserService () {
			Fresh ();
			return LoadUserService ();
		}

		/// A new UserService over the current folders, as a restart would make it.
		public static UserService LoadUserService () {
			var userService = new UserService ();
			userService.Load ();
			SC.Register (userService);
			return userService;
		}

		/// Quits and builds the scene again over the same folders, as a restart does; a new install
		/// has also lost the device's save. The first frame is the caller's.
		public static GameManager Restart (bool newInstall = false) {
			UnityHost.SendApplicationQuit ();
			UserDatabase.Close ();
			if (newInstall) {
				Directory.Delete (Application.persistentDataPath, true);
			}
			UnityHost.Reset ();
			SC.Clear ();
			return Scene.Build ();
		}

		/// A returning player past the tutorial (the world map and Spooky steps left, as the skip
		/// leaves them), started in the host's scene. prepare changes the save before it is
		/// committed; closePanels closes what the start opened (what's new, the daily bonus).
		public static GameManager ReturningGame (Action<UserService> prepare = null, bool closePanels = true) {
			Fresh ();
			UserService userService = LoadUserService ();
			userService.InitGame ("Ann", 101);
			foreach (UserTutorial userTutorial in userService.UserTutorialDictionary.Values) {
				string name = userTutorial.TutorialName;
				if (name != "WorldMapDialog" && name != "WorldMapButton" && !name.StartsWith ("Spooky")) {
					userTutorial.ActionType = "Finished";
					UserTutorialDao.Save (userTutorial);
				}
			}
			userService.UpdateEnableFlags ();
			if (prepare != null) {
				prepare (userService);
			}
			userService.CommitDatabase ();
			GameManager game = Restart ();
			UnityHost.RunFrame (HostCommands.FrameSeconds);
			if (closePanels) {
				game.ViewManager.CloseAllPanel ();
			}
			return game;
		}
	}
}
