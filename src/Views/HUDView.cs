using UnityEngine.UI;
using IXNETEC.Business;

namespace IXNETEC.Views {
	/// <summary>
	/// The bar always on screen once the game runs: the office's coins, gems, books and stars, and
	/// the buttons that apply now. It follows the player's state every frame.
	/// </summary>
	public class HUDView : BaseView {
		public Image CoinIcon;
		public Text CoinText;
		public Text GemText;
		public Text LearningText;
		public Text TokenText;
		public Button WorldMapButton;
		public Button DailyBonusButton;
		public Button IndexChartButton;
		public Button MailButton;
		public Button BundleOfferButton;
		public Text BundleOfferRemainText;
		public Button TraderRecommendationButton;

		/// <summary>
		/// Shows the HUD; runs again when the office changes (its coin icon).
		/// </summary>
		public void Init() {
			gameObject.SetActive(true);
			CoinIcon.sprite = ViewManager.UIAtlas.GetSprite(UserService.GetCoinIconName());
			Refresh();
		}

		private void Update() {
			Refresh();
		}

		private void Refresh() {
			UserData data = UserService.UserData;
			CoinText.text = Converters.ShortenNumberText(UserService.CurrentUserWorldMap.UserCoin);
			GemText.text = Converters.ShortenNumberText(data.UserGem);
			LearningText.text = Converters.ShortenNumberText(data.UserLearning);
			TokenText.text = Converters.ShortenNumberText(data.UserToken);

			WorldMapButton.gameObject.SetActive(data.EnableWorldMap);
			MailButton.gameObject.SetActive(UserService.HasUserMail);
			UserStoreProductBundle offer = UserService.RunningUserStoreProductBundle;
			BundleOfferButton.gameObject.SetActive(offer != null);
			if (offer != null) {
				BundleOfferRemainText.text = Converters.UnitTimerText(offer.RemainTime);
			}
			TraderRecommendationButton.gameObject.SetActive(data.BuyRecommendInvestment != null);
		}

		public void OnWorldMapButtonClick() {
			SoundManager.PlayButtonGeneral();
			ViewManager.WorldMapView.Show(true);
			ViewManager.WorldMapView.Init();
			UserService.CheckFinishTutorial("WorldMapButton");
		}

		public void OnDailyBonusButtonClick() {
			SoundManager.PlayButtonGeneral();
			ViewManager.DailyBonusPanelView.Show(true);
			ViewManager.DailyBonusPanelView.Init(UserService.GetUpcomingDailyBonus(), false);
		}

		public void OnMailButtonClick() {
			SoundManager.PlayButtonGeneral();
			ViewManager.MailRewardPanelView.Show(true);
			ViewManager.MailRewardPanelView.Init();
		}

		public void OnIndexChartButtonClick() {
			SoundManager.PlayButtonGeneral();
			ViewManager.IndexChartPanelView.Show(true);
			ViewManager.IndexChartPanelView.Init();
		}

		public void OnBundleOfferButtonClick() {
			SoundManager.PlayButtonGeneral();
			StoreProductBundlePanelView panel = ViewManager.StoreProductBundlePanelView;
			panel.Show(true);
			// Init adds the offer's layout and countdown; the panel keeps them when opened again.
			if (panel.UserStoreProductBundle != UserService.RunningUserStoreProductBundle) {
				panel.Init(UserService.RunningUserStoreProductBundle);
			}
		}

		/// <summary>
		/// A marginal recommendation (the trader lends part of the stake) has its own panel.
		/// </summary>
		public void OnTraderRecommendationButtonClick() {
			SoundManager.PlayButtonGeneral();
			UserTraderInvestment investment = UserService.UserData.BuyRecommendInvestment;
			if (investment.IsMarginal) {
				ViewManager.TraderInvestmentMarginalPanelView.Show(true);
				ViewManager.TraderInvestmentMarginalPanelView.Init(investment);
			} else {
				ViewManager.TraderInvestmentPanelView.Show(true);
				ViewManager.TraderInvestmentPanelView.Init(investment);
			}
		}
	}
}
