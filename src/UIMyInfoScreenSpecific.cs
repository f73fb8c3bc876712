/*
 * Shows a youtuber's skill bars, with channel-specific details. initialize loads the skills, opens
 * the box and calls fillUI. In that fill, Music rows get an instrument family name and icon plus a
 * highlighted family. Cocina rows get up to three utensil icons, one per utensil family. hide only
 * closes the box.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoScreenSpecific : MonoBehaviour
{
    public GameObject BoxSkillsGO;
    public UICustomBar[] skills;
    public GameObject boxDestacado;
    public Image imageDestacado;
    public Text textDestacado;
    public Text[] skillAmount;
    public Image[] skillIcons;
    public Text[] skillName;
    public Text[] hoverUtensilios;
    public Text[] hoverUso;
    public ChangeHovers[] hoversText;

    YoutuberController youtuber;
    DAO.Youtuber_skills youtuberSkills;

    public void initialize(YoutuberController _youtuber)
    {
        youtuber = _youtuber;

        youtuberSkills = YoutuberSkillDAO.getAllYoutuberSkills(youtuber.GetID());

        BoxSkillsGO.SetActive(true);

        fillUI();
    }

    public void hide()
    {
        BoxSkillsGO.SetActive(false);
    }

    private void fillUI()
    {
        // Each bar slot shows the skill at the same index. Slots beyond the youtuber's skill count
        // are hidden.
        for (int i = 0; i < (skills.Count()); ++i)
        {
            // For Cocina, the three affect icons are hidden first, so icons from an earlier fill
            // do not remain when a skill has fewer families.
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            {
                skills[i].skillAffect[0].gameObject.SetActive(false);
                skills[i].skillAffect[1].gameObject.SetActive(false);
                skills[i].skillAffect[2].gameObject.SetActive(false);
            }

            if (i < youtuberSkills.Count())
            {
                skills[i].SetPercent(youtuberSkills[i].Skill_amount, youtuberSkills[i].Skill_cap);
                skills[i].gameObject.SetActive(true);
                skillAmount[i].text = LocaleManager.formatNumberShort(youtuberSkills[i].Skill_amount,0);

                if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
                {
                    skillName[i].text = InstrumentDAO.GetFamilyName((InstrumentDAO.InstrumentFamilyType)(int)youtuberSkills[i].Skill_type);
                    // The icon is loaded from Resources under "InstrumentFamilyIcons/" plus the
                    // family enum name.
                    skillIcons[i].sprite = Resources.Load<Sprite>("InstrumentFamilyIcons/" + (InstrumentDAO.InstrumentFamilyType)(int)youtuberSkills[i].Skill_type);
                }
                else if(Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
                {
                    var ListaIconosFamilias = IconosUtensilioSkills(youtuberSkills[i].Skill_type);

                    // Only the first three families are shown. Each one also sets the hover text
                    // at position j for this skill's slot.
                    for (int j = 0; j < ListaIconosFamilias.Count; j++)
                    {
                        if (j < 3)
                        {
                            skills[i].skillAffect[j].gameObject.SetActive(true);
                            skills[i].skillAffectIcon[j].sprite = UtensilioDAO.getUtensilioIcon(ListaIconosFamilias[j]);
                            hoversText[i].HoverText(UtensilioDAO.GetFamilyLiteralName(ListaIconosFamilias[j]),j);
                        }
                    }
                }
            }
            else
            {
                skills[i].gameObject.SetActive(false);
            }
        }

        // A Music youtuber with skills gets the highlight box. A Cocina youtuber with skills
        // leaves the box as it is. Every other case hides it, if the box is assigned.
        if(Engine.GetChannelType() == ChannelDAO.ChannelType.Music && youtuberSkills.Count() != 0)
        {
            loadFavouriteInstrument();
            boxDestacado.SetActive(true);
        }
        else if(Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina && youtuberSkills.Count() != 0)
        {
        }
        else
        {
            if(boxDestacado!=null)
                boxDestacado.SetActive(false);
        }
    }

    /// <summary>
    /// Returns one utensil id per utensil family, keeping the first utensil met for each family.
    /// For example, utensils A and B in family 1 and C in family 2 give [A, C].
    /// </summary>
    private List<long> IconosUtensilioSkills(long skilltype)
    {
        List<long> newListIcono = new List<long>();
        List<long> FamiliesId = new List<long>();

        List<DAO.Cocina_utensilio_skill> utensiliosID = UtensilioDAO.GetSkillUtensilios(skilltype);
        foreach (var id in utensiliosID)
        {
            var utensilio = UtensilioDAO.GetUtensilio(id.Id_utensilio);

            if (!FamiliesId.Contains(utensilio.Id_family))
            {
                FamiliesId.Add(utensilio.Id_family);
                newListIcono.Add(utensilio.Id);
            }
        }
        return newListIcono;
    }

    private void loadFavouriteInstrument()
    {
        InstrumentDAO.InstrumentFamilyType type;

        // The player's own youtuber uses the stored favourite family. Any other youtuber uses its
        // highest Skill_amount, and the strict comparison keeps the earliest skill on a tie. The
        // method is called only with a non-empty skill list, so index 0 is valid.
        if (youtuber.GetID() == Engine.Get().youtuber.GetID())
            type = InstrumentDAO.getFavouriteInstrumentFamily();
        else
        {
            int indexMax = 0;
            for (int i = 0; i < youtuberSkills.Count(); i++)
            {
                if (youtuberSkills[i].Skill_amount > youtuberSkills[indexMax].Skill_amount)
                    indexMax = i;                
            }
            type = (InstrumentDAO.InstrumentFamilyType)(int)youtuberSkills[indexMax].Skill_type;
        }

        // The literal key and the icon path are both built from the family enum's name.
        textDestacado.text = LocaleManager.getLiteral("name_family_" + type);
        imageDestacado.sprite = Resources.Load<Sprite>("InstrumentFamilyIcons/" + type);

    }
}
