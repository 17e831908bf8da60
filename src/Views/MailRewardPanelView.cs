/*
 * Shows the reward of the mail in slot 0, either a coin or gem drop or a timed skill boost, with
 * an optional rewarded-ad path. Init picks the ad or normal layout and fills the reward texts.
 * Each button closes the panel after acting on the mail and sends an analytics event with the
 * mail's prefix. Watching an ad successfully marks the mail and reruns Init with isFirstEntry
 * false, so the show event fires once per opening.
 */
using IXNETEC.Business;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views
{
	public class MailRewardPanelView : BasePanelView
	{
		/// <summary>
		/// Resolved in Init and may stay null; every use checks for null first.
		/// </summary>
		private Services.AdColonyService _AdcolonyService;

		public GameObject AdsContainer;
		public GameObject NormalContainer;
		public GameObject CurrencyContainer;
		public GameObject SkillContainer;

		public Image CurrencyIcon;
		public Text AmountText;

		public Image SkillIcon;
		public Text SkillText;
		public Text SkillDurationText;

		private Mail _mail;

		public void Init(bool isFirstEntry = true)
		{
			Melsatra.SC.TryResolve(out _AdcolonyService);

			var userMail = UserService.GetUserMail(0);
			var mail = userMail.Mail;
			_mail = mail;

			// A type containing "Gem" uses the gem icon; all others use the coin icon.
			var moneyIcon = mail.MailType.Contains("Gem") ? UserService.GetGemIconName(0) : UserService.GetCoinIconName(0);
			// The ad option appears only if the mail allows ads, its ad was not yet watched and
			// the user has not paid.
			var watchAdsEligible = mail.WatchAds && !userMail.AdsWatched && !UserService.UserStats.Paid;

			AdsContainer.SetActive(watchAdsEligible);
			NormalContainer.SetActive(!watchAdsEligible);

			if (mail.MailType == "CoinDrop" || mail.MailType == "GemDrop")
			{
				CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(moneyIcon);
				if (mail.MailType == "CoinDrop")
				{
					// Coin drops get their amount from UserService; gem drops show mail.Amount
					// directly.
					var coinAmount = UserService.GetMailCoinReward(mail);
					AmountText.text = "+" + Converters.ShortenNumberText(coinAmount);
				}
				else
				{
					AmountText.text = "+" + Converters.ShortenNumberText((long)mail.Amount);
				}
				CurrencyContainer.SetActive(true);
				SkillContainer.SetActive(false);
			}
			else
			{
				switch(mail.MailType)
				{
					case "AutomatedTrading":
						{
							var automatedTradingSkill = UserService.GetSkill(106);
							SkillIcon.sprite = ViewManager.IconAtlas.GetSprite(automatedTradingSkill.Icon);
							// Truncated product of the mail amount and the current coin tap
							// upgrade: 2 × 15 shows 30 per second.
							var coinTapSkillAmount = (int)(mail.Amount * UserService.CoinTap.CurrentSkillUpgrade.Amount);
							SkillText.text = string.Format(UserService.GetTranslatedMessage("Performs {0} Coin Earnings per second"), coinTapSkillAmount);
							SkillDurationText.text = string.Format(UserService.GetTranslatedMessage("for {0} seconds"), mail.Duration);
							break;
						}
					case "MajorTrade":
						{
							var majorTradeSkill = UserService.GetSkill(107);
							SkillIcon.sprite = ViewManager.IconAtlas.GetSprite(majorTradeSkill.Icon);
							// A fraction shown as a percent: 0.5 reads 50%.
							var amount = (mail.Amount * 100);
							SkillText.text = string.Format(UserService.GetTranslatedMessage("Increase Coin Tap Earnings by {0}%"), amount);
							SkillDurationText.text = string.Format(UserService.GetTranslatedMessage("for {0} seconds"), mail.Duration);
							break;
						}
				}
			
				CurrencyContainer.SetActive(false);
				SkillContainer.SetActive(true);
			}
			InvokeCommitDatabase();
			UpdateTranslateText();

			if (isFirstEntry && TapjoyManager.TrackMailType(_mail))
			{ 
				TapjoyManager.TrackEvent(string.Format("{0}show", TapjoyManager.GetMailEventPrefix(_mail)));
			}

			// Requests an ad whenever none is ready, so one can be loaded before the watch button
			// is pressed.
			if (_AdcolonyService != null && !_AdcolonyService.IsV4VCAvailable())
			{
				_AdcolonyService.RequestAd();
			}
		}

		public void OnCloseButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			Close();
			if (TapjoyManager.TrackMailType(_mail))
			{
				TapjoyManager.TrackEvent(string.Format("{0}tapx", TapjoyManager.GetMailEventPrefix(_mail)));
			}
		}

		public void OnRejectButtonClick()
		{
			SoundManager.PlayButtonNegative();
			UserService.RejectUserMail(0);
			Close();
			if (TapjoyManager.TrackMailType(_mail))
			{
				TapjoyManager.TrackEvent(string.Format("{0}tapnothanks", TapjoyManager.GetMailEventPrefix(_mail)));
			}
		}

		/// <summary>
		/// The claim event is sent whether or not the ad played; only a played ad marks the mail
		/// and redraws the panel.
		/// </summary>
		public void OnWatchButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			if (_AdcolonyService != null && _AdcolonyService.PlayV4VCAd())
			{
				UserService.WatchAdsUserMail();
				Init(false);
			}
	
			if (TapjoyManager.TrackMailType(_mail))
			{
				TapjoyManager.TrackEvent(string.Format("{0}tapclaim", TapjoyManager.GetMailEventPrefix(_mail)));
			}
		}

		public void OnConfirmButtonClick()
		{
			SoundManager.PlayButtonBuy();
			// Re-reads slot 0 instead of _mail; only coin drops play the coin burst before the
			// mail is activated.
			var mail = UserService.GetUserMail(0).Mail;
			if (mail.MailType == "CoinDrop")
			{
				EffectManager.MassiveCoinEffect();
			}
			UserService.ActiveUserMail();
			Close();

			if (TapjoyManager.TrackMailType(_mail))
			{
				TapjoyManager.TrackEvent(string.Format("{0}tap", TapjoyManager.GetMailEventPrefix(_mail)));
			}
		}
	}
}
