/*
 * Mail kind strings, each equal to its constant's name.
 */
namespace IXNETEC.Business {
	public class MailType {
		public const string CoinDrop = "CoinDrop";
		public const string GemDrop = "GemDrop";
		public const string MajorTrade = "MajorTrade";
		public const string AutomatedTrading = "AutomatedTrading";
	}
}
