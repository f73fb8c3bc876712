/*
 * Plays a passionate kiss on the shared interaction state, with triggers for accepted and refused
 * kisses on both the active and passive side. On entry, when none of isFriend, isMom or isXaxa is
 * set and success is true, a SuperKiss relation action is recorded. Once the kiss clip passes 40
 * percent, a speech bubble shows for four seconds. On success it is bubble 20 with the hearts
 * effect; otherwise it is bubble 22 for the main player and 16 for anyone else.
 */
using static FriendData;
using UnityEngine;

public class PlayerSuperKissState : BasePlayerInteractionState
{
    /// <summary>
    /// Makes the bubble and effect fire only once per entry.
    /// </summary>
    bool once;
    public PlayerSuperKissState(PlayerStateManager m):base(m)
    {
        associatedState = EPlayerStates.PS_SuperKiss;
        associatedAction = EPlayerActions.PA_SuperKiss_Interaction;
        associateFriendAction = EFriendActions.SuperKiss;
        trigger_yes_active = "kiss_passionate_yes_active";
        trigger_yes_passive = "kiss_passionate_yes_passive";
        trigger_no_active = "kiss_passionate_no_active";
        trigger_no_passive = "kiss_passionate_no_passive";

        animationTag = "kisspassion";
    }
    public override void OnEnterState()
    {
        base.OnEnterState();
        once = false;
        if (manager.isFriend == false && manager.isMom == false && manager.isXaxa == false)
        {
            // success is read after base.OnEnterState has run.
            if (success)
                Game.instance.GetEngine().eventController.AddRelationAction(EFriendActions.SuperKiss);
        }
    }

    public override void OnExitState()
    {
        base.OnExitState();
    }
    public override void OnUpdate()
    {
        base.OnUpdate();

        if (once == false)
        {

            AnimatorStateInfo asi = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

            // A normalizedTime of 0.4 is 40 percent through the first loop of the clip that
            // carries animationTag.
            if (asi.IsTag(animationTag) && asi.normalizedTime>0.4f)
            {
                once = true;
                if (GetSuccess())
                {
                    if (manager.IsMainPlayer == true)
                    {
                        manager.uiBubble.SetOnce(20, 4f);
                        manager.fxcorazoncitos.gameObject.SetActive(true);
                    }
                    else
                    {
                        manager.uiBubble.SetOnce(20, 4f);
                        manager.fxcorazoncitos.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (manager.IsMainPlayer == true)
                    {
                        manager.uiBubble.SetOnce(22, 4f);

                    }else
                    {
                        manager.uiBubble.SetOnce(16, 4f);
                    }
                }
            }
        }
    }
}
