/*
 * Takes a monitor away from a desk. On entry it finds the active TMonitor in the same group as the
 * order's target, records that monitor's parent, world position, rotation and scale, and fires the
 * take-monitor animation. Each update eases the player to the target's start point and facing.
 * After the animator has been seen in a takeMonitor-tagged clip and then settles in idle, the
 * action is cleared and the player goes idle. Exiting makes the character static and unlocks an
 * achievement, and GetMonitorCopy and GetOriginalMonitor let other code reach or rebuild the
 * monitor.
 */
using UnityEngine;

public class PlayerStealPC : BasePlayerState
{
    TObject tObject;

    bool didEnter; //esto lo usamos para detectar cuando entramos en la animacion de takeMonitor //por temas como la inercia del animator

    Animator animMonitor;

    public PlayerStealPC(PlayerStateManager m) : base(m)
    {
    }

    /// <summary>
    /// Clones the active monitor and places the copy under the recorded parent, at the recorded
    /// world position and rotation and with the recorded local scale, so it stands where the
    /// original stood. This needs an entry that found a monitor; otherwise activeMonitor is null.
    /// </summary>
    public GameObject GetMonitorCopy()
    {
        GameObject go = GameObject.Instantiate(activeMonitor.gameObject);
        go.transform.SetParent(originalMonitorParent);
        go.transform.position = originalMonitorPosition;
        go.transform.rotation = originalMonitorRotation;
        go.transform.localScale = originalMonitorScale;


        return go;
    }

    public TMonitor GetOriginalMonitor()
    {
        return activeMonitor;
    }

    /// <summary>
    /// Snapshot taken on entry, before the animation moves the monitor. Position and rotation are
    /// world-space; scale is local.
    /// </summary>
    Transform originalMonitorParent;
    Vector3 originalMonitorPosition;
    Quaternion originalMonitorRotation;
    Vector3 originalMonitorScale;
    TMonitor activeMonitor;

    public override void OnEnterState()
    {
        manager.chrMoveto.Disable();

        tObject = manager.currentOrderQueue.targetObject;

        didEnter = false;


        // Only an active monitor whose group matches the order target's group qualifies, and the
        // first match in the object list is used.
        activeMonitor = Game.instance.tObjects.Find(o=> { return o is TMonitor && o.gameObject.activeSelf==true && o.GetGroup()==manager.currentOrderQueue.targetObject.GetGroup(); }) as TMonitor;

        // This early exit skips the snapshot and the animation trigger and changes state from
        // inside OnEnterState.
        if(activeMonitor==null)
        {
            //cancelar porque el monitor no existe
            manager.currentAction = EPlayerActions.PA_None;
            manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }

        originalMonitorParent = activeMonitor.transform.parent;
        originalMonitorPosition = activeMonitor.transform.position;
        originalMonitorRotation = activeMonitor.transform.rotation;
        originalMonitorScale = activeMonitor.transform.localScale;




        /* Como podrá entrar a por un Monitor cuando esté caminando,
         * si entra desde el idle, ponemos dicha animación. Si estabamos caminando, no*/
        if (manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
            manager.AnimatorSetTrigger("take_monitor");
    }
    public override void OnExitState()
    {
        manager.chrMoveto.MakeStatic();
        Logros.Unlock(Logros.LogroID.ACH_PC_MAMA);
    }
    public override void OnUpdate()
    {
        Vector3 trWanted = (tObject as TActionObject).trStart.position;
        manager.transform.position = Vector3.Lerp(manager.transform.position, trWanted, Time.deltaTime * 10);
        Quaternion wantedRotation = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedRotation, Time.deltaTime * 10);


        var asi = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);




        if (asi.IsTag("takeMonitor"))
        {
            if (didEnter == false)
            {
                didEnter = true;

            }
        }


        // Waiting for didEnter keeps the idle the player started in from clearing the action
        // before the take-monitor clip has played.
        if (didEnter)
        {
            if(asi.IsTag("idle"))
            {
                if(manager.root_animator_player.IsInTransition(0)==false)
                {
                        manager.currentAction = EPlayerActions.PA_None;
                        manager.ChangeState(EPlayerStates.PS_Idle);
                }

            }

        }
    }
}
