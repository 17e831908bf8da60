/*
 * Animation state names; unlike the other constant sets, these values are lower-case.
 */
namespace IXNETEC.Business {
	public class PlayerCustomAnimationState {
		public const string AnimateIdleState = "idle";
		public const string AnimateSitState = "sit";
		public const string AnimateWalkState = "walk";
		public const string AnimateKneeFailState = "kneefail";
	}
}
