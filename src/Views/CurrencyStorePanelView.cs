using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using IXNETEC.Business;

namespace IXNETEC.Views {
	/// <summary>
	/// Opens when the player lacks a currency: the packs that sell it for real money, the first pack
	/// that covers the amount needed marked and scrolled to. Each row buys its pack (StoreElementView).
	/// </summary>
	public class CurrencyStorePanelView : BasePanelView {
		public Text NeededAmountText;
		public ScrollRect ScrollRect;
		public VerticalLayoutGroup Grid;
		public StoreElementView ElementPrefab;
		public GameObject SelectedMarker;

		public List<StoreElementView> List = new List<StoreElementView>();

		public StoreProduct SelectedProduct {
			get;
			private set;
		}

		public void Init(string currencyType, int amount) {
			// The template row stays hidden: its Update needs a product.
			ElementPrefab.gameObject.SetActive(false);
			SelectedMarker.transform.SetParent(transform);
			foreach (StoreElementView element in List) {
				element.transform.SetParent(null);
				Destroy(element.gameObject);
			}
			List<StoreProduct> products = UserService.StoreProductList
				.Where(x => x.ProductType == currencyType && x.PurchaseType == "IAP").OrderBy(x => x.Amount).ToList();
			List = products.Select(CreateElementView).ToList();

			// Packs of 100 and 500 for 150 needed: the 500 one. Short of every pack: the largest.
			SelectedProduct = products.FirstOrDefault(x => x.Amount >= amount) ?? products.LastOrDefault();
			int index = products.IndexOf(SelectedProduct);
			SelectedMarker.SetActive(index >= 0);
			if (index >= 0) {
				SelectedMarker.transform.SetParent(List[index].transform);
			}
			ScrollRect.verticalNormalizedPosition = List.Count > 1 ? 1f - index / (float)(List.Count - 1) : 1f;
			NeededAmountText.text = Converters.ShortenNumberText(amount);
		}

		private StoreElementView CreateElementView(StoreProduct product) {
			StoreElementView element = Instantiate(ElementPrefab, Grid.transform);
			element.transform.localScale = Vector3.one;
			element.gameObject.SetActive(true);
			element.Init(product);
			return element;
		}

		public void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			Close();
		}
	}
}
