/*
 * Takes a selfie. On entry the phone pose is dropped, the selfie-in animation starts, the active
 * screen is hidden and the main camera is set. When the animator reaches the selfie idle clip, the
 * face is set to happy and the selfie camera activates. Once that camera is later found inactive
 * while still in that clip, the player goes idle and the first player's current action is
 * cancelled. Exiting plays the selfie-out animation.
 */
using UnityEngine;

public class PlayerSelfieState : BasePlayerState
{
    /// <summary>
    /// Separates the first frame in the selfie idle clip, which opens the camera, from later
    /// frames, which wait for it to close.
    /// </summary>
    bool _once;
    SelfieCamera selfieCamera;
    public PlayerSelfieState(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        selfieCamera = UIController.instance.selfieCamera;
        _once = false;
        manager.AnimatorSetBool("mobile_active", false);
        manager.AnimatorSetTrigger("selfie_in");

        /* Cuando esta andado, estabamos prendiendo la camara y quedandonos los pies atras, asi que
         *  volvemos el state de la animación a idle para que se quede en el sitio */
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("walk") && !manager.root_animator_player.IsInTransition(0))
        {
            manager.AnimatorSetTrigger("idle");
        }


        UIController.instance.HideActiveScreen(false);
        Game.instance.cameras.SetMainCamera(false);
    }
    public override void OnExitState()
    {
        manager.AnimatorSetBool("mobile_active", false);
        manager.AnimatorSetTrigger("selfie_out");
    }
    public override void OnUpdate()
    {

        AnimatorStateInfo asi = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

        if (asi.IsName("anim_stand_selfie_idle") && _once == false)
        {
            _once = true;

            // The expression animator can be null, in which case the face change is skipped.
            Animator eAnim = manager.customizer.GetAnimatorExpression();

            if(eAnim!=null)
            {
                eAnim.Play("face_neutralHAPPY");
            }

            selfieCamera.ActivateSelfie();
        }
        else if (asi.IsName("anim_stand_selfie_idle") && _once == true && selfieCamera.IsActive()==false)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
            Game.instance.player[0].CancelCurrentAction();
            return;
        }
    }
}
