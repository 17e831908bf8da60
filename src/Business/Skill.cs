namespace IXNETEC.Business {
	public class Skill {
		public int SkillId {
			get;
			set;
		}
		
		public string Icon {
			get;
			set;
		}
		
		public float Amount {
			get;
			set;
		}

		public string Name {
			get;
			set;
		}

		/// <summary>
		/// "[AMOUNT]" in it stands for Amount as a percentage.
		/// </summary>
		public string Description {
			get;
			set;
		}

		/// <summary>
		/// Groups the skills: an office's player skills share its WorldMap.WorldMapSkillType,
		/// "Player_Unique" skills come with player customs, others belong to traders, mail or the
		/// daily bonus.
		/// </summary>
		public string WorldMapSkillType {
			get;
			set;
		}
	}
}
