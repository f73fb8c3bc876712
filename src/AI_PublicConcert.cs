/*
 * Keeps a concert audience member busy. While it has a concertPublicSpot and is idle, the concert
 * order is reissued at most every 15 seconds of level time. Each reissue restarts a roughly
 * one-second ease of the local rotation back to identity.
 */
using UnityEngine;

public class AI_PublicConcert : AI_Base
{
    float timeLerping = 0;

    /// <summary>
    /// Starting at -10 lets the first order happen once level time passes 5 seconds, since -10 + 15
    /// = 5.
    /// </summary>
    float LastActionTime = -10.0f;

    public override void Init()
    {
        manager = GetComponent<PlayerStateManager>();
    }

    private void Update()
    {
        if (Game.instance.loading) { return; }

        if (manager.concertPublicSpot != null)
        {
            if (manager.currentStateEnum == EPlayerStates.PS_Idle)
            {
                if(LastActionTime + 15.0f < Time.timeSinceLevelLoad) {
                    NewAction();
                }
            }
        }


        if (timeLerping < 1)
        {
            timeLerping += Time.deltaTime;

            // Because t grows each frame, the rotation reaches identity once timeLerping reaches
            // 1, about one second after NewAction resets it.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, timeLerping);
        }
    }

    private void NewAction()
    {
        LastActionTime = Time.timeSinceLevelLoad;
        OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, null);
        queue.wantedState = EPlayerStates.PS_PublicConcert;
        manager.currentOrderQueue = queue;
        manager.currentAction = EPlayerActions.PA_PublicConcert;

        timeLerping = 0;
    }

}
