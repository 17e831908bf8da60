/*
 * Purchase passes the SKU to the store together with two callbacks. On payment the product is
 * looked up by SKU, granted and shown: gems by their amount, other products by their id. Either
 * way the store's purchasing flag is cleared; a failure also raises an alert.
 */
using Melsatra;
using IXNETEC.Business;
using IXNETEC.Services;
using IXNETEC.Views;
using UnityEngine.Purchasing;

namespace IXNETEC {
	/// <summary>
	/// Real-money purchases through the app store: grants the product on payment, alerts on failure.
	/// </summary>
	public class IAPService {
		public void Purchase (string sku) {
			AppStore.Purchase (sku, OnPurchased, OnPurchaseFailed);
		}

		private void OnPurchased (string sku) {
			UserService userService = SC.Resolve<UserService> ();
			ViewManager viewManager = SC.Resolve<ViewManager> ();
			StoreProduct product = userService.GetStoreProduct (sku);
			userService.GrantStoreProduct (product);
			viewManager.EarnCurrencyPanelView.Show ();
			if (product.ProductType == "Gem") {
				viewManager.EarnCurrencyPanelView.Init ("Gem", product.Amount, EarnType.IAP);
			} else {
				viewManager.EarnCurrencyPanelView.Init (product.StoreProductId);
			}
			viewManager.StorePanelView.IsPurchasing = false;
			// Committing here keeps the grant even if the app closes before the next commit.
			userService.CommitDatabase ();
		}

		private void OnPurchaseFailed (string sku, string reason) {
			ViewManager viewManager = SC.Resolve<ViewManager> ();
			viewManager.StorePanelView.IsPurchasing = false;
			viewManager.AlertPanelView.Init ("Purchase failed. Please try again later.");
			viewManager.AlertPanelView.Show ();
		}
	}
}
