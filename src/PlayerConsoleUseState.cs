/*
 * Runs a character using a console by hand. On entry it claims the console from the current order
 * and joins its use queue. It then settles conflicts with whoever heads that queue, or a grouped
 * console's queue. A friend backs off, an automatic user blocks with a popup, a collaborator
 * waits, and otherwise the other user's action is cancelled. Each frame it places the console,
 * slides and turns onto the start point, and switches to the console's webcam for manual
 * recording. It also cancels the action once the console's tech health is exhausted. On exit it
 * restores the main camera, releases the console, closes the minigame for non-friends, and
 * advances the working video if a minigame is still open.
 */
using UnityEngine;

public class PlayerConsoleUseState : BasePlayerState
{
    private TObject tObject;
    private TGenericConsole console;
    /// <summary>
    /// Set once the view has moved to the console webcam; OnExitState uses it to know the main
    /// camera must be restored.
    /// </summary>
    private bool onceGenericCameraChange;
    /// <summary>
    /// The start point with its height replaced by the character's height at entry, so sliding
    /// stays horizontal.
    /// </summary>
    private Vector3 wantedPos;
    /// <summary>
    /// Makes SetConsoleOntheTable run only on the first frame the console is flagged in use.
    /// </summary>
    private bool started;

    /// <summary>
    /// A callback that does nothing, so closing the popup has no effect.
    /// </summary>
    private static UIGenericPopup.delegate_Result fpa = (bool x) =>
    {
        };

    public PlayerConsoleUseState(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        onceGenericCameraChange = false;
        started = false;
        tObject = manager.currentOrderQueue.targetObject;
        console = (tObject as TGenericConsole);
        wantedPos = (tObject as TActionObject).trStart.position;
        // Fixing y to the current height keeps the slide from lifting or sinking the character.
        wantedPos.y = manager.transform.position.y;

        if (!tObject.isBeingUsed)
        {
            manager.currentObject = tObject;

            // Add myself to the queue
            tObject.AddToUseQueue(manager);
            PlayerStateManager nextUser = null;
            // The competing user is looked up only when an order exists; without one nextUser
            // stays null and the console is simply claimed.
            if (manager.currentOrderQueue != null)
            {
                nextUser = tObject.NextUser();
                if (nextUser == null)
                {
                    // If this console's queue has no next user, a console already in use in the
                    // same group supplies the competing user.
                    TObject otherConsoleOnUse = Game.instance.GetUsedConsoleInGroup(manager, console);
                    if (otherConsoleOnUse != null)
                    {
                        nextUser = otherConsoleOnUse.NextUser();
                    }
                }
            }
            if (nextUser != null && nextUser != manager)
            {
                // A friend never contests the console and just cancels its own action.
                if (manager.isFriend)
                {
                    manager.CancelCurrentAction();
                    return;
                }
                // Any state whose enum name contains "Auto" counts as automatic use; that user
                // keeps the console and the player sees the popup.
                if (nextUser.currentStateEnum.ToString().Contains("Auto"))
                {
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_computer_working_youtuber_title"), LocaleManager.getLiteral("_computer_working_youtuber_des"), Narrativa.GetOldMeController(), fpa, 0, false);
                    // Create-video orders of the main character are paused so they can resume;
                    // every other order is cancelled.
                    if (manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && !manager.isFriend && !manager.isCollaborator)
                    {
                        manager.PauseCurrentAction();
                    }
                    else
                    {
                        manager.CancelCurrentAction();
                    }
                    manager.ChangeState(EPlayerStates.PS_Idle);
                    return;
                }
                else
                {
                    // A non-collaborator takes the console by cancelling the other user's action.
                    if (!manager.isCollaborator)
                    {
                        nextUser.CancelCurrentAction();
                    }
                    else// when player is collaborator we must wait, not cancel anything
                    {
                        manager.currentAction = EPlayerActions.PA_None;
                        manager.ChangeState(EPlayerStates.PS_Idle);
                        return;
                    }
                    
                }
            }
            // Reached only after every conflict branch has been passed, so the busy flag is set by
            // the user that actually stays.
            tObject.isBeingUsed = true;
            // The "playin" trigger fires only when arriving from idle or walk.
            if (manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
            {
                manager.AnimatorSetTrigger("playin");
            }
        }
        else
        {
            // The console was already marked busy, so this state ends at once.
            ForceEndState(manager);
            // this is just for edge cases
            tObject.isBeingUsed = true;
        }
    }

    public override void OnExitState()
    {
        // The camera is restored only if OnUpdate switched it, which happens at most once per
        // stay.
        if (onceGenericCameraChange)
        {
            Game.instance.cameras.SetMainCamera();
        }

        tObject.isBeingUsed = false;
        tObject.RemoveFromQueue(manager);
        if (!manager.isFriend)
        {
            // Non-friends close any active minigame when leaving the console.
            if (MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
            {
                MiniGameController.CloseCurrentMinigame();
            }
        }
        // Reached only when a minigame is still active after the step above; the working video is
        // then advanced one step.
        if (MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
        {
            VideoMaker vm = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
            Debug.Log("nextstate");
            vm.NextStep();

            // The engine is notified for friends, when there is no order, or when the order is
            // still active.
            if (manager.isFriend || manager.currentOrderQueue == null || manager.currentOrderQueue.isActive)
                Game.instance.GetEngine().OnVideoStateChanged((int)vm.data.Id_youtuber);
        }
    }

    public override void OnUpdate()
    {
        // Placement waits until the console is flagged in use, which entry sets only for the
        // character that keeps it.
        if (!started && tObject.isBeingUsed)
        {
            Game.instance.SetConsoleOntheTable(console);
            started = true;
        }
        // A squared-distance threshold of 0.01 stops sliding within 0.1 units of the start point.
        if ((manager.transform.position - wantedPos).sqrMagnitude > 0.01f)
        {
            manager.transform.position = Vector3.Lerp(manager.transform.position, wantedPos, Time.deltaTime * 10);
        }

        Quaternion wantedRotation = Quaternion.LookRotation(console.trStart.forward);
        // Rotation eases toward the console's forward direction every frame, with no end test.
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedRotation, Time.deltaTime * 10);

        AnimatorStateInfo stateInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

        // Recording logic runs only outside the playin and playout animations and not during a
        // transition.
        if (!stateInfo.IsTag("playin") && !stateInfo.IsTag("playout") && !manager.root_animator_player.IsInTransition(0))
        {
            if (manager.currentAction == EPlayerActions.PA_UseConsole)
            {
                // Friends skip the camera switch and the recording jump.
                if (manager.isFriend)
                {
                    return;
                }
                if (!onceGenericCameraChange)
                {
                    if (console.cameraWebRT != null)
                    {
                        if (manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
                        {
                            // Check Video is automatic
                            VideoMaker videoMaker = Engine.Get().GetCurrentWorkingVideo(manager.youtuberID);
                            if (videoMaker != null)
                            {
                                // The webcam view is used only when the video's Automatic value is
                                // 0.
                                if (videoMaker.data.Automatic == 0)
                                {
                                    onceGenericCameraChange = true;
                                    Game.instance.cameras.SetCamera(console.cameraWebRT.gameObject.GetComponent<Camera>());
                                }

                            }
                        }
                    }
                }
                // Once the console animation has settled and recording is the youtuber's next
                // action, the youtuber is moved straight into recording.
                if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
                {   // Just a quick Hack / proto
                    manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
                }
            }
            else
            {
                // If the current action is no longer console use, the character returns to idle.
                manager.ChangeState(EPlayerStates.PS_Idle);
            }
        }
        // Tech health is checked every frame, even during the play animations.
        CheckTechHealth();
    }

    /// <summary>
    /// Looks up this console's health by its unique id; objects without an entry are never
    /// cancelled.
    /// </summary>
    private bool CheckTechHealth()
    {
        // Functionalities to degradate specific tech and get player lost

        if (Game.instance.GetEngine().techHealth.objects.ContainsKey(tObject.GetUniqueID()))
        {
            float techHealth = Game.instance.GetEngine().techHealth.objects[tObject.GetUniqueID()];
            // Values at or below 0.001 count as exhausted, which also catches small float
            // leftovers above zero.
            if (techHealth <= 0.001f)
            {
                // Cancellation happens only with an order present; the method then returns true.
                if (manager.currentOrderQueue != null)
                {
                    if (manager.isFriend)
                    {
                        manager.CancelCurrentAction();
                    }
                    else
                    {
                        manager.CancelCurrentAction();
                    }

                    return true;
                }

            }
        }

        return false;
    }

}
