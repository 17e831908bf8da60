/*
 * NPC action state strings, each equal to its constant's name. Cooldown has the same text as
 * MailActionType.Cooldown, so a bare string does not show which of the two sets it belongs to.
 */
namespace IXNETEC.Business {
	public class NpcActionType {
		public const string Cooldown = "Cooldown";
		public const string ComeTransition = "ComeTransition";
		public const string Active = "Active";
		public const string Complete = "Complete";
		public const string LeaveTransition = "LeaveTransition";
		public const string StandbyComeTransition = "StandbyComeTransition";
		public const string StandbyLeaveTransition = "StandbyLeaveTransition";
		public const string Standby = "Standby";
		public const string BribeSuccess = "BribeSuccess";
		public const string BribeFail = "BribeFail";
	}
}
