/*
 * Mail action strings; Cooldown has the same text as NpcActionType.Cooldown.
 */
namespace IXNETEC.Business {
	public class MailActionType {
		public const string Present = "Present";
		public const string Cooldown = "Cooldown";
	}
}
