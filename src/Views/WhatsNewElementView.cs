using UnityEngine;
using UnityEngine.UI;
using IXNETEC;

namespace IXNETEC.Views {
	public class WhatsNewElementView : BaseView {
		public enum PlatformEnum {
			All,
			Android,
			Ios,
		};
		public Text TitleText;
		public Text TaglineText;
		public Text DescriptionText;
		public PlatformEnum Platform;
		public WhatsNewElementView() : base() {}

		public void Init () {
			TitleText.text = UserService.GetTranslatedMessage(TitleText.text);
			TaglineText.text = UserService.GetTranslatedMessage(TaglineText.text);
			DescriptionText.text = UserService.GetTranslatedMessage(DescriptionText.text).Replace("[NEW_LINE]", "\n");

			#if UNITY_ANDROID
			if (Platform == PlatformEnum.Ios) {
				gameObject.SetActive(false);
			}
			#elif UNITY_IOS
			if (Platform == PlatformEnum.Android) {
				gameObject.SetActive(false);
			}
			#endif
		}
	}
}
