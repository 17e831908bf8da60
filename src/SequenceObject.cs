using UnityEngine;
using DG.Tweening;

namespace IXNETEC {
	/// <summary>
	/// Holds a running tween sequence so it can be stopped before its object goes.
	/// </summary>
	public class SequenceObject : MonoBehaviour {
		public Sequence Sequence;

		public void ClearSequence() {
			if (Sequence != null) {
				Sequence.Kill();
				Sequence = null;
			}
		}
	}
}
