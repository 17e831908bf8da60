/*
 * Outcome of a daily bonus claim: the source DailyBonus together with a success flag, amount, id,
 * ownership flag and currency string.
 */
namespace IXNETEC.Business {
	public class DailyBonusClaimResult {
		public DailyBonus DailyBonus { 
			get; 
			set;
		}
		
		public bool Success {
			get;
			set;
		}
		
		public long RewardAmount {
			get;
			set;
		}
		
		public int RewardId {
			get;
			set;
		}
		
		public bool IsOwned {
			get;
			set;
		}
		
		public string CurrencyType {
			get;
			set;
		}
	}
}
