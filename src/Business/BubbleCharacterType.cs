/*
 * String tags for character kinds; each value equals its constant's name.
 */
namespace IXNETEC.Business {
	public class BubbleCharacterType {
		public const string Investor = "Investor";
		public const string Player = "Player";
		public const string Trader = "Trader";
	}
}
