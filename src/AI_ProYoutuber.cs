/*
 * Shows the alert sign on Init. CallSecurity asks the first friend flagged isSegurata to check the
 * player and returns that guard's SecurityBreach result, or true when no guard exists.
 */
using UnityEngine;

public class AI_ProYoutuber : AI_Base
{
    public override void Init()
    {
        base.Init();

        manager.ShowAlertSign();
    }

    public bool CallSecurity() {
        PlayerStateManager friendSegurata = Game.instance.friends.Find((PlayerStateManager f) => { return f.isSegurata; });

        if (friendSegurata != null) {
            return friendSegurata.GetComponent<AI_Segurata>().SecurityBreach(transform);
        }
        return true;
    }
}
