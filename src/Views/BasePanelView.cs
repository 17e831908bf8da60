using UnityEngine;
using DG.Tweening;

namespace IXNETEC.Views {
	/// <summary>
	/// A panel that is shown and closed; the overlay behind panels follows.
	/// </summary>
	public class BasePanelView : BaseView {
		public const float TransitionSeconds = 0.2f;

		public void Show(bool transition = true) {
			gameObject.SetActive(true);
			if (transition) {
				transform.localScale = Vector3.one * 0.8f;
				transform.DOScale(Vector3.one, TransitionSeconds).SetEase(Ease.OutExpo);
			}
			ViewManager.UpdateBgOverlay();
		}
		public virtual void Close(bool transition = true) {
			transform.localScale = Vector3.one;
			gameObject.SetActive(false);
			ViewManager.UpdateBgOverlay();
		}
	}
}
