namespace IXNETEC.Business {
	public class StoreProduct {
		public int StoreProductId {
			get;
			set;
		}
		
		public string Name {
			get;
			set;
		}
		
		public string Description {
			get;
			set;
		}
		
		public string Icon {
			get;
			set;
		}
		
		/// <summary>
		/// "Coin", "CoinHold", "Overpowered", "RefreshSkill", "Gem" (gem pack), "ConsumableBundle" or
		/// "Bundle" (the timed offer, kept out of the store list).
		/// </summary>
		public string ProductType {
			get;
			set;
		}
		
		/// <summary>
		/// "IAP", "FacebookShare", "TapjoyOfferwall" or a currency type.
		/// </summary>
		public string PurchaseType {
			get;
			set;
		}
		
		public float PurchaseCost {
			get;
			set;
		}
		
		public long Amount {
			get;
			set;
		}
		
		public string Sku {
			get;
			set;
		}
		
		public float BundleValue {
			get;
			set;
		}
		
		/// <summary>
		/// Seconds: a ConsumableBundle's wait after a purchase, a Bundle offer's running time.
		/// </summary>
		public int CooldownTime {
			get;
			set;
		}
	}
}
