using System;
using System.IO;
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
	}
}
