/*
 * Idle state that stops navigation and plays an exit or idle trigger depending on the state just
 * left, while easing the walk velocity parameters to zero. Once the animator settles in an idle or
 * butaca_idle tag with an action pending, CheckCurrentAction picks an approach point for the
 * queue's target. It then enters the wanted state when close enough, or goes back to walking. The
 * idle trigger is sent again while the animator sits in a walk state or any state outside the
 * three tags.
 */
using System;
using System.Linq;
using UnityEngine;

public class PlayerIdleState : BasePlayerState
{
	public PlayerIdleState(PlayerStateManager _manager) : base(_manager) { }

	public override void OnEnterState()
	{
		// Without an animator nothing is set up, not even stopping the agent.
		if(manager.root_animator_player == null)
			return;
			// isStopped is set only for an agent on a NavMesh, because Unity reports an error when
			// it is set on an agent that is off the mesh.
			if (manager.chrMoveto.GetAgent ().isOnNavMesh)
				manager.chrMoveto.GetAgent ().isStopped = true;
			manager.chrMoveto.MakeAgent ();
		manager.root_animator_player.ResetTrigger("sit");

		// Leaving a phone state closes the mobile animation, butaca and StealPC leave the animator
		// as it is, and all other cases fire the plain or Xaxa idle trigger.
		if (manager.previousStateEnum == EPlayerStates.PS_UseMobile)
		{
			manager.AnimatorSetBool("play_mobile", false);
			manager.AnimatorSetTrigger("mobile_out");
		}
		else if (manager.previousStateEnum == EPlayerStates.PS_Butaca ||
			manager.previousStateEnum == EPlayerStates.PS_StealPC)
		{
			// nothing
		}
		else if(manager.previousStateEnum == EPlayerStates.PS_Mobile)
		{
			manager.AnimatorSetBool("play_mobile", false);
			manager.AnimatorSetTrigger("mobile_out");
		}
		else if(!manager.isXaxa)
		{
			manager.AnimatorSetTrigger("idle");
		}
		else
		{
			manager.AnimatorSetTrigger("XaxaIdle");
		}
	}

	private void CheckCurrentAction()
	{
		if(manager == null)
			return;

		if(manager.currentOrderQueue == null)
			return;

		// With no target object there is nothing to approach, so the wanted state is entered at
		// once.
		if (manager.currentOrderQueue != null && manager.currentOrderQueue.targetObject == null)
		{
			manager.ChangeState(manager.currentOrderQueue.wantedState);
			return;
		}

		Vector3 objectPosition = Vector3.zero;

		// Action names containing "Duo" pick the start point by role. Active players use trStart
		// and passive ones use the console's or instrument's trDuoPassive. A passive target of any
		// other type leaves the point at zero.
		if(manager.currentAction.ToString().Contains("Duo") && manager.currentOrderQueue.playerIsActive)
		{
			objectPosition = (manager.currentOrderQueue.targetObject as TActionObject).trStart.position;
		}
		else if(manager.currentAction.ToString().Contains("Duo") && !manager.currentOrderQueue.playerIsActive)
		{
			if(manager.currentOrderQueue.targetObject is TGenericConsole)
			{
				objectPosition = (manager.currentOrderQueue.targetObject as TGenericConsole).trDuoPassive.position;
			}
			else if(manager.currentOrderQueue.targetObject is TGenericInstrument)
			{
				objectPosition = (manager.currentOrderQueue.targetObject as TGenericInstrument).trDuoPassive.position;
			}
		}
		else if(manager.currentOrderQueue.wantedState == EPlayerStates.PS_Repair && 
			manager.currentOrderQueue.targetObject is TComputer &&
			(manager.currentOrderQueue.targetObject as TComputer).trStartRepair)
		{
			// Repair and ArrowShot use dedicated computer transforms when those are set; other
			// action objects fall back to trStart.
			objectPosition = (manager.currentOrderQueue.targetObject as TComputer).trStartRepair.position;
		}
		else if(manager.currentOrderQueue.wantedState == EPlayerStates.PS_ArrowShot && 
			manager.currentOrderQueue.targetObject is TComputer &&
			(manager.currentOrderQueue.targetObject as TComputer).trStartShot)
		{
			objectPosition = (manager.currentOrderQueue.targetObject as TComputer).trStartShot.position;
		}
		else if(manager.currentOrderQueue.targetObject is TActionObject && (manager.currentOrderQueue.targetObject as TActionObject).trStart)
		{
			objectPosition = (manager.currentOrderQueue.targetObject as TActionObject).trStart.position;
		}

		// Goto replaces whatever point was chosen with the queued target position.
		if(manager.currentAction == EPlayerActions.PA_Goto)
			objectPosition = manager.currentOrderQueue.targetPosition;

		if(manager.currentAction == EPlayerActions.PA_ExitHouse && manager.currentAI != null && manager.currentAI is AI_MomInHouse)
		{
			manager.ChangeState(manager.currentOrderQueue.wantedState);
			return;
		}

		// GoParty in Casa1 shifts the point 0.3 right and 1 back along the world axes.
		if (manager.currentOrderQueue.order == EOrderActions.OA_GoParty && Loader.ActualScene == Loader.Escenario.Casa1)
			objectPosition += Vector3.right * 0.3f - Vector3.forward;

		// Height is ignored, so only horizontal distance is tested against the 0.2 arrival radius.
		Vector3 distVector = manager.transform.position - objectPosition;
		distVector.y = 0;

		float maxDistanceToGetObject = 1f * 0.2f;

		// Interactions aim at a ring around the target: the wanted state starts when the 3D
		// distance is within 0.025 of 0.6, or of 2 for black-market talk. For example, 0.62 starts
		// the state and 0.7 walks. Nothing happens while the target player is entering or leaving
		// the house.
		if (manager.currentAction.ToString().Contains("Interaction"))
		{
			if (manager.targetPlayer.currentStateEnum != EPlayerStates.PS_EnterHouse &&
			  manager.targetPlayer.currentStateEnum != EPlayerStates.PS_ExitHouse)
			{
				float distanceCorrected;
				if (manager.currentAction == EPlayerActions.PA_Talk_Interaction &&
					(manager.talkSubject == PlayerTalkState.ETalkSubject.BlackMarket ||
						manager.currentOrderQueue.targetPlayer.talkSubject == PlayerTalkState.ETalkSubject.BlackMarket))
					distanceCorrected = 2f;
				else
					distanceCorrected = 0.6f;

				float currentDistance = Vector3.Distance(objectPosition, manager.transform.position);

				if (Mathf.Abs(currentDistance - distanceCorrected) <= 0.025f)
				{
					manager.ChangeState(manager.currentOrderQueue.wantedState);
				}
				else
				{
					manager.ChangeState(EPlayerStates.PS_Walk);
				}
			}
		}
		else if(manager.currentAction == EPlayerActions.PA_Collection)
		{
			// Collection skips the distance test entirely.
			manager.ChangeState(manager.currentOrderQueue.wantedState);
		}
		else if (distVector.magnitude <= maxDistanceToGetObject)
		{
      
			// Reaching a plain Goto whose wanted state is idle clears the action, so later idle
			// frames stop re-checking it; the MOM intruder keeps its action.
			if(manager.currentAction == EPlayerActions.PA_Goto && manager.currentOrderQueue.wantedState == EPlayerStates.PS_Idle && manager.youtuberID != (int)UnexpectedIntruders.INTRUDER_ID.MOM)
			{
				manager.currentAction = EPlayerActions.PA_None;
				}
				manager.ChangeState(manager.currentOrderQueue.wantedState);
		}
		else
		{
			manager.ChangeState(EPlayerStates.PS_Walk);
		}
	}

	public override void OnUpdate()
	{		
		// Each frame moves vely and velx 5 × deltaTime of the way to zero, so the blend eases out
		// of walking.
		manager.root_animator_player.SetFloat("vely", Mathf.Lerp(manager.root_animator_player.GetFloat("vely"), 0f, Time.deltaTime * 5));
		manager.root_animator_player.SetFloat("velx", Mathf.Lerp(manager.root_animator_player.GetFloat("velx"), 0f, Time.deltaTime * 5));

		AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo (0);
		// Checks run only when settled in idle, or at any point in butaca_idle, and the idle
		// triggers are reset so they do not fire again.
		if((info.IsTag("idle") && !manager.root_animator_player.IsInTransition(0)) || info.IsTag("butaca_idle"))
		{
			if(manager.isXaxa)
				manager.AnimatorResetTrigger("XaxaIdle");
			else
				manager.AnimatorResetTrigger ("idle");

			if(manager.currentAction != EPlayerActions.PA_None)
			{
				// A talk interaction started from butaca_idle enters the wanted state without any
				// distance check.
				if (manager.currentAction== EPlayerActions.PA_Talk_Interaction && info.IsTag("butaca_idle"))
				{
					manager.ChangeState(manager.currentOrderQueue.wantedState);
					return;
				}

				CheckCurrentAction();
			}
		}


        // Any state outside the three tags, or any walk state, gets the idle trigger again on
        // every frame.
        if(!info.IsTag("butaca_idle") && !info.IsTag("walk") && !info.IsTag("idle"))
        {
            manager.AnimatorSetTrigger("idle");
        }

        if(!info.IsTag("butaca_idle") && info.IsTag("walk"))
        {
            manager.AnimatorSetTrigger("idle");
        }
    }
}
