/*
 * Data record for one index recommendation; prices are longs, and the bonuses and AppearChance are
 * floats.
 */
namespace IXNETEC.Business {
	public class IndexRecommendationConfig {
		public int IndexRecommendationConfigId {
			get;
			set;
		}
		
		public int IndexCompanyId {
			get;
			set;
		}
		
		public long IndexTradingPrice {
			get;
			set;
		}
		
		public int TargetPriceRefreshCount {
			get;
			set;
		}
		
		public long TargetIndexPrice {
			get;
			set;
		}
		
		public float HighBonus {
			get;
			set;
		}
		
		public float LowBonus {
			get;
			set;
		}
		
		public float WinBonus {
			get;
			set;
		}
		
		public string BonusCurrencyType {
			get;
			set;
		}

		public float AppearChance {
			get;
			set;
		}

		/// <summary>
		/// Stored separately from IndexCompanyId, so nothing here keeps this object and that id in
		/// agreement.
		/// </summary>
		public IndexCompany IndexCompany {
			get;
			set;
		}
	}
}
