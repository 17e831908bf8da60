using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A trader's recommendation: the trader seated at Spot advises buying Lots lots of LotType
	/// ("High" or "Low") of an index company, lending BorrowAmount coins of it when marginal.
	/// </summary>
	public class UserTraderInvestment {
		[PrimaryKey]
		public int Spot {
			get;
			set;
		}

		public int IndexCompanyId {
			get;
			set;
		}

		public string LotType {
			get;
			set;
		}

		public int Lots {
			get;
			set;
		}

		public long BorrowAmount {
			get;
			set;
		}

		[Ignore]
		public bool IsMarginal {
			get { return BorrowAmount > 0; }
		}

		[Ignore]
		public UserIndexCompany UserIndexCompany {
			get;
			set;
		}
	}
}
