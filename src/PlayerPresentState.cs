/*
 * Coordinates a paired present animation between a mom character and the player character at
 * Game.instance.player[0]. When mom enters, it points player[0] at itself and puts it into the
 * same state; when mom leaves, player[0] returns to idle. Each side waits until both animators are
 * idle and not in a transition, then fires the present trigger. While in a present-tagged state it
 * turns to face its partner. Mom ends the state once it comes back to idle after presenting.
 */
using UnityEngine;
public class PlayerPresentState : BasePlayerState
{
    public PlayerPresentState(PlayerStateManager m)
        : base(m)
    {
    }
    private PlayerStateManager targetPlayer;
    /// <summary>
    /// Set once the animator reaches the present tag; after that, mom's return to idle ends the
    /// state.
    /// </summary>
    bool didEnter;

    public override void OnEnterState()
    {
        didEnter = false;
        this.targetPlayer = this.manager.targetPlayer;

        if (this.manager.isMom)
        {
            Game.instance.player[0].targetPlayer = this.manager;
            Game.instance.player[0].ChangeState(EPlayerStates.PS_Present);
        }
    }

    public override void OnExitState()
    {
        // Set mom to idle
        if (this.manager.isMom)
        {
            Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
        }
    }

    public override void OnUpdate()
    {
        AnimatorStateInfo stateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);


        // A non-mom character still walking is forced to idle so that both sides can pass
        // ReadyToStartAnimation.
        if (!this.manager.isMom && stateInfo.IsTag("walk") && !this.manager.root_animator_player.IsInTransition(0))
        {
            this.manager.AnimatorSetTrigger("idle");
        }
        // Runs only while didEnter is false, so the trigger may be set on several frames until the
        // present tag is reached.
        if (!didEnter && this.ReadyToStartAnimation() && this.targetPlayer.currentState is PlayerPresentState && (this.targetPlayer.currentState as PlayerPresentState).ReadyToStartAnimation())
        {
            if (this.manager.isMom)
            {
                this.manager.AnimatorSetTrigger("present");
            }
            else
            {
                this.manager.AnimatorSetTrigger("present");
            }
        }

        if(!this.manager.root_animator_player.IsInTransition(0) && stateInfo.IsTag("present"))
        {
            didEnter = true;
            manager.AnimatorResetTrigger("idle");

            if(targetPlayer != null)
            {
                Vector3 look = targetPlayer.transform.position - this.manager.transform.position;
                look.y = 0f;
                Quaternion quat = Quaternion.LookRotation(look.normalized);
                // With delta_time × 500, any frame time of 0.002 or more clamps the lerp factor to
                // 1, snapping the rotation to face the partner.
                this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, quat, Game.instance.GetEngine().delta_time * 500f);
            }
        }

        if (didEnter && this.manager.isMom && stateInfo.IsTag("idle") && !this.manager.root_animator_player.IsInTransition(0))
        {
            Debug.Log("end presnet");
            manager.currentAction = EPlayerActions.PA_None;
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }

	/// <summary>
	/// Both sides use this to agree on the start: an idle tag on layer 0 with no transition
	/// running.
	/// </summary>
	public bool ReadyToStartAnimation()
	{
		AnimatorStateInfo stateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        return stateInfo.IsTag("idle") && !this.manager.root_animator_player.IsInTransition(0);
	}

    /// <summary>
    /// Reports a present-tagged state on layer 0, even during a transition.
    /// </summary>
    public bool IsInAnimation()
    {
        return this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("present");
    }

}
