/*
 * Game-wide tuning values held as independent auto-properties with no logic or validation. Several
 * come in Min/Max pairs (LearningTapCount, GemTapCount, TokenTapCount, EventGachaUnique), and this
 * class does not keep each pair in order. Types vary between int, float and long, so each value
 * must be read with its declared type.
 */
namespace IXNETEC.Business {
	public class GeneralConfig {
		public int MaxTraderSpot {
			get;
			set;
		}
		
		public int GetchaGemAmount {
			get;
			set;
		}
		
		public int CoinGetchaDuplicateLearning {
			get;
			set;
		}
		
		public int GemGetchaDuplicateLearning {
			get;
			set;
		}
		
		public int TapEventDuration {
			get;
			set;
		}
		
		public int TapEventRewardGemAmount {
			get;
			set;
		}
		
		public int TapEventRewardTokenAmount {
			get;
			set;
		}
		
		public float TapEventLearningMultiplier {
			get;
			set;
		}
		
		/// <summary>
		/// Lower end of a range paired with LearningTapCountMax; the two are set independently.
		/// </summary>
		public int LearningTapCountMin {
			get;
			set;
		}
		
		public int LearningTapCountMax {
			get;
			set;
		}
		
		public int MailCooldownTime {
			get;
			set;
		}
		
		public int DecorationTraderPeriod {
			get;
			set;
		}
		
		public int DecorationTraderCooldownTime {
			get;
			set;
		}
		
		public int RecommendTraderPeriod {
			get;
			set;
		}
		
		public int RecommendTraderCooldownTime {
			get;
			set;
		}
		
		public float OfflineVaultCapMultiplier {
			get;
			set;
		}
		
		public int NewsCooldownTime {
			get;
			set;
		}
		
		public int AdsGemCooldownTime {
			get;
			set;
		}
		
		public int PlayerDisablePeriod {
			get;
			set;
		}
		
		public int DistinctTraderCount {
			get;
			set;
		}
		
		/// <summary>
		/// The bail multipliers are floats, while the police success rewards below are whole gem
		/// counts.
		/// </summary>
		public float BailNormalRequireGemMultiplier {
			get;
			set;
		}
		
		public float BailPremiumRequireGemMultiplier {
			get;
			set;
		}
		
		public int PoliceSuccessNormalRewardGem {
			get;
			set;
		}
		
		public int PoliceSuccessPremiumRewardGem {
			get;
			set;
		}
		
		public int PoliceSuccessCount {
			get;
			set;
		}
		
		public int MailCoinMinValue {
			get;
			set;
		}
		
		public int FacebookGemGain {
			get;
			set;
		}
		
		public int EventStartGachaRequirement {
			get;
			set;
		}
		
		public int FiveStarGemGachaDuplicateToken {
			get;
			set;
		}
		
		public int FourStarGemGachaDuplicateToken {
			get;
			set;
		}
		
		/// <summary>
		/// Lower end of a range paired with EventGachaUniqueMax; the two are set independently.
		/// </summary>
		public int EventGachaUniqueMin {
			get;
			set;
		}
		
		public int EventGachaUniqueMax {
			get;
			set;
		}
		
		public int TokenGachaDuplicateGem {
			get;
			set;
		}
		
		/// <summary>
		/// This and OfflineVaultCapMultiplier are separate floats, and this class does not relate
		/// them.
		/// </summary>
		public float OfflineVaultCapPercentage {
			get;
			set;
		}
		
		/// <summary>
		/// Declared as a long, unlike the int MailCoinMinValue, so the cap can exceed the int
		/// range.
		/// </summary>
		public long MailCoinCap {
			get;
			set;
		}
		
		public int DailyBonusPlayerCustomDuplicateToken {
			get;
			set;
		}
		
		public int GemTapCountMin {
			get;
			set;
		}
		
		public int GemTapCountMax {
			get;
			set;
		}
		
		public int TokenTapCountMin {
			get;
			set;
		}
		
		public int TokenTapCountMax {
			get;
			set;
		}
		
		public float BaseTraderGemTradeChance {
			get;
			set;
		}
		
		public int IndexChartRefreshInterval {
			get;
			set;
		}
		
		public int IndexTradingSuccessCount {
			get;
			set;
		}
		
		public int IndexTradingSuccessTokenReward {
			get;
			set;
		}
		
		public int IndexTradingRefreshLearningCostPerMinute {
			get;
			set;
		}
	}
}
