using System.Collections.Generic;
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

		// Rows built in code, for the lists that have no element prefab: the old rows go, a new one
		// is a named object under parent, and its parts named children.
		protected static void ClearRows(List<GameObject> rows) {
			foreach (GameObject old in rows) {
				old.transform.SetParent(null);
				Destroy(old);
			}
			rows.Clear();
		}
		protected static GameObject AddRow(List<GameObject> rows, Transform parent, string name) {
			GameObject row = new GameObject(name);
			row.transform.SetParent(parent);
			rows.Add(row);
			return row;
		}
		protected static T AddChild<T>(GameObject row, string name) where T : Component {
			GameObject child = new GameObject(name);
			child.transform.SetParent(row.transform);
			return child.AddComponent<T>();
		}
	}
}
