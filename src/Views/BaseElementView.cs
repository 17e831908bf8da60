using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// A row inside a list; the list's ScrollRect is the nearest one above it.
	/// </summary>
	public class BaseElementView : BaseView {
		/// <summary>Moves the enclosing list back to its top.</summary>
		public void UpdateScrollRect() {
			ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
			if (scrollRect != null) {
				scrollRect.verticalNormalizedPosition = 1f;
			}
		}
	}
}
