using UnityEngine;

namespace IXNETEC {
	/// <summary>
	/// Marks a spot of the office floor that characters walk to.
	/// </summary>
	public class IsoSpot : MonoBehaviour {
	}
}
