using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// An office's coins (current and best ever) and whether the player owns it.
	/// </summary>
	public class UserWorldMap : NotifyObject {
		private long _userCoin;
		private bool _isOwned;

		[PrimaryKey]
		public int WorldMapId {
			get;
			set;
		}

		public long UserCoin { get { return _userCoin; } set { SetProperty(ref _userCoin, value); } }

		public long MaxCoin {
			get;
			set;
		}

		public bool IsOwned { get { return _isOwned; } set { SetProperty(ref _isOwned, value); } }

		[Ignore]
		public WorldMap WorldMap {
			get;
			set;
		}
	}
}
