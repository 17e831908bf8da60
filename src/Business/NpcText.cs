/*
 * Data record for one NPC text line, linked to a trader by TraderId.
 */
namespace IXNETEC.Business {
	public class NpcText {

		public int NpcTextId {
			get;
			set;
		}
		
		public int TraderId {
			get;
			set;
		}
		
		public string NpcTextType {
			get;
			set;
		}
		
		public string Text {
			get;
			set;
		}
	}
}
