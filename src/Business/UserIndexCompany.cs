using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// The player's offer of one index company. State runs "Idle" → "Bought" → "CanClaim" →
	/// "Cooldown" → "Idle" (with a new recommendation).
	/// </summary>
	public class UserIndexCompany {
		[PrimaryKey]
		public int IndexCompanyId {
			get;
			set;
		}

		[Ignore]
		public IndexCompany IndexCompany {
			get;
			set;
		}

		public int IndexRecommendationConfigId {
			get;
			set;
		}

		[Ignore]
		public IndexRecommendationConfig CurrentIndexRecommendation {
			get;
			set;
		}

		public bool IsUnlocked {
			get;
			set;
		}

		public string State {
			get;
			set;
		}

		public int OwnedLots {
			get;
			set;
		}

		public string OwnedLotType {
			get;
			set;
		}

		/// <summary>
		/// The office whose chart settles the bought lots.
		/// </summary>
		public int WorldMapId {
			get;
			set;
		}

		/// <summary>
		/// Coins a marginal trader lent for the lots, paid back at the claim.
		/// </summary>
		public long BorrowAmount {
			get;
			set;
		}

		public int RemainRefreshCount {
			get;
			set;
		}

		public long ResultIndexPrice {
			get;
			set;
		}

		public bool IsWin {
			get;
			set;
		}

		public int CooldownRemainTime {
			get;
			set;
		}

		/// <summary>
		/// Wins counted towards the next IndexTradingSuccessTokenReward.
		/// </summary>
		public int SuccessCount {
			get;
			set;
		}

		[Ignore]
		public List<long> RecordedIndexPrices {
			get;
			set;
		} = new List<long> ();

		public string RecordedIndexPricesText {
			get { return string.Join (",", RecordedIndexPrices); }
			set { RecordedIndexPrices = value == "" ? new List<long> () : value.Split (',').Select (long.Parse).ToList (); }
		}

		/// <summary>
		/// The chart price at the i-th refresh after the buy (the last refresh is ResultIndexPrice).
		/// </summary>
		public long GetRecordedIndexPrice (int i) {
			return RecordedIndexPrices[i];
		}
	}
}
