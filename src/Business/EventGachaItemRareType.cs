/*
 * Rarity strings; EventData.BonusItem searches for Bonus.
 */
namespace IXNETEC.Business {
	public class EventGachaItemRareType {
		public const string Normal = "Normal";
		public const string Rare = "Rare";
		public const string Bonus = "Bonus";
	}
}
