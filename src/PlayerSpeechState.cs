using static FriendData;
using UnityEngine;

/// <summary>
/// Speech state; it only sets the animation, and leaving or staying is decided elsewhere.
/// </summary>
public class PlayerSpeechState : BasePlayerState
{



    public PlayerSpeechState(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        //estamos usando speech idles para las interacciones, asi que volvemos a poner la animacion speech
        manager.AnimatorSetTrigger("speech");
    }

    public override void OnExitState()
    {
    }

    public override void OnUpdate()
    {
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("speech") &&
            !manager.root_animator_player.IsInTransition((0)))
        {
        }
    }
}
