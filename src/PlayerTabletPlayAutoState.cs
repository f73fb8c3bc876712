/*
 * Plays a console or tablet that records a video on its own. On entry the order's TGenericConsole
 * becomes the current object, is marked in use and gets the player in its use queue, and the
 * recording time is read from the player's working video. Each update the player stays only if the
 * console's next user is itself or nobody. It then eases to the start point, turns, places the
 * console on the table and starts the tablet-in animation. While the playing_tablet clip runs, the
 * wait counts down and the video is advanced. Exit releases the console and its queue slot and
 * sets any AI to move.
 */
using UnityEngine;

public class PlayerTabletPlayAutoState : BasePlayerState
{
    TGenericConsole tObject;
    Transform objectStartTR;

    bool started;
    float timeToWait;
    VideoMaker vm;

    public PlayerTabletPlayAutoState(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        started = false;
        this.tObject = (TGenericConsole) manager.currentOrderQueue.targetObject;
        var tObject = this.tObject;

        manager.currentObject = tObject;

        // A different queued user with no working video is force-ended, so this player can take
        // the console.
        PlayerStateManager consoleUser = tObject.NextUser();
        if (consoleUser != null)
        {
            if (consoleUser != manager && Engine.Get().GetCurrentWorkingVideo(consoleUser.youtuber.GetID()) == null)
            {
                //cancelamos el player, porque el puesto esta ocupao
                ForceEndState(consoleUser);

            }
        }

        vm = Engine.Get().GetCurrentWorkingVideo(manager.youtuber.GetID());

        // vm may be null here; the recording time is read only when a video exists.
        timeToWait = vm != null ? vm.GetTimeRecordingAutomatic() : 0f;


        tObject.isBeingUsed = true;
        tObject.AddToUseQueue(manager);

        //miramos si tenemos un target particular, en caso contrario le asignamos el transform de la maquina
        objectStartTR = tObject.trStart;
        // Without a start transform the player's own transform is used, so the easing and turning
        // keep the player where it already stands.
        if (objectStartTR == null)
        {
            objectStartTR = manager.transform;
        }
    }
    public override void OnExitState()
    {
        base.OnExitState();
        tObject.isBeingUsed = false;
        manager.chrMoveto.MakeAgent();

        //liberamos la cola de uso
        tObject.RemoveFromQueue(manager);

        AI_Base ai = manager.GetComponent<AI_Base>();

        if(ai!=null)
        {
            ai.forceMove = true;
        }
    }
    public override void OnUpdate()
    {
        base.OnUpdate();

        if (this == null || this.tObject == null || manager == null)
            return;

        PlayerStateManager consoleUser = tObject.NextUser();
        // Despite the name, the player stays while this remains true, which is when the next user
        // is this player or nobody.
        bool shouldICancel = true;
        if (consoleUser != null)
        {
            if (consoleUser != manager)
            {
                shouldICancel = false;
            }
        }

        if(!shouldICancel)
        {
            //cancelamos el player, porque el puesto esta ocupao
            ForceEndState(manager);
            return;
        }


        // If another console in the group is in use with a different platform, this update ends
        // here and the player waits without moving.
        TGenericConsole tmp =  Game.instance.GetUsedConsoleInGroup(manager, this.tObject);
        if (tmp != null)
        {
            if (this.tObject.platform != tmp.platform)
            {
                return;
            }
        }

        manager.transform.position = Vector3.Lerp(manager.transform.position, objectStartTR.position, Time.deltaTime * 10);


        var asi = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);


        Quaternion wantedRotation = Quaternion.LookRotation(objectStartTR.forward);
        //have we started?
        if(started==false)
        {
            if(RotateUpdate(wantedRotation))    //have we rotated?
            {
                Game.instance.SetConsoleOntheTable(tObject);
                manager.AnimatorSetTrigger("tablet_in");

                started = true;

            }
        }

        if(asi.IsTag("playing_tablet") && started==true)
        {
            // Resets tablet_in so the trigger does not stay set once the playing clip has been
            // reached.
            manager.AnimatorResetTrigger("tablet_in");
            // With a recording time of 5 and a delta of 0.02 per frame, the counter drops below
            // zero after about 250 frames in the clip.
            timeToWait -= Engine.Get().delta_time;
            if (timeToWait < 0 && vm != null)
            {
                vm.NextStep();
                Engine.Get().OnVideoStateChanged(manager.youtuber.GetID());
            }

        }


        //cancelamos la accion porque nos lo han pedido
        if (manager.currentAction != EPlayerActions.PA_TabletPlayAuto)
        {
            // Checked last, so a changed action still reaches idle even after a platform wait
            // returned early on an earlier frame.
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
}
