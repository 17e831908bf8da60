/*
 * Holds one path step for a character: spot, animation, facing and a teleport flag. Update
 * replaces every field except the teleport flag.
 */
using UnityEngine;
using IXNETEC;

namespace IXNETEC.Views {
	public class CharacterPathObject {
		public IsoSpot IsoSpot;
		public string AnimationName;
		public Vector3 Facing;
		public bool Teleport;

		public CharacterPathObject (IsoSpot isoSpot, string animationName, Vector3 facing, bool teleport) {
			IsoSpot = isoSpot;
			AnimationName = animationName;
			Facing = facing;
			Teleport = teleport;
		}

		public void Update (IsoSpot isoSpot, string animationName, Vector3 facing) {
			IsoSpot = isoSpot;
			AnimationName = animationName;
			Facing = facing;
		}
	}
}
