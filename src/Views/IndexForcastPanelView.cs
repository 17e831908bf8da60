/*
 * Shows one panel in two modes over a shared IndexChart: a trader's index forecast before an
 * investment is accepted, or the outcome of an index trade afterwards. Init(UserTraderInvestment)
 * sets Forcast mode, loads the chart and trader, and draws a forecast. That forecast follows the
 * chart's upcoming points or, when the accuracy roll fails, a generated pattern.
 * Init(UserIndexCompany) sets Result mode, works out the bonus into fields, draws the price path
 * and only then claims the result through UserService. The close and recover buttons act on Mode,
 * and Close drops any subscriptions made during Init.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using IXNETEC.Business;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views
{
	public class IndexForcastPanelView : BasePanelView
	{
		public IndexChart IndexChart;

		public Image TraderBubbleArrow;
		public Image TraderBubble;
		public Text TraderDialogText;

		/// <summary>
		/// Shown only in Forcast mode; each Init activates one of ForcastContainer and
		/// ResultContainer and hides the other.
		/// </summary>
		public GameObject ForcastContainer;
		public Text ForcastTargetPriceText;
		public Image ForcastTargetPriceCurrencyIcon;
		public Text ForcastTargetTimeText;
		public Text ForcastAccuracyText;
		public RawImage TraderSprite;

		public GameObject ResultContainer;
		public Text ResultTitleMessageText;
		public Text ResultBuyPriceText;
		public Image ResultBuyPriceCurrencyIcon;
		public Text ResultTargetHighLowText;
		public Text ResultTargetPriceText;
		public Image ResultTargetPriceCurrencyIcon;
		public Text ResultBonusTypeText;
		public Text ResultBonusText;
		public Image ResultBonusCurrencyIcon;
		public GameObject BonusContainer;
		public Button RecoverButton;
		public Text RecoverGemText;
		/// <summary>
		/// RecoverContainer and OkayContainer are toggled as a pair: a lost trade shows the recover
		/// option, while a win or a forecast shows the okay option.
		/// </summary>
		public GameObject RecoverContainer;
		public GameObject OkayContainer;


		/// <summary>
		/// Summary texts filled at the end of UpdateIndexResultChart with the invested amount, the
		/// bonus and the current claim with its profit percent.
		/// </summary>
		public Text InvestText;
		public Text BonusText;
		public Image BonusCurrencyIcon;
		public Text NowText;
		public Text NowTitleText;
		public Text BonusTitleText;

		/// <summary>
		/// Mode drives OnCloseButtonClick and OnRecoverButtonClick; None is the enum default and
		/// each Init replaces it.
		/// </summary>
		public enum PanelMode
		{
			None,
			Forcast,
			Result
		}

		/// <summary>
		/// Set by UpdateIndexResultChart and read later by OnRecoverButtonClick, which passes the
		/// invested amount and gem cost captured when the result was drawn.
		/// </summary>
		private int _recoverGemAmount;
		private long _investedAmount;
		private long _totalClaimCoin;

		/// <summary>
		/// Computed in Init(UserIndexCompany) before UpdateIndexResultChart reads them; both stay
		/// zero on a loss.
		/// </summary>
		private long _bonusAmount;
		private float _bonusPercent;

		public UserIndexChart UserIndexChart { get; set; }
		public UserIndexCompany UserIndexCompany { get; set; }
		public UserTrader UserTrader { get; set; }
		public UserTraderInvestment UserTraderInvestment { get; set; }
		public PanelMode Mode { get; set; }


		public void Init(UserTraderInvestment userTraderInvestment)
		{
			Mode = PanelMode.Forcast;
			UserIndexChart = UserService.GetUserIndexChart(0);
			UserTrader = UserService.GetUserTraderBySpot(userTraderInvestment.Spot);
			UserTraderInvestment = userTraderInvestment;

			ForcastContainer.gameObject.SetActive(true);
			ResultContainer.gameObject.SetActive(false);

			UpdateTraderDialog(UserTrader);
			UpdateForcastChart();

			RecoverContainer.gameObject.SetActive(false);
			OkayContainer.gameObject.SetActive(true);

			// Bubble and trader sprite start hidden and appear only through UpdateTraderSprite,
			// which may wait for the tutorial.
			TraderBubbleArrow.gameObject.SetActive(false);
			TraderBubble.gameObject.SetActive(false);
			TraderSprite.gameObject.SetActive(false);

			var userTutorial = UserService.GetUserTutorial("SpookyIndexTraderForcastDialog");
			// While this tutorial exists and is unfinished, it is started and the sprite update
			// runs on each change of its ActionType. The subscription goes through AddDisposable,
			// so Close removes it. A missing or finished tutorial shows the trader at once.
			if (userTutorial != null && userTutorial.ActionType != "Finished")
			{
				UserService.CheckStartTutorial("SpookyIndexTraderForcastDialog");
				AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(userTutorial, () => userTutorial.ActionType,
					UpdateTraderSprite));
			}
			else
			{
				UpdateTraderSprite();
			}
			UpdateTranslateText();
		}

		/// <summary>
		/// Result-mode setup. Bonus fields must be filled before UpdateIndexResultChart, and the
		/// result is claimed only after everything is drawn.
		/// </summary>
		public virtual void Init(UserIndexCompany userIndexCompany)
		{
			Mode = PanelMode.Result;
			UserIndexChart = UserService.GetUserIndexChart(0);
			UserIndexCompany = userIndexCompany;

			ForcastContainer.gameObject.SetActive(false);
			ResultContainer.gameObject.SetActive(true);

			TraderBubbleArrow.gameObject.SetActive(false);
			TraderBubble.gameObject.SetActive(false);
			TraderSprite.gameObject.SetActive(false);
			
			// Reset first so a reused panel never shows a previous trade's bonus.
			_bonusPercent = 0f;
			_bonusAmount = 0;
			var isWin = userIndexCompany.IsWin;
			if (isWin)
			{
				if (userIndexCompany.CurrentIndexRecommendation.BonusCurrencyType == "Coin")
				{
					_bonusAmount = UserService.GetCoinBonusAmount(UserIndexCompany);
				}
				else if (userIndexCompany.CurrentIndexRecommendation.WinBonus > 0)
				{
					_bonusAmount = (int)userIndexCompany.CurrentIndexRecommendation.WinBonus;
				}
				else if(userIndexCompany.OwnedLotType == "High")
				{
					_bonusAmount = (int)userIndexCompany.CurrentIndexRecommendation.HighBonus;
				}
				else if (userIndexCompany.OwnedLotType == "Low")
				{
					_bonusAmount = (int)userIndexCompany.CurrentIndexRecommendation.LowBonus;
				}

				// The percent uses the same WinBonus, High, Low order whatever the currency. For
				// example, a High lot with WinBonus 0 and HighBonus 0.25 gives 0.25.
				if (UserIndexCompany.CurrentIndexRecommendation.WinBonus > 0)
				{
					_bonusPercent = UserIndexCompany.CurrentIndexRecommendation.WinBonus;
				}
				else if (UserIndexCompany.OwnedLotType == "High")
				{
					_bonusPercent = UserIndexCompany.CurrentIndexRecommendation.HighBonus;
				}
				else if (UserIndexCompany.OwnedLotType == "Low")
				{
					_bonusPercent = UserIndexCompany.CurrentIndexRecommendation.LowBonus;
				}
			}
			
			UpdateIndexResultChart();
			UpdateTranslateText();
			// Runs last, after the display has read the trade's bonus, invested and claim amounts.
			UserService.ClaimIndexCompanyOfferResult(UserIndexCompany);
		}

		/// <summary>
		/// Fills all Result-mode texts and icons, the recover cost and the claim totals, then
		/// redraws the chart from buy price through recorded prices to the result price.
		/// </summary>
		private void UpdateIndexResultChart()
		{
			var isHigherLot= UserIndexCompany.OwnedLotType== "High";
			ResultBonusTypeText.text = UserService.GetTranslatedMessage(isHigherLot ? "High Bonus" : "Low Bonus");
			ResultTargetHighLowText.text = UserService.GetTranslatedMessage(isHigherLot ? "Target Higher" : "Target Lower");
			ResultBonusCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCurrencyIconName(UserIndexCompany.CurrentIndexRecommendation.BonusCurrencyType));
			ResultBuyPriceText.text = UserIndexCompany.CurrentIndexRecommendation.IndexTradingPrice.ToString();
			ResultTargetPriceText.text = UserIndexCompany.CurrentIndexRecommendation.TargetIndexPrice.ToString();
			BonusCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCurrencyIconName(UserIndexCompany.CurrentIndexRecommendation.BonusCurrencyType));

			_investedAmount = UserService.GetInvestedAmount(UserIndexCompany);
			_recoverGemAmount = UserIndexCompany.IndexCompany.RecoverGem;
			RecoverGemText.text = _recoverGemAmount.ToString();

			var bid = UserIndexCompany.CurrentIndexRecommendation.IndexTradingPrice;
			var result = UserIndexCompany.ResultIndexPrice;

			// Stays 0 on a loss, so the chart label and Now title show no percent.
			var profitRate = 0;
			var isWin = UserIndexCompany.IsWin;

			// A Coin bonus with _bonusPercent 0.25 gives "Bonus (25%)"; other currencies show the
			// bare title.
			BonusTitleText.text = string.Format("{0}{1}", 
				UserService.GetTranslatedMessage("Bonus"), 
				UserIndexCompany.CurrentIndexRecommendation.BonusCurrencyType == "Coin" ? 
					string.Format(" ({0}%)",(int)(this._bonusPercent * 100)) : 
					string.Empty);
			
			if (isWin)
			{
				_totalClaimCoin = UserService.GetTotalClaimCoin(UserIndexCompany);
				ResultBonusText.text = Converters.ShortenNumberText(_bonusAmount);

				ResultTitleMessageText.text = string.Format("{0} <color=lime>${1}</color>",
					UserService.GetTranslatedMessage("Profit"),
					Converters.ShortenNumberText(UserService.GetCoinProfit(UserIndexCompany)));
				SoundManager.Play("sfx_trader_sell_profit");
				RecoverContainer.gameObject.SetActive(false);
				OkayContainer.gameObject.SetActive(true);


				
				EffectManager.MassiveCoinEffect();
				
				// Bid 1000 and result 1150 give |150 / 1000 × 100| = 15. The absolute value makes
				// a Low lot's win from 1000 to 850 also read 15.
				profitRate = (int) Mathf.Abs((result - bid) / (float)bid * 100);
			}
			else
			{
				// A loss claims nothing and offers the gem recovery instead of the okay button.
				_totalClaimCoin = 0;
				ResultTitleMessageText.text = string.Format("{0} <color=red>{1}</color>",
					UserService.GetTranslatedMessage("You lost"),
					Converters.ShortenNumberText(_investedAmount));
				ResultBonusText.text = "0";
				SoundManager.Play("sfx_trader_sell_lost");
				RecoverContainer.gameObject.SetActive(true);
				OkayContainer.gameObject.SetActive(false);
			}
			
			if (UserIndexCompany != null && UserIndexCompany.CurrentIndexRecommendation != null)
			{
				// Buy price, then TargetPriceRefreshCount − 1 recorded prices, then the result. A
				// refresh count of 3 gives buy, recorded 0, recorded 1, result: four points. A
				// count of 0 or 1 gives two.
				var indexHistory = new List<long>();
				indexHistory.Add(UserIndexCompany.CurrentIndexRecommendation.IndexTradingPrice);
				for (var i = 0; i < UserIndexCompany.CurrentIndexRecommendation.TargetPriceRefreshCount - 1; i++)
				{
					indexHistory.Add(UserIndexCompany.GetRecordedIndexPrice(i));
				}
				indexHistory.Add(UserIndexCompany.ResultIndexPrice);

				IndexChart.Init(indexHistory.Count, UserService.IndexChartMax, UserService.IndexChartMin);
				IndexChart.YellowLineMessage = UserService.GetTranslatedMessage("Current Index");
				// The value label is passed only on a win; a loss draws the red line with no
				// label.
				var valueText = string.Format("{0} (+{1}%)", result, profitRate);
				IndexChart.RefreshChart(indexHistory.ToArray(), 0, isWin ? "lime" : "red",
					isWin ? valueText : null);
				IndexChart.GreenLineImage.gameObject.SetActive(true);
				IndexChart.SetGreenLine(UserIndexCompany.CurrentIndexRecommendation.TargetIndexPrice);
				IndexChart.YellowLineContainer.gameObject.SetActive(false);
				IndexChart.SetShade(UserIndexCompany.OwnedLotType);
			}
			else
			{
				Debug.LogError(
					string.Format("Failed to display index trade result, Params: UserIndexCompany: {0}, CurrentIndexRecommendation: {1}",
						UserIndexCompany,
						UserIndexCompany == null ? null : UserIndexCompany.CurrentIndexRecommendation));
			}
			

			InvestText.text = Converters.ShortenNumberText(_investedAmount);
			

			// A zero claim after a loss is shown in red; any positive claim is shown in green.
			NowText.text = string.Format("<color={1}>{0}</color>", Converters.ShortenNumberText(_totalClaimCoin), _totalClaimCoin > 0 ? "green" : "red");
			NowTitleText.text = string.Format("{0}{1}", 
				UserService.GetTranslatedMessage("Now"),
				isWin ? string.Format("<color=lime> (+{0}%)</color>", profitRate) : string.Empty);
								
			BonusText.text = Converters.ShortenNumberText(_bonusAmount);
		}

		/// <summary>
		/// Draws the forecast only when the trader's skill id is 237, and logs an error otherwise.
		/// The chart has four past points (ChartIndex7, 8, 9 and current) plus TraderSkill.Amount
		/// forecast points, so an amount of 3 gives seven points.
		/// </summary>
		public void UpdateForcastChart()
		{
			if (UserTrader != null &&
			    UserTrader.TraderSkill != null &&
			    UserTrader.TraderSkill.SkillId == 237)
			{
				var currentAccuracy = UserTrader.Trader.BaseAccuracy;
				var currentForcastPeriod = (int)UserTrader.TraderSkill.Amount;
				// Unity's float Random.Range includes both ends. An accuracy of 0.8 passes about
				// 80% of the time, and 1 always passes.
				var accurateForcast = Random.Range(0f, 1f) <= currentAccuracy;
			
				var indexHistory = new List<long>();
				indexHistory.Add(UserIndexChart.ChartIndex7);
				indexHistory.Add(UserIndexChart.ChartIndex8);
				indexHistory.Add(UserIndexChart.ChartIndex9);
				indexHistory.Add(UserIndexChart.ChartIndexCurrent);

				var targetIndex = 0L;
				if (accurateForcast)
				{
					// An accurate forecast copies the first currentForcastPeriod entries of
					// NextChartIndexPoints; the last one becomes the target.
					for (var i = 0; i < currentForcastPeriod; i++)
					{
						indexHistory.Add(UserIndexChart.NextChartIndexPoints[i]);
						targetIndex = UserIndexChart.NextChartIndexPoints[i];
					}
				}
				else
				{
					// A failed roll draws a different, non-"Stable" pattern picked at random.
					// First throws if the dictionary has no such key.
					var forcastChart = new UserIndexChart();
					forcastChart.CurrentPattern = UserService.IndexChartPatternToTypeDict.Keys
						.Where(x => x != UserIndexChart.CurrentPattern && UserService.IndexChartPatternToTypeDict[x] != "Stable")
						.OrderBy(x => Random.value)
						.First();

					forcastChart.RemainPatternCount = 10;

					var lastIndex = UserIndexChart.ChartIndexCurrent;
					for (var i = 0; i < currentForcastPeriod; i++)
					{
						// Each generated point feeds the next, starting from ChartIndexCurrent, so
						// the final point becomes the shown target.
						var nextIndex = UserService.GenerateNextIndexPoint(lastIndex, forcastChart);
						indexHistory.Add(nextIndex);
						targetIndex = lastIndex = nextIndex;
					}
				}
				IndexChart.Init(indexHistory.Count, UserService.IndexChartMax, UserService.IndexChartMin);
				IndexChart.YellowLineMessage = UserService.GetTranslatedMessage("Current Index");
				IndexChart.RefreshChart(indexHistory.ToArray(), currentForcastPeriod, "white");
				IndexChart.GreenLineImage.gameObject.SetActive(false);
				IndexChart.SetShade(null);
				IndexChart.YellowLineContainer.SetActive(true);
				
	
				ForcastTargetPriceText.text = targetIndex.ToString();
				// The time is the refresh interval times the period; an interval of 60 and a
				// period of 3 passes 180.
				ForcastTargetTimeText.text = Converters.UnitTimerText(UserService.GeneralConfig.IndexChartRefreshInterval * currentForcastPeriod, true);
				// Shows the base accuracy, not the roll: 0.75 reads "75%".
				ForcastAccuracyText.text = string.Format("{0}%", (int)(UserTrader.Trader.BaseAccuracy * 100));
			}
			else
			{
				Debug.LogError(
					string.Format("Failed to generate index forcast. Parameters: Trader: {0}, TraderSkill: {1} TraderSkillId: {2}",
						UserTrader,
						UserTrader == null ? null : UserTrader.TraderSkill,
						UserTrader == null || UserTrader.TraderSkill == null ? null : UserTrader.TraderSkill.SkillId.ToString()));
			}
		
		}

		/// <summary>
		/// Picks the trader's "Buy" dialog; when there is none, the text keeps its previous
		/// content.
		/// </summary>
		public void UpdateTraderDialog(UserTrader userTrader)
		{
			var traderDialog = UserService.GetTraderDialog(userTrader.TraderId, "Buy");
			if (traderDialog != null)
			{
				TraderDialogText.text = UserService.GetTranslatedMessage(traderDialog.Dialog);
			}
		}

		/// <summary>
		/// Renders the trader and shows bubble, arrow and sprite together, or hides all three when
		/// there is no trader.
		/// </summary>
		public void UpdateTraderSprite()
		{
			if (UserTrader != null)
			{
				ViewManager.CharacterListView.ShowRenderTrader(UserTrader.TraderId, UserTrader.Trader.Body, "StandIdle", new Vector3(0, 180, 0));
			}

			TraderBubbleArrow.gameObject.SetActive(UserTrader != null);
			TraderBubble.gameObject.SetActive(UserTrader != null);
			TraderSprite.gameObject.SetActive(UserTrader != null);
		}

		/// <summary>
		/// Closing in Forcast mode rejects the offered investment; closing a result only closes.
		/// </summary>
		public void OnCloseButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			Close();
			if (Mode == PanelMode.Forcast)
			{
				UserService.RejectBuyTraderInvestment(UserTraderInvestment, true);
			}
		}

		/// <summary>
		/// With enough gems, the recovery uses the amounts captured when the result was drawn and
		/// the panel closes. Otherwise the gem store opens set to the required amount and this
		/// panel stays open.
		/// </summary>
		public void OnRecoverButtonClick()
		{
			if (Mode == PanelMode.Result)
			{
				if (UserService.CanSpendCurrency("Gem", _recoverGemAmount))
				{
					SoundManager.PlayButtonGem();
					UserService.RecoverIndexTrade(_investedAmount, _recoverGemAmount);
					Close();
				}
				else
				{
					ViewManager.CurrencyStorePanelView.Show();
					ViewManager.CurrencyStorePanelView.Init("Gem", _recoverGemAmount);
				}
			}
			else
			{
				Debug.Log("something went wrong!");
			}
		}

		/// <summary>
		/// Clears disposables before the base close, so the tutorial subscription cannot update a
		/// closed panel.
		/// </summary>
		public override void Close(bool transition = true)
		{
			this.ClearDisposables();
			base.Close(transition);
		}
	}
}
