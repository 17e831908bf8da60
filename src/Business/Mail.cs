/*
 * Data record for one mail row. Amount and Chance are floats and Duration is an int, with no range
 * checks.
 */
namespace IXNETEC.Business {
	public class Mail {
		public int MailId {
			get;
			set;
		}
		
		public string Description {
			get;
			set;
		}
		
		public string MailType {
			get;
			set;
		}
		
		public bool WatchAds {
			get;
			set;
		}
		
		public float Amount {
			get;
			set;
		}
		
		public int Duration {
			get;
			set;
		}
		
		public float Chance {
			get;
			set;
		}
		
		public bool Unique {
			get;
			set;
		}
	}
}
