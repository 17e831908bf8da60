/*
 * Drives one row of an index chart list: it shows a company's locked, offer, bought, claim or
 * cooldown state and handles that row's buttons. Init stores the shared chart and the company,
 * sets icons, then calls UpdateElement, which shows and hides widgets from IsUnlocked and the
 * State strings "Idle", "Bought", "CanClaim" and "Cooldown". Each click handler checks
 * affordability through UserService, spends, changes the company through UserService, and redraws
 * with UpdateElement. Most handlers then report to OnElementSelected. UpdateCooldown and
 * UpdateRemainTime can also be called alone, but UpdateCooldown reads UserIndexChart, so Init must
 * run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using IXNETEC.Business;

namespace IXNETEC.Views
{
	/// <summary>
	/// None of these public widget fields are assigned in this class, and UpdateElement uses them
	/// without null checks, so all must be set before Init.
	/// </summary>
	public class IndexChartElementView : BaseElementView 
	{

		// UI
		public Image IndexCompanyIcon;

		public Text CompanyNameText;
		public Text CompanyDescriptionText;
		public Text TargetPriceText;
		public Image TargetPriceCurrencyTypeIcon; 
		public Text TargetTimeText;
		public Text InvestedAmountText;
		public Image InvestedAmountCurrencyTypeIcon; 

		public Button BuyHighButton;
		public Image BuyHighButtonBlocker;
		public Button BuyLowButton;
		public Image BuyLowButtonBlocker;
		public Image MaxLotImage;

		public Button UnlockButton;
		public Text UnlockCurrenctAmountText;
		public Image UnlockButtonBlocker;

		public Button ResultButton;

		// Inside detail
		public Text BuyHighButtonAmountText;
		public Text BuyLowButtonAmountText;
		public Image ImageBuyHighCoinIcon;
		public Image ImageBuyLowCoinIcon;
		public Image ImageUnlockCurrencyTypeIcon;

		public GameObject OfferDetails;
		public Text CooldownText;
		public Text ResultIndexText;
		public Text OwnedLotTypeText;

		public Button RefreshCooldownButton;
		public Text RefreshCooldownLearningCostText;
		public Image RefreshCooldownButtonBlocker;
		public Image WaitingImage;

		public Text WinBonusText;
		public Image WinBonusCurrencyTypeIcon;

		public GameObject WinBonusContainer;
		public GameObject OwnedLotContainer;
		public GameObject RefreshContainer;

		// Waiting Detail
		public Text WaitCountdownText;

		public Image SelectedImage;

		/// <summary>
		/// Fetched once in Init and read only by UpdateCooldown, for the chart-wide
		/// RemainRefreshTime.
		/// </summary>
		private UserIndexChart UserIndexChart { get; set; }
		public UserIndexCompany UserIndexCompany { get; set; }
		/// <summary>
		/// Receives this row's company, except from OnResultButtonClick, which passes null.
		/// </summary>
		public Action<UserIndexCompany> OnElementSelected { get; set; }

		public void Init(UserIndexCompany userIndexCompany)
		{
			UserIndexChart = UserService.GetUserIndexChart();
			this.UserIndexCompany = userIndexCompany;
			IndexCompanyIcon.sprite = ViewManager.IconAtlas.GetSprite(UserIndexCompany.IndexCompany.Icon);
			ImageUnlockCurrencyTypeIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCurrencyIconName(UserIndexCompany.IndexCompany.UnlockCurrencyType));
			UnlockCurrenctAmountText.text = userIndexCompany.IndexCompany.UnlockAmount.ShortenNumberText();

			Sprite coinSprite = ViewManager.UIAtlas.GetSprite(UserService.GetCoinIconName());
			// One coin sprite serves all three icons, since buy prices and the invested amount are
			// all shown in coin.
			InvestedAmountCurrencyTypeIcon.sprite = ImageBuyLowCoinIcon.sprite = ImageBuyHighCoinIcon.sprite = coinSprite;

			// UpdateElement runs before Resubscribe, so widget visibility is settled before the
			// translated texts are refreshed.
			UpdateElement();
			Resubscribe();
		}

		/// <summary>
		/// Public so the translated texts can be refreshed again after Init; it only forwards to
		/// UpdateTranslateText.
		/// </summary>
		public void Resubscribe()
		{
			UpdateTranslateText();
		}

		public void OnUnlockButtonClick()
		{
			// If the player can't afford the unlock, nothing is spent and no sound plays, but the
			// selection is still reported below.
			if (UserService.CanSpendCurrency(UserIndexCompany.IndexCompany.UnlockCurrencyType, UserIndexCompany.IndexCompany.UnlockAmount))
			{
				UserService.SpendCurrency(UserIndexCompany.IndexCompany.UnlockCurrencyType, UserIndexCompany.IndexCompany.UnlockAmount);
				UserService.UnlockIndexCompany(UserIndexCompany);
				UpdateElement();

				// A gem-priced unlock plays the gem sound, and any other currency plays the buy
				// sound.
				if (UserIndexCompany.IndexCompany.UnlockCurrencyType == "Gem")
					SoundManager.PlayButtonGem();
				else
					SoundManager.PlayButtonBuy();
			}
			if (this.OnElementSelected != null)
				this.OnElementSelected(UserIndexCompany);
		}

		public void OnBuyLowButtonClick()
		{
			if (UserService.CanBuyLot(UserIndexCompany, "Low"))
			{
				// Same formula as offerPrice in UpdateElement, so the charge matches the label; a
				// fractional product is truncated, e.g. 101 × 1.5 = 151.5 is charged as 151.
				var cost = (long)(UserIndexCompany.CurrentIndexRecommendation.IndexTradingPrice * UserIndexCompany.IndexCompany.PriceMultiplier);
				if (UserService.CanSpendCurrency("Coin", cost))
				{
					UserService.SpendCurrency("Coin", cost);
					// Buys exactly one lot per click; repeated clicks are limited only by
					// CanBuyLot and the coin check.
					UserService.BuyIndexCompanyOffer(UserIndexCompany, "Low", 1);
					UpdateElement();

					UserService.CheckFinishTutorial("SpookyIndexBuyHighLowButton");

					SoundManager.PlayButtonBuy();
                    // The chosen side's tutorial step is sent with 1 and the other side's with 0;
                    // OnBuyHighButtonClick sends the opposite pair.
                    this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_052_buy_high", 0);
                    this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_051_buy_low", 1);

				}
			}
			if (this.OnElementSelected != null)
				this.OnElementSelected(UserIndexCompany);
		}

		/// <summary>
		/// Mirror of OnBuyLowButtonClick with "High", including the same price formula and tutorial
		/// calls.
		/// </summary>
		public void OnBuyHighButtonClick()
		{
			if (UserService.CanBuyLot(UserIndexCompany, "High"))
			{
				var cost = (long)(UserIndexCompany.CurrentIndexRecommendation.IndexTradingPrice * UserIndexCompany.IndexCompany.PriceMultiplier);
				if (UserService.CanSpendCurrency("Coin", cost))
				{
					UserService.SpendCurrency("Coin", cost);
					UserService.BuyIndexCompanyOffer(UserIndexCompany, "High", 1);
					UpdateElement();

					UserService.CheckFinishTutorial("SpookyIndexBuyHighLowButton");

					SoundManager.PlayButtonBuy();

                    this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_052_buy_high", 1);
                    this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_051_buy_low", 0);
				}	
			}
			if (this.OnElementSelected != null)
				this.OnElementSelected(UserIndexCompany);
		}

		public void OnResultButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			// The panel is shown before Init hands it this company.
			ViewManager.IndexForcastPanelView.Show(true);
			ViewManager.IndexForcastPanelView.Init(UserIndexCompany);
			UpdateElement();

            this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_053_open_result", 1);
            this.TapjoyManager.TrackTutorialEventOnce("tutorial_step_054_claim_reward", 1);
			// Finishes the result-ready tutorial step and then starts the result-dialog step, in
			// that order.
			UserService.CheckFinishTutorial("SpookyIndexResultReadyButton");
			UserService.CheckStartTutorial("SpookyIndexResultDialog");

			// Passes null rather than the company.
			if (this.OnElementSelected != null)
				this.OnElementSelected(null);
		}

		public void OnRefreshCooldownButtonClick()
		{
			// Priced from the same value as the label and blocker (see UpdateCooldown).
			var cost = UserService.GetIndexChartRefreshLearningCost(UserIndexCompany.CooldownRemainTime - 1);
			// Unlike the other handlers, selection is reported only when the refresh was paid for.
			if (UserService.CanSpendLearning(cost))
			{
				UserService.SpendLearning(cost);
				UserService.RefreshIndexCompanyCooldown(UserIndexCompany, 0);
				UpdateElement();

				SoundManager.PlayButtonGem();

				if (this.OnElementSelected != null)
					this.OnElementSelected(UserIndexCompany);
			}
		}

		public void UpdateElement()
		{
			// Sets baseline visibility from IsUnlocked and State first; later checks in this
			// method override parts of it.
			UnlockButton.gameObject.SetActive(!UserIndexCompany.IsUnlocked);
			CompanyDescriptionText.gameObject.SetActive(!UserIndexCompany.IsUnlocked);

			// Offer details are hidden while locked and during cooldown.
			OfferDetails.gameObject.SetActive(UserIndexCompany.IsUnlocked && UserIndexCompany.State != "Cooldown");

			BuyHighButton.gameObject.SetActive(UserIndexCompany.State == "Idle" || UserIndexCompany.State == "Bought");
			BuyLowButton.gameObject.SetActive(UserIndexCompany.State == "Idle" || UserIndexCompany.State == "Bought");
			ResultButton.gameObject.SetActive(UserIndexCompany.State == "CanClaim");

			RefreshContainer.gameObject.SetActive(UserIndexCompany.State == "Cooldown");

			// These three are hidden on every pass, so a later check has to show them again; this
			// keeps repeated calls from leaving stale markers.
			ResultIndexText.gameObject.SetActive(false);
			MaxLotImage.gameObject.SetActive(false);
			WaitingImage.gameObject.SetActive(false);

			OwnedLotTypeText.gameObject.SetActive(UserIndexCompany.IsUnlocked && UserIndexCompany.OwnedLots > 0);
			InvestedAmountText.gameObject.SetActive(UserIndexCompany.IsUnlocked && UserIndexCompany.OwnedLots > 0);
			InvestedAmountCurrencyTypeIcon.gameObject.SetActive(UserIndexCompany.IsUnlocked && UserIndexCompany.OwnedLots > 0);

			CompanyNameText.text = UserIndexCompany.IndexCompany.CompanyName.GetTranslatedMessage();

			if (UserIndexCompany.IsUnlocked)
			{
				// Without a recommendation, prices, bonus, target and owned-lot texts keep
				// whatever they showed before, but UpdateCooldown still runs.
				if (UserIndexCompany.CurrentIndexRecommendation != null)
				{
					var recommendation = UserIndexCompany.CurrentIndexRecommendation;
					var offerPrice = (long)(recommendation.IndexTradingPrice * UserIndexCompany.IndexCompany.PriceMultiplier);
					BuyHighButtonAmountText.text = BuyLowButtonAmountText.text = offerPrice.ShortenNumberText();
					// Each blocker covers its button when coin is short or CanBuyLot refuses that
					// side.
					BuyHighButtonBlocker.gameObject.SetActive(!UserService.CanSpendCoin(offerPrice) || !UserService.CanBuyLot(UserIndexCompany, "High"));
					BuyLowButtonBlocker.gameObject.SetActive(!UserService.CanSpendCoin(offerPrice) || !UserService.CanBuyLot(UserIndexCompany, "Low"));

					if (recommendation.WinBonus > 0f)
					{
						WinBonusContainer.gameObject.SetActive(true);
						var winBonus = UserService.GetWinBonus(UserIndexCompany);
						// A coin bonus is shown as a percent, e.g. 0.25 becomes 25 and "25%".
						// Other currencies show the amount truncated by the int cast, e.g. 3.7
						// shows "3".
						bool usingPercent = recommendation.BonusCurrencyType == "Coin";
						if (usingPercent)
							winBonus *= 100;
						WinBonusCurrencyTypeIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCurrencyIconName(recommendation.BonusCurrencyType));
						WinBonusText.text = string.Format("{0}{1}", (int)winBonus, usingPercent ? "%" : string.Empty);
					}
					else
					{
						WinBonusContainer.gameObject.SetActive(false);
					}

					TargetPriceText.text = recommendation.TargetIndexPrice + "";
					UpdateRemainTime();

					InvestedAmountText.text = UserService.GetInvestedAmount(UserIndexCompany).ShortenNumberText();
					OwnedLotTypeText.text = string.Format("Invested {0}", UserIndexCompany.OwnedLotType).GetTranslatedMessage();

					// Empty text when no positive result price is stored.
					ResultIndexText.text = UserIndexCompany.ResultIndexPrice > 0 ? UserIndexCompany.ResultIndexPrice + "" : string.Empty;

					OwnedLotContainer.gameObject.SetActive(UserIndexCompany.OwnedLots > 0);

					// The max-lot marker needs the state "Bought", owned lots equal to GetMaxLot,
					// and a refresh count equal to RemainRefreshCount. It is moved over the owned
					// side's button; any other OwnedLotType leaves it where it was.
					if (UserIndexCompany.State == "Bought" && UserIndexCompany.OwnedLots == UserService.GetMaxLot(UserIndexCompany) && UserIndexCompany.CurrentIndexRecommendation.TargetPriceRefreshCount == UserIndexCompany.RemainRefreshCount)
					{
						MaxLotImage.gameObject.SetActive(true);
						if (UserIndexCompany.OwnedLotType == "High")
						{
							MaxLotImage.transform.localPosition = BuyHighButton.transform.localPosition;
						}
						else if (UserIndexCompany.OwnedLotType == "Low")
						{
							MaxLotImage.transform.localPosition = BuyLowButton.transform.localPosition;
						}
					}

					// While bought and the counts differ, both buy buttons are hidden, overriding
					// the baseline above, and the waiting marker is shown.
					if(UserIndexCompany.State == "Bought" && UserIndexCompany.CurrentIndexRecommendation.TargetPriceRefreshCount != UserIndexCompany.RemainRefreshCount)
					{
						WaitingImage.gameObject.SetActive(true);
						BuyHighButton.gameObject.SetActive(false);
						BuyLowButton.gameObject.SetActive(false);
					}
				}

				UpdateCooldown();
			}
			else
			{
				CompanyDescriptionText.text = UserIndexCompany.IndexCompany.CompanyDescription.GetTranslatedMessage();
				// Uses the same currency and amount test as OnUnlockButtonClick.
				UnlockButtonBlocker.gameObject.SetActive(!UserService.CanSpendCurrency(UserIndexCompany.IndexCompany.UnlockCurrencyType, UserIndexCompany.IndexCompany.UnlockAmount));

				OwnedLotContainer.gameObject.SetActive(false);
			}
		}

		public void UpdateCooldown()
		{
			// Only "Bought" and "Cooldown" change text; other states leave both countdowns as they
			// were.
			if (UserIndexCompany.State == "Bought")
			{
				// Example: 3 remaining refreshes, an interval of 600 and a chart time of 120 give
				// 2 × 600 + 120 = 1320.
				var remainTime = (UserIndexCompany.RemainRefreshCount - 1) * UserService.GeneralConfig.IndexChartRefreshInterval + UserIndexChart.RemainRefreshTime;
				WaitCountdownText.text = remainTime.UnitTimerText(true, 2);
			}
			else if (UserIndexCompany.State == "Cooldown")
			{
				// One is subtracted before display and pricing, e.g. 61 is shown and priced as 60,
				// matching OnRefreshCooldownButtonClick.
				var cooldownRemainTime = UserIndexCompany.CooldownRemainTime - 1;
				CooldownText.text = cooldownRemainTime.UnitTimerText(true, 2);
				var cost = UserService.GetIndexChartRefreshLearningCost(cooldownRemainTime);
				RefreshCooldownLearningCostText.text = cost + "";
				RefreshCooldownButtonBlocker.gameObject.SetActive(!UserService.CanSpendLearning(cost));
			}
		}

		public void UpdateRemainTime()
		{
			var recommendation = UserIndexCompany.CurrentIndexRecommendation;
			// Falls back to 0 when there is no recommendation, so the target time shows zero.
			var remainRefreshCount = 0;

			if (recommendation != null)
				remainRefreshCount = recommendation.TargetPriceRefreshCount ;

			// Example: 4 refreshes at an interval of 600 give 2400.
			TargetTimeText.text = (remainRefreshCount * UserService.GeneralConfig.IndexChartRefreshInterval).UnitTimerText(true, 1);
		}

		/// <summary>
		/// Only reports this company as selected; it changes no state.
		/// </summary>
		public void OnPreviewButtonClicked()
		{
			if (this.OnElementSelected != null)
				this.OnElementSelected(UserIndexCompany);
		}

		/// <summary>
		/// Only toggles the highlight and does not invoke OnElementSelected.
		/// </summary>
		public void SetSelected(bool isSelected)
		{
			SelectedImage.gameObject.SetActive(isSelected);
		}
	}
}
