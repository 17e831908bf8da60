/*
 * Displays one decoration's image, translated name, description and type title. The background is
 * red when the panel is opened from the event store and grey otherwise. Update spins the rotating
 * background half a degree per frame.
 */
using System;
using System.Linq.Expressions;
using Melsatra;
using IXNETEC.Business;
using IXNETEC.Common.LangResources;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace IXNETEC.Views
{
    public class DecorationDetailPanelView : BasePanelView
    {
        public Decoration Decoration { get; set; }
        public Text TitleText;
        public Text NameText;
        public Text DescriptionText;
        public Image DecorationImage;
        public Image RotateBg;
        public Image ImageRedBg;
        public Image ImageGreyBg;

        public void Init(Decoration decoration, bool isInEventStore = true)
        {
            Decoration = decoration;
            DecorationImage.sprite = ViewManager.GetDecorationSprite(decoration);

            // The image rect is sized from the sprite with Converters.GetSpriteResize and a 50 by
            // 50 target.
            DecorationImage.GetComponent<RectTransform>().SetSize(Converters.GetSpriteResize(DecorationImage.sprite, 50, 50));
            NameText.text = UserService.GetTranslatedMessage(decoration.Name);
            DescriptionText.text = UserService.GetTranslatedMessage(decoration.Description);
            // The decoration type string serves as the title's translation key.
            TitleText.text = UserService.GetTranslatedMessage(Decoration.DecorationType);
            UpdateTranslateText();
            ImageRedBg.gameObject.SetActive(isInEventStore);
            ImageGreyBg.gameObject.SetActive(!isInEventStore);
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();

        }

        public override void Close(bool transition = true)
        {
            base.Close(transition);
        }

        public void Update()
        {
            RotateBg.transform.localEulerAngles = new Vector3(0f, 0f, RotateBg.transform.localEulerAngles.z + 0.5f);
        }
    }
}
