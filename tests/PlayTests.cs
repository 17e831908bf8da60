/*
 * Drives UserService directly, without a scene, through index trading, the daily bonus and mail.
 * Offer resets a company to a fresh offer with a chosen recommendation. Refresh feeds the current
 * office's chart a queue of index points and ticks once per point, so each trade reaches its
 * result at known prices. ClaimNextDay backdates the last claim so bonuses can be taken day after
 * day. Balances are checked as differences from values read just before each action.
 */
using System.Collections.Generic;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Services;
using Xunit;

namespace Tests {
	/// Index trading, daily bonus and mail (UserService.IndexTrading/DailyBonus/Mail).
	public class PlayTests {
		/// The company with the recommendation given, as a fresh Idle offer.
		static UserIndexCompany Offer (UserService us, int companyId, int recommendationId) {
			// First throws when no company or recommendation has the id, failing the test at once.
			var company = us.UserIndexCompanyList.First (x => x.IndexCompanyId == companyId);
			us.RefreshIndexCompanyCooldown (company, 0);
			company.CurrentIndexRecommendation = us.Data.IndexRecommendationConfigs.First (x => x.IndexRecommendationConfigId == recommendationId);
			return company;
		}

		/// The current office's chart refreshes once per point, moving to that point.
		static void Refresh (UserService us, params long[] points) {
			var chart = us.GetUserIndexChart ();
			// One extra point, 1000, follows the given ones in the queue; the loop below consumes
			// only the given points.
			chart.NextChartIndexPoints = points.Concat (new[] { 1000L }).ToList ();
			foreach (var point in points) {
				// Setting RemainRefreshTime to 1 and ticking one second makes one refresh happen
				// per point, which the assert then checks.
				chart.RemainRefreshTime = 1;
				us.Tick (1f);
				Assert.Equal (point, chart.ChartIndexCurrent);
			}
		}

		[Fact]
		public void IndexTradeWinPaysClaimCoinBonusAndTokens () {
			var us = TestEnv.NewUserService ();
			var company = Offer (us, 1, 1); // 1000 × 1 a lot, High wins at 1030+, 3 refreshes, High bonus 10%
			Assert.True (us.CanBuyLot (company, "High"));
			us.BuyIndexCompanyOffer (company, "High", 1);
			us.BuyIndexCompanyOffer (company, "High", 2);
			// Lots 1 + 2 = 3 reach the maximum of 3, so another High lot is refused; 3 × 1000 × 1
			// = 3000 is invested.
			Assert.Equal (3, us.GetMaxLot (company));
			Assert.False (us.CanBuyLot (company, "High"));
			Assert.Equal (3000L, us.GetInvestedAmount (company));

			Refresh (us, 1010, 1020);
			Assert.Equal ("Bought", company.State);
			// Two of the three refreshes are done, leaving one, and the trade stays Bought until
			// the third.
			Assert.Equal (1, company.RemainRefreshCount);
			Refresh (us, 1050);
			Assert.Equal ("CanClaim", company.State);
			Assert.True (company.IsWin);
			Assert.Equal (1050L, company.ResultIndexPrice);
			Assert.Equal (new[] { 1010L, 1020L }, new[] { company.GetRecordedIndexPrice (0), company.GetRecordedIndexPrice (1) });
			// The High bonus is 10 % of 3000 = 300. The total claim adds it and 150 to the stake:
			// 3000 + 150 + 300 = 3450. Profit is 3450 − 3000 = 450.
			Assert.Equal (300L, us.GetCoinBonusAmount (company));
			Assert.Equal (3000L + 150 + 300, us.GetTotalClaimCoin (company));
			Assert.Equal (450L, us.GetCoinProfit (company));

			// The third win of a company adds the token reward; a second claim pays nothing.
			company.SuccessCount = us.GeneralConfig.IndexTradingSuccessCount - 1;
			var coins = us.CurrentUserWorldMap.UserCoin;
			var tokens = us.UserData.UserToken;
			us.ClaimIndexCompanyOfferResult (company);
			us.ClaimIndexCompanyOfferResult (company);
			// Only the first claim pays: coins rise by 3450 once, not twice.
			Assert.Equal (coins + 3450, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal (tokens + us.GeneralConfig.IndexTradingSuccessTokenReward, us.UserData.UserToken);

			// Cooldown: skipping costs whole minutes rounded up × 2 books; it ends in a new offer.
			Assert.Equal ("Cooldown", company.State);
			Assert.Equal (new[] { 0, 2, 4 }, new[] { 0, 60, 61 }.Select (x => us.GetIndexChartRefreshLearningCost (x)));
			company.CooldownRemainTime = 1;
			us.Tick (1f);
			// At a zero cooldown the company returns as an Idle offer with no lots owned.
			Assert.Equal ("Idle", company.State);
			Assert.Equal (0, company.OwnedLots);
		}

		[Fact]
		public void IndexLotsWinAtOrBeyondTheTargetOnEachSide () {
			var us = TestEnv.NewUserService ();
			// Against target 1030, High wins at 1030 or above and Low at 1030 or below, so 1020
			// loses for High and 1040 loses for Low.
			var cases = new[] { ("High", 1030L, true), ("High", 1020L, false), ("Low", 1030L, true), ("Low", 1040L, false) };
			foreach (var (lotType, result, win) in cases) {
				var company = Offer (us, 1, 1); // target 1030
				us.BuyIndexCompanyOffer (company, lotType, 1);
				// After one refresh the chart has moved and buying is closed; the second Refresh
				// feeds 1000 and then the result, making three refreshes in all.
				Refresh (us, 1000);
				Assert.False (us.CanBuyLot (company, lotType)); // no more lots once the chart moved
				Refresh (us, 1000, result);
				Assert.Equal ("CanClaim", company.State);
				Assert.Equal (win, company.IsWin);
			}
		}

		[Fact]
		public void IndexBonusInAnotherCurrencyLoanLossAndRecover () {
			var us = TestEnv.NewUserService ();
			var company = Offer (us, 2, 3); // 1000 × 2.5 a lot, target 1020, 5 gems on a win
			// Low lots on this company are refused until it is unlocked.
			Assert.False (us.CanBuyLot (company, "Low"));
			us.UnlockIndexCompany (company);
			us.BuyIndexCompanyOffer (company, "Low", 2);
			// 2 lots × 1000 × 2.5 = 5000.
			Assert.Equal (5000L, us.GetInvestedAmount (company));
			Refresh (us, 1000, 1000, 900);
			// 900 is at or below the 1020 target, a Low win. Its bonus is paid in gems, so the
			// coin bonus is 0 while the total claim is 5500.
			Assert.Equal (0L, us.GetCoinBonusAmount (company));
			Assert.Equal (5500L, us.GetTotalClaimCoin (company));
			// The 1000 loan is taken off the claim: 5500 − 1000 = 4500 coins, plus the 5 gems.
			company.BorrowAmount = 1000; // a marginal trader's loan is paid back
			var coins = us.CurrentUserWorldMap.UserCoin;
			var gems = us.UserData.UserGem;
			us.ClaimIndexCompanyOfferResult (company);
			Assert.Equal (coins + 4500, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal (gems + 5, us.UserData.UserGem);

			company = Offer (us, 2, 3);
			us.BuyIndexCompanyOffer (company, "High", 1);
			// 1019 is just under the 1020 target, a High loss: the claim pays no coins and the
			// company goes straight to cooldown.
			Refresh (us, 1000, 1000, 1019);
			coins = us.CurrentUserWorldMap.UserCoin;
			gems = us.UserData.UserGem;
			us.ClaimIndexCompanyOfferResult (company);
			Assert.Equal (coins, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal ("Cooldown", company.State);
			// Recovering returns the one-lot stake of 2500 coins for a 10-gem charge.
			us.RecoverIndexTrade (us.GetInvestedAmount (company), company.IndexCompany.RecoverGem);
			Assert.Equal (coins + 2500, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal (gems - 10, us.UserData.UserGem);
		}

		/// Claims the upcoming daily bonus as if a day had passed since the last claim.
		static DailyBonusClaimResult ClaimNextDay (UserService us) {
			// Backdating the last claim by a day makes the next bonus claimable whatever the
			// current time is.
			us.UserDailyBonus.LastClaimTime = us.Now.AddDays (-1);
			var result = us.ClaimDailyBonus (us.GetNextClaimableDailyBonus ());
			Assert.True (result.Success);
			return result;
		}

		[Fact]
		public void DailyBonusGivesEachRewardOncePerDay () {
			var us = TestEnv.NewUserService ();
			var data = us.UserData;
			var end = us.Now.AddSeconds (us.GetDailyBonusRemainingSeconds ());
			// The remaining time ends on the last second of today: the end is still today, and one
			// second later is tomorrow.
			Assert.True (end.Date == us.Now.Date && end.AddSeconds (1).Date > us.Now.Date);

			Assert.Equal (1, us.GetNextClaimableDailyBonus ().Day);
			var coins = us.CurrentUserWorldMap.UserCoin + us.GetPlayerMaxCoin (0) / 10; // 10% of the max coin
			var result = us.ClaimDailyBonus (us.GetNextClaimableDailyBonus ());
			Assert.Equal (coins, us.CurrentUserWorldMap.UserCoin);
			Assert.Equal ("Coin", result.CurrencyType);
			Assert.Null (us.GetNextClaimableDailyBonus ());
			// After a claim nothing more is claimable today; claiming the upcoming bonus early
			// fails and pays nothing.
			Assert.False (us.ClaimDailyBonus (us.GetUpcomingDailyBonus ()).Success);
			Assert.Equal (coins, us.CurrentUserWorldMap.UserCoin);

			var gems = data.UserGem;
			ClaimNextDay (us);
			Assert.Equal (gems + 5, data.UserGem);
			var books = data.UserLearning;
			ClaimNextDay (us);
			Assert.Equal (books + 30, data.UserLearning);
			var tokens = data.UserToken;
			ClaimNextDay (us);
			Assert.Equal (tokens + 2, data.UserToken);

			// Day 5: trader 102; claimed again when owned it gives 20 books.
			Assert.False (ClaimNextDay (us).IsOwned);
			Assert.Contains (us.OwnedUserTraderList, x => x.TraderId == 102);
			books = data.UserLearning;
			// Moving LastDailyBonusId back to 4 brings day 5 round again with the trader already
			// owned, so it pays 20 books instead.
			us.UserDailyBonus.LastDailyBonusId = 4;
			result = ClaimNextDay (us);
			Assert.True (result.IsOwned);
			Assert.Equal (books + 20, data.UserLearning);

			// Day 6: skill 501 works 2 hours: recovering costs 20% fewer gems.
			Assert.Equal ("Skill", ClaimNextDay (us).DailyBonus.RewardType);
			Assert.Equal (2L, us.GetDailyBonusSkillBuffHours (501));
			gems = data.UserGem;
			// With the day-6 skill active, a 10-gem recovery costs 20 % less: 10 × 0.8 = 8.
			us.RecoverIndexTrade (0, 10);
			Assert.Equal (gems - 8, data.UserGem);

			// Day 7: the female custom; owned already it gives tokens. Then day 1 again.
			us.UserPlayer.Gender = PlayerCustomGender.Female;
			result = ClaimNextDay (us);
			Assert.Equal (302, result.RewardId);
			Assert.False (result.IsOwned);
			tokens = data.UserToken;
			// Rolling back to 6 repeats day 7 with the custom already owned, so it pays
			// DailyBonusPlayerCustomDuplicateToken tokens; the cycle then restarts at day 1.
			us.UserDailyBonus.LastDailyBonusId = 6;
			Assert.True (ClaimNextDay (us).IsOwned);
			Assert.Equal (tokens + us.GeneralConfig.DailyBonusPlayerCustomDuplicateToken, data.UserToken);
			Assert.Equal (1, us.GetUpcomingDailyBonus ().Day);
		}

		[Fact]
		public void MailArrivesAndPaysWithinTheCoinBounds () {
			var us = TestEnv.NewUserService ();
			Assert.False (us.HasUserMail);
			us.Tick (us.GeneralConfig.MailCooldownTime);
			Assert.True (us.HasUserMail);

			var coinDrop = us.Data.Mails.First (x => x.MailType == MailType.CoinDrop); // 10% of the max coin
			// A coin drop pays 10 % of the max coin within bounds. 5000 gives 500. 100 gives 100,
			// raised from the 10 that 10 % would give. 10 000 000 gives 100 000, held below 1 000
			// 000.
			foreach (var (maxCoin, reward) in new[] { (5000L, 500L), (100L, 100L), (10000000L, 100000L) }) {
				us.CurrentUserWorldMap.MaxCoin = maxCoin;
				Assert.Equal (reward, us.GetMailCoinReward (coinDrop));
			}

			var userMail = us.GetUserMail (0);
			// The first mail is swapped for the automated trading one; activating it consumes it
			// and sets skill 106's buff to 2.
			userMail.Mail = us.Data.Mails.First (x => x.MailType == MailType.AutomatedTrading);
			us.ActiveUserMail ();
			Assert.False (us.HasUserMail);
			Assert.Equal (2f, us.GetSkillBuffAmount (106));
			var coins = us.CurrentUserWorldMap.UserCoin;
			us.Tick (1f);
			// Over one tick the buff pays twice the coin tap skill amount, truncated to whole
			// coins.
			Assert.Equal (coins + (long)(2 * us.CoinTap.CurrentSkillUpgrade.Amount), us.CurrentUserWorldMap.UserCoin);
		}
	}
}
