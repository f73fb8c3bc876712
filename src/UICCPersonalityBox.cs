/*
 * Shows one selectable personality perk. Start takes the Image and Button from the same object.
 * Fill sets the localized title and the hover text, using keys made from the lowercased perk name.
 * OnClick selects the perk and enables the parent's Next button. OnHover shows the description
 * after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UICCPersonalityBox : MonoBehaviour {
    public Text title;
    public UnityEngine.UI.Image image;

    public Toggle toggle;
    [HideInInspector]
    public Button button;
    [HideInInspector]
    public Image img;

    public CharacterCreation cc;
    public UICCPersonality uiPersonality;
    public Text hoverTextRight;
    public Text hoverText;
    public Color colorNormal;
    public Color colorSelected = Color.green;
    [HideInInspector]
    public YoutuberDAO.Perks perk;

    public bool selectedByDefault;

    void Start() {
        img = GetComponent<Image>();
        button = GetComponent<Button>();
        button.interactable = true;
    }

    /// <summary>
    /// A perk named X uses the keys "x" and "x_hover_good". The toggle is written only when its
    /// value differs.
    /// </summary>
    public void Fill(YoutuberDAO.Perks perk, bool selected)
    {
        title.text = LocaleManager.getLiteral(perk.ToString().ToLower());
        this.perk = perk;
        hoverTextRight.text = LocaleManager.getLiteral(perk.ToString().ToLower()+"_hover_good");
        if(selected != toggle.isOn) {
            toggle.isOn = selected;
            button.interactable = true;
        }
    }

    public void OnHover()
    {
        StartCoroutine(DelayDescriptionText());
    }

    /// <summary>
    /// Clears the text, waits 0.1 seconds, triggers the "Show" animation and then copies in the
    /// description.
    /// </summary>
    IEnumerator DelayDescriptionText()
    {
        hoverText.text = string.Empty;
        yield return new WaitForSeconds(0.1f);

        hoverText.gameObject.GetComponent<Animator>().SetTrigger("Show");
        hoverText.text = hoverTextRight.text;
    }

    public void OnClick()
    {
        // Only acts when not already selected. It disables this box's button, stores the perk,
        // turns the toggle on and enables Next.
        if(!toggle.isOn) {
            button.interactable = false;
            cc.selectedPerks = perk;
            toggle.isOn = true;
            uiPersonality.buttonNext.interactable = true;
        }
    }
}
