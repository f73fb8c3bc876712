/*
 * Shows the last wizard step: a summary of the chosen channel type and personality, plus the name
 * and channel inputs. Each frame both inputs are reduced to ASCII letters, digits, space,
 * underscore and hyphen and cut to a maximum length. Next is enabled only when both fields are
 * non-blank. The Alt1 input fills the field last pointed at with a random value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class UICCName : MonoBehaviour
{
	public CharacterCreation cc;
	public InputField inputText;
	public InputField inputChannelName;
	public Button buttonNext;
	public Text channelTypeName;
	public Text perkTypeName;
	public Text channelDescription;
	public Text personalityDescription;
	public Image channelTypeImage;
	public Image perkTypeImage;
    public GameObject randomLegend;
	public int nameMaxLength = 30;
	public int channelNameMaxLength = 50;
	/// <summary>
	/// Each holds the last filtered text, so Update only reprocesses a field when its text differs.
	/// </summary>
	string previousInputText = string.Empty;
	string previousInputChannelName = string.Empty;
    /// <summary>
    /// 0 is the name field, 1 is the channel field, and any other value means neither. It starts at
    /// 0, so Alt1 fills the name before any pointer entry.
    /// </summary>
    int nameFocus;

	void OnEnable() {
        InputEventManager.OnAlt1 += OnRandom;

		// With mouse control, character rotation is off while this panel is shown. OnDisable turns
		// it back on only if cc exists and is active.
		if(!InputEventManager.IsGamePadControlled) {
			cc.ActiveRotateCharacter(false);
		}
	}

	void OnDisable() {
        InputEventManager.OnAlt1 -= OnRandom;

		if(!InputEventManager.IsGamePadControlled && cc && cc.gameObject.activeSelf) {
			cc.ActiveRotateCharacter(true);
		}
	}

    public void OnPointerEnter(int name_focus)
    {
        nameFocus = name_focus;

        // The random hint is visible only over the two fields that OnRandom can fill.
        if(nameFocus == 0 || nameFocus == 1)
        {
            randomLegend.SetActive(true);
        }
        else 
        {
            randomLegend.SetActive(false);
        }
    }

    public void OnRandom()
    {
        if(nameFocus == 0)
        {
            inputText.text = YoutuberController.GetRandomName(cc.avatar.sex);
        }
        else if(nameFocus == 1)
        {
            // If an exception is thrown, it is logged and the channel field keeps its text.
            try
            {
                string channel = ChannelDAO.GetRandomChannelName();
                inputChannelName.text = channel;
            }
            catch(System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }

	public void RefreshData() {
		channelTypeName.text = ChannelDAO.GetChannelTypeName(Engine.InitialChannelType);
		perkTypeName.text = YoutuberDAO.GetPerkName(cc.selectedPerks);

		channelTypeImage.sprite = ChannelDAO.GetChannelTypeSprite(Engine.InitialChannelType);
		perkTypeImage.sprite = YoutuberDAO.GetPerkSprite(cc.selectedPerks);

		// The key is the lowercased perk name plus "_hover_good". A channel type outside the four
		// cases below keeps the earlier description.
		personalityDescription.text = LocaleManager.getLiteral(cc.selectedPerks.ToString().ToLower()+"_hover_good");

		switch(Engine.InitialChannelType) {
			case ChannelDAO.ChannelType.Cocina:
				channelDescription.text = LocaleManager.getLiteral("_descripcion_canal_cocina");
				break;
			case ChannelDAO.ChannelType.Gaming:
				channelDescription.text = LocaleManager.getLiteral("_descripcion_canal_juegos");
				break;
			case ChannelDAO.ChannelType.Music:
				channelDescription.text = LocaleManager.getLiteral("_descripcion_canal_musica");
				break;
			case ChannelDAO.ChannelType.Fashion:
				channelDescription.text = LocaleManager.getLiteral("_descripcion_canal_moda");
				break;
		}


	}

	void Update() {
		if(!previousInputText.Equals(inputText.text)) {
			// For example, "Ana!" becomes "Ana". A 35-character name is cut to 30 by default. The
			// filtered text is written back, so it matches on the next frame and is not processed
			// again.
			previousInputText = Regex.Replace(inputText.text, @"[^a-zA-Z0-9 _-]", string.Empty);
			if(previousInputText.Length > nameMaxLength) {
				previousInputText = previousInputText.Substring(0, nameMaxLength);
			}
			inputText.text = previousInputText;
		}

		if(!previousInputChannelName.Equals(inputChannelName.text)) {
			previousInputChannelName = Regex.Replace(inputChannelName.text, @"[^a-zA-Z0-9 _-]", string.Empty);
			if(previousInputChannelName.Length > channelNameMaxLength) {
				previousInputChannelName = previousInputChannelName.Substring(0, channelNameMaxLength);
			}
			inputChannelName.text = previousInputChannelName;
		}

		// A field holding only whitespace keeps Next disabled.
		buttonNext.interactable = inputText.text.Trim() != string.Empty && inputChannelName.text.Trim() != string.Empty;
    }
}
