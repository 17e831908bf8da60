/*
 * Shows a timed offer for one product bundle. Init loads the bundle's content prefab by product
 * id, fills the name, value and price texts, and subscribes to the remaining time. The panel
 * closes itself when that time reaches zero. Buying uses the same IsPurchasing flag as the store
 * rows, and the background spins a little each frame.
 */
using UnityEngine;
using IXNETEC.Business;
using UnityEngine.UI;
using Melsatra;

namespace IXNETEC.Views
{
	/// <summary>
	/// Store product bundle panel view.
	/// </summary>
	public class StoreProductBundlePanelView : BasePanelView
	{
		public GameObject RotateBg;
		public GameObject ProductContainer;
		public Text RemainTimeText;
		public Text BundleNameText;
		public Text ValueText;
		public Text BuyButtonText;

		/// <summary>
		/// English templates that are translated first and then filled with string.Format.
		/// </summary>
		private const string RemainStr = "{0} remaining";
		private const string ValueStr = "{0} value!";


		public UserStoreProductBundle UserStoreProductBundle
		{
			get;
			set;
		}

		public void Init(UserStoreProductBundle userStoreProductBundle)
		{
			UserStoreProductBundle = userStoreProductBundle;
			// The prefab path ends with the product id, so id 7 loads "StoreProductBundle7"; if no
			// prefab is found, the content area stays empty.
			var storeBundle = Resources.Load("Views/UI/StoreProductBundle/StoreProductBundle" + UserStoreProductBundle.StoreProductId) as GameObject;
			if (storeBundle != null)
			{
				var go = GameObject.Instantiate(storeBundle);
				go.GetComponent<RectTransform>().SetParent(ProductContainer.transform);
				go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.GetComponent<BasePanelView>().UpdateTranslateText();
			}
			// The label's current text is used as the translation key.
			BundleNameText.text = UserService.GetTranslatedMessage(BundleNameText.text);
			var valueTextTemplate = UserService.GetTranslatedMessage(StoreProductBundlePanelView.ValueStr);
			// A BundleValue of 20 fills the template as "$20 USD value!" in English.
			ValueText.text = string.Format(valueTextTemplate, "$" + UserStoreProductBundle.StoreProduct.BundleValue + " USD");
			BuyButtonText.text = "$" + UserStoreProductBundle.StoreProduct.PurchaseCost.ToString() + " USD";

			AddDisposable(
				PropertyWeakSubscription.Subscribe(this.UserStoreProductBundle, () => UserStoreProductBundle.RemainTime, OnRemainTimeChanged)
				);

			// Called once directly so the countdown shows before the first change notification.
			OnRemainTimeChanged();

			UpdateTranslateText();
		}

		public void OnRemainTimeChanged()
		{
			var remainStrTemplate = UserService.GetTranslatedMessage(StoreProductBundlePanelView.RemainStr);
			RemainTimeText.text = string.Format(remainStrTemplate, Converters.UnitTimerText(UserStoreProductBundle.RemainTime));
			// Updates the text first and then closes the panel once the offer has expired.
			if(UserStoreProductBundle.RemainTime == 0)
			{
				Close();
			}
		}

		public void OnBuyButtonClick()
		{
			SoundManager.PlayButtonBuy();
			if (!ViewManager.StorePanelView.IsPurchasing)
			{
				ViewManager.StorePanelView.IsPurchasing = true;
				SC.Resolve<IAPService>().Purchase(UserStoreProductBundle.StoreProduct.Sku);
			}
		}

		public void OnCloseButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			Close();
		}

		public void Update()
		{
			// Lowers the z rotation by one degree per frame, so the spin speed depends on the
			// frame rate.
			RotateBg.transform.localEulerAngles = new Vector3(0,0,RotateBg.transform.localEulerAngles.z -1);
		}
	}
	
}
