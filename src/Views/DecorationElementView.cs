/*
 * One row of the decoration menu, for a single decoration slot type. It watches the slot's
 * DecorationId through a weak subscription. On each change it switches between the empty and
 * filled layouts, loads the decoration sprite from the map atlas and refreshes the translated
 * texts. The switch button opens the menu that picks another decoration for this slot.
 */
using System;
using System.Linq.Expressions;
using Melsatra;
using IXNETEC.Business;
using IXNETEC.Common.LangResources;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views
{
    public class DecorationElementView : BaseElementView
    {
        public Image DecorationImage;
        public Text DecorationNameText;
        public Text DecorationDescriptionText;
        public Text DecorationTypeText;

        public UserDecorationType UserDecorationType { get; set; }

        public GameObject EmptyContainer;
        public GameObject DecorationContainer;

        public void Init(UserDecorationType userDecorationType)
        {
            UpdateScrollRect();
            UserDecorationType = userDecorationType;
            Resubscribe();
            UpdateTranslateText();
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            UpdateDecorationNameAndDescription();
        }

        /// <summary>
        /// The subscription is registered as a disposable so the owning menu can clear it on close.
        /// The handler is called once right away so the row matches the current state without
        /// waiting for a change. Each call adds a subscription, so calls should follow a
        /// ClearDisposables.
        /// </summary>
        public void Resubscribe()
        {
            AddDisposable(PropertyWeakSubscription.Subscribe<UserDecorationType, int>(UserDecorationType, () => UserDecorationType.DecorationId,
                    OnDecorationIdChanged));
            OnDecorationIdChanged();
        }

        public void OnDecorationIdChanged()
        {
            EmptyContainer.SetActive(UserDecorationType.Decoration == null);
            DecorationContainer.SetActive(UserDecorationType.Decoration != null);

            if (UserDecorationType.Decoration != null)
            {
                // The display image name is tried with false first; if the atlas has no sprite
                // under that name, the name from true is used.
                var decorationName = UserDecorationType.Decoration.GetDisplayImageName(false);
                var sprite = ViewManager.MapAtlas.GetSprite(decorationName);

                if (sprite == null)
                {
                    decorationName = UserDecorationType.Decoration.GetDisplayImageName(true);
                    sprite = ViewManager.MapAtlas.GetSprite(decorationName);
                }

                DecorationImage.sprite = sprite;

                DecorationImage.GetComponent<RectTransform>().SetSize(Converters.GetSpriteResize(DecorationImage.sprite, 24, 24));

                UpdateDecorationNameAndDescription();
            }

            // The type label is updated even when the slot is empty.
            DecorationTypeText.text = UserService.GetTranslatedMessage(UserDecorationType.DecorationType);
        }

        private void UpdateDecorationNameAndDescription()
        {
            if (UserDecorationType.Decoration != null)
            {
                DecorationNameText.text = UserService.GetTranslatedMessage(UserDecorationType.Decoration.Name);
                DecorationDescriptionText.text = UserService.GetTranslatedMessage(UserDecorationType.Decoration.Description);
            }
        }

        public void OnSwitchButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            // Show is called before Init on the switch menu.
            ViewManager.SwitchDecorationMenuPanelView.Show();
            ViewManager.SwitchDecorationMenuPanelView.Init(UserDecorationType);
        }
    }
}
