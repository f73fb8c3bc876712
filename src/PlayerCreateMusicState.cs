/*
 * Shows a character standing in thought while creating music. On entry it triggers "stand_think"
 * and fetches the "llibreta" and "boli" factory items. It parents them to the left and right hand
 * bones at fixed offsets, so they follow the hand animation. On exit it hands both items back to
 * the factory. Each frame, once think_idle has settled, it moves the youtuber into CreateMusic if
 * that is next; it drops to idle as soon as the action stops being PA_CreateMusic.
 */
using UnityEngine;

public class PlayerCreateMusicState : BasePlayerState
{
    GameObject goLlibreta;
    GameObject goBoli;
    BipedBones bipedBones;

    public PlayerCreateMusicState(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        manager.AnimatorSetTrigger("stand_think");

        goLlibreta = Game.instance.itemsAssigner.GetFactoryItem("llibreta");
        goBoli = Game.instance.itemsAssigner.GetFactoryItem("boli");

        // The bones come from the customizer's root object; a BipedBones component there is
        // required, since both hand bones are read at once.
        bipedBones = manager.customizer.smc.root.GetComponent<BipedBones>();

        goLlibreta.transform.SetParent(bipedBones.handBoneL);
        goLlibreta.transform.localPosition = new Vector3(-0.044f, 0.025f, -0.041f);
        goLlibreta.transform.localRotation = Quaternion.Euler(346.544f, 333.2473f, 276.6905f);
        // A unit local scale leaves each item with only the scale it inherits from its bone.
        goLlibreta.transform.localScale = Vector3.one;
        goBoli.transform.SetParent(bipedBones.handBoneR);
        goBoli.transform.localPosition = new Vector3(-0.0392f, -0.0486f, 0.0773f);
        goBoli.transform.localRotation = Quaternion.Euler(33.68394f, 19.4819f, 11.10043f);
        goBoli.transform.localScale = Vector3.one;
    }

    public override void OnExitState()
    {
        // Items are disposed on every exit and fetched anew on every entry.
        Game.instance.itemsAssigner.DisposeFactoyItem(goLlibreta);
        Game.instance.itemsAssigner.DisposeFactoyItem(goBoli);
    }

    public override void OnUpdate()
    {
        // The youtuber is advanced only from a settled think_idle state, not during a transition.
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("think_idle") && !manager.root_animator_player.IsInTransition(0))
        {
            if (manager.currentAction == EPlayerActions.PA_CreateMusic)
            {
                if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.CreateMusic)
                {   // Just a quick Hack / proto
                    manager.youtuber.JumpState(YoutuberController.YoutuberAction.CreateMusic);
                }
            }
        }

        // Checked every frame, independent of the animation state above.
        if (manager.currentAction != EPlayerActions.PA_CreateMusic)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
}
