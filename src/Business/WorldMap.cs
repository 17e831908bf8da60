namespace IXNETEC.Business {
	/// <summary>
	/// An office. UnlockRequirement "Coin" unlocks it with UnlockAmount coins of the office
	/// UnlockByWorldMapIdCurrency; "Locked" cannot be unlocked yet.
	/// </summary>
	public class WorldMap {
		public int WorldMapId {
			get;
			set;
		}

		public int Sequence {
			get;
			set;
		}

		public string DisplayName {
			get;
			set;
		}

		public string Location {
			get;
			set;
		}

		public string IconName {
			get;
			set;
		}

		public string CoinIconSpriteName {
			get;
			set;
		}

		public string UnlockRequirement {
			get;
			set;
		}

		public long UnlockAmount {
			get;
			set;
		}

		public int UnlockByWorldMapIdCurrency {
			get;
			set;
		}

		public bool IsHidden {
			get;
			set;
		}

		public string WorldMapSkillType {
			get;
			set;
		}

		/// <summary>
		/// Share of a trader-recommended investment that the trader lends in this office (0: no
		/// marginal trading).
		/// </summary>
		public float MarginRate {
			get;
			set;
		}
	}
}
