/*
 * Plain data record for one achievement row. Every member is an auto-property with no validation,
 * so values stay 0, null or false until a loader sets them.
 */
namespace IXNETEC.Business {
	public class Achievement {
		public int AchievementId {
			get;
			set;
		}
		
		public string SocialAchievementId {
			get;
			set;
		}
		
		public string Title {
			get;
			set;
		}
		
		public int Rating {
			get;
			set;
		}
		
		public string AchievementType {
			get;
			set;
		}
		
		public string Icon {
			get;
			set;
		}
		
		public string BackgroundIcon {
			get;
			set;
		}
		
		public long Amount {
			get;
			set;
		}
		
		public string RewardType {
			get;
			set;
		}
		
		public int RewardAmount {
			get;
			set;
		}
		
		public bool NewPlayerOnly {
			get;
			set;
		}
		
	}
}
