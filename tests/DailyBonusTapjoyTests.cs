/*
 * Plays the whole game through the host scene to check the daily bonus claim at start, the reward
 * panel each reward type opens, the reveal of a third premium trader, and Tapjoy logging across a
 * restart. ClaimableDay writes the saved state before the game starts. HostCommands.Wait advances
 * scene time, and Screen, Run and Find expose the rendered views that the asserts search.
 * Tapjoy.TrackedEvents collects what the manager sends.
 */
using System;
using System.Linq;
using Host;
using IXNETEC;
using IXNETEC.Models;
using IXNETEC.Services;
using IXNETEC.Views;
using Melsatra;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Tests {
	/// The daily bonus panels and the Tapjoy events, through the host's scene.
	public class DailyBonusTapjoyTests {
		/// <summary>
		/// Marker that appears in the screen text for each ticked day element.
		/// </summary>
		const string Tick = "<daily_bonus_tick>";

		/// A returning player (no news) whose day `day` is claimable at start (the last claim was yesterday).
		static GameManager ClaimableDay (int day, Action<UserService> prepare = null) {
			// The current version is stored as the last one seen, so no news panel opens first.
			// LastDailyBonusId of day - 1 with a claim one day back makes `day` the next claimable
			// day. prepare runs after these are saved, so it can give the player the reward
			// beforehand.
			return TestEnv.ReturningGame (us => {
				PlayerPrefs.SetString (GameManager.LastVersionKey, IXNETECApplicationDetails.CurrentDetails.ApplicationVersion);
				PlayerPrefs.Save ();
				us.UserDailyBonus.LastDailyBonusId = day - 1;
				us.UserDailyBonus.LastClaimTime = us.Now.AddDays (-1);
				UserDatabase.Save (us.UserDailyBonus);
				prepare?.Invoke (us);
			}, false);
		}

		[Fact]
		public void DailyBonusIsClaimedAtStartOnceAndViewedFromTheHud () {
			GameManager game = ClaimableDay (1);
			UserService us = SC.Resolve<UserService> ();
			DailyBonusPanelView panel = game.ViewManager.DailyBonusPanelView;
			Transform tick = ((DailyBonusElementView)HostCommands.Find ("DailyBonusElementView")).ImageImageTick.transform;
			int seconds = us.GetDailyBonusRemainingSeconds ();
			// The day 1 reward is a tenth of GetPlayerMaxCoin(0), integer division: a peak of
			// 20500 would add 2050.
			long coins = us.CurrentUserWorldMap.UserCoin + us.GetPlayerMaxCoin (0) / 10;
			Assert.Contains ("TextClaim: \"Claim\"", HostCommands.Screen ());
			// While the claim plays out, the close button is hidden and the tick starts at zero
			// scale.
			Assert.False (panel.CloseButton.gameObject.activeSelf);
			Assert.Equal (Vector3.zero, tick.localScale);

			// The tick grows in after 2 s; the claim follows at 4 s, then the reward panel.
			HostCommands.Wait (2.5f);
			Assert.True (tick.localScale.x > 0.5f);
			Assert.NotNull (us.GetNextClaimableDailyBonus ());
			// The countdown shows two seconds less than at start, formatted by
			// Converters.UnitTimerText.
			Assert.Equal (Converters.UnitTimerText (seconds - 2, true, 3), panel.TextExpireCountDown.text);
			HostCommands.Wait (2f);
			string screen = HostCommands.Screen ();
			Assert.Equal (coins, us.CurrentUserWorldMap.UserCoin);
			Assert.Contains ("TitleText: \"You Acquired Coins\"", screen);
			// Once claimed, the daily panel has left the screen and the coin reward panel shows.
			Assert.DoesNotContain ("DailyBonusPanelView", screen);

			// View mode: day 1 ticked, today's day 2 not claimable, closable.
			HostCommands.Run ("click EarnCurrencyPanelView OnConfirmButtonClick");
			screen = HostCommands.Run ("click HUDView OnDailyBonusButtonClick");
			// In view mode exactly one day carries the tick and no claim text shows, because
			// today's day 2 is not yet claimable.
			Assert.Single (screen.Split ('\n'), line => line.Contains (Tick));
			Assert.Contains ("TextDay: \"DAY 1\"", screen);
			Assert.DoesNotContain ("TextClaim", screen);
			Assert.True (panel.CloseButton.gameObject.activeSelf);
			HostCommands.Wait (5f);
			// Five seconds in view mode claim nothing: the last id stays 1 and no reward panel
			// opens.
			Assert.Equal (1, us.UserDailyBonus.LastDailyBonusId);
			Assert.Null (HostCommands.Find ("EarnCurrencyPanelView"));
			Assert.DoesNotContain ("DailyBonusPanelView", HostCommands.Run ("click DailyBonusPanelView OnCloseBtnClick"));

			// Back the same day: no claim at start.
			TestEnv.Restart ();
			HostCommands.Wait (5f);
			Assert.Null (HostCommands.Find ("DailyBonusPanelView"));
			Assert.Equal (1, SC.Resolve<UserService> ().UserDailyBonus.LastDailyBonusId);
		}

		[Fact]
		public void EachRewardTypeShowsItsPanel () {
			// Each case gives the day, an optional step that gives the player that day's reward
			// first, and the texts that must show. Owning custom 301 turns day 7 into 5 stars, and
			// owning trader 102 turns day 5 into a +20 duplicate reward.
			var cases = new (int day, Action<UserService> own, string[] shown)[] {
				(6, null, new[] { "SkillText: \"Recovering money with gems is reduced by 20%\"", "SkillDurationText: \"for 2 hours\"" }),
				(7, null, new[] { "PlayerCustomDetailPanelView", "NameText: \"Lucky Watch\"" }),
				(7, us => us.EarnPlayerCustom (301), new[] { "TitleText: \"You already own this item. Gains Stars\"", "AmountText: \"+5\"" }),
				(5, us => us.EarnTrader (102), new[] { "TraderNameText: \"Steady Sue\"", "DuplicateRewardText: \"+20\"" }),
			};
			foreach (var (day, own, shown) in cases) {
				GameManager game = ClaimableDay (day, own);
				HostCommands.Wait (4.5f);
				string screen = HostCommands.Screen ();
				Assert.All (shown, text => Assert.Contains (text, screen));
				Assert.DoesNotContain ("DailyBonusPanelView", screen);
				Assert.Equal (day, SC.Resolve<UserService> ().UserDailyBonus.LastDailyBonusId);
				HostCommands.Wait (1f);
				// A second after the reward panel shows, the raycaster is back on, so input is not
				// left off.
				Assert.True (game.ViewManager.Raycaster.enabled);
			}
		}

		[Fact]
		public void ThirdPremiumTraderFromTheDailyBonusIsRevealedAndLogged () {
			GameManager game = ClaimableDay (5, us => {
				us.EarnTrader (103);
				us.EarnTrader (104);
			});
			// Day 5's reward is changed to trader 105 after start-up but before the claim at 4 s,
			// so the claim grants it.
			SC.Resolve<UserService> ().Data.DailyBonuses.First (x => x.Day == 5).RewardId = 105;
			HostCommands.Wait (4.5f);
			string screen = HostCommands.Run ("click EarnTraderOverlayView OnCloseButtonClick");
			// The first close click comes while input is off during the reveal and is ignored. 105
			// is new, so no duplicate text shows, and as the third premium trader it sends its
			// event once.
			Assert.Contains ("(input is off: click ignored)", screen);
			Assert.Contains ("TraderNameText: \"Platinum Pat\"", screen);
			Assert.DoesNotContain ("DuplicateRewardText", screen);
			Assert.Equal (new[] { "get_premium_unique_trader_003" }, Tapjoy.TrackedEvents);
			Assert.DoesNotContain ("EarnTraderOverlayView", HostCommands.Run ("click EarnTraderOverlayView OnCloseButtonClick"));
		}

		[Fact]
		public void GemPurchasesAreLoggedAndOnceEventsStaySentAfterARestart () {
			UserService us = TestEnv.NewUserService ();
			TapjoyManager tm = new GameObject ("Tapjoy").AddComponent<TapjoyManager> ();
			tm.Init (us);
			foreach (int id in new[] { 102, 202 }) {
				tm.LogGetDecoration (us.Data.Decorations.First (x => x.DecorationId == id));
			}
			// Only decoration 202 and custom 102 are logged. 102 and 301 send nothing, and null is
			// accepted without an event.
			tm.LogGetDecoration (null);
			tm.LogGetPlayerCustom (us.GetPlayerCustom (102));
			tm.LogGetPlayerCustom (us.GetPlayerCustom (301));

			// After the main tutorial, tutorial events go only in the Spooky office.
			us.InitGame ("Ann", 101);
			// Once FinishDialog is finished, step 050 sends nothing in the first office. It is
			// sent only after the player travels to map 3.
			us.GetUserTutorial ("FinishDialog").ActionType = "Finished";
			tm.TrackTutorialEventOnce ("tutorial_step_050_open_index");
			us.EarnCurrency ("Coin", 1000000);
			us.TravelToNewMap (us.GetUserWorldMap (3), false);
			tm.TrackTutorialEventOnce ("tutorial_step_050_open_index");
			Assert.Equal (new[] { "get_decoration_202", "get_customization_102", "reach_1000000_us", "tutorial_step_050_open_index" }, Tapjoy.TrackedEvents);

			us.CommitDatabase ();
			UserDatabase.Close ();
			// A restart in place: the save is committed, the database closed, and the host, the SC
			// registrations and the event log cleared before the service is loaded again.
			UnityHost.Reset ();
			SC.Clear ();
			Tapjoy.TrackedEvents.Clear ();
			us = TestEnv.LoadUserService ();
			tm = new GameObject ("Tapjoy").AddComponent<TapjoyManager> ();
			tm.Init (us);
			tm.TrackTutorialEventOnce ("tutorial_step_050_open_index");
			us.GetUserTutorial ("SpookyIndexResultDialog").ActionType = "Finished";
			tm.TrackTutorialEventOnce ("tutorial_step_051_buy_low");
			us.TravelToNewMap (us.GetUserWorldMap (1), false);
			us.EarnCurrency ("Coin", 1);
			// None of these calls after the reload, including another crossing in the first
			// office, sends an event.
			Assert.Empty (Tapjoy.TrackedEvents);
		}
	}
}
