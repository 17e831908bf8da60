using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A skill's level; ActionType "Idle" when ready to use.
	/// </summary>
	public class UserSkill : NotifyObject {
		private int _level;
		private string _actionType;

		[PrimaryKey]
		public int SkillId {
			get;
			set;
		}

		public int Level { get { return _level; } set { SetProperty(ref _level, value); } }

		public string ActionType { get { return _actionType; } set { SetProperty(ref _actionType, value); } }

		[Ignore]
		public Skill Skill {
			get;
			set;
		}

		/// <summary>
		/// The upgrade row of the current level.
		/// </summary>
		[Ignore]
		public SkillUpgrade CurrentSkillUpgrade {
			get;
			set;
		}
	}
}
