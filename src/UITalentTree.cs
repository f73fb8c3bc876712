/*
 * Redraws every talent box when the screen is enabled and after each successful rank up, matching
 * boxes to talents by id; boxes with no matching talent are left as they were.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITalentTree : MonoBehaviour
{
    public Text talentPoints;
    public UITalent[] talentBoxes;
    public GameObject padboxActivesAction;

    void OnEnable()
    {
        UpdateData();
    }

    public void rankUp(Talent talentToLevel)
    {
        // The screen is redrawn only when the controller reports success.
        if (Game.instance.GetEngine().talentController.rankUp(talentToLevel.id))
        UpdateData();
    }

    public void UpdateData()
    {
        Dictionary<TalentTree.TalentType, Talent> talentsData = Game.instance.GetEngine().talentController.talentTree.talentsData;
        talentPoints.text = (Game.instance.GetEngine().youtuber.talentPoints).ToString();
        foreach (KeyValuePair<TalentTree.TalentType, Talent> entry in talentsData)
        {
            foreach (UITalent talentBox in talentBoxes)
            {
                if (entry.Value != null && talentBox.talentID == entry.Value.id)
                {
                    talentBox.UpdateData(entry.Value, padboxActivesAction);
                    // The callback is installed again on each redraw and replaces the earlier one.
                    talentBox.SetRankUp(delegate (object data)
                    {
                        Talent dataTalent = (Talent)data;
                        rankUp(dataTalent);
                    });
                }
            }


        }
    }
}
