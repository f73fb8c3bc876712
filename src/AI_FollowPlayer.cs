/*
 * Keeps the character near the first player: Init starts a coroutine loop that, on each unpaused
 * frame, runs one cStep to the end before going on.
 */
using UnityEngine;
using System.Collections;

public class AI_FollowPlayer : AI_Base {

	#region init
	public override void Init () {
		base.Init();
		StartCoroutine(cUpdate());
	}
	#endregion
	#region corr
	IEnumerator cUpdate() {
		while(true) {
			if(!Game.instance.GetEngine().game_paused) {
				// Waiting on cStep means the one-second delay inside a step holds up the whole
				// loop.
				yield return StartCoroutine(cStep());
			}
			yield return null;
		}
	}
	IEnumerator cStep() {
		// find owner
		// if there is and far, go to close
		PlayerStateManager toFollow = Game.instance.player[0];
		if(toFollow == null)
			yield break;
		
		
		// if doing nothing, decide new action
		Vector3 currentDir = toFollow.transform.position - manager.transform.position;
		// Within 1 unit nothing happens; farther away, only an idle or walking character is
		// redirected.
		if(currentDir.magnitude >= 1.0f) {
			if(manager.currentAction == EPlayerActions.PA_None || manager.currentAction == EPlayerActions.PA_Goto) {
				// An ongoing Goto gets one second first, then the action is checked again because
				// it may have changed.
				if(manager.currentAction == EPlayerActions.PA_Goto)
					yield return new WaitForSeconds(1);
				
				if(manager.currentAction == EPlayerActions.PA_None || manager.currentAction == EPlayerActions.PA_Goto) {
					UnityEngine.AI.NavMeshHit hit;
					// The target is a random point within 1 unit of the player at the player's
					// height, snapped to the navmesh within 3 units.
					Vector3 randomPoint = toFollow.transform.position + Random.onUnitSphere * 1.0f;
					randomPoint.y = toFollow.transform.position.y;
					if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 3.0f, UnityEngine.AI.NavMesh.AllAreas)) {
						OrderQueue orderCognitive = new OrderQueue(EOrderActions.OA_None, manager, floor, hit.position);
						manager.currentOrderQueue = orderCognitive;    
						manager.currentOrderQueue.targetPosition = hit.position;
						manager.currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
						manager.currentAction = EPlayerActions.PA_Goto;
					}
				}
			}
		}
	}
	#endregion
}
