/*
 * Plays the world map, the What's New and daily bonus panels, and the iCloud restore offer through
 * the host's command layer. Each test seeds a saved game with TestEnv, then drives the running
 * scene with text commands. It checks both the returned screen text and the UserService state.
 * Click and Us are the shared entry points, and SetSteps sets tutorial progress inside the
 * ReturningGame setup. Restart rebuilds the game so the tests can check what survives a relaunch.
 */
using System;
using System.Linq;
using Host;
using IXNETEC;
using IXNETEC.Business;
using IXNETEC.Models;
using IXNETEC.Services;
using IXNETEC.Views;
using Melsatra;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Tests {
	/// The world map, what's new and the iCloud restore, played through the host's scene.
	public class MapTests {
		/// <summary>
		/// Resolved on every access rather than stored, so after a restart it returns whichever
		/// UserService the container then holds.
		/// </summary>
		static UserService Us {
			get { return SC.Resolve<UserService>(); }
		}

		/// <summary>
		/// Prefixes the view and handler with "click " and returns the screen text that
		/// HostCommands.Run hands back, which the asserts then search.
		/// </summary>
		static string Click(string line) {
			return HostCommands.Run("click " + line);
		}

		/// <summary>
		/// Sets and saves each named step one at a time; UpdateEnableFlags runs once after the
		/// loop, so the flags reflect the whole set of steps.
		/// </summary>
		static void SetSteps(UserService us, string state, params string[] steps) {
			foreach (string step in steps) {
				us.GetUserTutorial(step).ActionType = state;
				UserTutorialDao.Save(us.GetUserTutorial(step));
			}
			us.UpdateEnableFlags();
		}

		// A restart; beforeStart runs before the first frame.
		static GameManager Restart(bool newInstall = false, Action beforeStart = null) {
			// The frame runs only after beforeStart, so PlayerPrefs values and translations
			// written there are already in place for the restarted game's first frame.
			GameManager game = TestEnv.Restart(newInstall);
			beforeStart?.Invoke();
			UnityHost.RunFrame(HostCommands.FrameSeconds);
			return game;
		}

		[Fact]
		public void WorldMapUnlockPaysUsCoinsAndStartsJapan() {
			TestEnv.ReturningGame(us => {
				SetSteps(us, "None", "JapanStartDialog");
				// With the 20K cost shown below and 500 coins left after the unlock, the asserts
				// imply a 5000-coin starting balance: 5000 + 15500 − 20000 = 500.
				us.EarnCurrency("Coin", 15500);
			});
			HostCommands.Wait(1f);
			Click("TutorialView OnContinueButtonClick");
			string screen = Click("HUDView OnWorldMapButtonClick");
			Assert.Contains("TextUnlockDescription: \"Unlock requires 20K coins from the New York office.\"", screen);

			// Unlocking row 1 (Tokyo) moves the player there at once: the current map becomes 2,
			// the map view closes, and the Japan start dialog and coin icon appear.
			screen = Click("WorldMapElementView#1 BtnUnlockClick");
			Assert.Equal(2, Us.GetCurrentWorldMapId());
			Assert.Equal(500, Us.GetUserCoinByWorldId(1));
			Assert.Contains("reach_japan_unlock", Tapjoy.TrackedEvents);
			Assert.Contains("DialogText: \"JapanStartDialog\"", screen);
			Assert.Contains("CoinIcon: <icon_coin_japan>", screen);
			Assert.DoesNotContain("WorldMapView", screen);
			// Tokyo, now here, shows no cost.
			Assert.DoesNotContain("TextUnlockCurrency", Click("HUDView OnWorldMapButtonClick"));
		}

		[Fact]
		public void WorldMapRowsTravelOrSayWhyNot() {
			GameManager game = TestEnv.ReturningGame(us => {
				SetSteps(us, "Finished", "WorldMapDialog", "WorldMapButton");
				us.EarnCurrency("Coin", 15000);
				// Unlocking office 2 makes Tokyo the current office, which is why its row shows no
				// button below.
				us.UnlockWorldMap(us.GetUserWorldMap(2));
			});
			WorldMapView map = game.ViewManager.WorldMapView;
			// Each row reports the name of its first active button among travel, unlock and
			// locked, or "" when none is active; GetComponentsInChildren returns the rows in
			// hierarchy order, which the expected array follows.
			Click("HUDView OnWorldMapButtonClick");
			// New York travels, Tokyo is here, Spooky Town lacks Tokyo coins, Cairo is "Locked".
			Assert.Equal(new[] { "BtnTravel", "", "BtnLocked", "BtnLocked" }, map.GetComponentsInChildren<WorldMapElementView>()
				.Select(r => new[] { r.BtnTravel, r.BtnUnlock, r.BtnLocked }.FirstOrDefault(b => b.gameObject.activeSelf)?.name ?? ""));

			// Row 3 (Cairo) opens an in-map "being prepared" panel instead of the alert panel; the
			// first close hides only that panel, and the second closes the map itself.
			string screen = Click("WorldMapElementView#3 BtnLockedClick");
			Assert.Contains("\"This office is still being prepared.\"", screen);
			Assert.False(game.ViewManager.AlertPanelView.gameObject.activeSelf);
			Click("WorldMapView OnCloseBtnClick");
			Assert.True(map.gameObject.activeSelf);
			Assert.False(map.OfficePreparingPanel.activeSelf);
			Click("WorldMapView OnCloseBtnClick");
			Assert.False(map.gameObject.activeSelf);

			Click("HUDView OnWorldMapButtonClick");
			// Row 2 (Spooky Town) has no unlock button to click; its locked button explains the
			// coin shortfall instead, and no unlock event is tracked.
			Assert.Contains("(BtnUnlock is not shown: click ignored)", Click("WorldMapElementView#2 BtnUnlockClick"));
			Assert.DoesNotContain("reach_spooky_unlock", Tapjoy.TrackedEvents);
			Assert.Contains("MessageText: \"Not enough coins to unlock\"", Click("WorldMapElementView#2 BtnLockedClick"));
			// Travelling from row 0 sets the current map back to 1 and switches the HUD coin icon
			// to the US one.
			screen = Click("WorldMapElementView#0 BtnTravelClick");
			Assert.Equal(1, Us.GetCurrentWorldMapId());
			Assert.Contains("CoinIcon: <icon_coin_us>", screen);
		}

		[Fact]
		public void PlanesFlyTheirRoutesAndTheHeaderShowsTheNextArrival() {
			GameManager game = TestEnv.ReturningGame(us => SetSteps(us, "Finished", "WorldMapDialog", "WorldMapButton"));
			WorldMapView map = game.ViewManager.WorldMapView;
			UserInvestor buck = Us.GetUserInvestor(1);
			Click("HUDView OnWorldMapButtonClick");
			HostCommands.Wait(buck.ActionRemainTime - buck.OrgCoolDownTime * 0.8f);
			// Route Cairo (0) → Tokyo (0.5) → New York (1): 20 % in, 40 % of the way to Tokyo.
			Vector2 cairo = map.FlagList[3].Flag.rectTransform.anchoredPosition;
			Vector2 tokyo = map.FlagList[1].Flag.rectTransform.anchoredPosition;
			// Progress is 1 − remain/total = 1 − 0.8 = 0.2; the first leg spans 0 to 0.5 of the
			// route, so 0.2 / 0.5 gives 0.4 of the way from Cairo to Tokyo, and the plane must sit
			// within one unit of that point.
			Vector2 nearTokyo = cairo + (tokyo - cairo) * (1f - buck.ActionRemainTime / buck.OrgCoolDownTime) / 0.5f;
			WorldMapPlaneView plane = map.GetComponentsInChildren<WorldMapPlaneView>().Single();
			Assert.True((plane.RectTransform.anchoredPosition - nearTokyo).magnitude < 1f);
			// The dotted trail's width equals the distance still to fly to the next flag, Tokyo,
			// to two decimal places.
			Assert.Equal((tokyo - nearTokyo).magnitude, plane.ImageDot.rectTransform.sizeDelta.x, 2);
			string screen = HostCommands.Screen();
			Assert.Contains("TextDestinationPlace: \"New York\"", screen);
			// The header's seconds are the remaining time truncated toward zero by the int cast,
			// followed by "s".
			Assert.Contains("TextRemainTime: \"" + (int)buck.ActionRemainTime + "s\"", screen);

			// Landed: parked on New York; no flight left, no header.
			HostCommands.Wait(buck.ActionRemainTime + 2);
			Assert.Equal("Arrived", buck.ActionType);
			Assert.Equal(map.FlagList[0].Flag.rectTransform.anchoredPosition, plane.RectTransform.anchoredPosition);
			Assert.DoesNotContain("TextRemainTime", HostCommands.Screen());

			// Tokyo's investor flies too: the header shows the sooner arrival.
			Click("WorldMapView OnCloseBtnClick");
			Us.EarnCurrency("Coin", 15000);
			Us.UnlockWorldMap(Us.GetUserWorldMap(2));
			HostCommands.Wait(Us.GeneralConfig.TapEventDuration);
			Click("HUDView OnWorldMapButtonClick");
			Assert.Equal(2, map.GetComponentsInChildren<WorldMapPlaneView>().Length);
			// Each pass shortens one investor's remaining time and runs 0.1 s, and the header and
			// head sprite must follow the sooner arrival. First that is investor 2 at 5 s, bound
			// for Tokyo. Then investor 1 at 2 s, now sooner, bound for New York.
			foreach (var (id, remain, place) in new[] { (2, 5, "Tokyo"), (1, 2, "New York") }) {
				Us.GetUserInvestor(id).ActionRemainTime = remain;
				Assert.Contains("TextDestinationPlace: \"" + place + "\"", HostCommands.Run("wait 0.1"));
				Assert.Equal("investor_" + id, map.ImageInvestorHead.sprite.name);
			}
		}

		[Fact]
		public void WhatsNewAfterAVersionChangeThenTheClaimableDailyBonus() {
			// closePanels false keeps the startup panels open, so What's New can be checked ahead
			// of the daily bonus.
			GameManager game = TestEnv.ReturningGame(closePanels: false);
			ViewManager views = game.ViewManager;
			string screen = HostCommands.Screen();
			Assert.Contains("DescriptionText: \"Claim the result when the index refreshes.\\nTraders recommend trades too.\"", screen);
			Assert.DoesNotContain("Google Play", screen);
			Assert.False(views.DailyBonusPanelView.gameObject.activeSelf);
			Click("WhatsNewPanelView OnCloseButtonClick");
			Assert.True(views.DailyBonusPanelView.gameObject.activeSelf);
			// The daily bonus panel shows no close button at this point, so the close click is
			// ignored.
			Assert.Contains("(CloseButton is not shown: click ignored)", Click("DailyBonusPanelView OnCloseBtnClick"));

			// Same version: the daily bonus at once, claimed in claim mode.
			views = Restart().ViewManager;
			Assert.False(views.WhatsNewPanelView.gameObject.activeSelf);
			Assert.True(views.DailyBonusPanelView.gameObject.activeSelf);
			// CanClaimDailyBonus is false after the five-second wait, so the day's bonus counts as
			// taken.
			HostCommands.Wait(5f);
			Assert.False(Us.CanClaimDailyBonus());

			// A newer version, translated; nothing claimable after its close.
			views = Restart(false, () => {
				// Storing "0.9" as the last version makes this start show What's New again, and
				// the added translation is what its title displays.
				PlayerPrefs.SetString(GameManager.LastVersionKey, "0.9");
				UserService.Translations["Index trading"] = "Trading on an index";
			}).ViewManager;
			Assert.Contains("TitleText: \"Trading on an index\"", HostCommands.Screen());
			Click("WhatsNewPanelView OnCloseButtonClick");
			// Today's bonus was taken in the previous run, so closing What's New opens no daily
			// bonus panel.
			Assert.False(views.DailyBonusPanelView.gameObject.activeSelf);
		}

		[Fact]
		public void NewInstallRestoresTheICloudCopyOrStartsANewGame() {
			// This returning game, with its extra 1234 coins, is the copy later offered for
			// restore.
			TestEnv.ReturningGame(us => us.EarnCurrency("Coin", 1234));
			// An offer left unanswered leaves the iCloud copy as it was for a later install.
			Restart(true);
			// The first new install leaves the offer unanswered; this second install must still
			// offer the same copy.
			GameManager game = Restart(true);
			string screen = HostCommands.Screen();
			Assert.Contains("\"A saved game is in iCloud. Restore it?\"", screen);
			Assert.Contains("BtnRestore: (button)", screen);
			Assert.Contains("BtnNoThanks: (button)", screen);
			Assert.False(game.ViewManager.HUDView.gameObject.activeSelf);
			screen = Click("iCloudBackupRestorePanelView OnBtnRestoreClick");
			Assert.Equal("Ann", Us.UserData.PlayerName);
			// 6234 is the restored 1234 plus a 5000 start, the same 5000 a declined offer starts
			// with below; the HUD rounds it to "6.2K".
			Assert.Equal(6234, Us.CurrentUserWorldMap.UserCoin);
			Assert.Contains("CoinText: \"6.2K\"", screen);
			Assert.DoesNotContain("iCloudBackupRestorePanelView", screen);

			// Quitting at the offer keeps it for the next start.
			Restart(true);
			// Started without newInstall, the game still meets the offer, because the previous
			// start quit at it.
			game = Restart();
			Click("iCloudBackupRestorePanelView OnBtnNoThanksClick");
			Assert.Null(Us.UserData.PlayerName);
			Assert.Equal(5000, Us.CurrentUserWorldMap.UserCoin);
			Assert.Equal("Started", Us.GetUserTutorial("AskForNameDialog").ActionType);
			Assert.False(game.ViewManager.HUDView.gameObject.activeSelf);

			// That nameless game, restored on a new install, goes on at its first dialog.
			game = Restart(true);
			// The copy restored here is the nameless game begun after No thanks, not Ann's, so
			// that game must have replaced the iCloud copy.
			screen = Click("iCloudBackupRestorePanelView OnBtnRestoreClick");
			Assert.Contains("DialogText: \"AskForNameDialog\"", screen);
			Assert.False(game.ViewManager.HUDView.gameObject.activeSelf);
		}
	}
}
