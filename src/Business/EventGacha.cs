/*
 * Data record for one event gacha entry. Chance is a weight that EventData.GetRandomEventGacha
 * subtracts in turn, so the weights need not add up to 1.
 */
namespace IXNETEC.Business {
	public class EventGacha {
		public EventGacha() {
		}
		
		public int EventGachaId {
			get;
			set;
		}
		
		public string ItemName {
			get;
			set;
		}
		
		public string ItemRareType {
			get;
			set;
		}
		
		public string ItemType {
			get;
			set;
		}
		
		public int ItemId {
			get;
			set;
		}
		
		public string EventCode {
			get;
			set;
		}
		
		public int EventId {
			get;
			set;
		}
		
		public float Chance {
			get;
			set;
		}
	}
}
