/*
 * A trader row that GameData.Load fills into its Traders list; SkillId refers to a Skill row by
 * its SkillId.
 */
namespace IXNETEC.Business {
	public class Trader {
		public int TraderId {
			get;
			set;
		}

		public string Name {
			get;
			set;
		}

		public string ImageName {
			get;
			set;
		}

		public string Body {
			get;
			set;
		}

		/// <summary>
		/// "Normal" or "Premium".
		/// </summary>
		public string TraderGrade {
			get;
			set;
		}

		public float BaseAccuracy {
			get;
			set;
		}

		public int SkillId {
			get;
			set;
		}
	}
}
