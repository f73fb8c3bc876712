/*
 * Fills a hover panel with a life objective's localized title and description, its target for the
 * current tier, and a reward line chosen from the player's perk.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UILifeObjHover : MonoBehaviour
{
    public Text title;
    public Text statType;
    public Text statReward;
    public Text description;

    public Text objective;
    public Text progress;

    public void FillData(Life_objective lobj)
    {
        title.text = LocaleManager.getLiteral(lobj.Objetivo + "_title");
        description.text = LocaleManager.getLiteral(lobj.Objetivo + "_desc");
        // The reward category's enum name is shown as the stat type text.
        statType.text = getRewardText().ToString();
        // The perk reward is scaled to a percentage, so a value of 0.5 shows as "50%".
        statReward.text = Game.instance.GetEngine().lifeObjectives.GetPerkreward(true) * 100f + "%";

        objective.text = LocaleManager.getLiteral(lobj.Objetivo + "_title");
        // Milestone lists one target per tier separated by ';', and the objective's current tier
        // picks the entry shown.
        progress.text = lobj.Milestone.Split(';')[Game.instance.GetEngine().lifeObjectives.GetObjectiveTier(lobj.Objetivo)];
    }

    /// <summary>
    /// Maps the player's perk to its reward category; both Superstar and any unlisted perk give
    /// PercentageVideoViews.
    /// </summary>
    LifeObjectivesDAO.Recompensas getRewardText()
    {
        YoutuberDAO.Perks perk = Game.instance.GetEngine().youtuber.perks;

        if (perk == YoutuberDAO.Perks.Superstar)
            return LifeObjectivesDAO.Recompensas.PercentageVideoViews;

        if (perk == YoutuberDAO.Perks.Ricachon)
            return LifeObjectivesDAO.Recompensas.VideoRewrds;

        if (perk == YoutuberDAO.Perks.Enrollado)
            return LifeObjectivesDAO.Recompensas.FriendsProgress;

        if (perk == YoutuberDAO.Perks.Lumbreras)
            return LifeObjectivesDAO.Recompensas.StudyTime;

        if (perk == YoutuberDAO.Perks.Juerguista)
            return LifeObjectivesDAO.Recompensas.PartyReward;

        if (perk == YoutuberDAO.Perks.Romantico)
            return LifeObjectivesDAO.Recompensas.MoreThanFriendsProgress;

        return LifeObjectivesDAO.Recompensas.PercentageVideoViews;
    }
}
