/*
 * News category strings, each equal to its constant's name. TapEventFail and TapEventSuccess have
 * the same text as their BubbleTextType counterparts, so a bare string does not show which set it
 * came from. IndexTrading is the only index-related entry.
 */
namespace IXNETEC.Business {
	public class NewsType {
		
		public const string EarnPremiumTrader = "EarnPremiumTrader";
		public const string EarnNormalTrader = "EarnNormalTrader";
		public const string UnlockPlayerInvestment = "UnlockPlayerInvestment";
		public const string UnlockPlayerSkill = "UnlockPlayerSkill";
		public const string SendOnVacation = "SendOnVacation";
		public const string InactiveTrader = "InactiveTrader";
		public const string TapEventFail = "TapEventFail";
		public const string TapEventSuccess = "TapEventSuccess";
		public const string BuyDecoration = "BuyDecoration";
		public const string NewMaxProfit = "NewMaxProfit";
		public const string BuyTraderInvestment = "BuyTraderInvestment";
		public const string SellTraderInvestment = "SellTraderInvestment";
		public const string StartGame = "StartGame";
		public const string OwnedPlayerInvestment = "OwnedPlayerInvestment";
		public const string NoEffect = "NoEffect";
		public const string IndexTrading = "IndexTrading";
	}
}
