/*
 * Numeric theme ids that AchievementType.GetCollectThemeId returns; the numbers do not follow the
 * name suffixes.
 */
namespace IXNETEC.Business {
	public class AchievementCollectThemeId {
		public const int CollectTheme01 = 2;
		public const int CollectTheme02 = 3;
		public const int CollectTheme03 = 4;
		public const int CollectTheme04 = 1;
		public const int CollectTheme06 = 6;
	}
}
