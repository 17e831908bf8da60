using System;
using System.Collections.Generic;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Models;

namespace IXNETEC.Services {
	/// <summary>
	/// Index trading: one chart per office refreshing every IndexChartRefreshInterval seconds, and the
	/// offers of the index companies that a refresh settles.
	/// </summary>
	public partial class UserService {
		// Points known ahead: at least the forecast skill's period (skill 237 Amount).
		const int NextChartPointCount = 5;

		Dictionary<int, UserIndexChart> _userIndexCharts;

		public List<UserIndexCompany> UserIndexCompanyList {
			get;
			private set;
		}

		public Dictionary<int, string> IndexChartPatternToTypeDict {
			get;
			private set;
		}

		/// <summary>
		/// The chart's range: the highest and lowest IndexPrice of the patterns.
		/// </summary>
		public long IndexChartMax {
			get { return Data.IndexChartPatterns.Max (x => x.IndexPrice); }
		}

		public long IndexChartMin {
			get { return Data.IndexChartPatterns.Min (x => x.IndexPrice); }
		}

		partial void LoadIndexTrading () {
			IndexChartPatternToTypeDict = Data.IndexChartPatterns.ToDictionary (x => x.PatternId, x => x.PatternType);
			_userIndexCharts = LoadRows (x => x.WorldMapId, Data.WorldMaps.Select (x => x.WorldMapId), NewUserIndexChart);
			var indexCompanies = Data.IndexCompanies.OrderBy (x => x.IndexCompanyId).ToDictionary (x => x.IndexCompanyId);
			UserIndexCompanyList = LoadRows (x => x.IndexCompanyId, indexCompanies.Keys, id => {
				var company = new UserIndexCompany { IndexCompanyId = id, IsUnlocked = indexCompanies[id].UnlockAmount == 0 };
				StartIndexCompanyOffer (company);
				return company;
			}).Values.OrderBy (x => x.IndexCompanyId).ToList ();
			foreach (var company in UserIndexCompanyList) {
				company.IndexCompany = indexCompanies[company.IndexCompanyId];
				company.CurrentIndexRecommendation = Data.IndexRecommendationConfigs.First (x => x.IndexRecommendationConfigId == company.IndexRecommendationConfigId);
			}
		}

		/// <summary>
		/// A new office's chart: flat at the middle of the range, its next points drawn ahead.
		/// </summary>
		UserIndexChart NewUserIndexChart (int worldMapId) {
			var chart = new UserIndexChart { WorldMapId = worldMapId, RemainRefreshTime = GeneralConfig.IndexChartRefreshInterval };
			chart.ChartIndex7 = chart.ChartIndex8 = chart.ChartIndex9 = chart.ChartIndexCurrent = (IndexChartMax + IndexChartMin) / 2;
			var last = chart.ChartIndexCurrent;
			for (var i = 0; i < NextChartPointCount; i++) {
				chart.NextChartIndexPoints.Add (last = GenerateNextIndexPoint (last, chart));
			}
			return chart;
		}

		partial void TickIndexTrading () {
			foreach (var chart in _userIndexCharts.Values) {
				chart.RemainRefreshTime--;
				if (chart.RemainRefreshTime <= 0) {
					RefreshIndexChart (chart);
				}
				UserDatabase.Save (chart);
			}
			foreach (var company in UserIndexCompanyList.Where (x => x.State == "Cooldown")) {
				RefreshIndexCompanyCooldown (company, company.CooldownRemainTime - 1);
			}
		}

		/// <summary>
		/// The chart moves one point on; each lot bought on it records the price, and its last refresh
		/// settles it: High wins at or above the target, Low at or below.
		/// </summary>
		void RefreshIndexChart (UserIndexChart chart) {
			chart.RemainRefreshTime = GeneralConfig.IndexChartRefreshInterval;
			chart.ChartIndex7 = chart.ChartIndex8;
			chart.ChartIndex8 = chart.ChartIndex9;
			chart.ChartIndex9 = chart.ChartIndexCurrent;
			chart.ChartIndexCurrent = chart.NextChartIndexPoints[0];
			chart.NextChartIndexPoints.RemoveAt (0);
			chart.NextChartIndexPoints.Add (GenerateNextIndexPoint (chart.NextChartIndexPoints.Last (), chart));
			foreach (var company in UserIndexCompanyList.Where (x => x.State == "Bought" && x.WorldMapId == chart.WorldMapId)) {
				company.RemainRefreshCount--;
				if (company.RemainRefreshCount > 0) {
					company.RecordedIndexPrices.Add (chart.ChartIndexCurrent);
				} else {
					var target = company.CurrentIndexRecommendation.TargetIndexPrice;
					company.ResultIndexPrice = chart.ChartIndexCurrent;
					company.IsWin = company.OwnedLotType == "High" ? company.ResultIndexPrice >= target : company.ResultIndexPrice <= target;
					company.State = "CanClaim";
					// The Spooky office's tutorial waits for its first trade's result.
					if (IsTutorialFinished ("SpookyIndexBuyHighLowButton")) {
						CheckStartTutorial ("SpookyIndexResultReadyDialog");
					}
				}
				UserDatabase.Save (company);
			}
		}

		/// <summary>
		/// The next point after lastIndex under the chart's pattern; a pattern that has run its count
		/// gives way to a random one. Flat with PriceFlatChance, else up (PriceRiseChance) or down by
		/// 1..MaxUnitChange units, kept within IndexChartMin..IndexChartMax.
		/// </summary>
		public long GenerateNextIndexPoint (long lastIndex, UserIndexChart chart) {
			if (chart.RemainPatternCount <= 0) {
				var next = Data.IndexChartPatterns[UnityEngine.Random.Range (0, Data.IndexChartPatterns.Count)];
				chart.CurrentPattern = next.PatternId;
				chart.RemainPatternCount = next.PatternCount;
			}
			chart.RemainPatternCount--;
			var pattern = Data.IndexChartPatterns.First (x => x.PatternId == chart.CurrentPattern);
			if (UnityEngine.Random.value < pattern.PriceFlatChance) {
				return lastIndex;
			}
			var change = pattern.ChangePriceUnit * UnityEngine.Random.Range (1, pattern.MaxUnitChange + 1);
			var index = UnityEngine.Random.value < pattern.PriceRiseChance ? lastIndex + change : lastIndex - change;
			return Math.Max (IndexChartMin, Math.Min (IndexChartMax, index));
		}

		/// <summary>
		/// The chart of an office; 0 means the current one.
		/// </summary>
		public UserIndexChart GetUserIndexChart (int worldMapId = 0) {
			return _userIndexCharts[worldMapId == 0 ? GetCurrentWorldMapId () : worldMapId];
		}

		/// <summary>
		/// A new offer: Idle, with a recommendation drawn by AppearChance.
		/// </summary>
		void StartIndexCompanyOffer (UserIndexCompany company) {
			var recommendations = Data.IndexRecommendationConfigs.Where (x => x.IndexCompanyId == company.IndexCompanyId).ToList ();
			var recommendation = PickByChance (recommendations, x => x.AppearChance);
			company.IndexRecommendationConfigId = recommendation.IndexRecommendationConfigId;
			company.CurrentIndexRecommendation = recommendation;
			company.State = "Idle";
			company.OwnedLots = 0;
			company.BorrowAmount = 0;
			company.OwnedLotType = null;
			company.ResultIndexPrice = 0;
			company.IsWin = false;
			company.CooldownRemainTime = 0;
			company.RecordedIndexPrices.Clear ();
			UserDatabase.Save (company);
		}

		public void UnlockIndexCompany (UserIndexCompany company) {
			company.IsUnlocked = true;
			UserDatabase.Save (company);
		}

		/// <summary>
		/// An idle offer takes either side; a bought one takes more lots of its side, up to the max,
		/// until the chart first refreshes.
		/// </summary>
		public bool CanBuyLot (UserIndexCompany company, string lotType) {
			var recommendation = company.CurrentIndexRecommendation;
			return company.IsUnlocked && recommendation != null && (company.State == "Idle" ||
				company.State == "Bought" && company.OwnedLotType == lotType && company.OwnedLots < GetMaxLot (company) && company.RemainRefreshCount == recommendation.TargetPriceRefreshCount);
		}

		/// <summary>
		/// Takes the lots (the caller pays for them) on the current office's chart.
		/// </summary>
		public void BuyIndexCompanyOffer (UserIndexCompany company, string lotType, int lots) {
			if (company.State == "Idle") {
				company.State = "Bought";
				company.OwnedLotType = lotType;
				company.RemainRefreshCount = company.CurrentIndexRecommendation.TargetPriceRefreshCount;
				company.WorldMapId = GetCurrentWorldMapId ();
			}
			company.OwnedLots += lots;
			UserDatabase.Save (company);
		}

		public int GetMaxLot (UserIndexCompany company) {
			return company.IndexCompany.MaxLot;
		}

		public long GetInvestedAmount (UserIndexCompany company) {
			return company.OwnedLots * GetLotPrice (company);
		}

		/// <summary>
		/// WinBonus when the recommendation has one, else the bonus of the side bought. A Coin bonus is
		/// a fraction of the investment, another currency an amount.
		/// </summary>
		public float GetWinBonus (UserIndexCompany company) {
			var recommendation = company.CurrentIndexRecommendation;
			if (recommendation.WinBonus > 0f) {
				return recommendation.WinBonus;
			}
			return company.OwnedLotType == "High" ? recommendation.HighBonus : recommendation.LowBonus;
		}

		public long GetCoinBonusAmount (UserIndexCompany company) {
			return company.CurrentIndexRecommendation.BonusCurrencyType == CurrencyType.Coin ? (long)(GetInvestedAmount (company) * GetWinBonus (company)) : 0L;
		}

		/// <summary>
		/// invested + invested × |result − buy| / buy + the coin bonus.
		/// </summary>
		public long GetTotalClaimCoin (UserIndexCompany company) {
			var invested = GetInvestedAmount (company);
			var buy = company.CurrentIndexRecommendation.IndexTradingPrice;
			return invested + invested * Math.Abs (company.ResultIndexPrice - buy) / buy + GetCoinBonusAmount (company);
		}

		public long GetCoinProfit (UserIndexCompany company) {
			return GetTotalClaimCoin (company) - GetInvestedAmount (company);
		}

		/// <summary>
		/// A win pays the claim coins less the loan (at least 0) and a bonus in another currency; every IndexTradingSuccessCount
		/// wins add IndexTradingSuccessTokenReward tokens. A loss pays nothing. The offer cools down.
		/// </summary>
		public void ClaimIndexCompanyOfferResult (UserIndexCompany company) {
			if (company.State != "CanClaim") {
				return;
			}
			if (company.IsWin) {
				EarnCurrency (CurrencyType.Coin, Math.Max (0L, GetTotalClaimCoin (company) - company.BorrowAmount));
				var bonusCurrency = company.CurrentIndexRecommendation.BonusCurrencyType;
				if (bonusCurrency != CurrencyType.Coin) {
					EarnCurrency (bonusCurrency, (long)GetWinBonus (company));
				}
				company.SuccessCount++;
				if (company.SuccessCount >= GeneralConfig.IndexTradingSuccessCount) {
					company.SuccessCount = 0;
					EarnCurrency (CurrencyType.Token, GeneralConfig.IndexTradingSuccessTokenReward);
				}
			}
			company.State = "Cooldown";
			company.CooldownRemainTime = company.IndexCompany.CooldownTime;
			UserDatabase.Save (company);
		}

		/// <summary>
		/// Buys a lost investment back with gems (fewer while the 501 skill works).
		/// </summary>
		public void RecoverIndexTrade (long investedAmount, int gemAmount) {
			SpendCurrency (CurrencyType.Gem, gemAmount - (int)(gemAmount * GetSkillBuffAmount (501)));
			EarnCurrency (CurrencyType.Coin, investedAmount);
		}

		/// <summary>
		/// Whole minutes left, rounded up, × IndexTradingRefreshLearningCostPerMinute.
		/// </summary>
		public int GetIndexChartRefreshLearningCost (int seconds) {
			return (seconds + 59) / 60 * GeneralConfig.IndexTradingRefreshLearningCostPerMinute;
		}

		/// <summary>
		/// Sets the cooldown left; at 0 a new offer starts.
		/// </summary>
		public void RefreshIndexCompanyCooldown (UserIndexCompany company, int seconds) {
			company.CooldownRemainTime = seconds;
			if (seconds <= 0) {
				StartIndexCompanyOffer (company);
			} else {
				UserDatabase.Save (company);
			}
		}
	}
}
