/*
 * Plays a concert spectator's reaction at a ConciertoPublicoSpot. Entry triggers the concert
 * animation, sets sitting from the spot and sends the spot's quality as the ConcertLike integer.
 * Later quality changes reach the animator only after a random delay. The state resets ConcertLike
 * to 0 and goes idle once the action changes outside an animator transition.
 */
using System;
using UnityEngine;

public class PlayerConcertPublicState : BasePlayerState
{
    private bool started;

    private ConciertoPublicoSpot publicSpot;

    private Concierto.EConcertQuality previousQuality;

    private float remainingTime;

    public PlayerConcertPublicState(PlayerStateManager m)
        : base(m)
    {
    }

    public override void OnEnterState()
    {
        this.started = false;
        this.publicSpot = this.manager.concertPublicSpot;
        // The first quality change waits 0.3 to 3 seconds, and later ones 0.3 to 1.5, giving each
        // spectator its own delay.
        this.remainingTime = UnityEngine.Random.Range(0.3f, 3f);
        this.manager.AnimatorSetTrigger("concert_public");
        this.manager.AnimatorSetBool("ConcertSitDown", this.publicSpot.isSitDown);
        this.previousQuality = this.publicSpot.concertQuality;
        this.manager.AnimatorSetInteger("ConcertLike", (int)this.publicSpot.concertQuality);
        this.started = true;
    }

    public override void OnExitState()
    {
    }

    public override void OnUpdate()
    {
        // The delay only counts down while the spot's quality differs from the last value sent to
        // the animator.
        if (this.started && this.previousQuality != this.publicSpot.concertQuality)
        {
            this.remainingTime -= Time.deltaTime;
            if (this.remainingTime <= 0f)
            {
                this.remainingTime = UnityEngine.Random.Range(0.3f, 1.5f);
                this.previousQuality = this.publicSpot.concertQuality;
                this.manager.AnimatorSetInteger("ConcertLike", (int)this.publicSpot.concertQuality);
            }
        }
        if (!this.manager.root_animator_player.IsInTransition(0) && this.manager.currentAction != EPlayerActions.PA_PublicConcert)
        {
            this.StopAnimation();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }

    public void StopAnimation()
    {
        this.manager.AnimatorSetInteger("ConcertLike", 0);
    }
}
