using System.Collections.Generic;
using System.Linq;
using IXNETEC.Business;
using UnityEngine;
using UnityEngine.UI;

namespace IXNETEC.Views {
	/// <summary>
	/// Bottom panel listing the player's skills: the office's own ones and the unique ones customs gave.
	/// A row is a GameObject "Skill_<id>" with an Image "Icon" and Texts "Name" and "Level".
	/// </summary>
	public class PlayerSkillMenuPanelView : BaseBottomPanelView {
		public VerticalLayoutGroup SkillElementGrid;
		public List<GameObject> Rows = new List<GameObject>();
		// Set by Init, so the scene's start-up CloseAllPanel does not count as the player closing the menu.
		private bool _opened;

		public void Init() {
			_opened = true;
			ClearRows(Rows);
			IEnumerable<Skill> skills = UserService.GetSkillListByWorldMapSkillType(null).Concat(UserService.GetSkillListByWorldMapSkillType("Player_Unique"));
			foreach (Skill skill in skills) {
				UserSkill userSkill = UserService.GetUserSkill(skill.SkillId);
				// A unique skill stays at level 0 until a custom gives it.
				if (userSkill.Level == 0) {
					continue;
				}
				GameObject row = AddRow(Rows, SkillElementGrid.transform, "Skill_" + skill.SkillId);
				AddChild<Image>(row, "Icon").sprite = ViewManager.IconAtlas.GetSprite(skill.Icon);
				AddChild<Text>(row, "Name").text = UserService.GetTranslatedMessage(skill.Name);
				AddChild<Text>(row, "Level").text = UserService.GetTranslatedMessage("Lv.") + " " + userSkill.Level;
			}
		}

		public void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			ViewManager.ToggleClose(this);
			ViewManager.MenuButtonView.ToggleHighlight();
		}

		/// <summary>
		/// Closing the menu is what the "PlayerSkillUpgrade" tutorial step waits for.
		/// </summary>
		public override void Close(bool transition = true) {
			bool opened = _opened;
			_opened = false;
			base.Close(transition);
			if (opened && UserService.GetUserTutorial("PlayerSkillUpgrade").ActionType == "Started") {
				TapjoyManager.TrackTutorialEventOnce(TapjoyEvent.tutorial_step_016_tapcloseplayerskill);
				UserService.CheckFinishTutorial("PlayerSkillUpgrade");
			}
		}
	}
}
