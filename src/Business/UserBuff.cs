using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A buff bought in the store, one per product: BuffType is the product's type once bought.
	/// </summary>
	public class UserBuff : NotifyObject {
		private string _buffType = "None";
		
		[PrimaryKey]
		public int StoreProductId {
			get;
			set;
		}
		
		public string BuffType { get { return _buffType; } set { SetProperty(ref _buffType, value); } }
		
		public long Amount {
			get;
			set;
		}
	}
}
