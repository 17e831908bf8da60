/*
 * NPC text category strings, each equal to its constant's name.
 */
namespace IXNETEC.Business {
	public class NpcTextType {
		public const string PoliceIntro = "PoliceIntro";
		public const string PoliceBriberySuccess = "PoliceBriberySuccess";
		public const string PoliceBriberyFail = "PoliceBriberyFail";
		public const string TraderAccuse = "TraderAccuse";
	}
}
