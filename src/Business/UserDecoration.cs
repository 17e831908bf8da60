using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A decoration the player bought (default ones are owned without a row).
	/// </summary>
	public class UserDecoration {
		[PrimaryKey]
		public int DecorationId {
			get;
			set;
		}
	}
}
