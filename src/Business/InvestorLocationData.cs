namespace IXNETEC.Business {
	/// <summary>
	/// One point of an investor's flight: at Ratio (0 start, 1 arrival) the plane is over the office
	/// WorldMapId. An investor's points are listed in ascending Ratio.
	/// </summary>
	public class InvestorLocationData {
		public int InvestorId {
			get;
			set;
		}

		public float Ratio {
			get;
			set;
		}

		public int WorldMapId {
			get;
			set;
		}
	}
}
