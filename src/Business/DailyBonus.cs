/*
 * Data record for one daily bonus row. RewardAmount is a long, so amounts can go past the int
 * range.
 */
namespace IXNETEC.Business {
	public class DailyBonus {
		public int DailyBonusId {
			get;
			set;
		}
		
		public int GroupId {
			get;
			set;
		}
		
		public int Day {
			get;
			set;
		}
		
		public string RewardType {
			get;
			set;
		}
		
		public int RewardId {
			get;
			set;
		}
		
		public int RewardIdFemale {
			get;
			set;
		}
		
		public long RewardAmount {
			get;
			set;
		}
		
	}
}
