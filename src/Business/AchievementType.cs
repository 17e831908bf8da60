/*
 * Achievement type strings, plus helpers that classify a type and map it to a numeric id.
 * IsCollectThemeType and GetCollectThemeId test the same five theme constants, and IsEventType and
 * GetEventId test the same two event constants, so each pair must be changed together. Comparisons
 * use exact, case-sensitive string equality, so null or unknown input gives false or -1.
 */
namespace IXNETEC.Business {
	public class AchievementType {
		public const string TraderSellStock = "TraderSellStock";
		public const string TraderSellBond = "TraderSellBond";
		public const string TraderSellArtifact = "TraderSellArtifact";
		public const string CollectCoin = "CollectCoin";
		public const string CollectDecoration = "CollectDecoration";
		public const string CoinPerSecond = "CoinPerSecond";
		public const string CoinPerSecond2 = "CoinPerSecond2";
		public const string InvestorSuccessCount = "InvestorSuccessCount";
		public const string InvestorSuccessCountJp = "InvestorSuccessCountJp";
		public const string TapCount = "TapCount";
		public const string TraderLevelUpCount = "TraderLevelUpCount";
		public const string TraderLevelUpCount2 = "TraderLevelUpCount2";
		public const string MailCollectCount = "MailCollectCount";
		public const string MailCollectCount2 = "MailCollectCount2";
		public const string KatchingMomentCount = "KatchingMomentCount";
		public const string CollectTheme01 = "CollectTheme01";
		public const string CollectTheme02 = "CollectTheme02";
		public const string CollectTheme03 = "CollectTheme03";
		public const string CollectTheme04 = "CollectTheme04";
		public const string CollectPlayerCustomization = "CollectPlayerCustomization";
		public const string EventId1 = "EventId1";
		public const string EventId4 = "EventId4";
		public const string MaxCoin = "MaxCoin";
		public const string CollectTheme06 = "CollectTheme06";
		public const string HoldingHonorCount = "HoldingHonorCount";
		public const string InspirationalLeadershipCount = "InspirationalLeadershipCount";
		public const string LearnAndShareCount = "LearnAndShareCount";
		public const string MarginalTradingCount = "MarginalTradingCount";
		
		/// <summary>
		/// Only the five listed themes count; there is no CollectTheme05 constant.
		/// </summary>
		public static bool IsCollectThemeType(string type) {
			return type == CollectTheme01 || type == CollectTheme02 || type == CollectTheme03 || type == CollectTheme04 || type == CollectTheme06;
		}
		
		public static bool IsEventType(string type) {
			return type == EventId1 || type == EventId4;
		}
		
		/// <summary>
		/// Maps to AchievementCollectThemeId values, which do not follow the suffix: CollectTheme04
		/// gives 1, CollectTheme01 gives 2 and CollectTheme06 gives 6. Any other string returns -1,
		/// which callers must tell apart from a real id.
		/// </summary>
		public static int GetCollectThemeId(string type) {
			if (type == CollectTheme01) {
				return AchievementCollectThemeId.CollectTheme01;
			}
			
			if (type == CollectTheme02) {
				return AchievementCollectThemeId.CollectTheme02;
			}
			
			if (type == CollectTheme03) {
				return AchievementCollectThemeId.CollectTheme03;
			}
			
			if (type == CollectTheme04) {
				return AchievementCollectThemeId.CollectTheme04;
			}
			
			if (type == CollectTheme06) {
				return AchievementCollectThemeId.CollectTheme06;
			}
			
			return -1;
		}
		
		/// <summary>
		/// EventId1 gives EventIds.PresidentialEvent (1) and EventId4 gives SpookyHollowEvent (4).
		/// SummerGamesEvent and EgyptEvent have no mapping here, and any other input returns -1.
		/// </summary>
		public static int GetEventId(string type) {
			if (type == EventId1) {
				return EventIds.PresidentialEvent;
			}
			
			if (type == EventId4) {
				return EventIds.SpookyHollowEvent;
			}
			
			return -1;
		}
	}
}
