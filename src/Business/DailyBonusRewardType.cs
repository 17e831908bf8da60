/*
 * Daily bonus reward kind strings. MaxCoin here is "MaxCoin" with no space, unlike
 * PlayerCustomUnlockType.MaxCoin.
 */
namespace IXNETEC.Business {
	public class DailyBonusRewardType {
		public const string MaxCoin = "MaxCoin";
		public const string Gem = "Gem";
		public const string Learning = "Learning";
		public const string Token = "Token";
		public const string Trader = "Trader";
		public const string Skill = "Skill";
		public const string PlayCustom = "PlayCustom";
	}
}
