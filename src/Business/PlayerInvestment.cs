/*
 * Data record for one player investment. MinPrice, MaxPrice, AccuracyPrice and ChangePriceUnit are
 * floats, while UnlockCurrencyAmount is a long. Lot and MaxLot are separate ints. This class holds
 * no rule tying Lot to MaxLot or MinPrice to MaxPrice.
 */
namespace IXNETEC.Business {

	public class PlayerInvestment {
		public int PlayerInvestmentId {
			get;
			set;
		}
		
		public string InvestmentName {
			get;
			set;
		}
		
		public string InvestmentDescription {
			get;
			set;
		}
		
		public string Icon {
			get;
			set;
		}
		
		public string InvestmentType {
			get;
			set;
		}
		
		public string UnlockCurrencyType {
			get;
			set;
		}
		
		public long UnlockCurrencyAmount {
			get;
			set;
		}
		
		public float MaxPrice {
			get;
			set;
		}
		
		public float MinPrice {
			get;
			set;
		}
		
		public float AccuracyPrice {
			get;
			set;
		}
		
		public float ChangePriceUnit {
			get;
			set;
		}
		
		public int Lot {
			get;
			set;
		}
		
		public int MaxLot {
			get;
			set;
		}
		
		public float MaxCoinPortion {
			get;
			set;
		}
		
		public int InvestmentRefreshTime {
			get;
			set;
		}

		public int WorldMapId {
			get;
			set;
		}
	}
}
