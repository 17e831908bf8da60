namespace IXNETEC.Business {
	/// <summary>
	/// A tutorial step. NextTutorialName starts when this one finishes (empty: none).
	/// </summary>
	public class Tutorial {
		public string TutorialName {
			get;
			set;
		}

		public string NextTutorialName {
			get;
			set;
		}

		/// <summary>
		/// Tapjoy event sent (once) when the step starts; empty for none.
		/// </summary>
		public string StartEvent {
			get;
			set;
		}

		/// <summary>
		/// The step shows the trader recommendation, so one is made when it starts.
		/// </summary>
		public bool RecommendTrader {
			get;
			set;
		}
	}
}
