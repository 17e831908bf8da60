using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A decoration slot of one office. DecorationId 0 is an empty slot.
	/// </summary>
	public class UserDecorationType : NotifyObject {
		private int _decorationId;
		
		/// <summary>
		/// WorldMapId * 100 + the slot's index in DecorationType.DecorationTypeArr.
		/// </summary>
		[PrimaryKey]
		public int UserDecorationTypeId {
			get;
			set;
		}
		
		public int WorldMapId {
			get;
			set;
		}
		
		public string DecorationType {
			get;
			set;
		}
		
		public int DecorationId { get { return _decorationId; } set { SetProperty(ref _decorationId, value); } }
		
		[Ignore]
		public Decoration Decoration {
			get;
			set;
		}
	}
}
