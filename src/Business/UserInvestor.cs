using System.Collections.Generic;
using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// An investor's flight: ActionType "Cooldown" while flying to TargetWorldMapId (ActionRemainTime
	/// of OrgCoolDownTime seconds left), "Arrived" while visiting (ActionRemainTime left).
	/// </summary>
	public class UserInvestor : NotifyObject {
		private string _actionType;

		[PrimaryKey]
		public int InvestorId {
			get;
			set;
		}

		public string ActionType { get { return _actionType; } set { SetProperty(ref _actionType, value); } }

		public float ActionRemainTime {
			get;
			set;
		}

		public float OrgCoolDownTime {
			get;
			set;
		}

		[Ignore]
		public Investor Investor {
			get;
			set;
		}

		[Ignore]
		public List<InvestorLocationData> InvestorLocationDataList {
			get;
			set;
		}

		/// <summary>
		/// The office at the end of the route.
		/// </summary>
		[Ignore]
		public int TargetWorldMapId {
			get { return InvestorLocationDataList[InvestorLocationDataList.Count - 1].WorldMapId; }
		}

		[Ignore]
		public string DisplayIconStr {
			get { return Investor.ImageName; }
		}
	}
}
