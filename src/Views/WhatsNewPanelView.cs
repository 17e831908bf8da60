/*
 * Shows the version notes panel. It sets the version title, sizes the log area to fit its text,
 * and translates each element in the grid. It also stores an optional callback that runs after the
 * close button closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using IXNETEC;
using IXNETEC.Business;

namespace IXNETEC.Views {
	public class WhatsNewPanelView : BasePanelView {
		public LayoutElement LogElement;
		public Text LogTitleText;
		public Text LogText;
		public GameObject Grid;
		private Action _cb;

		public WhatsNewPanelView () : base() {}

		public void Init (Action onCloseCallback = null) {
			LogTitleText.text = "Version " + IXNETECApplicationDetails.CurrentDetails.ApplicationVersion;	
			// The minimum height follows the text, so 200 units of text give a height of 233.
			LogElement.minHeight = LogText.preferredHeight + 33f;

			WhatsNewElementView[] list = Grid.GetComponentsInChildren<WhatsNewElementView>();
			if (list != null) {
				foreach (WhatsNewElementView wnev in list) {
					wnev.Init();
				}
			}
			UpdateTranslateText ();
			// A later Init replaces the stored callback; null means closing runs nothing extra.
			_cb = onCloseCallback;
		}

		public void OnCloseButtonClick () {
			SoundManager.PlayButtonGeneral();
			Close (true);
			ViewManager.UpdateBgOverlay();
			if (_cb != null) {
				_cb();
			}
		}

		public void OnFacebookButtonClick () {
			SoundManager.PlayButtonGeneral();
			Application.OpenURL("https://www.facebook.com/examplegamepage/");
		}

		public void OnEVLBannerClick () {
			SoundManager.PlayButtonGeneral();
			Application.OpenURL(AppsFlyerService.EVLTrackingLinkURL);
		}
	}
}
