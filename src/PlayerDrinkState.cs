/*
 * Handles drinking while relaxing. Entry sets a random delay of 0 to 2 seconds before "drinkIdle"
 * fires. While settled in that animation with PA_RelaxDrink, it fires "drink" each time
 * accumulated Engine delta_time passes a random interval. Any other action sends the character to
 * idle.
 */
using UnityEngine;

public class PlayerDrinkState : BasePlayerState
{
    private float lastTimeDrink;
    private float nextTimeDrink;

    private float time;
    private bool init;

    public PlayerDrinkState(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        init = false;
        // The start delay counts down in Unity seconds, so characters entering together begin at
        // different moments.
        time = Random.Range(0.0f, 2f);

    }

    public override void OnExitState()
    {

    }

    public override void OnUpdate()
    {
        if (!init)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                init = true;
                manager.AnimatorSetTrigger("drinkIdle");
                lastTimeDrink = 0;
                // The interval of 0.003 to 0.02 is measured in Engine delta_time units, not
                // Time.deltaTime.
                nextTimeDrink = Random.Range(0.003f, 0.02f);
            }

            return;
        }


        // Nothing happens during the drink animation or a transition, including leaving for idle;
        // both wait for a settled drinkIdle.
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("drinkIdle") && !manager.root_animator_player.IsInTransition(0))
        {
            if (manager.currentAction == EPlayerActions.PA_RelaxDrink)
            {
                lastTimeDrink += Game.instance.GetEngine().delta_time;
                if (lastTimeDrink >= nextTimeDrink)
                {
                    lastTimeDrink = 0;
                    nextTimeDrink = Random.Range(0.003f, 0.02f);
                    manager.AnimatorSetTrigger("drink");
                }
            }
            else
            {
                manager.ChangeState(EPlayerStates.PS_Idle);
            }
        }
    }

}
