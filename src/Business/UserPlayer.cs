using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// The player character: its base custom (101 male, 201 female) and gender.
	/// </summary>
	public class UserPlayer {
		[PrimaryKey]
		public int Id {
			get;
			set;
		}

		public int PlayerCustomId {
			get;
			set;
		}

		public string Gender {
			get;
			set;
		}

		public bool IsMale () {
			return Gender == PlayerCustomGender.Male;
		}
	}
}
