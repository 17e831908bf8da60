using System.Collections.Generic;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Models;

namespace IXNETEC.Services {
	/// <summary>
	/// Daily bonus: one day of the groups (in GroupId, Day order, then from the start again) can be
	/// claimed per calendar day. Also the timed skill buffs that daily bonuses and mails give.
	/// </summary>
	public partial class UserService {
		public UserDailyBonus UserDailyBonus {
			get;
			private set;
		}

		List<UserSkillBuff> _userSkillBuffList;

		public IEnumerable<DailyBonus> DailyBonusList {
			get { return Data.DailyBonuses; }
		}

		/// <summary>
		/// True once the claim state is loaded, so the panel knows which day is today's.
		/// </summary>
		public bool GotDailyBonusTimestamp {
			get;
			private set;
		}

		partial void LoadDailyBonus () {
			UserDatabase.CreateTable<UserSkillBuff> ();
			UserDailyBonus = LoadRows (x => x.UserDailyBonusId, new[] { 1 }, id => new UserDailyBonus { UserDailyBonusId = id })[1];
			_userSkillBuffList = UserDatabase.Load<UserSkillBuff> ();
			GotDailyBonusTimestamp = true;
		}

		partial void TickDailyBonus () {
			foreach (var buff in _userSkillBuffList.ToList ()) {
				buff.RemainTime--;
				if (buff.SkillId == 106) {
					// Automated trading: Amount coin taps per second.
					EarnCurrency (CurrencyType.Coin, (long)(buff.Amount * CoinTap.CurrentSkillUpgrade.Amount));
				}
				if (buff.RemainTime <= 0) {
					_userSkillBuffList.Remove (buff);
					UserDatabase.Delete (buff);
				} else {
					UserDatabase.Save (buff);
				}
			}
		}

		/// <summary>
		/// The amount of a skill buff now working, 0 when none.
		/// </summary>
		public float GetSkillBuffAmount (int skillId) {
			var buff = _userSkillBuffList.FirstOrDefault (x => x.SkillId == skillId);
			return buff == null ? 0f : buff.Amount;
		}

		void StartSkillBuff (int skillId, float amount, int seconds) {
			var buff = _userSkillBuffList.FirstOrDefault (x => x.SkillId == skillId);
			if (buff == null) {
				_userSkillBuffList.Add (buff = new UserSkillBuff { SkillId = skillId });
			}
			buff.Amount = amount;
			buff.RemainTime = seconds;
			UserDatabase.Save (buff);
		}

		List<DailyBonus> OrderedDailyBonusList {
			get { return Data.DailyBonuses.OrderBy (x => x.GroupId).ThenBy (x => x.Day).ToList (); }
		}

		DailyBonus LastDailyBonus {
			get { return Data.DailyBonuses.FirstOrDefault (x => x.DailyBonusId == UserDailyBonus.LastDailyBonusId); }
		}

		/// <summary>
		/// Day 1 of the group the player is in.
		/// </summary>
		public DailyBonus GetFirstDailyBonus () {
			var current = GetUpcomingDailyBonus ();
			return OrderedDailyBonusList.First (x => x.GroupId == current.GroupId);
		}

		/// <summary>
		/// The day after the last one claimed (after the last day, day 1 of the first group).
		/// </summary>
		public DailyBonus GetUpcomingDailyBonus () {
			var list = OrderedDailyBonusList;
			return list[(list.IndexOf (LastDailyBonus) + 1) % list.Count];
		}

		/// <summary>
		/// The upcoming day; null when today's is claimed.
		/// </summary>
		public DailyBonus GetNextClaimableDailyBonus () {
			return LastDailyBonus != null && UserDailyBonus.LastClaimTime.Date == Now.Date ? null : GetUpcomingDailyBonus ();
		}

		public bool CanClaimDailyBonus () {
			return GotDailyBonusTimestamp && GetNextClaimableDailyBonus () != null;
		}

		/// <summary>
		/// Seconds until the day ends and the next bonus can be claimed.
		/// </summary>
		public int GetDailyBonusRemainingSeconds () {
			return (int)(Now.Date.AddDays (1) - Now).TotalSeconds;
		}

		public float GetDailyBonusSkillAmount (int skillId) {
			return GetSkill (skillId).Amount;
		}

		/// <summary>
		/// The hours of a daily bonus skill: the RewardAmount of its daily bonus.
		/// </summary>
		public long GetDailyBonusSkillBuffHours (int skillId) {
			return Data.DailyBonuses.First (x => x.RewardType == DailyBonusRewardType.Skill && x.RewardId == skillId).RewardAmount;
		}

		/// <summary>
		/// Grants the next claimable bonus (anything else fails). MaxCoin is RewardAmount % of the
		/// office's max coin; a trader already owned gives RewardAmount books instead, a custom already
		/// owned DailyBonusPlayerCustomDuplicateToken tokens; a skill works RewardAmount hours.
		/// </summary>
		public DailyBonusClaimResult ClaimDailyBonus (DailyBonus dailyBonus) {
			var result = new DailyBonusClaimResult { DailyBonus = dailyBonus, RewardId = dailyBonus.RewardId, RewardAmount = dailyBonus.RewardAmount, CurrencyType = dailyBonus.RewardType };
			if (dailyBonus != GetNextClaimableDailyBonus ()) {
				return result;
			}
			switch (dailyBonus.RewardType) {
			case DailyBonusRewardType.MaxCoin:
				result.CurrencyType = CurrencyType.Coin;
				result.RewardAmount = GetPlayerMaxCoin (0) * dailyBonus.RewardAmount / 100;
				break;
			case DailyBonusRewardType.Trader:
				result.IsOwned = !EarnTrader (dailyBonus.RewardId);
				result.CurrencyType = result.IsOwned ? CurrencyType.Learning : null;
				break;
			case DailyBonusRewardType.PlayCustom:
				result.RewardId = UserPlayer.IsMale () ? dailyBonus.RewardId : dailyBonus.RewardIdFemale;
				result.IsOwned = !EarnPlayerCustom (result.RewardId);
				result.CurrencyType = result.IsOwned ? CurrencyType.Token : null;
				result.RewardAmount = result.IsOwned ? GeneralConfig.DailyBonusPlayerCustomDuplicateToken : 0;
				break;
			case DailyBonusRewardType.Skill:
				result.CurrencyType = null;
				StartSkillBuff (dailyBonus.RewardId, GetDailyBonusSkillAmount (dailyBonus.RewardId), (int)dailyBonus.RewardAmount * 3600);
				break;
			}
			if (result.CurrencyType != null) {
				EarnCurrency (result.CurrencyType, result.RewardAmount);
			}
			UserDailyBonus.LastDailyBonusId = dailyBonus.DailyBonusId;
			UserDailyBonus.LastClaimTime = Now;
			UserDatabase.Save (UserDailyBonus);
			result.Success = true;
			return result;
		}
	}
}
