/*
 * Shows a situation card with two random, distinct modifiers and drives its recording animation.
 * Fill picks the two modifier numbers. For each, it builds a CardsDAO.SituationModifier from the
 * situation and renders it as a coloured badge, keeping the values in public fields. The start,
 * stop and end recording methods change the animator and badge visibility afterwards.
 * startRecording reads situation.Section, so it needs Fill with a non-null card first.
 */
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UISituationBox : MonoBehaviour
{
	public static CameraWebCamRealtimeRT cameraweb;

	public Animator anim;

	public Image modifier1_bg;
	public Image modifier1_icon;
	public Text modifier1_value;

	public Image modifier2_bg;
	public Image modifier2_icon;
	public Text modifier2_value;

	public Color[] skill_colors;
	public Sprite[] skill_icons;

	[HideInInspector]
	public int modifier1;

	[HideInInspector]
	public int modifier2;

	[HideInInspector]
	public CardsDAO.SituationModifier modifier1_values;

	[HideInInspector]
	public CardsDAO.SituationModifier modifier2_values;

	[HideInInspector]
	public Situation_card situation;


	public void Fill(Situation_card sit){
		situation = sit;

		if (situation!=null){
			// The two draws give distinct numbers in 1..3: modifier1 = 2 with a drawn 2 becomes 3,
			// while a drawn 1 stays 1.
			modifier1 = Random.Range(1, 4);
			modifier2 = Random.Range(1, 3);
			if (modifier2 >= modifier1) modifier2 ++;

			modifier1_values = showModifier(modifier1_bg,modifier1_icon,modifier1_value,modifier1);
			modifier2_values = showModifier(modifier2_bg,modifier2_icon,modifier2_value,modifier2);
		}
		else{
			// Only the badges are hidden here; the modifier fields keep their earlier values.
			modifier1_bg.gameObject.SetActive(false);
			modifier2_bg.gameObject.SetActive(false);
		}
	}
	
	private CardsDAO.SituationModifier showModifier(Image bg, Image icon, Text text, int modifier){
		CardsDAO.SituationModifier mod_values = getModifierValues(modifier);
		// A badge is shown only when the skill is positive and fits inside both the colour and
		// icon arrays; otherwise it is hidden, but the values are still returned.
		if (mod_values.skill > 0 && skill_colors.Length>=mod_values.skill && skill_icons.Length>=mod_values.skill){
			bg.gameObject.SetActive(true);
			bg.color = skill_colors[mod_values.skill-1];
			icon.sprite = skill_icons[mod_values.skill-1];
			// The label is the operation followed by the value.
			text.text = "" + mod_values.operation + mod_values.value;
		}
		else {
			bg.gameObject.SetActive(false);
		}
		return mod_values;
	}

	private CardsDAO.SituationModifier getModifierValues(int modifier){
		CardsDAO.SituationModifier mod = new CardsDAO.SituationModifier();	
		mod.setSituationModifierValues(situation, modifier);
		return mod;
	}

	public void endRecording(){
		modifier1_bg.gameObject.SetActive(false);
		modifier2_bg.gameObject.SetActive(false);
	}

	public void startRecording(){
		anim.SetTrigger("Active");


		// Section is 1-based, so section 1 takes marco_colors[0].
		GetComponent<Image>().color = UICardBox.marco_colors[situation.Section-1];
	}

	public void stopRecording(){
		anim.SetTrigger("Disable");
	}
}
