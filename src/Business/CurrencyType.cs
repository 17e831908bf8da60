/*
 * Currency name strings; each value equals its constant's name.
 */
namespace IXNETEC.Business {
	public class CurrencyType {
		public const string Coin = "Coin";
		public const string Gem = "Gem";
		public const string Learning = "Learning";
		public const string Token = "Token";
	}
}
