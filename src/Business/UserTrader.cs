using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// An owned trader, seated at Spot (1..MaxTraderSpot; 0 = not seated).
	/// </summary>
	public class UserTrader {
		[PrimaryKey]
		public int TraderId {
			get;
			set;
		}

		public int Spot {
			get;
			set;
		}

		[Ignore]
		public Trader Trader {
			get;
			set;
		}

		[Ignore]
		public Skill TraderSkill {
			get;
			set;
		}
	}
}
