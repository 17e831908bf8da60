using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A player custom the player owns.
	/// </summary>
	public class UserPlayerCustom {
		[PrimaryKey]
		public int PlayerCustomId {
			get;
			set;
		}
	}
}
