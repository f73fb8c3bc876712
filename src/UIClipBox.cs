/*
 * Shows one action card in the UI: its name plus up to two skill badges, each an icon and a point
 * count. Fill is the only entry point; a null card just hides the card root and returns, so the
 * card field still holds the previously shown card.
 */
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIClipBox : MonoBehaviour
{
    public Image skill;       
    public Text skillPoints;      
    public Image skill2;      
    public Text skill2Points;

    public Text desc;                 

    public Sprite[] skillIcons;

    public GameObject cardFull;

    public Action_card card;


    /// <summary>
    /// Each skill slot is handled the same way: a positive skill id shows its badge, and zero or
    /// less hides it and shows "-" for its points.
    /// </summary>
    public void Fill(Action_card _card) {
        if (_card == null)
        {
            cardFull.SetActive(false);
            return;
        }
        else
        {
            cardFull.SetActive(true);
        }

        card = _card;

        desc.text = CardsDAO.GetCardName(card.Id);

        if (card.Skill > 0)
        {
            skill.gameObject.SetActive(true);
            // Skill ids are 1-based, so skill 3 uses skillIcons[2]; skillIcons needs at least as
            // many entries as the highest id.
            skill.sprite = skillIcons[card.Skill-1];
            skillPoints.text = "" + card.Skill_points;
        }
        else
        {
            skill.gameObject.SetActive(false);
            skillPoints.text = "-";
        }

        if (card.Skill2 > 0)
        {
            skill2.gameObject.SetActive(true);
            skill2.sprite = skillIcons[card.Skill2-1];
            skill2Points.text = "" + card.Skill2_points;
        }
        else
        {
            skill2.gameObject.SetActive(false);
            skill2Points.text = "-";
        }
    }
}
