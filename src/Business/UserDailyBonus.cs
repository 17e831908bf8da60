using System;
using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// The last daily bonus claimed and when (one row).
	/// </summary>
	public class UserDailyBonus {
		[PrimaryKey]
		public int UserDailyBonusId {
			get;
			set;
		}

		public int LastDailyBonusId {
			get;
			set;
		}

		public DateTime LastClaimTime {
			get;
			set;
		}
	}
}
