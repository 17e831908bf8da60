/*
 * Shows or hides a backup-restore prompt and reports the choice to the callback given to Init:
 * true for Restore, false for No Thanks. Without a callback, clicks do nothing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using IXNETEC;
using System;

namespace IXNETEC.Views {
	public class iCloudBackupRestorePanelView : MonoBehaviour {
		private Action<bool> _panelCB;

		public void Init (Action<bool> cb) {
			_panelCB = cb;
		}

		public void OnBtnNoThanksClick () {
			if (_panelCB != null) {
				_panelCB(false);
			}
		}

		public void OnBtnRestoreClick () {
			if (_panelCB != null) {
				_panelCB(true);
			}
		}

		public void Show () {
			gameObject.SetActive(true);
		}

		public void Close () {
			gameObject.SetActive(false);
		}
	}
}
