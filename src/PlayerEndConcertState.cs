/*
 * Plays the end-of-concert animation: entry fires "concert_end", sets a variant of 0 or 1 and sets
 * ConcertLike from the venue's quality, while exit and StopAnimation reset ConcertLike to 0.
 */
using UnityEngine;

public class PlayerEndConcertState : BasePlayerState
{
    public PlayerEndConcertState(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        Debug.Log("Player Playing animation: PlayerEndConcertState");

        manager.AnimatorSetTrigger("concert_end");
        // Random.Range(0, 10) yields 0 to 9, and % 2 maps those evenly to 0 or 1.
        manager.AnimatorSetInteger("concert_variant", Random.Range(0, 10) % 2);
        // The current place must be a Concierto, since an explicit cast of any other type throws
        // InvalidCastException.
        manager.AnimatorSetInteger("ConcertLike", (int)((Concierto)Game.instance.place).GetConcertQuality());
    }

    public override void OnExitState()
    {
        manager.AnimatorSetInteger("ConcertLike", 0);
    }

    public override void OnUpdate()
    {
        
    }

    public void StopAnimation()
    {
        manager.AnimatorSetInteger("ConcertLike", 0);        
    }

}
