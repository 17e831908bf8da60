namespace IXNETEC.Business {
	public class TraderDialog {
		public int TraderId {
			get;
			set;
		}

		/// <summary>
		/// "Buy" for a recommendation.
		/// </summary>
		public string Type {
			get;
			set;
		}

		public string Dialog {
			get;
			set;
		}
	}
}
