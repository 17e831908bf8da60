// Stands in for the app store behind Unity IAP (UnityEngine.Purchasing): it never takes payment unless Paid is set.
using System;

namespace UnityEngine.Purchasing {
	public static class AppStore {
		// Only a test's own call sets this.
		public static bool Paid { get; set; }

		public static void Purchase(string sku, Action<string> onPurchased, Action<string, string> onFailed) {
			if (Paid) {
				onPurchased(sku);
			} else {
				onFailed(sku, "Payment declined");
			}
		}
	}
}
