/*
 * Numeric event ids; AchievementType.GetEventId returns PresidentialEvent and SpookyHollowEvent.
 */
namespace IXNETEC.Business {
	public class EventIds {
		public const int PresidentialEvent = 1;
		public const int SummerGamesEvent = 3;
		public const int SpookyHollowEvent = 4;
		public const int EgyptEvent = 5;
	}
}
