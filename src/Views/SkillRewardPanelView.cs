/*
 * Fills a reward panel for a daily bonus skill, identified by a numeric skill id. Init loads the
 * icon, builds the translated effect text and duration line, and then refreshes translations; the
 * close handler plays a click sound and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;


namespace IXNETEC.Views
{
	// ReSharper disable once UnusedMember.Global
	/// <summary>
	/// Shown after clicked reward button for pre-time time getting rewards
	/// </summary>
	public class SkillRewardPanelView : BasePanelView
	{
		public Image SkillIcon;
		public Text SkillText;
		public Text SkillDurationText;
		
		//------------------------------------------------------------------------------------
		private const int OneDayInSecond = 60 * 60 * 24;
		
		//------------------------------------------------------------------------------------
		public void Init(int skillId)
		{
			Debug.Log("Skill: " + skillId);
			string skillText = string.Empty;
			// Icon sprite names follow the pattern skill_<id>, so id 501 loads "skill_501" from
			// the icon atlas.
			SkillIcon.sprite = ViewManager.IconAtlas.GetSprite(string.Format("skill_{0}", skillId));
			// Only ids 501 to 504 have effect text, and any other id leaves the skill text empty.
			// The amount is multiplied by 100 so that a fraction appears as a percentage in
			// [AMOUNT].
			switch(skillId)
			{
			case 501:
				skillText = UserService.GetTranslatedMessage("Recovering money with gems is reduced by [AMOUNT]%").Replace("[AMOUNT]", (UserService.GetDailyBonusSkillAmount(501)*100).ToString());
				break;
			case 504:
				skillText = UserService.GetTranslatedMessage("All investments refresh time reduced by [AMOUNT]%").Replace("[AMOUNT]", (UserService.GetDailyBonusSkillAmount(504)*100).ToString());
				break;
			case 503:
				skillText = UserService.GetTranslatedMessage("All Trader Accuracy increase by [AMOUNT]%").Replace("[AMOUNT]", (UserService.GetDailyBonusSkillAmount(503)*100).ToString());
				break;
			case 502:
				skillText = UserService.GetTranslatedMessage("Marginal Traders can borrow [AMOUNT]%").Replace("[AMOUNT]", (UserService.GetDailyBonusSkillAmount(502)*100).ToString());
				break;
			}
			SkillText.text = string.Format(skillText, UserService.GetDailyBonusSkillAmount(skillId)*100);
			// The translated template takes the buff length in hours at {0}.
			SkillDurationText.text = string.Format(UserService.GetTranslatedMessage("for {0} hours"), UserService.GetDailyBonusSkillBuffHours(skillId));
			
			UpdateTranslateText();
		}

		public void OnCloseButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			Close();
		}
	}
}
