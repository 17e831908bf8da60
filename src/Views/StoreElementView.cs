/*
 * Drives one row of the store list for a single StoreProduct. Init picks which buttons and cost
 * display are visible from the product's PurchaseType. Resubscribe then computes the amount the
 * row grants and links the row to any matching active UserBuff, and it must run after StoreProduct
 * is set, because UpdateDescription uses its _totalAmount. Each frame, Update keeps the
 * skill-refreshed badge and the bundle cooldown timer current. The click handlers either spend
 * in-game currency and apply the product, start an in-app purchase through the shared IsPurchasing
 * flag on StorePanelView, post a Facebook share for a gem reward, or open a Tapjoy offerwall.
 */
using Melsatra;
using Melsatra.FacebookService;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Services;

namespace IXNETEC.Views
{
	/// <summary>
	/// Store element view.
	/// </summary>
	public class StoreElementView : BaseElementView
	{
		public Image ProductIcon;
		public Text NameText;
		public Text DescriptionText;
		public Button BuyButton;
		public Button ShareButton;
        public Button TapjoyButton;
		public Text CostText;
		public GameObject ActiveContainer;
		public GameObject SkillRefreshedContainer;
		public GameObject FacebookShareClaimedContainer;
        public Image CostIcon;
		public GameObject PurchaseCooldownContainer;
		public Text PurchaseCooldownText;

		public StoreProduct StoreProduct {get;set;}
		public UserBuff UserBuff {get;set;}
		
		/// <summary>
		/// Amount the product grants, set by Resubscribe; it feeds the description text and the
		/// coin and gem rewards.
		/// </summary>
		private long _totalAmount;
		private bool _isShareStarted;
		private FacebookService _FacebookService;
		private bool _isOfferwallStarted = false;

		public void Init(StoreProduct storeProduct)
		{
		    UpdateScrollRect();
		    
			StoreProduct = storeProduct;
			ProductIcon.sprite = ViewManager.IconAtlas.GetSprite(storeProduct.Icon);

			// Share, claimed and offerwall controls start hidden, and only the branch for the
			// product's purchase type turns its own control back on.
			ShareButton.gameObject.SetActive(false);
			FacebookShareClaimedContainer.gameObject.SetActive(false);
            TapjoyButton.gameObject.SetActive(false);

            if (storeProduct.PurchaseType == "FacebookShare")
			{
				BuyButton.gameObject.SetActive(false);
                CostIcon.gameObject.SetActive(false);
                // With no cost icon, the cost text's left offset is zeroed so it starts at the
                // left edge; the currency branch below uses 3 to leave room beside the icon.
                CostText.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
				if (UserService.IsStorePanelFacebookShareCompleted())
				{
					FacebookShareClaimedContainer.gameObject.SetActive(true);
				}
				else
				{
					ShareButton.gameObject.SetActive(true);
				}
			}
            else if (storeProduct.PurchaseType == "TapjoyOfferwall")
            {
                BuyButton.gameObject.SetActive(false);
                CostIcon.gameObject.SetActive(false);
                TapjoyButton.gameObject.SetActive(true);
            }
			else if (storeProduct.PurchaseType == "IAP")
			{
                CostIcon.gameObject.SetActive(false);
                CostText.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
				// Real-money prices are shown as plain dollar text, for example a cost of 4.99
				// becomes "$4.99 USD".
				CostText.text = "$" + storeProduct.PurchaseCost.ToString() + " USD";

				if (StoreProduct.ProductType == "ConsumableBundle")
				{
					UserStoreProduct userStoreProduct = UserService.GetUserStoreProduct(StoreProduct.StoreProductId);
					// The cooldown overlay appears only when a purchase record exists with time
					// left. A bundle never bought has no record and stays available.
					if (userStoreProduct != null && userStoreProduct.RemainCooldownTime > 0)
					{
						PurchaseCooldownContainer.gameObject.SetActive(true);
					}
					else
					{
						PurchaseCooldownContainer.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				CostIcon.gameObject.SetActive(true);
				// For in-game currencies, PurchaseType doubles as the currency name used to pick
				// the icon.
				CostIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCurrencyIconName(storeProduct.PurchaseType));
                CostText.GetComponent<RectTransform>().offsetMin = new Vector2(3, 0);
                CostText.text = storeProduct.PurchaseCost.ToString();
			}
            
			Resubscribe();
			UpdateTranslateText();
		}
		
		public override void UpdateTranslateText()
		{
			base.UpdateTranslateText();
			// Guards against a translation refresh arriving before Init has set the product.
			if (StoreProduct != null) {
				NameText.text = UserService.GetTranslatedMessage(StoreProduct.Name);
			}
			UpdateDescription();
		}
		
		public void Resubscribe()
		{
			// Drops the previous buff subscription so repeated calls do not stack handlers.
			ClearDisposables();
			switch (StoreProduct.ProductType)
			{
			case "Coin":					
				// Coin products grant Amount percent of the player's max coin, with a floor of
				// 10000. For example, Amount 50 and a max of 1,000,000 gives 500,000, while a max
				// of 10,000 gives 5,000, which is raised to 10000.
				_totalAmount = (long)(StoreProduct.Amount * 0.01 * UserService.GetPlayerMaxCoin(0));
				if(_totalAmount <= 10000L)
				{
					_totalAmount = 10000L;
				}
			    break;

			default:
				_totalAmount = StoreProduct.Amount;
				break;
			}
			UpdateDescription();
			if (StoreProduct.ProductType == "CoinHold" || StoreProduct.ProductType == "Overpowered")
			{
				if (StoreProduct.ProductType == "CoinHold")
				{
					// The active buff is matched on both type and amount, so two CoinHold products
					// with different amounts each find only their own buff.
					UserBuff = UserService.UserBuffList.FirstOrDefault(x => x.BuffType == "CoinHold" && x.Amount == StoreProduct.Amount);
				}
				else if (StoreProduct.ProductType == "Overpowered")
				{
					UserBuff = UserService.UserBuffList.FirstOrDefault(x => x.BuffType == "Overpowered" && x.Amount == StoreProduct.Amount);
				}

				if (UserBuff != null)
				{
					AddDisposable(
						PropertyWeakSubscription.Subscribe(this.UserBuff, () => this.UserBuff.BuffType, OnUserBuffBuffTypeChanged)
						);
					// Runs the handler once at once so the buttons reflect the buff's current
					// state, not just later changes.
					OnUserBuffBuffTypeChanged();
				}
				
			}
			else
			{
				UserBuff = null;
			}
			UpdateButton();
			SkillRefreshedContainer.SetActive(false);
			// Hides both overlays; for cooldown bundles, Update shows the cooldown overlay again
			// on the next frame if time remains.
			PurchaseCooldownContainer.SetActive(false);
		}
		
		private void UpdateDescription()
		{
			string description = UserService.GetTranslatedMessage(StoreProduct.Description).Replace("[AMOUNT]", Converters.ShortenNumberText(_totalAmount));
			// Replaces [AMOUNT] with the shortened number and [NEW_LINE] markers with real line
			// breaks.
			DescriptionText.text = description.Replace("[NEW_LINE]", "\n");
		}
		
		public void Update()
		{
			// The refresh badge shows only when no levelled skill, in either the general list or
			// the Player_Unique list, is in an action other than Idle, which includes the case of
			// no skills at all.
			if (StoreProduct.ProductType == "RefreshSkill")
			{
				//go through all players skill
				List<Skill> skillList = UserService.GetSkillListByWorldMapSkillType(null);
				bool skillRefreshParentIconSet = true;
				if(skillList != null)
				{
					for(int i = 0; i < skillList.Count; i++)
					{
						UserSkill userSkill = UserService.GetUserSkill(skillList[i].SkillId);
						if(userSkill != null && userSkill.Level > 0 && userSkill.ActionType != "Idle")
						{
							skillRefreshParentIconSet = false;
							break;
						}
					}
				}
				
				skillList = UserService.GetSkillListByWorldMapSkillType("Player_Unique");
				if(skillList != null)
				{
					for(int i = 0; i < skillList.Count; i++)
					{
						UserSkill userSkill = UserService.GetUserSkill(skillList[i].SkillId);
						if(userSkill != null && userSkill.Level > 0 && userSkill.ActionType != "Idle")
						{
							skillRefreshParentIconSet = false;
							break;
						}
					}
				}
				
				// Checks activeSelf first so SetActive is called only when the state actually
				// changes, not every frame.
				if (SkillRefreshedContainer.activeSelf != skillRefreshParentIconSet)
				{
					SkillRefreshedContainer.SetActive(skillRefreshParentIconSet);
				}
			}
			else if (StoreProduct.ProductType == "ConsumableBundle")
			{
				var userStoreProduct = UserService.GetUserStoreProduct(StoreProduct.StoreProductId);

				// A missing purchase record counts as not cooling down.
				var isCooldown = userStoreProduct != null && userStoreProduct.RemainCooldownTime > 0;
				if (isCooldown)
				{
					PurchaseCooldownText.text = Converters.UnitTimerText(userStoreProduct.RemainCooldownTime);
				}
				if (PurchaseCooldownContainer.activeSelf != isCooldown)
				{
					PurchaseCooldownContainer.SetActive(isCooldown);
				}
			}
		}
		
		public void OnUserBuffBuffTypeChanged()
		{
			UpdateButton();
		}
		
		public void UpdateButton()
		{
			if (StoreProduct.PurchaseType == "FacebookShare" || StoreProduct.PurchaseType == "TapjoyOfferwall")
			{
				BuyButton.gameObject.SetActive(false);
				ActiveContainer.gameObject.SetActive(false);
			}
			else
			{
				// Buying is offered only while no buff is linked or the buff's type is "None"; the
				// active marker shows while a CoinHold or Overpowered buff is running.
				BuyButton.gameObject.SetActive((UserBuff == null || UserBuff.BuffType == "None"));
				ActiveContainer.SetActive(UserBuff != null && (UserBuff.BuffType == "CoinHold" || UserBuff.BuffType == "Overpowered"));
			}
		}
		
		public void OnBuyButtonClick()
		{
			if (StoreProduct.PurchaseType == "IAP")
			{
				// IsPurchasing lives on the store panel and is shared with the bundle panel, so a
				// second purchase cannot start from either while one is in progress.
				if (!ViewManager.StorePanelView.IsPurchasing)
				{
					ViewManager.StorePanelView.IsPurchasing = true;
					SC.Resolve<IAPService>().Purchase(StoreProduct.Sku);
				}
			}
			else
			{
				// The cost is cast to int for the currency check and spend, so any fractional part
				// of PurchaseCost is dropped.
				if (UserService.CanSpendCurrency(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost))
				{
					UserService.SpendCurrency(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost);
					switch(StoreProduct.ProductType)
					{
						case "Coin":
                            UserService.AddMassiveEarnCoin(_totalAmount);
                            EffectManager.MassiveCoinEffect();

							// Gem spend is recorded under a per-product stats key.
							UserService.UpdateStatsAction("MakeItRainGemSpent", (int)StoreProduct.PurchaseCost);

							ViewManager.EarnCurrencyPanelView.Show();
                            ViewManager.EarnCurrencyPanelView.Init(StoreProduct.ProductType, _totalAmount, EarnType.Others);
							TapjoyManager.TrackEvent("makeitrain_tap");
							break;
						case "CoinHold":
							SoundManager.PlayButtonGem();

							UserService.AddUserBuff(StoreProduct);
							UserService.UpdateStatsAction("PowerOfHoldingGemSpent", (int)StoreProduct.PurchaseCost);
							// Re-runs the lookup so the new buff is found, which hides the buy
							// button and shows the active marker.
							Resubscribe();
							break;
						case "RefreshSkill":
							SoundManager.PlayButtonGem();
							
							UserService.RefreshAllPlayerSkill();
							UserService.UpdateStatsAction("SkillRefreshGemSpent", (int)StoreProduct.PurchaseCost);
							
							// After skills are refreshed, every running sequence effect under the
							// buff effect parent is stopped and despawned.
							GameObject skillIconEffectHolder = GameObject.FindGameObjectWithTag("BuffEffectParent");
							SequenceObject[] skillEffects = skillIconEffectHolder.GetComponentsInChildren<SequenceObject>();
							foreach (SequenceObject effectItem in skillEffects)
							{
								effectItem.ClearSequence();
								EffectManager.Despawn(effectItem.gameObject);
							}
							break;
						case "Overpowered":
							SoundManager.PlayButtonGem();
							
							UserService.AddUserBuff(StoreProduct);
							Resubscribe();
							break;
					}
					
				}
				else
				{
					// Only a gem shortfall opens the currency store, passing the needed cost;
					// other currencies fail without feedback.
					if (StoreProduct.PurchaseType == "Gem")
					{
						ViewManager.CurrencyStorePanelView.Show();
						ViewManager.CurrencyStorePanelView.Init(StoreProduct.PurchaseType, (int)StoreProduct.PurchaseCost);
					}
				}
			}
		}
		
		public void OnShareButtonClick()
		{
			if(StoreProduct.PurchaseType == "FacebookShare")
			{
				_isShareStarted = true;
				SoundManager.PlayButtonGeneral();
				var shareTitle = "Play Tap Tap Trillionaire TODAY!";
				var shareDescription = UserService.GetTranslatedMessage("Check out how I disrupt the stock market of Door Street!");
				var link = AppsFlyerService.IXNETECTrackingLinkURL;
				var imageURL = "http://cdn.example/facebook_img/app_icon_192.png";
				
				Debug.Log ("share title:" + shareTitle);
				Debug.Log ("share description:" + shareDescription);
				Debug.Log ("image:" + imageURL);
				// Shares at once when already logged in. Otherwise it logs in first and shares
				// only if login succeeds, and a failed login ends the flow without a post.
				if(FacebookService.IsFacebookLogined())
				{
					Debug.Log ("share - 2");
					FacebookService.Share(shareTitle, shareDescription, "MELSATRA.CO", link, imageURL, OnShareCallback);
				}
				else
				{
					Debug.Log ("login and grant permission");
					//first call login handler
					FacebookService.FacebookLogin(loggedIn =>
					                              {
						Debug.Log ("share - 1");
						if(loggedIn)
						{
							FacebookService.Share(shareTitle, shareDescription, "MELSATRA.CO", link, imageURL, OnShareCallback);
						}
					});
				}
			}
		}
		
		private void OnShareCallback(bool postSuccess)
		{
			if (postSuccess)
			{
				// The share is marked completed before the reward, so a later Init shows the
				// claimed marker instead of the share button. The reward is _totalAmount gems, as
				// set by Resubscribe.
				UserService.SetStorePanelFacebookShareCompleted();
				UserService.EarnGem(_totalAmount);
				ViewManager.EarnCurrencyPanelView.Show();
				ViewManager.EarnCurrencyPanelView.Init("Gem", _totalAmount, EarnType.Others);
				FacebookShareClaimedContainer.gameObject.SetActive(true);
				ShareButton.gameObject.SetActive(false);
                EffectManager.MassiveGemEffect();
            }
			_isShareStarted = false;
		}
		
		protected FacebookService FacebookService
		{
			// Resolves the service on first use and caches it for later calls.
			get { return _FacebookService ?? (_FacebookService = SC.Resolve<FacebookService>()); }
		}

        public void OnTapjoyButtonClicked()
        {
            if (StoreProduct.PurchaseType == "TapjoyOfferwall")
            {
                Debug.Log ("Attempt show offer wall");
                TapjoyManager.ShowOfferwall(OnCloseOfferWallCallback);
            }
            // The loading screen stays up until OnCloseOfferWallCallback hides it.
            ViewManager.AnimatedLoadingScreen.Show();
        }

		public void OnCloseOfferWallCallback(TapjoyOfferwallResult code, int totalEarned)
		{
		    switch (code)
		    {
		        case TapjoyOfferwallResult.Success:
		            // A successful close with zero earned shows nothing and grants nothing.
		            if (totalEarned > 0)
		            {
		                ViewManager.EarnCurrencyPanelView.Show();
		                ViewManager.EarnCurrencyPanelView.Init("Gem", totalEarned, EarnType.Others);
		                UserService.EarnGem(totalEarned);
		            }
		            break;

		        case TapjoyOfferwallResult.LoadWallFail:
		            ViewManager.AlertPanelView.gameObject.SetActive(true);
		            ViewManager.AlertPanelView.Init(UserService.GetTranslatedMessage("No content found. Please try again later."));
		            break;
		        case TapjoyOfferwallResult.GetCurrencyFail:
		            ViewManager.AlertPanelView.gameObject.SetActive(true);
		            ViewManager.AlertPanelView.Init(UserService.GetTranslatedMessage("Failed to check rewards. Please try again later."));
		            break;
		        case TapjoyOfferwallResult.SpendCurrencyFail:
		            ViewManager.AlertPanelView.gameObject.SetActive(true);
		            ViewManager.AlertPanelView.Init(UserService.GetTranslatedMessage("Failed to get rewards. Please try again later."));
		            break;
		    }
		    // Runs for every result code, so the loading screen is always hidden.
		    ViewManager.AnimatedLoadingScreen.Show(false);
		}
	}
}
