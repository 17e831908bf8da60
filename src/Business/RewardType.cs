/*
 * Reward kind strings; Coin, Gem and Learning have the same text as in CurrencyType.
 */
namespace IXNETEC.Business {
	public class RewardType {
		public const string Coin = "Coin";
		public const string Gem = "Gem";
		public const string Learning = "Learning";
		public const string Trader = "Trader";
	}
}
