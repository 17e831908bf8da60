using System;
using System.Collections.Generic;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Models;

namespace IXNETEC.Services {
	/// <summary>
	/// Mail: after MailCooldownTime seconds a mail (drawn by Chance) arrives; it is accepted or
	/// rejected, and the wait starts again.
	/// </summary>
	public partial class UserService {
		List<UserMail> _userMails;

		/// <summary>
		/// True while a mail waits to be opened (the HUD's mail button).
		/// </summary>
		public bool HasUserMail {
			get { return _userMails.Any (x => x.ActionType == MailActionType.Present); }
		}

		partial void LoadMail () {
			_userMails = LoadRows (x => x.UserMailId, new[] { 1 }, id => {
				var userMail = new UserMail { UserMailId = id };
				StartMailCooldown (userMail);
				return userMail;
			}).Values.ToList ();
			foreach (var userMail in _userMails) {
				userMail.Mail = Data.Mails.FirstOrDefault (x => x.MailId == userMail.MailId);
			}
		}

		partial void TickMail () {
			foreach (var userMail in _userMails.Where (x => x.ActionType == MailActionType.Cooldown)) {
				userMail.RemainTime--;
				if (userMail.RemainTime <= 0) {
					userMail.Mail = PickByChance (Data.Mails, x => x.Chance);
					userMail.MailId = userMail.Mail.MailId;
					userMail.AdsWatched = false;
					userMail.ActionType = MailActionType.Present;
				}
				UserDatabase.Save (userMail);
			}
		}

		void StartMailCooldown (UserMail userMail) {
			userMail.ActionType = MailActionType.Cooldown;
			userMail.RemainTime = GeneralConfig.MailCooldownTime;
			UserDatabase.Save (userMail);
		}

		/// <summary>
		/// The index-th mail waiting to be opened.
		/// </summary>
		public UserMail GetUserMail (int index) {
			return _userMails.Where (x => x.ActionType == MailActionType.Present).ElementAt (index);
		}

		/// <summary>
		/// Amount × the office's max coin, at least MailCoinMinValue and at most MailCoinCap.
		/// </summary>
		public long GetMailCoinReward (Mail mail) {
			var coin = (long)(GetPlayerMaxCoin (0) * mail.Amount);
			return Math.Min (GeneralConfig.MailCoinCap, Math.Max (GeneralConfig.MailCoinMinValue, coin));
		}

		public void RejectUserMail (int index) {
			StartMailCooldown (GetUserMail (index));
		}

		public void WatchAdsUserMail () {
			var userMail = GetUserMail (0);
			userMail.AdsWatched = true;
			UserDatabase.Save (userMail);
		}

		/// <summary>
		/// Grants the first mail: coins, gems, or a skill working Duration seconds (106 automated
		/// trading, 107 major trade).
		/// </summary>
		public void ActiveUserMail () {
			var userMail = GetUserMail (0);
			var mail = userMail.Mail;
			switch (mail.MailType) {
			case MailType.CoinDrop:
				EarnCurrency (CurrencyType.Coin, GetMailCoinReward (mail));
				break;
			case MailType.GemDrop:
				EarnGem ((long)mail.Amount);
				break;
			case MailType.AutomatedTrading:
				StartSkillBuff (106, mail.Amount, mail.Duration);
				break;
			case MailType.MajorTrade:
				StartSkillBuff (107, mail.Amount, mail.Duration);
				break;
			}
			StartMailCooldown (userMail);
		}
	}
}
