/*
 * Bubble text category strings, each equal to its constant's name. TapEventSuccess and
 * TapEventFail have the same text as their NewsType counterparts, and the three
 * TraderInvestmentSell values differ only in their last word.
 */
namespace IXNETEC.Business {
	public class BubbleTextType {
		public const string TapEventSuccess = "TapEventSuccess";
		public const string TapEventFail = "TapEventFail";
		public const string TraderInvestmentBuyAccept = "TraderInvestmentBuyAccept";
		public const string TraderInvestmentBuyReject = "TraderInvestmentBuyReject";
		public const string TraderInvestmentSellProfit = "TraderInvestmentSellProfit";
		public const string TraderInvestmentSellRecover = "TraderInvestmentSellRecover";
		public const string TraderInvestmentSellLoss = "TraderInvestmentSellLoss";
		public const string FrenzyEnd = "FrenzyEnd";
		public const string TraderAccused = "TraderAccused";
		public const string TraderPoliceSuccess = "TraderPoliceSuccess";
		public const string TraderPoliceFail = "TraderPoliceFail";
	}
}
