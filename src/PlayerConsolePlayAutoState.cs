/*
 * Lets a character play a console on its own while a video is being recorded. On entry it claims
 * the object named by the current order, joins that object's use queue, and reads the automatic
 * recording time from its working video. Each frame it backs out if another character heads the
 * queue, and pauses while a grouped console of another platform is in use. Otherwise it slides
 * onto the start point, turns, places the console, triggers "playin", and then counts down. When
 * the countdown runs out it advances the video and notifies the engine. On exit it releases the
 * object, rebuilds the movement agent, leaves the queue and sets forceMove on any AI_Base.
 */
using UnityEngine;

public class PlayerConsolePlayAutoState : BasePlayerState
{
    private TObject tObject;
    /// <summary>
    /// Becomes true once the character has finished turning to the console and "playin" has fired;
    /// the countdown runs only after that.
    /// </summary>
    private bool started;    
    /// <summary>
    /// Decremented by Engine delta_time while the playing_console animation runs.
    /// </summary>
    private float timeToWait;
    private VideoMaker vm;

    public PlayerConsolePlayAutoState(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        started = false;
        tObject = manager.currentOrderQueue.targetObject;

        // A free object is claimed here; a busy one sends this character straight back out in the
        // else branch.
        if (!tObject.isBeingUsed)
        {
            manager.currentObject = tObject;

            // Another character heading the queue with no working video is forced out, so this
            // character can take the console.
            PlayerStateManager player = tObject.NextUser();
            if (player != null && player != manager && Engine.Get().GetCurrentWorkingVideo(player.youtuber.GetID()) == null)
            {
                Debug.Log("forzando el final del estado");
                ForceEndState(player);
            }
            vm = Engine.Get().GetCurrentWorkingVideo(manager.youtuber.GetID());
            // This read requires a working video for this youtuber, since vm is dereferenced
            // immediately.
            timeToWait = vm.GetTimeRecordingAutomatic();

            tObject.isBeingUsed = true;
            tObject.AddToUseQueue(manager);

        }
        else
        {
            // The object was already in use, so this state ends at once; the flag is set again,
            // because this state's OnExitState clears it.
            ForceEndState(manager);    
            tObject.isBeingUsed = true;
        }

    }

    public override void OnExitState()
    {
        base.OnExitState();
        // Clears the flag and queue entry even when entry ended early through ForceEndState.
        tObject.isBeingUsed = false;
        // The movement agent is rebuilt after the manual positioning done in OnUpdate.
        manager.chrMoveto.MakeAgent();
        tObject.RemoveFromQueue(manager);

        AI_Base ai_base = manager.GetComponent<AI_Base>();
        if (ai_base != null)
        {
            // Only characters driven by an AI_Base component get forceMove set.
            ai_base.forceMove = true;
        }

    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Without a target object or a start transform, nothing below can position the character,
        // so the frame is skipped.
        if (this == null || tObject == null || (tObject as TActionObject).trStart == null)
        {
            return;
        }

        PlayerStateManager player = tObject.NextUser();
        bool isUserLogic = true;
        // Only the head of the queue, or a character facing an empty queue, may keep playing;
        // anyone else ends its own state.
        if (player != null && player != manager)
        {
            isUserLogic = false;
        }
        if (!isUserLogic)
        {
            ForceEndState(manager);
            return;
        }

        TGenericConsole console = Game.instance.GetUsedConsoleInGroup(manager, (tObject as TGenericConsole));
        if (console != null)
        {
            // If a grouped console of a different platform is in use, this frame stops here;
            // movement, the countdown and the action check below all wait.
            if ((tObject as TGenericConsole).platform != console.platform)
            {
                return;
            }
        }

        Vector3 wantedPos = (tObject as TActionObject).trStart.position;
        // Moves a fraction Time.deltaTime * 10 of the remaining distance each frame; at 60 fps
        // that is about a sixth of the gap per frame.
        manager.transform.position = Vector3.Lerp(manager.transform.position, wantedPos, Time.deltaTime * 10);

        Animator animatorPlayer = manager.root_animator_player;
        if (animatorPlayer != null)
        {
            if (animatorPlayer.GetCurrentAnimatorStateInfo(0).IsTag("playing_console"))
            {
                if (started)
                {
                    manager.AnimatorResetTrigger("playin");
                    timeToWait -= Engine.Get().delta_time;
                    // Once the timer drops below zero, the video is advanced and the engine is
                    // told the video state changed for this youtuber.
                    if (timeToWait < 0)
                    {
                        if (vm != null)
                        {
                            vm.NextStep();
                        }
                        Engine.Get().OnVideoStateChanged(manager.youtuber.GetID());
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("manager.root_animator_player NULL");
        }
        


        Quaternion wantedRotation = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);

        // The started guard makes placement and the "playin" trigger happen once, on the first
        // frame RotateUpdate reports true.
        if (!started && RotateUpdate(wantedRotation))
        {
            Game.instance.SetConsoleOntheTable((tObject as TGenericConsole));
            manager.AnimatorSetTrigger("playin");
            started = true;
        }

        // If the action changes to anything else, the character drops back to idle.
        if (manager.currentAction != EPlayerActions.PA_ConsolePlayAuto)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }

}
