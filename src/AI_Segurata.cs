/*
 * Runs a security guard. When SecurityBreach is called, the guard checks one objective and clears
 * wantedRotationReached so Update turns it toward player 0. On arriving, Update shows a pass or
 * deny popup built from localized keys and fires the matching animator trigger. It also schedules
 * RotateBack, which starts the turn back to the facing captured at Init. After a pass,
 * hasAllowedTalk stops Update for good.
 */
using UnityEngine;

public class AI_Segurata : AI_Base
{
    public enum ObjectiveType {
        NumFollowers,
        HaveConsole,
        HaveGamesForConsole
    }

    public PlayerStateManager myVIP;
    /// <summary>
    /// Both flags start true, so Update does nothing until SecurityBreach starts a turn.
    /// </summary>
    private bool wantedRotationReached = true;
    private bool backToStartingRotation = true;

    /// <summary>
    /// Stores the forward vector from Init rather than a rotation. It is turned back into one with
    /// LookRotation.
    /// </summary>
    Vector3 startingRotation;

    public int valueObjective;
    public ObjectiveType objective;
    string text;

    public bool mayTalkWithClient;
    private bool hasAllowedTalk;
    
    public override void Init()
    {
        base.Init();

        startingRotation = transform.forward;
    }

    private void Update()
    {
        // After a pass, this check returns every frame, so the guard stays turned toward the
        // player.
        if (((Game.instanceLight != null) && Game.instance.loading) || hasAllowedTalk) { return; }
        
        if (!wantedRotationReached)
        {
            // The turn counts as finished when RotateUpdate returns true.
            if (manager.currentState.RotateUpdate(Quaternion.LookRotation(Game.instance.player[0].transform.position - transform.position)))
            {
                wantedRotationReached = true;

                // Clears backToStartingRotation after 2.5 seconds, which starts the else-branch
                // that turns the guard back.
                Invoke(nameof(RotateBack), 2.5f);


                if (mayTalkWithClient)
                {
                    string text;

                    // The key is built from the enum name, for example segurata_yes_NumFollowers.
                    // Its placeholder is filled below.
                    string texto = "segurata_yes_" + objective.ToString();

                    if(objective == ObjectiveType.HaveConsole)
                    {
                        // For the console objectives, valueObjective is used as a gaming platform
                        // id. The platform's full name fills the name placeholder.
                        DAO.Gaming_platform gp = DAO.DAOExcel.Gaming_platform.getByid(valueObjective);
                        string consoleName = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gp.Id));
                        texto = LocaleManager.getLiteral(texto, "name", consoleName);
                    }
                    else if (objective == ObjectiveType.HaveGamesForConsole)
                    {
                        DAO.Gaming_platform gp = DAO.DAOExcel.Gaming_platform.getByid(valueObjective);
                        string consoleName = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gp.Id));
                        texto = LocaleManager.getLiteral(texto, "name", consoleName);
                    }
                    else if (objective == ObjectiveType.NumFollowers)
                    {
                        // For NumFollowers, the formatted count fills the n placeholder.
                        texto = LocaleManager.getLiteral(texto, "n", LocaleManager.formatNumber(valueObjective));
                    }

                    text = texto;

                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("segurata_yes"), text, AssetsLoader.Instance.GetImage("Store/Other/segurata_face").sprite, null);
                    manager.AnimatorSetTrigger("security_pass");
                    hasAllowedTalk = true;
                }
                else
                {

                    // The deny text uses segurata_no_desc_ plus the enum name, with the same
                    // placeholder rules as the pass text.
                    string texto = "segurata_no_desc_" + objective.ToString();
                    if (objective == ObjectiveType.HaveConsole || objective == ObjectiveType.HaveGamesForConsole)
                    {
                        DAO.Gaming_platform gp = DAO.DAOExcel.Gaming_platform.getByid(valueObjective);
                        string consoleName = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gp.Id));
                        texto = LocaleManager.getLiteral(texto, "name", consoleName);
                    }
                    else if (objective == ObjectiveType.NumFollowers)
                    {
                        texto = LocaleManager.getLiteral(texto, "n", LocaleManager.formatNumber(valueObjective));
                    }
                    text = texto;

                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("segurata_no"), text, AssetsLoader.Instance.GetImage("Store/Other/segurata_face").sprite, null);
                    manager.AnimatorSetTrigger("security_stop");
                }

            }
        }
        else if (!backToStartingRotation)
        {
            if (manager.currentState.RotateUpdate(Quaternion.LookRotation(startingRotation)))
            {
                backToStartingRotation = true;
            }
        }
    }

    private void RotateBack()
    {
        backToStartingRotation = false;
    }

    /// <summary>
    /// Returns true when the requirement is not met. For example, with valueObjective 1000 and 800
    /// subscribers, result is false and the method returns true. The guard then turns and shows the
    /// deny popup.
    /// </summary>
    public bool SecurityBreach(Transform vip)
    {
        bool result = false;
        switch (objective)
        {
            case ObjectiveType.NumFollowers:
                result = ChannelDAO.total_subscribers >= valueObjective;
                break;
            case ObjectiveType.HaveConsole:
                DAO.Gaming_platforms_owneds platforms = GamingPlatformDAO.GetPlatformsOwned();
                // Passes if any owned platform has an id equal to valueObjective.
                foreach (DAO.Gaming_platforms_owned gpo in platforms)
                {
                    if (gpo.Id_platform == valueObjective)
                    {
                        result = true;
                        break;
                    }
                }
                break;
            case ObjectiveType.HaveGamesForConsole:
                result = GamingGamesOwnedDAO.HasGameForConsole(valueObjective);
                break;
            // An unknown objective leaves result false, which is treated as a breach.
            default:

                break;
        }

        mayTalkWithClient = result;

        wantedRotationReached = false;

        return !result;
    }
}
