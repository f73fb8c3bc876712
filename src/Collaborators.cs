/*
 * Keeps the roster of youtubers working in the current house, with the player's own youtuber
 * first, and spawns or sends away their in-world characters. Init is a coroutine that first
 * dismisses spawned characters whose friend record is no longer the collaborator relation. It then
 * rebuilds both the roster and Game.instance.player from the friend records, capped by Max. The
 * relation methods change a stored friendship level and rerun Init when that level reaches zero.
 * Salary is a cubic curve of the collaborator's main level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Collaborators
{
    /// <summary>
    /// After Init, index 0 is the player's own youtuber; Number, CanHireMorecollaborators and the
    /// salary rule all count on that.
    /// </summary>
    List<YoutuberController> collaborators;

    #region SALARY
    /// <summary>
    /// Salary tuning for GetCollaboratorSalary: cost = MINIM + BASE * (mainLevel * MULT)^EXP.
    /// </summary>
    const float EXP = 3f;
    const float MULT = 0.18f;
    const float BASE = 10f;
    const float MINIM = 80f;
    #endregion

    public Collaborators()
    {
        collaborators = new List<YoutuberController>();
    }

    public IEnumerator Init()
    {
        // Skips the player's own character. A character whose friend record exists but is not a
        // collaborator loses its AI component and its slot, and is ordered to exit towards the
        // first door object.
        if (Game.instance.player.Length > 0)
        {
            for (int i = 0; i < Game.instance.player.Length; i++)
            {
                PlayerStateManager psm = Game.instance.player[i];

                if (psm != null && psm.youtuber != Engine.Get().youtuber)
                {
                    DAO.Friend_data friend = FriendData.GetByYoutuber(psm.youtuberID);
                    if (friend != null && friend.Relation != (int)FriendData.EFriendRelation.Colaborator)
                    {
                        Debug.Log("AI_Colaborator found, leaving house");
                        AI_Colaborator aic = psm.GetComponent<AI_Colaborator>();
                        if (aic != null)
                        {
                            GameObject.Destroy(aic);
                        }
                        Game.instance.player[i] = null;
                        psm.isFriend = true;
                        psm.isCollaborator = false;
                        OrderQueue oq = new OrderQueue(EOrderActions.OA_None, psm, Game.instance.tObjects.Find(o => o is TDoor));
                        oq.wantedState = EPlayerStates.PS_ExitHouse;
                        psm.currentOrderQueue = oq;
                        psm.currentAction = EPlayerActions.PA_ExitHouse;
                    }
                }                
            }
        }

        collaborators.Clear();

        // The rebuild starts from slot 0, the player's own character, so it keeps its position in
        // the new array.
        List<PlayerStateManager> lspm = new List<PlayerStateManager>();
        lspm.Add(Game.instance.player[0]);
        collaborators.Add(Engine.Get().youtuber);

        int index = 0;
        foreach (var icol in FriendData.FindFriends(FriendData.EFriendRelation.Colaborator))
        {
            if (index < Max())
            {
                var you = YoutuberDAO.GetYoutuberController((int)icol.Youtuber);
                // Each spawn is awaited before the next one, so characters enter one at a time;
                // the callback adds the spawned manager and flags it as a collaborator.
                yield return Game.instance.SpawnPlayer(you.data, typeof(AI_Colaborator), -1, -1,
                    delegate (PlayerStateManager m)
                    {
                        lspm.Add(m);
                        m.isCollaborator = true;
                    });
                collaborators.Add(you);
                index++;
            }
        }

        // Replacing the whole array also drops the slots set to null above.
        Game.instance.player = lspm.ToArray();
        
        Engine.Get().SelectYoutuberAt(0);
        UIController.instance.uiGame.userInfo.InitCollaborators();

        if (lspm.Count > 1)
        {
            Engine.Get().narrativa.OnMoreThanOneCollaboratorEvent();
        }

        yield return null;
    }

    public int Number()
    {
        if (collaborators == null)
            return 0;
        else return collaborators.Count;
    }

    /// <summary>
    /// Working places in the current house minus one for the player's own youtuber; for example, 3
    /// places allow 2 collaborators.
    /// </summary>
    public int Max()
    {
        return HouseData.puestos[Engine.Get().current_house] - 1;
    }

    public List<YoutuberController> Get()
    {
        return collaborators;
    }

    public YoutuberController Get(int yId)
    {
        foreach (YoutuberController you in collaborators)
        {
            if (you.GetID() == yId)
            {
                return you;
            }
        }
        return null;
    }

    /// <summary>
    /// Also true for the player's own youtuber, who sits in the roster after Init.
    /// </summary>
    public bool IsCollaborator(int yId)
    {
        foreach (YoutuberController you in collaborators)
        {
            if (you.GetID() == yId)
            {
                return true;
            }
        }
        return false;
    }
    
    public bool CanHireMorecollaborators()
    {
        // Number includes the player's youtuber. With Max 2 and one hired collaborator, Number is
        // 2, so 1 < 2 allows another hire.
        return Number()-1 < Max();
    }
    
    public void UpgradeCollaboratorRelation(long youtuberID)
    {
        if (collaborators.Exists(y => y.GetID() == youtuberID))
        {
            DAO.Friend_data f = FriendData.GetByYoutuber((int)youtuberID);

            // Raises the level by 5% of the amount returned for the next level; youtubers not in
            // the roster are ignored.
            f.Level += 0.05f * FriendData.GetNextLevel(f);
            f.Save();
        }
    }

    public void DecreaseCollaboratorRelation(long youtuberID)
    {
        if (collaborators.Exists(y => y.GetID() == youtuberID))
        {
            DAO.Friend_data f = FriendData.GetByYoutuber((int)youtuberID);
            f.Level -= 0.1f * FriendData.GetNextLevel(f);

            // At zero or below, the relation is lowered and Init is rerun as a coroutine, which
            // dismisses the character if its relation is no longer collaborator. Otherwise the
            // reduced level is saved.
            if (f.Level <= 0)
            {
                FriendData.DecreaseRelation(f);
                Game.instance.StartCoroutine(Init());
            }
            else
            {
                f.Save();
            }
        }
    }

    public float GetCollaboratorSalary(int youtuberID)
    {
        float cost = 0f;

        YoutuberController you = YoutuberDAO.GetYoutuberController(youtuberID);
        if (you != null)
        {
            if (you.GetID() != Engine.Get().youtuber.GetID())
            {
                // Example: mainLevel 10 gives 10 * 1.8^3 = 58.32, so the cost is 138.32; the
                // player's own youtuber and unknown ids cost 0.
                cost = MINIM + (BASE * Mathf.Pow(you.mainLevel * MULT, EXP));
            }
        }

        return cost;
    }
}
