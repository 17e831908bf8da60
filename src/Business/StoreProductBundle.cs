namespace IXNETEC.Business {
	/// <summary>
	/// One currency reward of a bundle product.
	/// </summary>
	public class StoreProductBundle {
		public int StoreProductBundleId {
			get;
			set;
		}
		
		public int StoreProductId {
			get;
			set;
		}
		
		public string CurrencyType {
			get;
			set;
		}
		
		public long Amount {
			get;
			set;
		}
	}
}
