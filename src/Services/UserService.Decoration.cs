using System;
using System.Collections.Generic;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Models;

namespace IXNETEC.Services {
	/// <summary>
	/// Decoration: one slot row per decoration type in each office, bought decorations, the travelling
	/// salesman (he brings the TraderOnly decorations while he stays).
	/// </summary>
	public partial class UserService {
		private List<UserDecorationType> _userDecorationTypes;
		private HashSet<int> _ownedDecorationIds;
		private UserDecorationTrader _userDecorationTrader;

		partial void LoadDecoration () {
			UserDatabase.CreateTable<UserDecorationType> ();
			UserDatabase.CreateTable<UserDecoration> ();
			_ownedDecorationIds = new HashSet<int> (UserDatabase.Load<UserDecoration> ().Select (x => x.DecorationId));
			_userDecorationTypes = UserDatabase.Load<UserDecorationType> ();
			foreach (WorldMap worldMap in Data.WorldMaps) {
				// A slot for every type that has decorations in this office, holding its default one.
				foreach (string type in Data.Decorations.Where (x => IsDecorationInOffice (x, worldMap.WorldMapId)).Select (x => x.DecorationType).Distinct ()) {
					int id = worldMap.WorldMapId * 100 + Array.IndexOf (DecorationType.DecorationTypeArr, type);
					if (!_userDecorationTypes.Any (x => x.UserDecorationTypeId == id)) {
						Decoration decoration = Data.Decorations.FirstOrDefault (x => x.DecorationType == type && x.Default && IsDecorationInOffice (x, worldMap.WorldMapId));
						var slot = new UserDecorationType { UserDecorationTypeId = id, WorldMapId = worldMap.WorldMapId, DecorationType = type, DecorationId = decoration == null ? 0 : decoration.DecorationId };
						_userDecorationTypes.Add (slot);
						UserDatabase.Save (slot);
					}
				}
			}
			foreach (UserDecorationType slot in _userDecorationTypes) {
				slot.Decoration = Data.Decorations.FirstOrDefault (x => x.DecorationId == slot.DecorationId);
			}
			_userDecorationTrader = LoadRows (x => x.UserDecorationTraderId, new[] { 1 }, id => new UserDecorationTrader { UserDecorationTraderId = id, ActionType = "Cooldown", ActionRemainTime = GeneralConfig.DecorationTraderCooldownTime })[1];
		}

		/// <summary>The salesman waits DecorationTraderCooldownTime, then stays DecorationTraderPeriod, then leaves again.</summary>
		partial void TickDecoration () {
			UserDecorationTrader trader = _userDecorationTrader;
			if (trader.ActionRemainTime > 1) {
				trader.ActionRemainTime--;
			} else if (trader.ActionType == "Cooldown") {
				trader.ActionType = "Arrived";
				trader.ActionRemainTime = Data.GeneralConfig.DecorationTraderPeriod;
			} else {
				trader.ActionType = "Cooldown";
				trader.ActionRemainTime = Data.GeneralConfig.DecorationTraderCooldownTime;
			}
			UserDatabase.Save (trader);
		}

		private static bool IsDecorationInOffice (Decoration decoration, int worldMapId) {
			return decoration.WorldMapId == 0 || decoration.WorldMapId == worldMapId;
		}

		/// <summary>The current office's slots.</summary>
		public IEnumerable<UserDecorationType> GetUserDecorationTypeList () {
			int worldMapId = GetCurrentWorldMapId ();
			return _userDecorationTypes.Where (x => x.WorldMapId == worldMapId);
		}

		public UserDecorationTrader GetUserDecorationTrader () {
			return _userDecorationTrader;
		}

		/// <summary>The decorations a slot can take in the current office; TraderOnly ones while the salesman is here.</summary>
		public List<Decoration> GetDecorationList (string decorationType) {
			int worldMapId = GetCurrentWorldMapId ();
			bool traderHere = _userDecorationTrader.ActionType == "Arrived";
			return Data.Decorations.Where (x => x.DecorationType == decorationType && IsDecorationInOffice (x, worldMapId) && (traderHere || !x.TraderOnly || IsUserDecorationOwned (x)))
				.OrderBy (x => x.Sequence).ToList ();
		}

		public bool IsUserDecorationOwned (Decoration decoration) {
			return decoration.Default || decoration.CurrencyAmount == 0 || _ownedDecorationIds.Contains (decoration.DecorationId);
		}

		/// <summary>Puts the decoration in the slot; one not owned yet is bought first (false when its price can't be paid).</summary>
		public bool SetUserDecoration (UserDecorationType slot, Decoration decoration) {
			if (!IsUserDecorationOwned (decoration)) {
				if (!CanSpendCurrency (decoration.CurrencyType, decoration.CurrencyAmount)) {
					return false;
				}
				SpendCurrency (decoration.CurrencyType, decoration.CurrencyAmount);
				_ownedDecorationIds.Add (decoration.DecorationId);
				UserDatabase.Save (new UserDecoration { DecorationId = decoration.DecorationId });
			}
			slot.Decoration = decoration;
			slot.DecorationId = decoration.DecorationId;
			UserDatabase.Save (slot);
			return true;
		}
	}
}
