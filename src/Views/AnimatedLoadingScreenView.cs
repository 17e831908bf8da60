using UnityEngine;

namespace IXNETEC.Views {
	/// <summary>
	/// The spinning loading screen over everything while the game waits (e.g. for the offerwall).
	/// </summary>
	public class AnimatedLoadingScreenView : BaseView {
		public GameObject Spinner;

		/// <summary>
		/// false hides the screen.
		/// </summary>
		public void Show(bool show = true) {
			gameObject.SetActive(show);
		}

		private void Update() {
			// One turn per second.
			Spinner.transform.localEulerAngles = new Vector3(0, 0, Spinner.transform.localEulerAngles.z - 360f * Time.deltaTime);
		}
	}
}
