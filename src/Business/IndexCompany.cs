/*
 * Data record for one index company. The unlock cost is a currency type string plus a long amount.
 * MinTargetRefreshCount and MaxTargetRefreshCount form a range, but this class does not keep them
 * in order.
 */
namespace IXNETEC.Business {
	public class IndexCompany {
		public int IndexCompanyId {
			get;
			set;
		}
		
		public string CompanyName {
			get;
			set;
		}
		
		public string CompanyDescription {
			get;
			set;
		}
		
		public int MinTargetRefreshCount {
			get;
			set;
		}
		
		public int MaxTargetRefreshCount {
			get;
			set;
		}
		
		public string UnlockCurrencyType {
			get;
			set;
		}
		
		public long UnlockAmount {
			get;
			set;
		}
		
		public float PriceMultiplier {
			get;
			set;
		}
		
		public int MaxLot {
			get;
			set;
		}
		
		public string Icon {
			get;
			set;
		}
		
		public int CooldownTime {
			get;
			set;
		}
		
		public int UpgradeSkillId {
			get;
			set;
		}
		
		public int RecoverGem {
			get;
			set;
		}
	}
}
