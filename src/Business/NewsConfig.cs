/*
 * Chance weight for each news type, stored as a float with no range check.
 */
namespace IXNETEC.Business {
	public class NewsConfig {
		public int NewsConfigId {
			get;
			set;
		}
		
		public string NewsType {
			get;
			set;
		}
		
		public float Chance {
			get;
			set;
		}
	}
}
