/*
 * Shows the player standing and thinking with a notebook and a pen. Both are taken from the item
 * factory on entry, attached to the left and right hand bones at fixed offsets, and handed back to
 * the factory on exit. Once the animator has settled in a think_idle state, the action is still
 * the think action and the youtuber's next action is Thinking, the youtuber jumps to its Thinking
 * state. Any other current action sends the player to idle.
 */
using UnityEngine;

public class PlayerStandThink : BasePlayerState
{
    GameObject goLlibreta, goBoli;
    BipedBones bipedBones;
    public PlayerStandThink(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        manager.AnimatorSetTrigger("stand_think");

        goLlibreta = Game.instance.itemsAssigner.GetFactoryItem("llibreta");
        goBoli = Game.instance.itemsAssigner.GetFactoryItem("boli");
        bipedBones = manager.customizer.smc.root.GetComponent<BipedBones>();
        // The fixed local position, rotation and scale are relative to the hand bone, so each prop
        // follows its hand as it animates.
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
        Game.instance.itemsAssigner.DisposeFactoyItem(goLlibreta);
        Game.instance.itemsAssigner.DisposeFactoyItem(goBoli);
    }

    public override void OnUpdate()
    {
        //ahora tenemos que comprobar que el state interno del trabajador sera think cuando se complete la transicion
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("think_idle") &&
            manager.root_animator_player.IsInTransition(0) == false &&
            manager.currentAction == EPlayerActions.PA_StandThink && manager.youtuber.nextAction == YoutuberController.YoutuberAction.Thinking)
        {
            manager.youtuber.JumpState(YoutuberController.YoutuberAction.Thinking);
        }


        // Checked on every frame, so cancelling the order ends the state even in the middle of the
        // animation.
        if(manager.currentAction!=EPlayerActions.PA_StandThink)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
}
