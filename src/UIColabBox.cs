/*
 * Shows one collaborator row: photo, level, name and the skill matching the tool's technique. init
 * stores the collaborator and the parent, and onSelectColab passes the collaborator to that
 * parent, so init must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColabBox : MonoBehaviour
{
	public Image colabIcon;
	public Text colabName;
	public Text colabLevel;
	public Text skillName;
	public Image skillIcon;
	public Text skillLevel;
	public Slider skillBar;
	public GameObject selectedGO;
	YoutuberController colab;
	BaseGameData.ToolData toolInfo;
	UIDesafioCocinaColab uiParent;
	public void init(YoutuberController _colab, bool selected, BaseGameData.ToolData _toolInfo, UIDesafioCocinaColab _uiParent) {
		colab = _colab;
		toolInfo = _toolInfo;
		uiParent = _uiParent;

		selectedGO.SetActive(selected);

		// The photo is assigned inside the callback, not when this line runs.
		Game.instance.youtubeGen.GetPhoto(colab, 
			delegate (Sprite photo, Object data) {
				colabIcon.sprite = photo;
			}, null);

		colabLevel.text = colab.mainLevel.ToString();
		colabName.text = YoutuberDAO.GetYoutuber(colab.GetID()).Name;

		DAO.Youtuber_skill skill = YoutuberSkillDAO.getYoutuberSkill(colab.GetID(), toolInfo.IdTechnique);
		// The bar shows the fractional part of the skill. For example, 3.75 gives a bar of 0.75
		// and the label "3". At or above the cap the bar is full.
		skillBar.value = skill.Skill_amount - (int) skill.Skill_amount;
		if (skill.Skill_amount >= skill.Skill_cap) {
			skillBar.value = 1f;
		}
		skillLevel.text = ((int) skill.Skill_amount).ToString();
		skillName.text = UtensilioDAO.GetSkillName(skill.Skill_type);
		skillIcon.sprite = UtensilioDAO.getSkillIcon(skill.Skill_type);

	}

	public void onSelectColab() {
		uiParent.onSelectColab(colab);
	}

}
