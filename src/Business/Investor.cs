/*
 * Data record for one investor. TapEventJump is stored alongside a MinTapEventJump and
 * MaxTapEventJump pair, and this class does not relate the three.
 */
namespace IXNETEC.Business {
	public class Investor {
		public Investor() {
		}
		
		public int InvestorId {
			get;
			set;
		}
		
		public string InvestorName {
			get;
			set;
		}
		
		public int UnlockWorldMapId {
			get;
			set;
		}
		
		public int TapEventJump {
			get;
			set;
		}
		
		public string ImageName {
			get;
			set;
		}
		
		public string CurrencyType {
			get;
			set;
		}

		public int MinTapEventJump {
			get;
			set;
		}

		public int MaxTapEventJump {
			get;
			set;
		}
	}
}
