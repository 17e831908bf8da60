/*
 * Starting values for a new player. They are plain int auto-properties, so each defaults to 0
 * until it is set.
 */
namespace IXNETEC.Business {
	public class InitialConfig {
		public InitialConfig() {
		}
		
		public int InitialCoin {
			get;
			set;
		}
		
		public int InitialGem {
			get;
			set;
		}
		
		public int InitialLearning {
			get;
			set;
		}
		
		public int FirstGetchaTraderId {
			get;
			set;
		}
		
		public int InitialTapEventRequireAmount {
			get;
			set;
		}
		
		public int InitialTraderInvestmentProfitCount {
			get;
			set;
		}
		
		public int WorldMapId {
			get;
			set;
		}
	}
}
