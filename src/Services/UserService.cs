using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using IXNETEC.Business;
using IXNETEC.Models;

namespace IXNETEC.Services {
	/// <summary>
	/// The player's state and every rule over it. This core part: data, save, clock, currencies,
	/// tutorials, offices, investors, traders, skills and customs. Domains live in the other
	/// partial files.
	/// </summary>
	public partial class UserService {
		// Domain hooks, implemented in the domain files as `partial void LoadX() { ... }`.
		partial void LoadIndexTrading ();
		partial void LoadDailyBonus ();
		partial void LoadMail ();
		partial void LoadStore ();
		partial void LoadDecoration ();
		partial void TickIndexTrading ();
		partial void TickDailyBonus ();
		partial void TickMail ();
		partial void TickStore ();
		partial void TickDecoration ();

		private Dictionary<int, UserInvestor> _userInvestors;
		private Dictionary<int, UserSkill> _userSkills;
		private HashSet<int> _ownedPlayerCustomIds;
		private float _tickTime;

		/// <summary>
		/// The language table (English text is its own key), for Converters.GetTranslatedMessage.
		/// </summary>
		public static Dictionary<string, string> Translations {
			get;
			private set;
		}

		public GameData Data {
			get;
			private set;
		}

		public GeneralConfig GeneralConfig {
			get { return Data.GeneralConfig; }
		}

		/// <summary>
		/// No save existed before Load.
		/// </summary>
		public bool IsNewPlayer {
			get;
			private set;
		}

		/// <summary>
		/// The clock's time: the time of Load plus the seconds ticked since.
		/// </summary>
		public DateTime Now {
			get;
			private set;
		}

		public Action<string, int> TapjoyTrackEventOnceCB {
			get;
			set;
		}

		public Action<long, int> TapjoyLogPlayerReachCoinCB {
			get;
			set;
		}

		public UserData UserData {
			get;
			private set;
		}

		public UserStats UserStats {
			get;
			private set;
		}

		public UserPlayer UserPlayer {
			get;
			private set;
		}

		public Dictionary<string, UserTutorial> UserTutorialDictionary {
			get;
			private set;
		}

		public Dictionary<int, UserWorldMap> UserWorldMapDictionary {
			get;
			private set;
		}

		public List<UserTrader> OwnedUserTraderList {
			get;
			private set;
		}

		#region Load, save and clock
		public void Load () {
			UserDatabase.Open ();
			IsNewPlayer = !UserDatabase.Exists;
			Now = DateTime.Now;
			Data = GameData.Load ();
			Translations = JsonSerializer.Deserialize<Dictionary<string, string>> ((UnityEngine.Resources.Load ("Lang/English") as UnityEngine.TextAsset).text);
			var initial = Data.InitialConfig;
			UserData = LoadRows (x => x.Id, new[] { 1 }, id => new UserData { Id = id, UserGem = initial.InitialGem, UserLearning = initial.InitialLearning, CurrentWorldMapId = initial.WorldMapId, RecommendRemainTime = GeneralConfig.RecommendTraderPeriod })[1];
			UserStats = LoadRows (x => x.Id, new[] { 1 }, id => new UserStats { Id = id })[1];
			UserPlayer = LoadRows (x => x.Id, new[] { 1 }, id => new UserPlayer { Id = id })[1];
			UserWorldMapDictionary = LoadRows (x => x.WorldMapId, Data.WorldMaps.Select (x => x.WorldMapId), id => new UserWorldMap { WorldMapId = id, IsOwned = id == initial.WorldMapId, UserCoin = id == initial.WorldMapId ? initial.InitialCoin : 0, MaxCoin = id == initial.WorldMapId ? initial.InitialCoin : 0 });
			foreach (var userWorldMap in UserWorldMapDictionary.Values) {
				userWorldMap.WorldMap = GetWorldMap (userWorldMap.WorldMapId);
			}
			UserTutorialDictionary = LoadRows (x => x.TutorialName, Data.Tutorials.Select (x => x.TutorialName), name => new UserTutorial { TutorialName = name, ActionType = "None" });
			foreach (var userTutorial in UserTutorialDictionary.Values) {
				userTutorial.Tutorial = Data.Tutorials.First (x => x.TutorialName == userTutorial.TutorialName);
			}
			_userInvestors = LoadRows (x => x.InvestorId, Data.Investors.Select (x => x.InvestorId), id => new UserInvestor { InvestorId = id });
			foreach (var userInvestor in _userInvestors.Values) {
				userInvestor.Investor = Data.Investors.First (x => x.InvestorId == userInvestor.InvestorId);
				userInvestor.InvestorLocationDataList = Data.InvestorLocations.Where (x => x.InvestorId == userInvestor.InvestorId).OrderBy (x => x.Ratio).ToList ();
				if (userInvestor.ActionType == null) {
					StartInvestorFlight (userInvestor);
				}
			}
			// Office skills start at level 1; "Player_Unique" ones at 0 until a custom brings them.
			_userSkills = LoadRows (x => x.SkillId, Data.Skills.Where (x => x.WorldMapSkillType.StartsWith ("Player")).Select (x => x.SkillId), id => new UserSkill { SkillId = id, Level = GetSkill (id).WorldMapSkillType == "Player_Unique" ? 0 : 1, ActionType = "Idle" });
			foreach (var userSkill in _userSkills.Values) {
				LinkUserSkill (userSkill);
			}
			foreach (var playerCustom in Data.PlayerCustoms) {
				playerCustom.PlayerCustomSkill = GetSkill (playerCustom.SkillId);
			}
			_ownedPlayerCustomIds = new HashSet<int> (LoadRows<int, UserPlayerCustom> (x => x.PlayerCustomId, new int[0], null).Keys);
			OwnedUserTraderList = LoadRows<int, UserTrader> (x => x.TraderId, new int[0], null).Values.ToList ();
			foreach (var userTrader in OwnedUserTraderList) {
				LinkUserTrader (userTrader);
			}
			var investment = LoadRows<int, UserTraderInvestment> (x => x.Spot, new int[0], null).Values.FirstOrDefault ();

			LoadIndexTrading ();
			LoadDailyBonus ();
			LoadMail ();
			LoadStore ();
			LoadDecoration ();

			if (investment != null) {
				investment.UserIndexCompany = UserIndexCompanyList.First (x => x.IndexCompanyId == investment.IndexCompanyId);
				UserData.BuyRecommendInvestment = investment;
			}
			UpdateEnableFlags ();
			CommitDatabase ();
		}

		/// <summary>
		/// Opens the table of T and answers its rows by key, first saving a row made by create for
		/// each id that has none.
		/// </summary>
		private Dictionary<TKey, T> LoadRows<TKey, T> (Func<T, TKey> key, IEnumerable<TKey> ids, Func<TKey, T> create) where T : new() {
			UserDatabase.CreateTable<T> ();
			var rows = UserDatabase.Load<T> ().ToDictionary (key);
			foreach (var id in ids.Where (x => !rows.ContainsKey (x)).ToList ()) {
				rows[id] = create (id);
				UserDatabase.Save (rows[id]);
			}
			return rows;
		}

		/// <summary>
		/// A row drawn with the weights chance gives them (the last one when rounding leaves none).
		/// </summary>
		private static T PickByChance<T> (List<T> rows, Func<T, float> chance) {
			var pick = UnityEngine.Random.value * rows.Sum (chance);
			return rows.First (x => (pick -= chance (x)) < 0 || Equals (x, rows.Last ()));
		}

		public void CommitDatabase () {
			UserDatabase.Commit ();
		}

		/// <summary>
		/// Runs the timers once per whole second of frame time.
		/// </summary>
		public void Tick (float deltaTime) {
			_tickTime += deltaTime;
			while (_tickTime >= 1f) {
				_tickTime -= 1f;
				Now = Now.AddSeconds (1);
				TickSecond ();
			}
		}

		private void TickSecond () {
			foreach (var investorId in AvailUserInvestorIdList) {
				TickInvestor (_userInvestors[investorId]);
			}
			if (UserData.BuyRecommendInvestment == null) {
				UserData.RecommendRemainTime--;
				if (UserData.RecommendRemainTime <= 0) {
					RecommendTraderInvestment ();
				}
				UserDatabase.Save (UserData);
			}
			TickIndexTrading ();
			TickDailyBonus ();
			TickMail ();
			TickStore ();
			TickDecoration ();
		}
		#endregion

		#region Translation and icons
		public string GetTranslatedMessage (string key) {
			return key == null ? null : key.GetTranslatedMessage ();
		}

		public string GetCurrencyIconName (string currencyType) {
			switch (currencyType) {
			case CurrencyType.Coin:
				return GetCoinIconName ();
			case CurrencyType.Gem:
				return GetGemIconName (0);
			case CurrencyType.Learning:
				return GetLearningIconName (0);
			}
			return "icon_" + currencyType.ToLower ();
		}

		/// <summary>
		/// The coin icon of an office (0: the current one).
		/// </summary>
		public string GetCoinIconName (int worldMapId = 0) {
			return GetUserWorldMap (worldMapId).WorldMap.CoinIconSpriteName;
		}

		/// <summary>
		/// size 0 is the small icon, 1 the large one.
		/// </summary>
		public string GetGemIconName (int size) {
			return "icon_gem_" + size;
		}

		public string GetLearningIconName (int size) {
			return "icon_learning_" + size;
		}
		#endregion

		#region Currencies
		/// <summary>
		/// Coins are the current office's; gems, learning (books) and tokens (stars) are global.
		/// </summary>
		private long GetCurrency (string type) {
			switch (type) {
			case CurrencyType.Coin:
				return CurrentUserWorldMap.UserCoin;
			case CurrencyType.Gem:
				return UserData.UserGem;
			case CurrencyType.Learning:
				return UserData.UserLearning;
			case CurrencyType.Token:
				return UserData.UserToken;
			}
			throw new ArgumentException ("Unknown currency " + type);
		}

		private void AddCurrency (string type, long amount) {
			switch (type) {
			case CurrencyType.Coin:
				var userWorldMap = CurrentUserWorldMap;
				userWorldMap.UserCoin += amount;
				userWorldMap.MaxCoin = Math.Max (userWorldMap.MaxCoin, userWorldMap.UserCoin);
				UserDatabase.Save (userWorldMap);
				return;
			case CurrencyType.Gem:
				UserData.UserGem += amount;
				break;
			case CurrencyType.Learning:
				UserData.UserLearning += amount;
				break;
			case CurrencyType.Token:
				UserData.UserToken += amount;
				break;
			default:
				throw new ArgumentException ("Unknown currency " + type);
			}
			UserDatabase.Save (UserData);
		}

		public bool CanSpendCurrency (string type, long amount) {
			return GetCurrency (type) >= amount;
		}

		/// <summary>
		/// Spends nothing when the balance is short.
		/// </summary>
		public void SpendCurrency (string type, long amount) {
			if (CanSpendCurrency (type, amount)) {
				AddCurrency (type, -amount);
			}
		}

		/// <summary>
		/// A coin gain reports the office's total to Tapjoy and, once the main tutorial is done,
		/// starts the world map tutorial when another office can now be unlocked.
		/// </summary>
		public void EarnCurrency (string type, long amount) {
			AddCurrency (type, amount);
			if (type == CurrencyType.Coin) {
				var userWorldMap = CurrentUserWorldMap;
				if (TapjoyLogPlayerReachCoinCB != null) {
					TapjoyLogPlayerReachCoinCB (userWorldMap.UserCoin, userWorldMap.WorldMapId);
				}
				if (IsTutorialFinished ("FinishDialog") && UserWorldMapDictionary.Values.Any (x => !x.IsOwned && x.WorldMap.UnlockRequirement == "Coin" && x.WorldMap.UnlockByWorldMapIdCurrency == userWorldMap.WorldMapId && x.WorldMap.UnlockAmount <= userWorldMap.UserCoin)) {
					CheckStartTutorial ("WorldMapDialog");
				}
			}
		}

		public void EarnGem (long amount) {
			EarnCurrency (CurrencyType.Gem, amount);
		}

		public void AddMassiveEarnCoin (long amount) {
			EarnCurrency (CurrencyType.Coin, amount);
		}

		public bool CanSpendCoin (long amount) {
			return CanSpendCurrency (CurrencyType.Coin, amount);
		}

		public bool CanSpendLearning (long amount) {
			return CanSpendCurrency (CurrencyType.Learning, amount);
		}

		public void SpendLearning (long amount) {
			SpendCurrency (CurrencyType.Learning, amount);
		}

		/// <summary>
		/// The most coins the office (0: the current one) ever held.
		/// </summary>
		public long GetPlayerMaxCoin (int worldMapId) {
			return GetUserWorldMap (worldMapId).MaxCoin;
		}

		public long GetUserCoinByWorldId (int worldMapId) {
			return GetUserWorldMap (worldMapId).UserCoin;
		}

		/// <summary>
		/// Adds amount to the UserStats counter named statName.
		/// </summary>
		public void UpdateStatsAction (string statName, int amount) {
			var property = typeof (UserStats).GetProperty (statName);
			property.SetValue (UserStats, (int)property.GetValue (UserStats) + amount);
			UserDatabase.Save (UserStats);
		}
		#endregion

		#region Tutorials and game start
		/// <summary>
		/// Starts a step not started yet and sends its Tapjoy start event.
		/// </summary>
		public void CheckStartTutorial (string tutorialName) {
			var userTutorial = GetUserTutorial (tutorialName);
			if (userTutorial.ActionType != "None") {
				return;
			}
			if (userTutorial.Tutorial.RecommendTrader && UserData.BuyRecommendInvestment == null) {
				RecommendTraderInvestment ();
			}
			userTutorial.ActionType = "Started";
			UserTutorialDao.Save (userTutorial);
			if (!string.IsNullOrEmpty (userTutorial.Tutorial.StartEvent) && TapjoyTrackEventOnceCB != null) {
				TapjoyTrackEventOnceCB (userTutorial.Tutorial.StartEvent, 1);
			}
		}

		/// <summary>
		/// Finishes a started step and starts the one its row names.
		/// </summary>
		public void CheckFinishTutorial (string tutorialName) {
			var userTutorial = GetUserTutorial (tutorialName);
			if (userTutorial.ActionType != "Started") {
				return;
			}
			userTutorial.ActionType = "Finished";
			UserTutorialDao.Save (userTutorial);
			UpdateEnableFlags ();
			if (!string.IsNullOrEmpty (userTutorial.Tutorial.NextTutorialName)) {
				CheckStartTutorial (userTutorial.Tutorial.NextTutorialName);
			}
		}

		public bool IsTutorialFinished (string tutorialName) {
			return GetUserTutorial (tutorialName).ActionType == "Finished";
		}

		public UserTutorial GetUserTutorial (string tutorialName) {
			UserTutorial userTutorial;
			return UserTutorialDictionary.TryGetValue (tutorialName, out userTutorial) ? userTutorial : null;
		}

		/// <summary>
		/// Names the player, sets the character (a base custom, which also gives the gender) and
		/// seats the first trader.
		/// </summary>
		public void InitGame (string playerName, int characterId) {
			UserData.PlayerName = playerName;
			UserDatabase.Save (UserData);
			UserPlayer.PlayerCustomId = characterId;
			UserPlayer.Gender = GetPlayerCustom (characterId).Gender;
			UserDatabase.Save (UserPlayer);
			EarnPlayerCustom (characterId);
			EarnTrader (Data.InitialConfig.FirstGetchaTraderId);
		}

		/// <summary>
		/// The HUD parts the tutorial has reached.
		/// </summary>
		public void UpdateEnableFlags () {
			UserData.EnableMenu = IsTutorialFinished ("CoinTapDialog");
			UserData.EnableWorldMap = IsTutorialFinished ("WorldMapDialog");
		}

		/// <summary>
		/// After a skipped tutorial every investor starts a fresh flight.
		/// </summary>
		public void SkipTutorialInvestorRemainTimeReset () {
			foreach (var userInvestor in _userInvestors.Values) {
				StartInvestorFlight (userInvestor);
			}
		}
		#endregion

		#region Skills and customs
		public Skill GetSkill (int skillId) {
			return Data.Skills.FirstOrDefault (x => x.SkillId == skillId);
		}

		/// <summary>
		/// The skills of a type; null means the current office's player skills.
		/// </summary>
		public List<Skill> GetSkillListByWorldMapSkillType (string worldMapSkillType) {
			var type = worldMapSkillType ?? CurrentUserWorldMap.WorldMap.WorldMapSkillType;
			return Data.Skills.Where (x => x.WorldMapSkillType == type).ToList ();
		}

		public UserSkill GetUserSkill (int skillId) {
			UserSkill userSkill;
			return _userSkills.TryGetValue (skillId, out userSkill) ? userSkill : null;
		}

		/// <summary>
		/// The current office's coin tap skill.
		/// </summary>
		public UserSkill CoinTap {
			get { return GetSkillListByWorldMapSkillType (null).Select (x => GetUserSkill (x.SkillId)).First (x => x.Skill.Name == "Coin Tap"); }
		}

		/// <summary>
		/// Makes every player skill ready to use again.
		/// </summary>
		public void RefreshAllPlayerSkill () {
			foreach (var userSkill in _userSkills.Values.Where (x => x.ActionType != "Idle")) {
				userSkill.ActionType = "Idle";
				UserDatabase.Save (userSkill);
			}
		}

		private void LinkUserSkill (UserSkill userSkill) {
			userSkill.Skill = GetSkill (userSkill.SkillId);
			userSkill.CurrentSkillUpgrade = Data.SkillUpgrades.FirstOrDefault (x => x.SkillId == userSkill.SkillId && x.Level == userSkill.Level);
		}

		public PlayerCustom GetPlayerCustom (int playerCustomId) {
			return Data.PlayerCustoms.FirstOrDefault (x => x.PlayerCustomId == playerCustomId);
		}

		/// <summary>
		/// Gives a custom (false when already owned); a custom with a skill raises that skill to
		/// the custom's SkillRank.
		/// </summary>
		public bool EarnPlayerCustom (int playerCustomId) {
			if (!_ownedPlayerCustomIds.Add (playerCustomId)) {
				return false;
			}
			UserDatabase.Save (new UserPlayerCustom { PlayerCustomId = playerCustomId });
			var playerCustom = GetPlayerCustom (playerCustomId);
			var userSkill = GetUserSkill (playerCustom.SkillId);
			if (userSkill != null && userSkill.Level < playerCustom.SkillRank) {
				userSkill.Level = playerCustom.SkillRank;
				LinkUserSkill (userSkill);
				UserDatabase.Save (userSkill);
			}
			return true;
		}
		#endregion

		#region Offices and investors
		public UserWorldMap CurrentUserWorldMap {
			get { return UserWorldMapDictionary[UserData.CurrentWorldMapId]; }
		}

		public int GetCurrentWorldMapId () {
			return UserData.CurrentWorldMapId;
		}

		public List<int> GetOrderedUserWorldMapId () {
			return Data.WorldMaps.OrderBy (x => x.Sequence).Select (x => x.WorldMapId).ToList ();
		}

		/// <summary>
		/// An office's user row (0: the current office).
		/// </summary>
		public UserWorldMap GetUserWorldMap (int worldMapId) {
			return UserWorldMapDictionary[worldMapId == 0 ? UserData.CurrentWorldMapId : worldMapId];
		}

		public WorldMap GetWorldMap (int worldMapId) {
			return Data.WorldMaps.FirstOrDefault (x => x.WorldMapId == worldMapId);
		}

		/// <summary>
		/// Pays the unlock price in the paying office's coins, then travels to the new office.
		/// </summary>
		public void UnlockWorldMap (UserWorldMap userWorldMap) {
			var worldMap = userWorldMap.WorldMap;
			var payer = GetUserWorldMap (worldMap.UnlockByWorldMapIdCurrency);
			if (userWorldMap.IsOwned || worldMap.UnlockRequirement != "Coin" || payer.UserCoin < worldMap.UnlockAmount) {
				return;
			}
			payer.UserCoin -= worldMap.UnlockAmount;
			UserDatabase.Save (payer);
			userWorldMap.IsOwned = true;
			TravelToNewMap (userWorldMap, true);
		}

		/// <summary>
		/// Makes an owned office the current one; commit saves at once.
		/// </summary>
		public void TravelToNewMap (UserWorldMap userWorldMap, bool commit) {
			UserData.CurrentWorldMapId = userWorldMap.WorldMapId;
			UserDatabase.Save (userWorldMap);
			UserDatabase.Save (UserData);
			if (commit) {
				CommitDatabase ();
			}
		}

		/// <summary>
		/// Investors whose office is owned.
		/// </summary>
		public List<int> AvailUserInvestorIdList {
			get { return _userInvestors.Values.Where (x => GetUserWorldMap (x.Investor.UnlockWorldMapId).IsOwned).Select (x => x.InvestorId).ToList (); }
		}

		public UserInvestor GetUserInvestor (int investorId) {
			return _userInvestors[investorId];
		}

		/// <summary>
		/// A flight of MinTapEventJump..MaxTapEventJump seconds to the end of the investor's route.
		/// </summary>
		private void StartInvestorFlight (UserInvestor userInvestor) {
			userInvestor.ActionType = "Cooldown";
			userInvestor.OrgCoolDownTime = userInvestor.ActionRemainTime = UnityEngine.Random.Range (userInvestor.Investor.MinTapEventJump, userInvestor.Investor.MaxTapEventJump + 1);
			UserDatabase.Save (userInvestor);
		}

		/// <summary>
		/// A flying investor arrives and stays TapEventDuration seconds, then flies again.
		/// </summary>
		private void TickInvestor (UserInvestor userInvestor) {
			userInvestor.ActionRemainTime -= 1f;
			if (userInvestor.ActionRemainTime > 0f) {
				UserDatabase.Save (userInvestor);
			} else if (userInvestor.ActionType == "Cooldown") {
				userInvestor.ActionType = "Arrived";
				userInvestor.ActionRemainTime = GeneralConfig.TapEventDuration;
				UserDatabase.Save (userInvestor);
			} else {
				StartInvestorFlight (userInvestor);
			}
		}
		#endregion

		#region Traders
		public Trader GetTrader (int traderId) {
			return Data.Traders.FirstOrDefault (x => x.TraderId == traderId);
		}

		/// <summary>
		/// Gives a trader (false when already owned), seated at the first free spot (0: none free).
		/// </summary>
		public bool EarnTrader (int traderId) {
			if (OwnedUserTraderList.Any (x => x.TraderId == traderId)) {
				return false;
			}
			var userTrader = new UserTrader { TraderId = traderId, Spot = Enumerable.Range (1, GeneralConfig.MaxTraderSpot).Except (OwnedUserTraderList.Select (x => x.Spot)).FirstOrDefault () };
			LinkUserTrader (userTrader);
			OwnedUserTraderList.Add (userTrader);
			UserDatabase.Save (userTrader);
			return true;
		}

		private void LinkUserTrader (UserTrader userTrader) {
			userTrader.Trader = GetTrader (userTrader.TraderId);
			userTrader.TraderSkill = GetSkill (userTrader.Trader.SkillId);
		}

		/// <summary>
		/// The trader seated at spot (1..MaxTraderSpot), or null.
		/// </summary>
		public UserTrader GetUserTraderBySpot (int spot) {
			return OwnedUserTraderList.FirstOrDefault (x => x.Spot == spot);
		}

		/// <summary>
		/// One of the trader's dialogs of a type, or null.
		/// </summary>
		public TraderDialog GetTraderDialog (int traderId, string type) {
			var dialogs = Data.TraderDialogs.Where (x => x.TraderId == traderId && x.Type == type).ToList ();
			return dialogs.Count == 0 ? null : dialogs[UnityEngine.Random.Range (0, dialogs.Count)];
		}

		private long GetLotPrice (UserIndexCompany company) {
			return (long)(company.CurrentIndexRecommendation.IndexTradingPrice * company.IndexCompany.PriceMultiplier);
		}

		/// <summary>
		/// A seated trader advises buying an idle unlocked index company. It reads the chart's price
		/// at the settling refresh against the target, right with its accuracy (plus the 503 buff).
		/// It advises the lots the current coins pay for (1..max); in an office with a MarginRate the
		/// trader lends that share (plus the 502 buff). Without trader or company the next try waits
		/// a period.
		/// </summary>
		private void RecommendTraderInvestment () {
			UserData.RecommendRemainTime = GeneralConfig.RecommendTraderPeriod;
			var traders = OwnedUserTraderList.Where (x => x.Spot > 0).ToList ();
			var companies = UserIndexCompanyList.Where (x => x.State == "Idle" && CanBuyLot (x, "High")).ToList ();
			if (traders.Count == 0 || companies.Count == 0) {
				return;
			}
			var userTrader = traders[UnityEngine.Random.Range (0, traders.Count)];
			var company = companies[UnityEngine.Random.Range (0, companies.Count)];
			var recommendation = company.CurrentIndexRecommendation;
			var points = GetUserIndexChart ().NextChartIndexPoints;
			var right = points[Math.Min (recommendation.TargetPriceRefreshCount, points.Count) - 1] >= recommendation.TargetIndexPrice ? "High" : "Low";
			var lotType = UnityEngine.Random.value < userTrader.Trader.BaseAccuracy + GetSkillBuffAmount (503) ? right : (right == "High" ? "Low" : "High");
			var rate = CurrentUserWorldMap.WorldMap.MarginRate;
			if (rate > 0f) {
				rate += GetSkillBuffAmount (502);
			}
			var price = GetLotPrice (company);
			var lots = (int)Math.Max (1, Math.Min (GetMaxLot (company), CurrentUserWorldMap.UserCoin / Math.Max (1, price - (long)(price * rate))));
			var investment = new UserTraderInvestment { Spot = userTrader.Spot, IndexCompanyId = company.IndexCompanyId, UserIndexCompany = company, LotType = lotType, Lots = lots, BorrowAmount = lots * (long)(price * rate) };
			UserDatabase.Save (investment);
			UserData.BuyRecommendInvestment = investment;
		}

		/// <summary>
		/// The coins the player pays for the advised lots: all but the borrowed ones.
		/// </summary>
		public long GetTraderInvestmentCost (UserTraderInvestment investment) {
			return investment.Lots * GetLotPrice (investment.UserIndexCompany) - investment.BorrowAmount;
		}

		/// <summary>
		/// Buys the advised lots; false when the company can't take them or the coins are short.
		/// </summary>
		public bool AcceptBuyTraderInvestment (UserTraderInvestment investment) {
			var company = investment.UserIndexCompany;
			var cost = GetTraderInvestmentCost (investment);
			if (!CanBuyLot (company, investment.LotType) || !CanSpendCoin (cost)) {
				return false;
			}
			SpendCurrency (CurrencyType.Coin, cost);
			BuyIndexCompanyOffer (company, investment.LotType, investment.Lots);
			company.BorrowAmount = investment.BorrowAmount;
			UserDatabase.Save (company);
			EndTraderInvestment (investment, GeneralConfig.RecommendTraderPeriod);
			return true;
		}

		/// <summary>
		/// Drops the recommendation; the next one comes after RecommendTraderCooldownTime when
		/// cooldown, else after RecommendTraderPeriod.
		/// </summary>
		public void RejectBuyTraderInvestment (UserTraderInvestment investment, bool cooldown) {
			EndTraderInvestment (investment, cooldown ? GeneralConfig.RecommendTraderCooldownTime : GeneralConfig.RecommendTraderPeriod);
		}

		/// <summary>
		/// The main tutorial goes on once its first recommendation is dealt with.
		/// </summary>
		private void EndTraderInvestment (UserTraderInvestment investment, int wait) {
			UserDatabase.Delete (investment);
			UserData.BuyRecommendInvestment = null;
			UserData.RecommendRemainTime = wait;
			UserDatabase.Save (UserData);
			if (IsTutorialFinished ("TraderInvestmentDialog")) {
				CheckStartTutorial ("PlayerInvestmentMenuDialog");
			}
		}
		#endregion
	}
}
