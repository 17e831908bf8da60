/*
 * Data record for one player customization item, plus helpers that read its string fields. Unlock
 * checks compare UnlockType with PlayerCustomUnlockType constants. Gender checks treat Both as a
 * match for either gender. Sprite names are built from ImageName and Type.
 */
namespace IXNETEC.Business {
	public class PlayerCustom {
		public int PlayerCustomId {
			get;
			set;
		}
		
		public int Sequence {
			get;
			set;
		}
		
		public string ItemName {
			get;
			set;
		}
		
		public string Gender {
			get;
			set;
		}
		
		public string Type {
			get;
			set;
		}
		
		public int SkillId {
			get;
			set;
		}
		
		public float SkillAmount {
			get;
			set;
		}
		
		public int SkillRank {
			get;
			set;
		}
		
		public string UnlockType {
			get;
			set;
		}
		
		public string UnlockValue {
			get;
			set;
		}
		
		public string ImageName {
			get;
			set;
		}
		
		public Skill PlayerCustomSkill {
			get;
			set;
		}
		
		/// <summary>
		/// An Achievement unlock returns 0 without parsing. Otherwise a failed parse, including a
		/// null value, leaves 0: "1500" gives 1500 and "abc" gives 0.
		/// </summary>
		public long GetIntUnlockValue () {
			if (UnlockType == PlayerCustomUnlockType.Achievement) {
				return 0L;
			}

			long ret = 0L;
			long.TryParse (UnlockValue, out ret);
			return ret;
		}
		
		/// <summary>
		/// True for the MaxCoin, Achievement, Event and Daily unlock kinds; Coin, Gem and Learning
		/// give false. MaxCoin's stored text is "Max Coin", with a space.
		/// </summary>
		public bool IsClaimCustom () {
			return UnlockType == PlayerCustomUnlockType.MaxCoin || UnlockType == PlayerCustomUnlockType.Achievement || UnlockType == PlayerCustomUnlockType.Event || UnlockType == PlayerCustomUnlockType.Daily;
		}

		public bool IsCoin () {
			return UnlockType == PlayerCustomUnlockType.Coin;
		}

		public bool IsGem () {
			return UnlockType == PlayerCustomUnlockType.Gem;
		}
		
		public bool IsLearning () {
			return UnlockType == PlayerCustomUnlockType.Learning;
		}
		
		/// <summary>
		/// Both counts as male, so an item can match ForMale and ForFemale at the same time.
		/// </summary>
		public bool ForMale () {
			return Gender == PlayerCustomGender.Male || Gender == PlayerCustomGender.Both;
		}
		
		public bool ForFemale () {
			return Gender == PlayerCustomGender.Female || Gender == PlayerCustomGender.Both;
		}
		
		/// <summary>
		/// ImageName "hat01" with Type Accessory gives "hat01_accessory_front_3"; any Type outside
		/// the four known values gives an empty string.
		/// </summary>
		public string GetDisplaySpriteName() {
			string displayImageName = string.Empty;
			if (Type == PlayerCustomType.Accessory) {
				displayImageName = string.Format("{0}_accessory_front_3", ImageName);
			} else if (Type == PlayerCustomType.Fire) {
				displayImageName = string.Format("{0}_1", ImageName);
			} else if (Type == PlayerCustomType.Head) {
				displayImageName = string.Format("{0}_head_front_3", ImageName);
			} else if (Type == PlayerCustomType.Body) {
				displayImageName = string.Format("{0}_stand_body_front_3", ImageName);
			}
			return displayImageName;
		}
	}
}
