using SQLite;

namespace IXNETEC.Business {
	/// <summary>
	/// A mailbox slot: "Cooldown" counts RemainTime down to the next mail, "Present" holds Mail.
	/// </summary>
	public class UserMail {
		[PrimaryKey]
		public int UserMailId {
			get;
			set;
		}

		public string ActionType {
			get;
			set;
		}

		public int RemainTime {
			get;
			set;
		}

		public int MailId {
			get;
			set;
		}

		[Ignore]
		public Mail Mail {
			get;
			set;
		}

		public bool AdsWatched {
			get;
			set;
		}
	}
}
