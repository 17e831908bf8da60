using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// The player's global values (one row). Coins are per office, in UserWorldMap.
	/// </summary>
	public class UserData : NotifyObject {
		private string _playerName;
		private long _userGem;
		private long _userLearning;
		private long _userToken;
		private int _currentWorldMapId;
		private UserTraderInvestment _buyRecommendInvestment;
		private bool _enableMenu;
		private bool _enableWorldMap;

		[PrimaryKey]
		public int Id {
			get;
			set;
		}

		public string PlayerName { get { return _playerName; } set { SetProperty(ref _playerName, value); } }

		public long UserGem { get { return _userGem; } set { SetProperty(ref _userGem, value); } }

		/// <summary>
		/// Books.
		/// </summary>
		public long UserLearning { get { return _userLearning; } set { SetProperty(ref _userLearning, value); } }

		/// <summary>
		/// Stars.
		/// </summary>
		public long UserToken { get { return _userToken; } set { SetProperty(ref _userToken, value); } }

		public int CurrentWorldMapId { get { return _currentWorldMapId; } set { SetProperty(ref _currentWorldMapId, value); } }

		/// <summary>
		/// Seconds until a trader recommends an investment.
		/// </summary>
		public int RecommendRemainTime {
			get;
			set;
		}

		/// <summary>
		/// The standing trader recommendation, or null.
		/// </summary>
		[Ignore]
		public UserTraderInvestment BuyRecommendInvestment { get { return _buyRecommendInvestment; } set { SetProperty(ref _buyRecommendInvestment, value); } }

		/// <summary>
		/// The menu buttons show once the coin tap step is done (UserService.UpdateEnableFlags).
		/// </summary>
		[Ignore]
		public bool EnableMenu { get { return _enableMenu; } set { SetProperty(ref _enableMenu, value); } }

		/// <summary>
		/// The world map button shows once the world map dialog is done.
		/// </summary>
		[Ignore]
		public bool EnableWorldMap { get { return _enableWorldMap; } set { SetProperty(ref _enableWorldMap, value); } }
	}
}
