/*
 * Base for the AI components on a character with a PlayerStateManager. Init must run before the
 * other members, since it caches that manager and the scene's TFloor, which ForceWalk reads.
 * ForceWalk sends the character to a random free dance-floor spot from
 * Game.instance.actionPositions.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_Base : MonoBehaviour
{
    protected PlayerStateManager manager;

    public bool autoExit;

    public float timeExit;

    public bool exitNow;

    public bool forceMove;

    protected TFloor floor;

    public virtual void Init()
    {
        manager = GetComponent<PlayerStateManager>();
        floor = FindObjectOfType<TFloor>();
    }

    public virtual void ForceWalk()
    {
        List<Transform> freeSpots = new List<Transform>();
        bool anySpotFree = false;
        // Nothing here runs when actionPositions or trDanceFloor is null, so forceMove then keeps
        // its value.
        if (Game.instance.actionPositions != null && Game.instance.actionPositions.trDanceFloor != null)
        {
            Transform[] trDanceFloor = Game.instance.actionPositions.trDanceFloor;
            foreach (Transform transform in trDanceFloor)
            {
                bool spotTaken = false;
                foreach (PlayerStateManager friend in Game.instance.friends)
                {
                    // A spot counts as taken when any other friend or player stands strictly
                    // closer than 0.12 units; this character and player[0] are not counted.
                    if (!(friend == manager) && Vector3.Distance(friend.transform.position, transform.position) < 0.12f)
                    {
                        spotTaken = true;
                        break;
                    }
                }

                foreach (PlayerStateManager t in Game.instance.player)
                {
                    if (t == manager || t == Game.instance.player[0])
                        continue;
                    if (Vector3.Distance(t.transform.position, transform.position) < 0.12f)
                    {
                        spotTaken = true;
                        break;
                    }
                }

                if (!spotTaken)
                {
                    freeSpots.Add(transform);
                }

                anySpotFree = anySpotFree || !spotTaken;
            }

            Vector3 position = manager.transform.position;
            // Random.Range with ints excludes the upper bound, so with 2 free spots index is 0 or
            // 1; with none free the target stays at the character's own position.
            if (freeSpots.Count > 0)
            {
                int index = Random.Range(0, freeSpots.Count);
                position = freeSpots[index].position;
            }

            // The order targets the floor object at the chosen position, with PA_Goto as the
            // action and PS_Idle as the state to reach.
            OrderQueue currentOrderQueue = new OrderQueue(EOrderActions.OA_None, manager, floor, position);
            manager.currentOrderQueue = currentOrderQueue;
            manager.currentOrderQueue.targetPosition = position;
            manager.currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
            manager.currentAction = EPlayerActions.PA_Goto;
            forceMove = false;
        }
    }
}
