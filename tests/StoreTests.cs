/*
 * Drives the store, the currency store and the bundle offer through the host's text commands, and
 * checks the screen dump and the saved state that follow. Each test starts from
 * TestEnv.ReturningGame, which resets the folders, SC, Tapjoy and AppStore.Paid, so no test
 * depends on another. State shared across steps lives in the UserService resolved from SC. The
 * tests read it to check results, and also write it directly to set up cases such as a skill on
 * cooldown or an exact coin total. AppStore.Paid decides whether billing succeeds, and
 * Tapjoy.Balance sets what the offerwall pays.
 */
using System.Linq;
using Host;
using IXNETEC;
using IXNETEC.Services;
using IXNETEC.Views;
using Melsatra;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests {
	/// The store and the bundle offer, played through the host's scene.
	public class StoreTests {
		/// <summary>
		/// Adds the "click " verb, so callers pass only "View Method" or "View#index Method". The
		/// returned screen text is what the asserts search.
		/// </summary>
		static string Click(string line) {
			return HostCommands.Run("click " + line);
		}

		[Fact]
		public void StoreSellsForGemsAndSendsAShortPlayerToTheCurrencyStore() {
			// The gem buys below use up all 130 gems, so UserGem ends at 0 and the later buy of
			// item 0 falls short.
			GameManager game = TestEnv.ReturningGame(us => { us.EarnGem(130); us.EarnCurrency("Token", 3); });
			UserService us = SC.Resolve<UserService>();
			StorePanelView store = game.ViewManager.StorePanelView;
			string screen = Click("MenuButtonView OnStoreButtonClick");
			// Every product except bundles is listed, in StoreProductList order.
			Assert.Equal(us.StoreProductList.Where(x => x.ProductType != "Bundle").Select(x => x.Name), store.List.Select(x => x.NameText.text));
			Assert.Contains("UserTokenText: \"3\"", screen);
			// Make It Rain: 5% of the office's best 5K is raised to 10K.
			Assert.Contains("\"Get 10K coins now\"", screen);
			long coins = us.CurrentUserWorldMap.UserCoin;
			// Called as the button would, to see the effect before it ends.
			store.List[0].OnBuyButtonClick();
			Assert.Single(GameObject.FindGameObjectWithTag(EffectManager.EffectParentTag).GetComponentsInChildren<SequenceObject>());
			screen = HostCommands.Screen();
			Assert.Equal(coins + 10000, us.CurrentUserWorldMap.UserCoin);
			Assert.Contains("TitleText: \"You Acquired Coins\"", screen);
			Assert.Contains("AmountText: \"+10K\"", screen);
			Click("EarnCurrencyPanelView OnConfirmButtonClick");
			Click("StorePanelView OnCloseButtonClick");
			// Tops the coins up to exactly 1,000,000, so the offer is recomputed by the 5% rule
			// above and reads 50K when the store reopens.
			us.EarnCurrency("Coin", 1000000 - us.CurrentUserWorldMap.UserCoin);
			Assert.Contains("\"Get 50K coins now\"", Click("MenuButtonView OnStoreButtonClick"));

			// Puts skill 1 on cooldown, so buying item 3 can be seen to set it back to Idle.
			us.GetUserSkill(1).ActionType = "Cooldown";
			Click("StoreElementView#3 OnBuyButtonClick");
			Assert.Equal("Idle", us.GetUserSkill(1).ActionType);
			Assert.True(store.List[3].SkillRefreshedContainer.activeSelf);
			// Once a buff item is bought, its buy button hides and its active container shows.
			foreach (int i in new[] { 1, 2 }) {
				Click("StoreElementView#" + i + " OnBuyButtonClick");
				Assert.False(store.List[i].BuyButton.gameObject.activeSelf);
				Assert.True(store.List[i].ActiveContainer.activeSelf);
			}
			Assert.Equal(new[] { "CoinHold", "Overpowered" }, us.UserBuffList.Select(x => x.BuffType));
			Assert.Equal(0, us.UserData.UserGem);

			// With no gems left, item 0 opens the currency store with the 10-gem shortfall and
			// gems_100 preselected.
			screen = Click("StoreElementView#0 OnBuyButtonClick");
			Assert.Contains("NeededAmountText: \"10\"", screen);
			Assert.Equal("gems_100", game.ViewManager.CurrencyStorePanelView.SelectedProduct.Sku);
			// The billing refuses; the purchase flag clears so the next one starts too.
			for (int i = 0; i < 2; i++) {
				Assert.Contains("\"Purchase failed. Please try again later.\"", Click("StoreElementView#0 OnBuyButtonClick"));
				Assert.False(store.IsPurchasing);
				Click("AlertPanelView OnCloseButtonClick");
			}
			// Failed billing grants nothing.
			Assert.Equal(0, us.UserData.UserGem);
		}

		[Fact]
		public void StorePaidPurchasesShareAndOfferwallGrantGems() {
			GameManager game = TestEnv.ReturningGame();
			UserService us = SC.Resolve<UserService>();
			ViewManager vm = game.ViewManager;
			Click("MenuButtonView OnStoreButtonClick");
			long gems = us.UserData.UserGem;
			// Makes billing succeed, so the real-money items 4 and 6 pay out at once.
			AppStore.Paid = true;
			Assert.Contains("AmountText: \"+100\"", Click("StoreElementView#4 OnBuyButtonClick"));
			Click("EarnCurrencyPanelView OnConfirmButtonClick");
			string screen = Click("StoreElementView#6 OnBuyButtonClick");
			Assert.Contains("BundleCoinAmountText: \"+50K\"", screen);
			Assert.Contains("BundleLearningAmountText: \"+100\"", screen);
			// The bundle result shows coin and learning amounts instead of the single currency
			// icon, and starts a 0:59 purchase cooldown.
			Assert.False(vm.EarnCurrencyPanelView.CurrencyIcon.gameObject.activeSelf);
			Assert.Contains("PurchaseCooldownText: \"0:59\"", screen);
			Click("EarnCurrencyPanelView OnConfirmButtonClick");

			// The share pays once.
			Assert.Contains("AmountText: \"+20\"", Click("StoreElementView#7 OnShareButtonClick"));
			Click("EarnCurrencyPanelView OnConfirmButtonClick");
			Assert.Contains("ShareButton is not shown", Click("StoreElementView#7 OnShareButtonClick"));
			// 120 is 100 from item 4 plus 20 from the share, so the bundle added no gems.
			Assert.Equal(gems + 120, us.UserData.UserGem);

			// The offerwall: its balance paid as gems, nothing when empty, each failure alerted.
			Tapjoy.Balance = 7;
			Assert.Contains("AmountText: \"+7\"", Click("StoreElementView#8 OnTapjoyButtonClicked"));
			Click("EarnCurrencyPanelView OnConfirmButtonClick");
			// The balance was paid out, so a second open shows no reward panel.
			Assert.DoesNotContain("EarnCurrencyPanelView", Click("StoreElementView#8 OnTapjoyButtonClicked"));
			Assert.Equal(gems + 127, us.UserData.UserGem);
			Assert.False(vm.AnimatedLoadingScreen.gameObject.activeSelf);
			// After Reset the offerwall has no content, so opening it raises an alert.
			Tapjoy.Reset();
			Assert.Contains("\"No content found. Please try again later.\"", Click("StoreElementView#8 OnTapjoyButtonClicked"));
			Click("AlertPanelView OnCloseButtonClick");
			// The close callback is called directly with each failure result and an amount of 0.
			// Each result sets its own alert text and leaves the loading screen hidden.
			vm.StorePanelView.List[8].OnCloseOfferWallCallback(TapjoyOfferwallResult.GetCurrencyFail, 0);
			Assert.Equal("Failed to check rewards. Please try again later.", vm.AlertPanelView.MessageText.text);
			vm.StorePanelView.List[8].OnCloseOfferWallCallback(TapjoyOfferwallResult.SpendCurrencyFail, 0);
			Assert.Equal("Failed to get rewards. Please try again later.", vm.AlertPanelView.MessageText.text);
			Assert.False(vm.AnimatedLoadingScreen.gameObject.activeSelf);
		}

		[Fact]
		public void BundleOfferShowsItsTermsGoesToBillingAndClosesAtZero() {
			GameManager game = TestEnv.ReturningGame();
			UserService us = SC.Resolve<UserService>();
			string screen = Click("HUDView OnBundleOfferButtonClick");
			foreach (string shown in new[] { "BundleNameText: \"Special offer\"", "ValueText: \"$30 USD value!\"", "BuyButtonText: \"$9.99 USD\"", "RemainTimeText: \"4:59 remaining\"", "Gem: \"300 Gem\"" }) {
				Assert.Contains(shown, screen);
			}
			// Paid is false after Fresh, so billing fails and IsPurchasing clears.
			Assert.Contains("\"Purchase failed. Please try again later.\"", Click("StoreProductBundlePanelView OnBuyButtonClick"));
			Assert.False(game.ViewManager.StorePanelView.IsPurchasing);
			Click("AlertPanelView OnCloseButtonClick");
			Click("StoreProductBundlePanelView OnCloseButtonClick");
			// Opened again: still one layout.
			screen = Click("HUDView OnBundleOfferButtonClick");
			// Counts the screen lines naming the layout, so reopening the offer must not add a
			// second one.
			Assert.Single(screen.Split('\n'), x => x.Trim() == "StoreProductBundle10");

			// Setting 2 seconds left and then waiting 2 runs the countdown to zero, which closes
			// the panel.
			us.RunningUserStoreProductBundle.RemainTime = 2;
			HostCommands.Wait(2);
			Assert.False(game.ViewManager.StoreProductBundlePanelView.gameObject.activeSelf);
			// Neither the button nor its countdown is left.
			Assert.DoesNotContain("BundleOffer", HostCommands.Screen());
		}
	}
}
