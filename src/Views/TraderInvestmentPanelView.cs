using IXNETEC.Business;
using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// A seated trader's recommendation: buy Lots lots of an index company on the High or Low side.
	/// Accept buys them, reject drops the recommendation.
	/// </summary>
	public class TraderInvestmentPanelView : BasePanelView {
		public Text TraderNameText;
		public Image TraderHeadImage;
		public Text CompanyNameText;
		public Text LotTypeText;
		public Text LotsText;
		public Text CostText;

		public UserTraderInvestment UserTraderInvestment { get; set; }
		public UserTrader UserTrader { get; set; }

		/// <summary>
		/// A trader with the index forecast skill (237) shows its forecast in IndexForcastPanelView
		/// instead; closing that panel rejects the recommendation.
		/// </summary>
		public virtual void Init(UserTraderInvestment investment) {
			UserTrader userTrader = UserService.GetUserTraderBySpot(investment.Spot);
			if (userTrader.TraderSkill != null && userTrader.TraderSkill.SkillId == 237) {
				Close(false);
				ViewManager.IndexForcastPanelView.Show(true);
				ViewManager.IndexForcastPanelView.Init(investment);
				return;
			}
			ShowInvestment(investment);
		}

		protected void ShowInvestment(UserTraderInvestment investment) {
			UserTraderInvestment = investment;
			UserTrader = UserService.GetUserTraderBySpot(investment.Spot);
			TraderHeadImage.sprite = ViewManager.GetHeadSprite(UserTrader.Trader);
			UpdateTranslateText();
		}

		public override void UpdateTranslateText() {
			base.UpdateTranslateText();
			TraderNameText.text = UserService.GetTranslatedMessage(UserTrader.Trader.Name);
			CompanyNameText.text = UserService.GetTranslatedMessage(UserTraderInvestment.UserIndexCompany.IndexCompany.CompanyName);
			LotTypeText.text = UserService.GetTranslatedMessage(UserTraderInvestment.LotType == "High" ? "Target Higher" : "Target Lower");
			LotsText.text = "x" + UserTraderInvestment.Lots;
			CostText.text = Converters.ShortenNumberText(UserService.GetTraderInvestmentCost(UserTraderInvestment));
		}

		/// <summary>
		/// Buys the advised lots and closes; when it cannot, an alert says why and the panel stays.
		/// </summary>
		protected bool Accept() {
			if (UserService.AcceptBuyTraderInvestment(UserTraderInvestment)) {
				SoundManager.PlayButtonBuy();
				InvokeCommitDatabase();
				Close();
				return true;
			}
			SoundManager.PlayButtonNegative();
			ViewManager.AlertPanelView.Init(UserService.CanSpendCoin(UserService.GetTraderInvestmentCost(UserTraderInvestment)) ? "This offer is no longer available" : "Not enough coins");
			ViewManager.AlertPanelView.Show();
			return false;
		}

		public virtual void OnAcceptButtonClick() {
			Accept();
		}

		/// <summary>The next recommendation then waits the longer cooldown.</summary>
		public void OnRejectButtonClick() {
			SoundManager.PlayButtonGeneral();
			UserService.RejectBuyTraderInvestment(UserTraderInvestment, true);
			Close();
		}
	}
}
