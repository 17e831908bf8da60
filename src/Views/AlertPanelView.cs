using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// A message for the player with a close button.
	/// </summary>
	public class AlertPanelView : BasePanelView {
		public Text MessageText;

		public void Init(string message) {
			MessageText.text = UserService.GetTranslatedMessage(message);
		}

		public void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			Close();
		}
	}
}
