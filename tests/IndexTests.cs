/*
 * Plays index trading through the host scene, from unlocking and buying lots through the settling
 * refresh, the result with bonus or loss recovery, and the skip of the cooldown. It also checks a
 * forecast trader's recommendation and how closing it rejects it. Game fixes the coins, the
 * company's recommendation config and the chart's next points before start, so every outcome is
 * known. Time moves on with HostCommands.Wait, and the row views are read directly from the
 * ViewManager.
 */
using System.Linq;
using Host;
using IXNETEC;
using IXNETEC.Business;
using IXNETEC.Models;
using IXNETEC.Services;
using IXNETEC.Views;
using Melsatra;
using Xunit;

namespace Tests {
	/// Index trading and the trader's forecast, played through the host's scene.
	public class IndexTests {
		/// <summary>
		/// "#n" picks a row; without it, row 0 is used.
		/// </summary>
		const string Row = "click IndexChartElementView";

		/// A returning player with 4000 coins and the chart's next points given; Pumpkin Foods offers
		/// 1000 a lot (max 3), High wins at 1030 or more after 3 refreshes of 20 s, 10% bonus.
		static GameManager Game (params long[] points) {
			return TestEnv.ReturningGame (us => {
				us.CurrentUserWorldMap.UserCoin = 4000;
				UserDatabase.Save (us.CurrentUserWorldMap);
				UserIndexCompany company = us.UserIndexCompanyList[0];
				// Sets both the config object and its id to 1 and saves them, so the first company
				// carries a known offer after loading.
				company.CurrentIndexRecommendation = us.Data.IndexRecommendationConfigs[0];
				company.IndexRecommendationConfigId = 1;
				UserDatabase.Save (company);
				UserIndexChart chart = us.GetUserIndexChart ();
				// These become the next points, one per refresh, so the result price is fixed.
				chart.NextChartIndexPoints = points.ToList ();
				UserDatabase.Save (chart);
			});
		}

		[Fact]
		public void UnlockBuyToTheMaxWaitClaimAWinAndRefreshTheCooldown () {
			GameManager game = Game (1010, 1020, 1050, 1050);
			UserService us = SC.Resolve<UserService> ();
			HostCommands.Run ("click HUDView OnIndexChartButtonClick");
			var rows = game.ViewManager.IndexChartPanelView.List;
			UserIndexCompany company = rows[0].UserIndexCompany;

			// Witch Energy (5000 coins) is blocked and stays locked; Ghost Bank takes 10 gems.
			Assert.True (rows[2].UnlockButtonBlocker.gameObject.activeInHierarchy);
			HostCommands.Run (Row + "#2 OnUnlockButtonClick");
			Assert.False (rows[2].UserIndexCompany.IsUnlocked);
			Assert.False (rows[1].OfferDetails.activeSelf);
			string screen = HostCommands.Run (Row + "#1 OnUnlockButtonClick");
			// Row 2's 5000-coin unlock is blocked and stays locked. Row 1's unlock takes 10 of the
			// 50 gems, leaving 40.
			Assert.Equal (40, us.UserData.UserGem);
			Assert.True (rows[1].BuyLowButton.gameObject.activeInHierarchy);

			for (int i = 0; i < 4; i++) {
				screen = HostCommands.Run (Row + " OnBuyHighButtonClick");
			}
			// Four clicks buy only 3 lots, the maximum, spending 3000 of the 4000 coins.
			Assert.Equal (3, company.OwnedLots);
			Assert.Equal (1000L, us.CurrentUserWorldMap.UserCoin);
			Assert.True (rows[0].MaxLotImage.gameObject.activeInHierarchy);

			// After the first refresh: no more buying; the countdown runs to the settling refresh.
			HostCommands.Wait (20);
			Assert.Equal (2, company.RemainRefreshCount);
			Assert.False (rows[0].BuyHighButton.gameObject.activeInHierarchy);
			// The countdown adds 20 s, one more refresh, to the time left in the current one.
			Assert.Equal (20 + us.GetUserIndexChart ().RemainRefreshTime + "s", rows[0].WaitCountdownText.text);
			Assert.True (rows[0].WaitCountdownText.gameObject.activeInHierarchy);
			Assert.False (rows[0].ResultButton.gameObject.activeSelf);
			HostCommands.Wait (40);
			// After 60 s in all, three refreshes, the result button replaces the countdown.
			Assert.True (rows[0].ResultButton.gameObject.activeSelf);
			Assert.False (rows[0].WaitCountdownText.gameObject.activeInHierarchy);

			// 3000 invested, +5% and the 10% bonus.
			screen = HostCommands.Run (Row + " OnResultButtonClick");
			// 3000 at +5% is 150, and the 10% bonus on the 3000 is 300, for 450 profit. Coins end
			// at 1000 + 3000 + 450 = 4450.
			Assert.Contains ("Profit <color=lime>$450</color>", screen);
			Assert.Contains ("ResultBonusText: \"300\"", screen);
			Assert.Contains ("1050 (+5%)", screen);
			Assert.DoesNotContain ("RecoverButton", screen);
			Assert.Equal (4, game.ViewManager.IndexForcastPanelView.IndexChart.PointContainer.transform.childCount);
			Assert.Equal (4450L, us.CurrentUserWorldMap.UserCoin);

			// The cooldown's skip costs the books shown: none in its last second.
			HostCommands.Run ("click IndexForcastPanelView OnCloseButtonClick");
			Assert.Equal ("Cooldown", company.State);
			company.CooldownRemainTime = 1;
			rows[0].UpdateElement ();
			// With 1 second of cooldown left the skip costs 0 books, so the learning stays at 20
			// and the company goes back to Idle.
			Assert.Equal ("0", rows[0].RefreshCooldownLearningCostText.text);
			HostCommands.Run (Row + " OnRefreshCooldownButtonClick");
			Assert.Equal (20, us.UserData.UserLearning);
			Assert.Equal ("Idle", company.State);
		}

		[Fact]
		public void ALossIsRecoveredWithGemsOrOpensTheGemStore () {
			// The same loss is played with 5 gems, which are enough to recover, and with 4, which
			// are not.
			foreach (int gems in new[] { 5, 4 }) {
				GameManager game = Game (1000, 1000, 1020, 1020);
				UserService us = SC.Resolve<UserService> ();
				us.UserData.UserGem = gems;
				HostCommands.Run ("click HUDView OnIndexChartButtonClick");
				HostCommands.Run (Row + " OnBuyHighButtonClick");
				HostCommands.Wait (60);
				string screen = HostCommands.Run (Row + " OnResultButtonClick");
				// 1020 is below 1030, so the 1000 lot is lost.
				Assert.Contains ("You lost <color=red>1K</color>", screen);
				Assert.Contains ("RecoverGemText: \"5\"", screen);
				Assert.Equal (3000L, us.CurrentUserWorldMap.UserCoin);

				HostCommands.Run ("click IndexForcastPanelView OnRecoverButtonClick");
				bool recovered = gems == 5;
				Assert.Equal (recovered ? 0 : gems, us.UserData.UserGem);
				Assert.Equal (recovered ? 4000L : 3000L, us.CurrentUserWorldMap.UserCoin);
				// With 4 gems the forecast stays open and the gem store opens; with 5 the 1000
				// coins come back and the panel closes.
				Assert.Equal (!recovered, game.ViewManager.IndexForcastPanelView.gameObject.activeSelf);
				Assert.Equal (!recovered, game.ViewManager.CurrencyStorePanelView.gameObject.activeSelf);
			}
		}

		[Fact]
		public void AForecastTraderRecommendsAndClosingTheForecastRejects () {
			GameManager game = TestEnv.ReturningGame (us => {
				// Ron is taken off spot 1 so the recommendation comes from Golden Gil, and a
				// recommend time of 1 makes it due after one second.
				us.EarnTrader (103); // Golden Gil: skill 237 (3 points ahead), 80% accurate
				UserTrader ron = us.GetUserTraderBySpot (1);
				ron.Spot = 0;
				UserDatabase.Save (ron);
				us.UserData.RecommendRemainTime = 1;
				UserDatabase.Save (us.UserData);
				UserIndexChart chart = us.GetUserIndexChart ();
				chart.NextChartIndexPoints = new[] { 1010L, 1020L, 1040L, 1050L }.ToList ();
				UserDatabase.Save (chart);
			});
			UserService userService = SC.Resolve<UserService> ();
			IndexForcastPanelView panel = game.ViewManager.IndexForcastPanelView;
			Assert.Contains ("TraderRecommendationButton", HostCommands.Run ("wait 1"));

			// An accurate draw shows the chart's next points; the trader speaks after the forecast dialog.
			UnityEngine.Random.InitState (1);
			string screen = HostCommands.Run ("click HUDView OnTraderRecommendationButtonClick");
			// Seed 1 gives an accurate draw, showing the third next point, 1040, and three
			// 20-second refreshes as 1m 00s.
			Assert.Contains ("ForcastTargetPriceText: \"1040\"", screen);
			Assert.Contains ("ForcastTargetTimeText: \"1m 00s\"", screen);
			Assert.Contains ("ForcastAccuracyText: \"80%\"", screen);
			Assert.False (panel.TraderBubble.gameObject.activeSelf);
			Assert.False (game.ViewManager.TraderInvestmentPanelView.gameObject.activeSelf);
			// The trader bubble stays hidden until the forecast tutorial dialog is continued.
			screen = HostCommands.Run ("click TutorialView OnContinueButtonClick");
			Assert.Contains ("TraderDialogText", screen);

			// An inaccurate draw runs the other moving pattern (Bear) on from the current 1000.
			UnityEngine.Random.InitState (0);
			panel.Init (userService.UserData.BuyRecommendInvestment);
			// Seed 0 gives an inaccurate draw, and the forecast runs on from 1000 to 960.
			Assert.Equal ("960", panel.ForcastTargetPriceText.text);

			HostCommands.Run ("click IndexForcastPanelView OnCloseButtonClick");
			Assert.False (panel.gameObject.activeSelf);
			Assert.Null (userService.UserData.BuyRecommendInvestment);
			// Closing clears the recommendation and restarts its timer at
			// RecommendTraderCooldownTime less 1.
			Assert.Equal (userService.GeneralConfig.RecommendTraderCooldownTime - 1, userService.UserData.RecommendRemainTime);
		}
	}
}
