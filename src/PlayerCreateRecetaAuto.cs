/*
 * Shows a character standing in thought while making an automatic recipe. On entry it triggers
 * "stand_think" and fetches the "llibreta" and "boli" factory items. It attaches them to the left
 * and right hand bones at fixed local offsets. On exit both items go back to the factory. Each
 * frame, once the think_idle animation has settled, it moves the youtuber into CreateRecetaAuto
 * when that is next. It returns to idle as soon as the current action is no longer
 * PA_CreateRecetaAuto.
 */
using UnityEngine;

public class PlayerCreateRecetaAuto : BasePlayerState
{
    GameObject goLlibreta;
    GameObject goBoli;
    BipedBones bipedBones;

    public PlayerCreateRecetaAuto(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        manager.AnimatorSetTrigger("stand_think");

        goLlibreta = Game.instance.itemsAssigner.GetFactoryItem("llibreta");
        goBoli = Game.instance.itemsAssigner.GetFactoryItem("boli");

        // BipedBones is read from the customizer root; both hand bones are needed for the
        // attachments below.
        bipedBones = manager.customizer.smc.root.GetComponent<BipedBones>();

        // Parenting to the hand bones makes each item follow its hand's animation, with the
        // offsets set in bone space.
        goLlibreta.transform.SetParent(bipedBones.handBoneL);
        goLlibreta.transform.localPosition = new Vector3(-0.044f, 0.025f, -0.041f);
        goLlibreta.transform.localRotation = Quaternion.Euler(346.544f, 333.2473f, 276.6905f);
        goLlibreta.transform.localScale = Vector3.one;
        goBoli.transform.SetParent(bipedBones.handBoneR);
        goBoli.transform.localPosition = new Vector3(-0.0392f, -0.0486f, 0.0773f);
        goBoli.transform.localRotation = Quaternion.Euler(33.68394f, 19.4819f, 11.10043f);
        goBoli.transform.localScale = Vector3.one;
    }

    public override void OnExitState()
    {
        // Items are returned on every exit, so each entry gets fresh ones from the factory.
        Game.instance.itemsAssigner.DisposeFactoyItem(goLlibreta);
        Game.instance.itemsAssigner.DisposeFactoyItem(goBoli);
    }

    public override void OnUpdate()
    {
        // Advancing waits for a settled think_idle state on layer 0.
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("think_idle") && !manager.root_animator_player.IsInTransition(0))
        {
            if (manager.currentAction == EPlayerActions.PA_CreateRecetaAuto)
            {
                if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.CreateRecetaAuto)
                {   // Just a quick Hack / proto
                    manager.youtuber.JumpState(YoutuberController.YoutuberAction.CreateRecetaAuto);
                }
            }
        }

        // Any change of action ends the state on the next frame.
        if (manager.currentAction != EPlayerActions.PA_CreateRecetaAuto)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
}
