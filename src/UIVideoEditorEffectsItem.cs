/*
 * Represents one effect card in the video editor. FillData stores the effect record and editor,
 * formats the name and picks the icon and colour by skill. Clicking moves the card into or out of
 * the editor's effect slot through VideoEditManager, and CheckCanBuy greys the card out when
 * isAvailable fails.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIVideoEditorEffectsItem : MonoBehaviour 
{
	public Text effect_name;
	public Text render_points;
	public Image effect_icon;
	public Text benefit;
	public Sprite[] skillIcons;
	public GameObject disabledImage;

	[HideInInspector]
	public DAO.Video_editor_effects effectData;

	public VideoEditManager editor;

	bool hasChanged;

	Camera cameraUI;


	public Image skillImageColor;
	public Color[] skillColor;

	public bool active;
	public void FillData(DAO.Video_editor_effects data, VideoEditManager _editor)
	{
		this.effectData = data;
		this.editor = _editor;

		string effectName = LocaleManager.getLiteral(data.Name);

		// Only single-word names change. Names of 7 to 10 characters get "... " after the sixth,
		// and names of 11 or more get it after the eighth, keeping the whole word; a 9-letter word
		// shows 6 letters, "... ", then the last 3.
		if(!effectName.Contains(" "))
		{

			if(effectName.Length >= 7 && effectName.Length <= 10)
			{
				effectName = effectName.Substring(0,6) + "... " + effectName.Substring(6);
			}
			else if(effectName.Length >= 11)
			{
				effectName = effectName.Substring(0,8) + "... " + effectName.Substring(8);
			}
		}

		effect_name.text = effectName;
		render_points.text = "" + effectData.Render_points;
		// Skill is 1-based: Skill 1 uses skillIcons[0] and skillColor[0].
		effect_icon.sprite = skillIcons[effectData.Skill-1];
		benefit.text = ""+effectData.Improvement;

		skillImageColor.color = skillColor[effectData.Skill - 1];
		active = false;
	}
	
	/// <summary>
	/// Takes the UI camera from the first active TMonitor in the game's object list.
	/// </summary>
	void OnEnable()
	{
		TMonitor monitor = Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.isActiveAndEnabled) as TMonitor;
		
		cameraUI = monitor.uiCam;

	}

	public void CheckCanBuy()
	{
		if (isAvailable())
		{
			disabledImage.SetActive(false);
			GetComponent<Button>().interactable = true;
		}
		else
		{
			disabledImage.SetActive(true);
			GetComponent<Button>().interactable = false;
		}
	}
	
	public bool isAvailable()
	{
		// Available when the effect's cost is no more than the editor's remaining render points
		// and fewer than 5 effects are placed.
		return effectData.Render_points <= editor.GetRestingRenderPoints()  && editor.EffectSlotsCount < 5;
	}

	/// <summary>
	/// Clicking a placed card removes it. An unplaced card is placed only when isAvailable, and
	/// focus then moves to the next available effect or else to the publish button.
	/// </summary>
	public void ButtonClick()
	{
		if(active)
		{
			editor.RemoveEffect(this);
		}
		else
		{
			if(isAvailable())
			{
				editor.EffectDrop(this);
				
				if(!editor.ui_video_editor.MoveCursorToFirstEffectAvailable())
				{
					editor.ui_video_editor.MoveCursorToPublishVideo();
				}
			}
		}
	}
}
