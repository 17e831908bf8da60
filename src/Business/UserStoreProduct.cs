using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A product the player has bought or claimed (a consumable bundle, the Facebook share).
	/// </summary>
	public class UserStoreProduct {
		[PrimaryKey]
		public int StoreProductId {
			get;
			set;
		}
		
		public int RemainCooldownTime {
			get;
			set;
		}
	}
}
