/*
 * Runs solo dancing. On entry it refuses the state when the order's target object is 0.2 units or
 * more away. Otherwise it sets hasDrink, picks one of two dance triggers at random, and picks a
 * random yaw. Each frame it eases toward that yaw. While settled in a dance animation, it leaves
 * for idle when the order wants StandThink or StandAngry. It also leaves when the character has
 * drifted off its target object or the action is no longer a dance.
 */
using UnityEngine;

public class PlayerDanceState : BasePlayerState
{
    Quaternion wantedRotation;

    public PlayerDanceState(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        if (manager.currentOrderQueue.targetObject != null)
        {
            // myAttitude is true only within 0.2 units of the target object; for example, 0.15
            // keeps the dance and 0.25 ends it.
            bool myAttitude = manager.currentOrderQueue.targetObject != null && Vector3.Distance(manager.currentOrderQueue.targetObject.transform.position, manager.transform.position) < 0.2f;
            if (!myAttitude)
            {
                manager.ChangeState(EPlayerStates.PS_Idle);
                return;
            }
        }

        manager.AnimatorSetBool("hasDrink", manager.hasDrink);
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1 with even odds.
        int danceType = Random.Range(0, 2);

        if (danceType == 0)
        {
            manager.AnimatorSetTrigger("dance_light");
        }
        else
        {
            manager.AnimatorSetTrigger("dance_disco");
        }

        // Integer bounds give a whole-degree yaw from 0 to 359.
        wantedRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
    }

    public override void OnExitState()
    {

    }

    public override void OnUpdate()
    {
        AnimatorStateInfo stateInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

        // t = Time.deltaTime * 5 closes about a twelfth of the remaining angle per frame at 60
        // fps.
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedRotation, Time.deltaTime * 5);

        if (stateInfo.IsTag("dance") && !manager.root_animator_player.IsInTransition(0))
        {
            if (manager.currentOrderQueue != null)
            {
                // These wanted states interrupt the dance once it has settled.
                if (manager.currentOrderQueue.wantedState == EPlayerStates.PS_StandThink || manager.currentOrderQueue.wantedState == EPlayerStates.PS_StandAngry)
                {
                    manager.ChangeState(EPlayerStates.PS_Idle);
                    return;
                }
            }
            // Without a target object, the dance continues until the wanted-state check above ends
            // it.
            if (manager.currentOrderQueue != null && manager.currentOrderQueue.targetObject != null)
            {
                bool myAttitude = manager.currentOrderQueue.targetObject != null && Vector3.Distance(manager.currentOrderQueue.targetObject.transform.position, manager.transform.position) < 0.2f;

                // The empty branch is the staying case: a dance action and still within 0.2 units.
                if ((manager.currentAction == EPlayerActions.PA_Dance || manager.currentAction == EPlayerActions.PA_DanceFloor) && myAttitude)
                {
                }
                else
                {
                    manager.ChangeState(EPlayerStates.PS_Idle);
                }
            }

        }
    }
}
