namespace IXNETEC.Business {
	/// <summary>
	/// The value of a skill at one level.
	/// </summary>
	public class SkillUpgrade {
		public int SkillId {
			get;
			set;
		}

		public int Level {
			get;
			set;
		}

		public float Amount {
			get;
			set;
		}
	}
}
