/*
 * Repairs a computer. On entry movement is disabled and the repair trigger fires, then each update
 * pulls the player toward the computer's repair spot and facing. The repair is applied only after
 * the animator has been seen in the repair clip and has then settled back in an idle-tagged state.
 * After that the action is cleared and the player goes idle. Exiting completes the tutorial repair
 * objective and makes the character static.
 */
using UnityEngine;

public class PlayerRepairState : BasePlayerState
{
    TObject tObject;
    bool didEnter; //esto lo usamos para detectar cuando entramos en la animacion de repair //por temas como la inercia del animator
    public PlayerRepairState(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        manager.chrMoveto.Disable();

        tObject = manager.currentOrderQueue.targetObject;

        didEnter = false;
        // The repair trigger is set only when coming from idle or walk; from any other previous
        // state no trigger is set here.
        if(manager.previousStateEnum==EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
            manager.AnimatorSetTrigger("repair");

        
    }
    public override void OnExitState()
    {
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Reparar3);
        manager.chrMoveto.MakeStatic();
    }
    public override void OnUpdate()
    {
        Vector3 trWanted = (tObject as TComputer).trStartRepair.position;
        // With a factor of deltaTime times 10, at 60 fps each frame covers about a sixth of the
        // remaining gap, so the player eases into place instead of snapping.
        manager.transform.position = Vector3.Lerp(manager.transform.position, trWanted, Time.deltaTime * 10);
        Quaternion wantedRotation = Quaternion.LookRotation((tObject as TComputer).trStartRepair.forward);
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedRotation, Time.deltaTime * 10);


        var asi = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        if (asi.IsName("anim_technician_repair"))
        {
            if (didEnter == false)
            {
                didEnter = true;
            }
        }


        // Requiring didEnter stops the idle the player stood in before the repair started from
        // ending the state at once.
        if (didEnter)
        {
            if(asi.IsTag("idle"))
            {
                if(manager.root_animator_player.IsInTransition(0)==false)
                {
                (tObject as TComputer).Repair();

                manager.currentAction = EPlayerActions.PA_None;
                manager.ChangeState(EPlayerStates.PS_Idle);
                }

            }

        }
    }
}
