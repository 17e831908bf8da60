/*
 * Gacha item kind strings, each equal to its constant's name.
 */
namespace IXNETEC.Business {
	public class EventGachaItemType {
		public const string Decoration = "Decoration";
		public const string Trader = "Trader";
		public const string PlayerCustom = "PlayerCustom";
	}
}
