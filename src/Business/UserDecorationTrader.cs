using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// The travelling salesman: "Cooldown" until he arrives, then "Arrived" for the trader period.
	/// </summary>
	public class UserDecorationTrader : NotifyObject {
		private int _actionRemainTime;
		
		[PrimaryKey]
		public int UserDecorationTraderId {
			get;
			set;
		}
		
		public string ActionType {
			get;
			set;
		}
		
		public int ActionRemainTime { get { return _actionRemainTime; } set { SetProperty(ref _actionRemainTime, value); } }
	}
}
