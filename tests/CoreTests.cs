/*
 * Drives UserService directly through TestEnv, checking the per-office economy, the tutorial
 * chain, the investor clock, save and reload, and the Tapjoy manager. Each test gets a fresh
 * service and sets callbacks such as TapjoyLogPlayerReachCoinCB and TapjoyTrackEventOnceCB to
 * capture reports. Time moves on with Tick or UnityHost.RunFrame. Coins are held per world map,
 * while gems sit on UserData. The asserts therefore read coins through CurrentUserWorldMap or
 * GetUserCoinByWorldId, and gems through UserData.
 */
using System.Collections.Generic;
using System.Linq;
using iCloud;
using IXNETEC.Business;
using IXNETEC.Services;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Tests {
	public class CoreTests {
		[Fact]
		public void CoinsBelongToTheOfficeAndNothingIsOverspent () {
			UserService us = TestEnv.NewUserService ();
			var reports = new List<(long, int)> ();
			us.TapjoyLogPlayerReachCoinCB = (amount, worldMapId) => reports.Add ((amount, worldMapId));
			us.EarnCurrency ("Coin", 15500);
			// One earning gives one report carrying the new total and the map id. 15500 earned
			// reporting 20500 means the fresh player holds 5000 coins on map 1.
			Assert.Equal ((20500L, 1), reports.Single ());

			// Japan costs 20000 US coins; the unlock pays them and moves there.
			us.UnlockWorldMap (us.GetUserWorldMap (2));
			// The unlock takes 20000 of the 20500, leaving 500 on map 1, and makes map 2 the
			// current map.
			Assert.Equal (2, us.GetCurrentWorldMapId ());
			Assert.Equal (500, us.GetUserCoinByWorldId (1));
			// The new current map starts empty, so even 1 coin cannot be spent; map 1 keeps its
			// 500.
			Assert.False (us.CanSpendCoin (1));
			us.EarnCurrency ("Coin", 300);
			Assert.Equal ((300L, 2), reports.Last ());
			Assert.Equal (500, us.GetUserCoinByWorldId (1));
			// Spending 301 of 300 is refused as a whole: the balance stays at 300 instead of going
			// negative or being partly taken.
			us.SpendCurrency ("Coin", 301);
			Assert.Equal (300, us.CurrentUserWorldMap.UserCoin);
			us.SpendCurrency ("Coin", 200);
			Assert.Equal (100, us.CurrentUserWorldMap.UserCoin);
			// Peaks survive spending: 300 for argument 0 and 20500, map 1's high before the
			// unlock, for argument 1.
			Assert.Equal (300, us.GetPlayerMaxCoin (0));
			Assert.Equal (20500, us.GetPlayerMaxCoin (1));

			// Spooky needs 50000 Japan coins: no unlock, nothing paid.
			us.UnlockWorldMap (us.GetUserWorldMap (3));
			// Too few coins means no unlock and no deduction; ownership and the 100 coins are
			// unchanged.
			Assert.False (us.GetUserWorldMap (3).IsOwned);
			Assert.Equal (100, us.CurrentUserWorldMap.UserCoin);

			// Gems are global.
			us.SpendCurrency ("Gem", 51);
			// 51 spent leaving 50 shows a start of 101 gems.
			Assert.Equal (50, us.UserData.UserGem);
			us.SpendCurrency ("Gem", 20);
			us.TravelToNewMap (us.GetUserWorldMap (1), false);
			// Travelling back to map 1 leaves the gem total alone but switches the current coins
			// to map 1's 500.
			Assert.Equal (30, us.UserData.UserGem);
			Assert.Equal (500, us.CurrentUserWorldMap.UserCoin);
		}

		[Fact]
		public void TutorialStepsChainAndSendTheirStartEvents () {
			UserService us = TestEnv.NewUserService ();
			var events = new List<string> ();
			us.TapjoyTrackEventOnceCB = (name, value) => events.Add (name);
			us.CheckFinishTutorial ("AskForNameDialog");
			// Finishing a step that was never started does nothing; it stays None.
			Assert.Equal ("None", us.GetUserTutorial ("AskForNameDialog").ActionType);
			us.CheckStartTutorial ("AskForNameDialog");
			us.CheckFinishTutorial ("AskForNameDialog");
			// Finishing AskForNameDialog does not start IntroDialog; that only happens after
			// InitGame.
			Assert.Equal ("None", us.GetUserTutorial ("IntroDialog").ActionType);
			us.InitGame ("Ann", 201);
			// With 201 passed to InitGame the player is not male, and trader 101 sits on spot 1.
			Assert.False (us.UserPlayer.IsMale ());
			Assert.Equal (101, us.GetUserTraderBySpot (1).TraderId);

			us.CheckStartTutorial ("IntroDialog");
			// Each finish starts the next step in this list, so checking Started at the top of
			// each pass covers the chain. EnableMenu is off for the first two steps and on from
			// PlayerSkillMenuDialog.
			foreach (var step in new[] { "IntroDialog", "CoinTapDialog", "PlayerSkillMenuDialog", "PlayerSkillUpgrade", "TapEventDialog", "TraderMenuDialog", "TraderDetailButton" }) {
				Assert.Equal ("Started", us.GetUserTutorial (step).ActionType);
				Assert.Equal (step != "IntroDialog" && step != "CoinTapDialog", us.UserData.EnableMenu);
				us.CheckFinishTutorial (step);
				Assert.True (us.IsTutorialFinished (step));
			}
			us.CheckStartTutorial ("CoinTapDialog");
			// Starting a finished step again leaves it finished.
			Assert.True (us.IsTutorialFinished ("CoinTapDialog"));

			// The investment step brings a recommendation; the tutorial goes on once it is dealt with.
			Assert.Equal ("Started", us.GetUserTutorial ("TraderInvestmentDialog").ActionType);
			UserTraderInvestment investment = us.UserData.BuyRecommendInvestment;
			Assert.Equal (1, investment.Spot);
			us.CheckFinishTutorial ("TraderInvestmentDialog");
			// The next step waits at None until the recommendation is rejected, even after
			// TraderInvestmentDialog is finished.
			Assert.Equal ("None", us.GetUserTutorial ("PlayerInvestmentMenuDialog").ActionType);
			us.RejectBuyTraderInvestment (investment, true);
			us.CheckFinishTutorial ("PlayerInvestmentMenuDialog");
			us.CheckFinishTutorial ("FinishDialog");

			// The world map step waits for coins that unlock another office.
			us.EarnCurrency ("Coin", 10000);
			Assert.Equal ("None", us.GetUserTutorial ("WorldMapDialog").ActionType);
			// 10000 alone leaves WorldMapDialog at None; only this second earning, 15000 in all,
			// starts it.
			us.EarnCurrency ("Coin", 5000);
			Assert.Equal ("Started", us.GetUserTutorial ("WorldMapDialog").ActionType);
			Assert.False (us.UserData.EnableWorldMap);
			us.CheckFinishTutorial ("WorldMapDialog");
			// The world map is enabled only when WorldMapDialog finishes, and WorldMapButton
			// starts at the same moment.
			Assert.True (us.UserData.EnableWorldMap);
			Assert.Equal ("Started", us.GetUserTutorial ("WorldMapButton").ActionType);

			// Start events go out once each and in start order. Only some steps have one, so the
			// list skips numbers.
			Assert.Equal (new[] { "tutorial_step_001_imyourinvestor", "tutorial_step_006_okayname", "tutorial_step_008_justtapthescreen",
				"tutorial_step_011_nowyouhave", "tutorial_step_013_pointplayerskillpanel", "tutorial_step_017_greatnowlets",
				"tutorial_step_020_impressive", "tutorial_step_022_pointtrader", "tutorial_step_033_lookslike",
				"tutorial_step_041_nowletssee", "tutorial_step_048_goodchoice" }, events);
		}

		[Fact]
		public void TheClockLandsInvestorsAndBringsRecommendations () {
			UserService us = TestEnv.NewUserService ();
			us.InitGame ("Bo", 101);
			// After InitGame only investor 1 is available.
			Assert.Equal (new List<int> { 1 }, us.AvailUserInvestorIdList);
			UserInvestor investor = us.GetUserInvestor (1);
			float japanRemain = us.GetUserInvestor (2).ActionRemainTime;
			float flight = investor.ActionRemainTime;
			Assert.Equal ("Cooldown", investor.ActionType);
			Assert.Equal (flight, investor.OrgCoolDownTime);
			// The flight time is stored as OrgCoolDownTime and lies between 20 and 30 seconds.
			Assert.InRange (flight, 20, 30);

			us.Tick (flight - 1);
			Assert.Equal ("Cooldown", investor.ActionType);
			Assert.Null (us.UserData.BuyRecommendInvestment);
			// Two half-second ticks make the remaining time reach exactly zero; the investor
			// arrives on that tick, not before.
			us.Tick (0.5f);
			us.Tick (0.5f);
			Assert.Equal ("Arrived", investor.ActionType);
			us.Tick (10);
			Assert.Equal ("Cooldown", investor.ActionType);
			// Ten seconds after arriving, the investor goes back to Cooldown with the full
			// original time, so each round is as long as the first.
			Assert.Equal (investor.OrgCoolDownTime, investor.ActionRemainTime);
			// Investors of offices not owned stay put.
			Assert.Equal (japanRemain, us.GetUserInvestor (2).ActionRemainTime);

			// A recommendation came after 30 s; a rejection waits 45 s for the next.
			UserTraderInvestment investment = us.UserData.BuyRecommendInvestment;
			Assert.Equal (1, investment.Spot);
			Assert.False (investment.IsMarginal);
			us.RejectBuyTraderInvestment (investment, true);
			// 44 s leaves nothing and the 45th second brings the next recommendation, so the wait
			// ends exactly at 45 s.
			us.Tick (44);
			Assert.Null (us.UserData.BuyRecommendInvestment);
			us.Tick (1);
			investment = us.UserData.BuyRecommendInvestment;
			Assert.NotNull (investment);

			// Accepting buys the lots at its cost; in Japan the trader lends part of it.
			long coins = us.CurrentUserWorldMap.UserCoin;
			Assert.True (us.AcceptBuyTraderInvestment (investment));
			// Without margin the cost is Lots times 1000, all paid from the current office's
			// coins.
			Assert.Equal (coins - investment.Lots * 1000, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal ("Bought", investment.UserIndexCompany.State);
			Assert.Null (us.UserData.BuyRecommendInvestment);
			us.EarnCurrency ("Coin", 20000);
			us.UnlockWorldMap (us.GetUserWorldMap (2));
			us.EarnCurrency ("Coin", 3000);
			// The Japan unlock uses the 20000 just earned; the 3000 earned next is the balance the
			// marginal purchase is checked against.
			us.UnlockIndexCompany (us.UserIndexCompanyList.First (x => x.IndexCompanyId == 3));
			us.Tick (30);
			investment = us.UserData.BuyRecommendInvestment;
			Assert.True (investment.IsMarginal);
			// With margin the cost is Lots times 1500 less BorrowAmount. For example, 2 lots with
			// 1000 borrowed cost 2000.
			Assert.Equal (investment.Lots * 1500 - investment.BorrowAmount, us.GetTraderInvestmentCost (investment));
			Assert.True (us.AcceptBuyTraderInvestment (investment));
			Assert.Equal (3000 - us.GetTraderInvestmentCost (investment), us.CurrentUserWorldMap.UserCoin);
		}

		[Fact]
		public void TheCommittedSaveSurvivesARestart () {
			UserService us = TestEnv.NewUserService ();
			// IsNewPlayer holds until a save exists; after the reload it is false.
			Assert.True (us.IsNewPlayer);
			us.InitGame ("Cy", 201);
			us.EarnCurrency ("Gem", 5);
			us.EarnCurrency ("Coin", 123);
			us.CheckStartTutorial ("AskForNameDialog");
			us.UpdateStatsAction ("MakeItRainGemSpent", 7);
			us.Tick (3);
			float remain = us.GetUserInvestor (1).ActionRemainTime;
			us.CommitDatabase ();
			// Committing also stores a backup of user.db.
			Assert.True (iCloudStorage.HasBackup ("user.db"));
			// This gain comes after the commit, so the reload must not show it: gems read 55 (50
			// plus 5), not 1055.
			us.EarnCurrency ("Gem", 1000);

			us = TestEnv.LoadUserService ();
			Assert.False (us.IsNewPlayer);
			Assert.Equal ("Cy", us.UserData.PlayerName);
			Assert.Equal (55, us.UserData.UserGem);
			// 5000 starting coins plus the 123 earned.
			Assert.Equal (5123, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal ("Started", us.GetUserTutorial ("AskForNameDialog").ActionType);
			Assert.Equal (7, us.UserStats.MakeItRainGemSpent);
			Assert.False (us.UserPlayer.IsMale ());
			Assert.Equal ("Rookie Ron", us.OwnedUserTraderList.Single ().Trader.Name);
			// EarnPlayerCustom returns false for 201, the custom passed to InitGame, so that
			// custom was saved as owned.
			Assert.False (us.EarnPlayerCustom (201));
			// The investor's remaining time equals its value at commit, so no time passes across
			// the reload.
			Assert.Equal (remain, us.GetUserInvestor (1).ActionRemainTime);
		}

		[Fact]
		public void TapjoyManagerWorksThroughUserService () {
			UserService us = TestEnv.NewUserService ();
			TapjoyManager tm = new GameObject ("Tapjoy").AddComponent<TapjoyManager> ();
			// The manager is a component on its own GameObject; Init ties it to this service, and
			// the frame lets it run its first update.
			tm.Init (us);
			UnityHost.RunFrame (0.1f);

			// Tutorial events go once per device; a value of 0 only marks the step.
			us.CheckStartTutorial ("AskForNameDialog");
			tm.TrackTutorialEventOnce ("tutorial_step_001_imyourinvestor");
			tm.TrackTutorialEventOnce ("tutorial_step_002_tapnext", 0);
			tm.TrackTutorialEventOnce ("tutorial_step_002_tapnext");
			Assert.Equal (new[] { "tutorial_step_001_imyourinvestor" }, Tapjoy.TrackedEvents);
			// Both steps are marked in the preference, though only the first was sent; the last
			// call is dropped because its step is already marked.
			Assert.Equal ("011", PlayerPrefs.GetString ("tapjoy_tutorial_flags"));

			// One coin milestone per gain.
			Tapjoy.TrackedEvents.Clear ();
			// A gain of 2000000000000 crosses several milestones but sends only reach_1000000_us;
			// the next 1-coin gain sends reach_1000000000_us.
			us.EarnCurrency ("Coin", 2000000000000);
			us.EarnCurrency ("Coin", 1);
			Assert.Equal (new[] { "reach_1000000_us", "reach_1000000000_us" }, Tapjoy.TrackedEvents);

			// Mail prefixes follow ads and payment.
			var gemAdMail = new Mail { WatchAds = true, MailType = "GemDrop" };
			Assert.Equal ("mail_watchvideogem_", tm.GetMailEventPrefix (gemAdMail));
			us.UserStats.Paid = true;
			// The prefix for a gem ad mail depends on Paid: watchvideogem before paying, gem
			// after. Other ad mails take videobonus.
			Assert.Equal ("mail_gem_", tm.GetMailEventPrefix (gemAdMail));
			Assert.Equal ("mail_videobonus_", tm.GetMailEventPrefix (new Mail { WatchAds = true, MailType = "MajorTrade" }));

			// Premium traders are logged from three on, each new high once.
			Tapjoy.TrackedEvents.Clear ();
			us.EarnTrader (103);
			us.EarnTrader (104);
			tm.TrackPremiumUniqueTraderEvent ();
			us.EarnTrader (105);
			tm.TrackPremiumUniqueTraderEvent ();
			tm.TrackPremiumUniqueTraderEvent ();
			// Earning 105 reaches three premium traders. The earlier call at two sends nothing,
			// and the repeated call at three sends no duplicate.
			Assert.Equal (new[] { "get_premium_unique_trader_003" }, Tapjoy.TrackedEvents);

			// The offerwall fails to load unconnected; connected, it spends and reports the balance,
			// also after the manager was disabled and enabled again. Another placement's failure or
			// dismiss is not the offerwall's.
			var results = new List<(TapjoyOfferwallResult, int)> ();
			tm.ShowOfferwall ((result, amount) => results.Add ((result, amount)));
			UnityHost.RunFrame (0.1f);
			var video = TJPlacement.CreatePlacement ("video");
			video.RequestContent ();
			// Turning the object off and on checks that the offerwall still reports its result
			// afterwards.
			tm.gameObject.SetActive (false);
			tm.gameObject.SetActive (true);
			Tapjoy.Connect ();
			Tapjoy.Balance = 7;
			tm.ShowOfferwall ((result, amount) => results.Add ((result, amount)));
			for (int frame = 0; frame < 4; frame++) {
				UnityHost.RunFrame (0.1f);
			}
			Tapjoy.Balance = 3;
			video.ShowContent ();
			for (int frame = 0; frame < 4; frame++) {
				UnityHost.RunFrame (0.1f);
			}
			// The first request, made before Connect, fails with 0. The second reports the balance
			// of 7 set before it; the video placement shown later adds no entry.
			Assert.Equal (new[] { (TapjoyOfferwallResult.LoadWallFail, 0), (TapjoyOfferwallResult.Success, 7) }, results);
			Assert.Equal (3, Tapjoy.Balance);
		}
	}
}
