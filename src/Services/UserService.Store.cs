using System.Collections.Generic;
using System.Linq;
using IXNETEC.Business;
using IXNETEC.Models;

namespace IXNETEC.Services {
	/// <summary>
	/// Store: products, buffs, consumable bundle cooldowns, the timed bundle offer, the Facebook share flag.
	/// </summary>
	public partial class UserService {
		private Dictionary<int, UserStoreProduct> _userStoreProducts;
		private Dictionary<int, UserStoreProductBundle> _userStoreProductBundles;

		public IEnumerable<StoreProduct> StoreProductList {
			get { return Data.StoreProducts; }
		}

		public List<UserBuff> UserBuffList {
			get;
			private set;
		}

		/// <summary>The bundle offer that runs now (the HUD shows its button), null when none.</summary>
		public UserStoreProductBundle RunningUserStoreProductBundle {
			get { return _userStoreProductBundles.Values.FirstOrDefault(x => x.RemainTime > 0); }
		}

		partial void LoadStore () {
			UserDatabase.CreateTable<UserStoreProduct> ();
			UserDatabase.CreateTable<UserBuff> ();
			UserBuffList = UserDatabase.Load<UserBuff> ();
			_userStoreProducts = UserDatabase.Load<UserStoreProduct> ().ToDictionary (x => x.StoreProductId);
			// Each "Bundle" product is offered once, for its CooldownTime, from the first start on.
			var bundles = Data.StoreProducts.Where (x => x.ProductType == "Bundle").ToDictionary (x => x.StoreProductId);
			_userStoreProductBundles = LoadRows (x => x.StoreProductId, bundles.Keys, id => new UserStoreProductBundle { StoreProductId = id, RemainTime = bundles[id].CooldownTime });
			foreach (UserStoreProductBundle offer in _userStoreProductBundles.Values) {
				offer.StoreProduct = bundles[offer.StoreProductId];
			}
		}

		partial void TickStore () {
			foreach (UserStoreProduct row in _userStoreProducts.Values.Where (x => x.RemainCooldownTime > 0)) {
				row.RemainCooldownTime--;
				UserDatabase.Save (row);
			}
			foreach (UserStoreProductBundle offer in _userStoreProductBundles.Values.Where (x => x.RemainTime > 0)) {
				offer.RemainTime--;
				UserDatabase.Save (offer);
			}
		}

		public StoreProduct GetStoreProduct (string sku) {
			return Data.StoreProducts.FirstOrDefault (x => x.Sku == sku);
		}

		public UserStoreProduct GetUserStoreProduct (int storeProductId) {
			UserStoreProduct row;
			_userStoreProducts.TryGetValue (storeProductId, out row);
			return row;
		}

		public UserStoreProductBundle GetUserStoreProductBundle (int storeProductId) {
			UserStoreProductBundle row;
			_userStoreProductBundles.TryGetValue (storeProductId, out row);
			return row;
		}

		public IEnumerable<StoreProductBundle> GetStoreProductBundleList (int storeProductId) {
			return Data.StoreProductBundles.Where (x => x.StoreProductId == storeProductId);
		}

		/// <summary>Turns on the product's buff (CoinHold, Overpowered): one buff row per product.</summary>
		public void AddUserBuff (StoreProduct storeProduct) {
			UserBuff buff = UserBuffList.FirstOrDefault (x => x.StoreProductId == storeProduct.StoreProductId);
			if (buff == null) {
				buff = new UserBuff { StoreProductId = storeProduct.StoreProductId };
				UserBuffList.Add (buff);
			}
			buff.Amount = storeProduct.Amount;
			buff.BuffType = storeProduct.ProductType;
			UserDatabase.Save (buff);
		}

		/// <summary>The share is claimed once: a UserStoreProduct row of the FacebookShare product.</summary>
		public bool IsStorePanelFacebookShareCompleted () {
			return Data.StoreProducts.Any (x => x.PurchaseType == "FacebookShare" && _userStoreProducts.ContainsKey (x.StoreProductId));
		}

		public void SetStorePanelFacebookShareCompleted () {
			foreach (StoreProduct product in Data.StoreProducts.Where (x => x.PurchaseType == "FacebookShare")) {
				UserDatabase.Save (GetOrAddUserStoreProduct (product.StoreProductId));
			}
		}

		/// <summary>
		/// A paid (IAP) product: gem pack → gems; bundle → each of its rows (a consumable bundle then
		/// waits its CooldownTime, a timed offer ends). The player counts as paying from now on.
		/// </summary>
		public void GrantStoreProduct (StoreProduct storeProduct) {
			if (storeProduct.ProductType == "Gem") {
				EarnGem (storeProduct.Amount);
			}
			foreach (StoreProductBundle bundle in GetStoreProductBundleList (storeProduct.StoreProductId)) {
				EarnCurrency (bundle.CurrencyType, bundle.Amount);
			}
			if (storeProduct.ProductType == "ConsumableBundle") {
				UserStoreProduct row = GetOrAddUserStoreProduct (storeProduct.StoreProductId);
				row.RemainCooldownTime = storeProduct.CooldownTime;
				UserDatabase.Save (row);
			}
			UserStoreProductBundle offer = GetUserStoreProductBundle (storeProduct.StoreProductId);
			if (offer != null) {
				offer.RemainTime = 0;
				UserDatabase.Save (offer);
			}
			UserStats.Paid = true;
			UserDatabase.Save (UserStats);
		}

		private UserStoreProduct GetOrAddUserStoreProduct (int storeProductId) {
			UserStoreProduct row = GetUserStoreProduct (storeProductId);
			if (row == null) {
				row = new UserStoreProduct { StoreProductId = storeProductId };
				_userStoreProducts.Add (storeProductId, row);
			}
			return row;
		}
	}
}
