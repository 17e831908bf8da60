/*
 * Customization slot strings, plus an array of all four in declaration order;
 * PlayerCustom.GetDisplaySpriteName builds a name for each.
 */
namespace IXNETEC.Business {
	public class PlayerCustomType {
		public const string Accessory = "Accessory";
		public const string Head = "Head";
		public const string Body = "Body";
		public const string Fire = "Fire";
		
		public static readonly string[] PlayerCustomTypeArr = new string[]{
			Accessory,
			Head,
			Body,
			Fire
		};
	}
}
