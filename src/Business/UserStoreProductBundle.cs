using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// The timed offer of a "Bundle" product; it runs while RemainTime is above 0.
	/// </summary>
	public class UserStoreProductBundle : NotifyObject {
		private int _remainTime;
		
		[PrimaryKey]
		public int StoreProductId {
			get;
			set;
		}
		
		public int RemainTime { get { return _remainTime; } set { SetProperty(ref _remainTime, value); } }
		
		[Ignore]
		public StoreProduct StoreProduct {
			get;
			set;
		}
	}
}
