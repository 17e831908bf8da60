using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A tutorial step's progress: ActionType "None", "Started" or "Finished".
	/// </summary>
	public class UserTutorial : NotifyObject {
		private string _actionType;

		[PrimaryKey]
		public string TutorialName {
			get;
			set;
		}

		public string ActionType { get { return _actionType; } set { SetProperty(ref _actionType, value); } }

		[Ignore]
		public Tutorial Tutorial {
			get;
			set;
		}
	}
}
