/*
 * Data record for one decoration, plus a helper that chooses the image name to show. Price,
 * discount range, earned currency, skill and theme values are plain auto-properties. Only
 * GetDisplayImageName has logic, and it picks a suffix based on DecorationType.
 */
namespace IXNETEC.Business {
	public class Decoration {
		public int DecorationId {
			get;
			set;
		}
		
		public int PrefabId {
			get;
			set;
		}
		
		public string Name {
			get;
			set;
		}
		
		public int Sequence {
			get;
			set;
		}
		
		public string Description {
			get;
			set;
		}
		
		public string SellDialog {
			get;
			set;
		}
		
		public string DecorationType {
			get;
			set;
		}
		
		public bool CanRemove {
			get;
			set;
		}
		
		public bool Default {
			get;
			set;
		}
		
		public bool TraderOnly {
			get;
			set;
		}
		
		public string Image {
			get;
			set;
		}
		
		public string Prefab {
			get;
			set;
		}
		
		public string CurrencyType {
			get;
			set;
		}
		
		public long CurrencyAmount {
			get;
			set;
		}
		
		public float MinDiscount {
			get;
			set;
		}
		
		public float MaxDiscount {
			get;
			set;
		}
		
		public string EarnCurrencyType {
			get;
			set;
		}
		
		public int EarnCurrencyAmount {
			get;
			set;
		}
		
		public int EarnCooldownTime {
			get;
			set;
		}
		
		public float DecorationTraderChance {
			get;
			set;
		}
		
		public int ThemeId {
			get;
			set;
		}
		
		public int SkillId {
			get;
			set;
		}
		
		public float SkillAmount {
			get;
			set;
		}
		
		public int SkillRank {
			get;
			set;
		}
		
		public int WorldMapId {
			get;
			set;
		}
		
		public bool NewPlayerOnly {
			get;
			set;
		}
		
		/// <summary>
		/// Desk, Computer and Chair add "_front" (Image "desk01" gives "desk01_front"). Boss Spot
		/// adds "_chair" only when isBossChair is true. Every other type, including a null
		/// DecorationType, returns Image unchanged.
		/// </summary>
		public string GetDisplayImageName(bool isBossChair = false) {
			// The constants are fully qualified because a property with the same name is in scope
			// here.
			switch (DecorationType) {
				case IXNETEC.Business.DecorationType.Desk:
				case IXNETEC.Business.DecorationType.Computer:
				case IXNETEC.Business.DecorationType.Chair:
						return Image + "_front";
				case IXNETEC.Business.DecorationType.BossSpot:
					if (isBossChair) {
						return Image + "_chair";
					}
					return Image;
				default:
					return Image;
			}
		}
	}
}
