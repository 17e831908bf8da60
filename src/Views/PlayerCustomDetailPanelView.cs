using IXNETEC.Business;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// Read-only popup for one player customisation (like DecorationDetailPanelView); the confirm button closes it.
	/// </summary>
	public class PlayerCustomDetailPanelView : BasePanelView {
		public PlayerCustom PlayerCustom { get; set; }
		public Text TitleText;
		public Text NameText;
		public Text DescriptionText;
		public Image PlayerCustomImage;
		public Image RotateBg;
		public Image ImageRedBg;
		public Image ImageGreyBg;

		public void Init(PlayerCustom custom, bool isInEventStore) {
			PlayerCustom = custom;
			PlayerCustomImage.sprite = ViewManager.MapAtlas.GetSprite(custom.GetDisplaySpriteName());
			PlayerCustomImage.GetComponent<RectTransform>().SetSize(Converters.GetSpriteResize(PlayerCustomImage.sprite, 50, 50));
			UpdateTranslateText();
			// Red background inside the event store, grey elsewhere.
			ImageRedBg.gameObject.SetActive(isInEventStore);
			ImageGreyBg.gameObject.SetActive(!isInEventStore);
		}

		public override void UpdateTranslateText() {
			base.UpdateTranslateText();
			TitleText.text = UserService.GetTranslatedMessage(PlayerCustom.Type);
			NameText.text = UserService.GetTranslatedMessage(PlayerCustom.ItemName);
			// The skill the custom gives, its amount as a percent (0.1 shows 10).
			Skill skill = PlayerCustom.PlayerCustomSkill;
			DescriptionText.text = skill == null ? string.Empty : UserService.GetTranslatedMessage(skill.Description).Replace("[AMOUNT]", (PlayerCustom.SkillAmount * 100f).ToString());
		}

		public void OnConfirmButtonClick() {
			SoundManager.PlayButtonGeneral();
			Close();
		}

		public void Update() {
			RotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z - 0.5f);
		}
	}
}
