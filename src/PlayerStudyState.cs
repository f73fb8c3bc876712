/*
 * Lets one player at a time study at a bookshelf or other action object. On entry the other
 * players are checked; if any already has the study action or state, the main player pauses its
 * action. Any other player instead drops the order, goes idle and sets its collaborator AI to
 * move. Otherwise the shelf is marked in use, becomes the current object and the study-in
 * animation starts. Each update warps the agent onto the navmesh at the start point, turns it
 * toward the object and, outside the in and out clips, hands the youtuber to Coursing or Studying.
 * Exit frees the shelf and saves the courses.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerStudyState : BasePlayerState
{
    TObject tObject;
    public PlayerStudyState(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        tObject = manager.currentOrderQueue.targetObject;

        bool someoneIsStudying = false;
        foreach(PlayerStateManager player in Game.instance.player)
        {
            // The current player is skipped so it does not count itself as the one already
            // studying.
            if (player == manager)
                continue;

            if(player.currentAction == EPlayerActions.PA_Study || player.currentStateEnum == EPlayerStates.PS_Study)
            {
                someoneIsStudying = true;
                break;
            }
        }

        if(someoneIsStudying)
        {
            if (manager.IsMainPlayer)
            {
                manager.PauseCurrentAction();
            }else
            {
                manager.currentAction = EPlayerActions.PA_None;
                manager.ChangeState(EPlayerStates.PS_Idle);
                manager.currentOrderQueue = null;

                AI_Colaborator ai = manager.currentAI as AI_Colaborator;
                if(ai != null && ai!= null)
                {
                    ai.forceMove = true;
                }

            }
            // Returning here skips marking the object, the animation and the tutorial objective
            // when the spot is taken.
            return;
            
        }

        if (tObject is TShelvesBooks)
        {
            (tObject as TShelvesBooks).isBeingUsed = true;
        }


        manager.currentObject = tObject;

        /* Como podrá entrar a por un ordenador cuando esté caminando,
         * si entra desde el idle, ponemos dicha animación. Si estabamos caminando, no*/
        if(manager.previousStateEnum== EPlayerStates.PS_Idle || manager.previousStateEnum== EPlayerStates.PS_Walk)
            manager.AnimatorSetTrigger("study_in");


        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estudiar);
    }
    public override void OnExitState()
    {
        if(tObject is TShelvesBooks)
        {
            (tObject as TShelvesBooks).isBeingUsed = false;
        }

        Engine.Get().courses.Save();
    }
    public override void OnUpdate()
    {
        Vector3 trWanted = (tObject as TActionObject).trStart.position;
        NavMeshHit NMhit;
        // SamplePosition only accepts a navmesh point within 0.05 units of the start point; if
        // none is found, the agent is not warped that frame.
        if (NavMesh.SamplePosition(trWanted, out NMhit, 0.05f, NavMesh.AllAreas))
            manager.chrMoveto.GetAgent().Warp(NMhit.position);
        
        Quaternion wantedRotation = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedRotation, Time.deltaTime * 10);

        AnimatorStateInfo   asi     = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        // The hand-off happens only while the animator is neither in an in or out clip nor in a
        // transition.
        if ( !asi.IsTag("in") && !asi.IsTag("out") && !manager.root_animator_player.IsInTransition(0))
        {
            if (manager.currentAction == EPlayerActions.PA_Study)
            {
                // Coursing is checked before Studying, so only one jump happens per frame.
                if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.Coursing)
                {
                    manager.youtuber.JumpState(YoutuberController.YoutuberAction.Coursing);
                }else if ( manager.youtuber.nextAction == YoutuberController.YoutuberAction.Studying)
                {
                    manager.youtuber.JumpState(YoutuberController.YoutuberAction.Studying);
                }
            }
            else
            {
                // A changed or cancelled order sends the player to idle once the animator has
                // settled.
                manager.ChangeState(EPlayerStates.PS_Idle);
            }
        }
    }
}
