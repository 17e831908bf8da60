/*
 * Data record for one bubble text row, keyed by BubbleTextId, with unvalidated auto-properties.
 */
namespace IXNETEC.Business {
	public class BubbleText {
		public int BubbleTextId {
			get;
			set;
		}
		
		public string BubbleTextType {
			get;
			set;
		}
		
		public string BubbleCharacterType {
			get;
			set;
		}
		
		public int TraderId {
			get;
			set;
		}
		
		public string Text {
			get;
			set;
		}
		
	}
}
