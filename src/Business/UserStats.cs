using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// Counters; UserService.UpdateStatsAction adds to the one it names.
	/// </summary>
	public class UserStats {
		[PrimaryKey]
		public int Id {
			get;
			set;
		}

		/// <summary>
		/// True after the first real-money purchase.
		/// </summary>
		public bool Paid {
			get;
			set;
		}

		public int MakeItRainGemSpent {
			get;
			set;
		}

		public int PowerOfHoldingGemSpent {
			get;
			set;
		}

		public int SkillRefreshGemSpent {
			get;
			set;
		}
	}
}
