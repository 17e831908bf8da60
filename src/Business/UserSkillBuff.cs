using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A skill working for a while (daily bonus skills, mail skills): Amount for RemainTime seconds.
	/// </summary>
	public class UserSkillBuff {
		[PrimaryKey]
		public int SkillId {
			get;
			set;
		}

		public float Amount {
			get;
			set;
		}

		public int RemainTime {
			get;
			set;
		}
	}
}
