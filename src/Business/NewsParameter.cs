/*
 * Placeholder tokens that include their square brackets, so a match must use the full upper-case
 * bracketed text.
 */
namespace IXNETEC.Business {
	public class NewsParameter {
		public const string PlayerName = "[PLAYER_NAME]";
		public const string TraderName = "[TRADER_NAME]";
		public const string InvestmentName = "[INVESTMENT_NAME]";
		public const string InvestmentAmount = "[INVESTMENT_AMOUNT]";
	}
}
