using System.Collections.Generic;
using IXNETEC.Business;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// Picks the decoration of one slot among those of its type. Row i (GameObject "Decoration<i>", Image
	/// "Image", Texts "Name" and "Status") is picked by OnDecorationSelectClick(i) and shown in detail by
	/// OnDecorationDetailClick(i).
	/// </summary>
	public class SwitchDecorationMenuPanelView : BasePanelView {
		public Text TitleText;
		public VerticalLayoutGroup DecorationElementGrid;
		public List<GameObject> Rows = new List<GameObject>();

		public UserDecorationType UserDecorationType { get; set; }
		public List<Decoration> Decorations { get; set; }

		public void Init(UserDecorationType slot) {
			UserDecorationType = slot;
			Decorations = UserService.GetDecorationList(slot.DecorationType);
			ClearRows(Rows);
			for (int i = 0; i < Decorations.Count; i++) {
				GameObject row = AddRow(Rows, DecorationElementGrid.transform, "Decoration" + i);
				Image image = AddChild<Image>(row, "Image");
				image.sprite = ViewManager.GetDecorationSprite(Decorations[i]);
				image.GetComponent<RectTransform>().SetSize(Converters.GetSpriteResize(image.sprite, 24, 24));
				AddChild<Text>(row, "Name");
				AddChild<Text>(row, "Status");
			}
			UpdateTranslateText();
		}

		/// <summary>Each row's name, and "Equipped", "Owned" or the price.</summary>
		public override void UpdateTranslateText() {
			base.UpdateTranslateText();
			TitleText.text = UserService.GetTranslatedMessage(UserDecorationType.DecorationType);
			for (int i = 0; i < Rows.Count; i++) {
				Decoration decoration = Decorations[i];
				Rows[i].transform.GetChild(1).GetComponent<Text>().text = UserService.GetTranslatedMessage(decoration.Name);
				string status = decoration.DecorationId == UserDecorationType.DecorationId ? UserService.GetTranslatedMessage("Equipped")
					: UserService.IsUserDecorationOwned(decoration) ? UserService.GetTranslatedMessage("Owned")
					: Converters.ShortenNumberText(decoration.CurrencyAmount) + " " + UserService.GetTranslatedMessage(decoration.CurrencyType);
				Rows[i].transform.GetChild(2).GetComponent<Text>().text = status;
			}
		}

		/// <summary>
		/// Puts the decoration in the slot (buying it first when not owned); the slot's row in the
		/// decoration menu redraws from DecorationId. Short of currency, an alert shows instead.
		/// </summary>
		public void OnDecorationSelectClick(int index) {
			Decoration decoration = Decorations[index];
			bool owned = UserService.IsUserDecorationOwned(decoration);
			if (UserService.SetUserDecoration(UserDecorationType, decoration)) {
				if (owned) {
					SoundManager.PlayButtonGeneral();
				} else {
					SoundManager.PlayButtonBuy();
					TapjoyManager.LogGetDecoration(decoration);
				}
				InvokeCommitDatabase();
				Close();
			} else {
				SoundManager.PlayButtonNegative();
				ViewManager.AlertPanelView.Init("Not enough " + decoration.CurrencyType);
				ViewManager.AlertPanelView.Show();
			}
		}

		public void OnDecorationDetailClick(int index) {
			SoundManager.PlayButtonGeneral();
			ViewManager.DecorationDetailPanelView.Show();
			ViewManager.DecorationDetailPanelView.Init(Decorations[index], false);
		}

		public void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			Close();
		}
	}
}
