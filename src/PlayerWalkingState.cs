/*
 * Drives a character along a NavMeshAgent path while an action is pending, frame by frame. On
 * entry it resets counters and triggers the walk animation. Each OnUpdate ensures the agent
 * exists, waits for the walk animation, picks a target from the current order, recomputes a path
 * and turns in place toward the first path corner. It then lets the agent move the transform while
 * rotating by hand toward the velocity. Measured speed and turn rate feed the animator floats
 * "vely" and "velx", and CompleteWalk stops the agent and hands control to the order's wanted
 * state, or to Idle.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerWalkingState : BasePlayerState
{
    /// <summary>
    /// Seconds between stall checks: when less than 0.15 units are covered in one interval,
    /// obstacle avoidance is switched off, and OnExitState restores it.
    /// </summary>
    const float kcheckAvailable = 0.2f;
    /// <summary>
    /// Time accumulated since the last stall check; only advanced on frames that reach the end of
    /// the walking branch.
    /// </summary>
    float currentTime;
    float distanceCovered;
    /// <summary>
    /// False while turning in place with speed 0; reset on entry and whenever the manager reports a
    /// new goto position.
    /// </summary>
    bool didRotate;
    /// <summary>
    /// Position at the end of the previous fully processed frame, used only for the stall distance.
    /// </summary>
    Vector3 lastPositionFrame;
    public PlayerWalkingState(PlayerStateManager _manager) : base(_manager)
    {
    }
    TObject tObject;
    /// <summary>
    /// False makes the next OnUpdate call MakeAgent and skip the rest of that frame; it is set
    /// false again when the agent turns out disabled, so the agent is rebuilt on the next frame.
    /// </summary>
    bool fixOnce = false;
    /// <summary>
    /// Every branch fires "walk" except Xaxa, which uses "XaxaWalk"; only the default branch
    /// updates the youtuber action and completes the MuevePersonaje tutorial objective.
    /// </summary>
    void SetWalkAnimation()
    {
        if (manager.isMom)
        {
            manager.AnimatorSetTrigger("walk");
        }
        else if (manager.isXaxa)
        {
            manager.AnimatorSetTrigger("XaxaWalk");
        }
        else if (manager.isTechnician)
        {
            manager.AnimatorSetTrigger("walk");
        }
        else
        {
            manager.AnimatorSetTrigger("walk");
            if (manager.youtuber != null)
            {
                manager.youtuber.setAction(YoutuberController.YoutuberAction.Walking);
            }
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.MuevePersonaje);
        }
    }
    public override void OnEnterState()
    {
        timeWithoutWalking = 0;
        lastRotation = manager.transform.eulerAngles.y;
        lastPositionFrame = manager.transform.position;
        lastPosition = manager.transform.position;
        currentTime = 0;
        didRotate = false;
        // Chosen once per entry, so the pose target stays fixed for the whole walk; the offset is
        // at most 0.2 units long.
        randomOffsetPose = Random.insideUnitSphere * 0.2f;
        SetWalkAnimation();
        fixOnce = false;
        distanceCovered = 0;
    }
    public override void OnExitState()
    {
        if (manager.youtuber != null)
        {
            manager.youtuber.setAction(YoutuberController.YoutuberAction.Idle);
        }
        // Undoes the stall check, which may have switched avoidance off during the walk.
        manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
    }

    /// <summary>
    /// Yaw at the start of the current walking frame, so the turn rate below covers only this
    /// frame's rotation.
    /// </summary>
    float lastRotation;
    /// <summary>
    /// Updated at the end of every OnUpdate that reaches the final line, including frames that
    /// switch to Idle.
    /// </summary>
    Vector3 lastPosition;
    /// <summary>
    /// Unpaused seconds spent waiting for a walk-tagged animator state.
    /// </summary>
    float timeWithoutWalking;

    Vector3 randomOffsetPose;

    public override void OnUpdate()
    {
        // The first frame after entry only builds the agent, so no agent access happens before
        // MakeAgent has run.
        if (!fixOnce)
        {
            
            manager.chrMoveto.MakeAgent();
            fixOnce = true;
            return;
        }
        if (manager.chrMoveto.GetAgent().enabled==false)
        {
            fixOnce =false;
            return;
        }
        lastRotation = manager.transform.eulerAngles.y;
        if (manager.currentAction != EPlayerActions.PA_None)
        {
            // Path calls below need an enabled agent placed on the NavMesh.
            if (!manager.chrMoveto.GetAgent().enabled || !manager.chrMoveto.GetAgent().isOnNavMesh)
            {
                return;
            }
            if (manager.didUpdateGoToPosition)
            {
                manager.didUpdateGoToPosition = false;
                // A new destination means the character must turn in place again before moving.
                didRotate = false;
            }


            AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
            // Until layer 0 is in a state tagged "walk", the agent is held at speed 0. After 3
            // unpaused seconds, about 180 frames at 60 fps, it forces idle unless already in
            // anim_stand_idle, fires walk again and restarts the count.
            if (!info.IsTag("walk"))
            {
                manager.chrMoveto.GetAgent().speed = 0;
                if (!Engine.Get().game_paused)
                    timeWithoutWalking += Time.deltaTime;
                if (timeWithoutWalking >= 3f)
                {
                    if(!info.IsName("anim_stand_idle"))
                        manager.AnimatorSetTrigger("idle");
                    SetWalkAnimation();
                    timeWithoutWalking = 0;
                }
                return;
            }


            // The target blocks below run in order, and a later match overwrites an earlier one;
            // for example, PA_Goto replaces any action object start point with the order's
            // targetPosition.
            tObject = manager.currentOrderQueue.targetObject;

            if (tObject is TActionObject && ((tObject as TActionObject).trStart != null))
            {
                manager.gotoPosition = ((tObject as TActionObject).trStart.position);
            }
            // Stays -1 unless this is an interaction: 1 means a talk target was sampled on the
            // NavMesh and is being approached, 2 means already in range. Only 1 is tested later.
            int active = -1;

            if (manager.currentOrderQueue.wantedState == EPlayerStates.PS_Repair &&  tObject is TComputer)
            {
                manager.gotoPosition = ((tObject as TComputer).trStartRepair.position);
            }

            if (manager.currentOrderQueue.wantedState == EPlayerStates.PS_ArrowShot && tObject is TComputer)
            {
                manager.gotoPosition = ((tObject as TComputer).trStartShot.position);
            }

            if (manager.currentOrderQueue.wantedState == EPlayerStates.PS_ArrowOut && tObject is TWindow)
            {
                manager.gotoPosition = ((tObject as TWindow).trEndInner.position);
            }
            if (manager.currentAction == EPlayerActions.PA_Goto)
            {
                manager.gotoPosition = (manager.currentOrderQueue.targetPosition);
            }

            if (manager.currentOrderQueue.wantedState == EPlayerStates.PS_ExitHouse && manager.currentAI != null && manager.currentAI is AI_MomInHouse)
            {
                // The mom AI leaving the house skips walking and hands over at once.
                CompleteWalk();return;
            }
            if (manager.currentOrderQueue.wantedState == EPlayerStates.PS_HouseCocina || manager.currentOrderQueue.wantedState == EPlayerStates.PS_HouseCocinaAuto)
            {
                if (manager.currentOrderQueue.cocinaStatedata.myCocinaStartAction)
                {
                    manager.gotoPosition = (manager.currentOrderQueue.cocinaStatedata.myCocinaStartAction.positionActive.position);
                } else
                if (manager.currentOrderQueue.cocinaStatedata.colaboratorStartAction)
                {
                    manager.gotoPosition = (manager.currentOrderQueue.cocinaStatedata.colaboratorStartAction.transform.position);
                }
            }

            // For any wanted state whose name contains "Duo", the active player goes to trStart
            // and the passive one to trDuoPassive.
            if ((manager.currentOrderQueue.wantedState.ToString().Contains("Duo") && tObject is TGenericConsole))
            {
                if (manager.currentOrderQueue.playerIsActive)
                {
                    manager.gotoPosition = ((tObject as TGenericConsole).trStart.position);
                }
                else
                {
                    manager.gotoPosition = ((tObject as TGenericConsole).trDuoPassive.position);
                }
            }
            if ((manager.currentOrderQueue.wantedState.ToString().Contains("Duo") && tObject is TGenericInstrument))
            {
                if (manager.currentOrderQueue.playerIsActive)
                {
                    manager.gotoPosition = ((tObject as TGenericInstrument).trStart.position);
                }
                else
                {
                    manager.gotoPosition = ((tObject as TGenericInstrument).trDuoPassive.position);
                }
            }
            if ((manager.currentOrderQueue.wantedState.ToString().Contains("Duo") && manager.currentOrderQueue.cocinaStatedata.myCocinaStartAction!=null))
            {
                if (manager.currentOrderQueue.playerIsActive)
                {
                    manager.gotoPosition = manager.currentOrderQueue.cocinaStatedata.myCocinaStartAction.positionActive.position;
                }
                else
                {
                    manager.gotoPosition = manager.currentOrderQueue.cocinaStatedata.myCocinaStartAction.positionPasive.position;
                }
            }
            if (manager.currentOrderQueue.wantedState == EPlayerStates.PS_Pose)
            {
                // The offset is flattened so it spreads posers sideways without lifting the
                // target.
                randomOffsetPose.y = 0;
                manager.gotoPosition = (tObject as TActionObject).trStart.position + randomOffsetPose;

                // A friend gives up as soon as anyone is posing; anyone else gives up only within
                // 1.5 units of the spot, and first asks security to tell them to wait.
                if (manager.isFriend == true && (tObject as TPoseFor).GetCurrentPosingCount()>0)
                {
                    manager.CancelCurrentAction();
                    return;
                }

                if (manager.isFriend == false && (tObject as TPoseFor).GetCurrentPosingCount() > 0 && Vector3.Distance(manager.transform.position, manager.gotoPosition)<=1.5f)
                {
                    (tObject as TPoseFor).MakeSecurityTellWait();
                    manager.CancelCurrentAction();
                    manager.ChangeState(EPlayerStates.PS_Idle);
                    return;
                }
            }

            // Example: a talk interaction where either side has the BlackMarket subject uses 2;
            // every other case uses 0.6.
            float talkingAvailable = (manager.currentAction == EPlayerActions.PA_Talk_Interaction && (manager.talkSubject == PlayerTalkState.ETalkSubject.BlackMarket || (manager.currentOrderQueue.targetPlayer != null && manager.currentOrderQueue.targetPlayer.talkSubject == PlayerTalkState.ETalkSubject.BlackMarket))) ? 2:0.6f; //metros de espera para hablar

            if (manager.currentAction == EPlayerActions.PA_StandThink)
            {
                CompleteWalk();
                return;
            }

            if (manager.currentAction.ToString().Contains("Interaction"))
            {
                // An interaction is dropped when its partner is gone or is leaving the house.
                if (manager.currentOrderQueue.targetPlayer == null || manager.currentOrderQueue.targetPlayer.currentAction == EPlayerActions.PA_ExitHouse)
                {
                    manager.CancelCurrentAction();
                    manager.ChangeState(EPlayerStates.PS_Idle);
                    return;
                }

                Vector3 dirTalk = (tObject as TActionObject).trStart.position - manager.transform.position;
                dirTalk = dirTalk.normalized;
                // Normalizing a zero vector yields zero, so the right vector stands in; this
                // direction only feeds the debug line.
                if (dirTalk.magnitude < 0.01f)
                {
                    dirTalk = Vector3.right;
                }

                Vector3 dirObject = (tObject as TActionObject).trStart.position;
                // Height differences under 1 unit are flattened, so small steps do not count
                // toward the distance but separate floors still do.
                if (Mathf.Abs(dirObject.y - manager.transform.position.y) < 1f)
                    dirObject.y = manager.transform.position.y;

                float distObjectToPlayer = Vector3.Distance(dirObject, manager.transform.position);
                // A seller stays where it is: a talk interaction completes at once, and any other
                // interaction is cancelled on both sides.
                if (manager.sellsStuff)
                {
                    manager.gotoPosition = (manager.transform.position);
                    if (manager.currentAction != EPlayerActions.PA_Talk_Interaction)
                    {
                        manager.targetPlayer.CancelCurrentAction();
                        manager.CancelCurrentAction();
                    }
                    else
                    {
                        CompleteWalk();
                        return;
                    }
                }
                else
                if (distObjectToPlayer > talkingAvailable + 0.025f)
                {

                    Debug.DrawLine(manager.transform.position, manager.transform.position + dirTalk, Color.yellow);
                    NavMeshHit hit;
                    if (NavMesh.SamplePosition(dirObject, out hit, 1f, NavMesh.AllAreas))
                    {
                        active = 1;
                        manager.gotoPosition = (hit.position);
                    }
                }
                else
                {
                    active = 2;
                    manager.gotoPosition = (manager.transform.position);
                    CompleteWalk();
                    return;
                }
            }

            if (manager.currentOrderQueue.order == EOrderActions.OA_GoParty && Loader.ActualScene == Loader.Escenario.Casa1 && manager.youtuber.GetID() == Engine.Get().youtuber.GetID())
            {
                // Shifts the target by (0.3, 0, -1) in world space.
                manager.gotoPosition += Vector3.right * 0.3f - Vector3.forward;

            }


            // The path is recomputed every frame; partial paths are accepted, while an invalid one
            // ends the frame before any animator update.
            if (manager.chrMoveto.GetAgent().isOnNavMesh)
            {
                NavMeshPath path = new NavMeshPath();

                manager.chrMoveto.GetAgent().CalculatePath(manager.gotoPosition, path);
                if (path.status == NavMeshPathStatus.PathComplete || path.status == NavMeshPathStatus.PathPartial)
                {
                    // The agent does not move the transform until the turn-in-place phase has
                    // finished.
                    manager.chrMoveto.GetAgent().updatePosition = false;
                    manager.chrMoveto.GetAgent().updateRotation = false;
                    manager.chrMoveto.GetAgent().isStopped = false;
                    manager.chrMoveto.GetAgent().SetPath(path);
                }
                else
                {
                    Debug.Log("cannot go! Path invalid");
                    return;
                }
            }
            if (manager.chrMoveto.GetAgent().pathPending) return;           


            Debug.DrawRay(manager.chrMoveto.GetAgent().destination, Vector3.up, Color.blue);

            // Turn-in-place phase: the character faces the second path corner, since the first is
            // its own position, or the destination when there is no second corner.
            if (didRotate == false)
            {
                manager.chrMoveto.GetAgent().speed = 0.0f;

                Vector3 rotateDest = manager.chrMoveto.GetAgent().destination;
                if (manager.chrMoveto.GetAgent().path.corners.Length > 1)
                {
                    rotateDest = manager.chrMoveto.GetAgent().path.corners[1];
                }

                Debug.DrawRay(rotateDest, Vector3.up, Color.black);
                Vector3 dir = rotateDest - manager.transform.position;
                dir.y = 0;
                dir = dir.normalized;
                // A zero direction means the character is already above that point, so no turn is
                // needed.
                if (dir == Vector3.zero)
                {
                    didRotate = true;return;
                }
                manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, Quaternion.LookRotation(dir.normalized), Time.deltaTime * 4);

                // A dot above 0.96 between the two rotations means the facing is within roughly 32
                // degrees of the path direction.
                float dot = Quaternion.Dot(Quaternion.LookRotation(manager.transform.forward), Quaternion.LookRotation(dir.normalized));
                if (dot > 0.96f)
                {
                    didRotate = true;
                }
            } else
            {

                // Moving phase: the agent moves the transform, and rotation follows the agent
                // velocity by hand.
                manager.chrMoveto.GetAgent().updatePosition = true;
                manager.chrMoveto.GetAgent().updateRotation = false;
                UpdateSpeed();


                // Sums real movement; after each 0.2 s interval, under 0.15 units covered counts
                // as stuck and disables avoidance.
                float moving = (manager.transform.position - lastPositionFrame).magnitude;
                distanceCovered += moving;
                if(currentTime > kcheckAvailable)
                {
                    currentTime = 0;
                    if (distanceCovered < 0.15f)
                    {
                        manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                    }
                    distanceCovered = 0;
                }


                Vector3 lookRotation = manager.chrMoveto.GetAgent().velocity;

                lookRotation.y = 0;
                if (lookRotation.magnitude > 0.01f)
                {
                    manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, Quaternion.LookRotation(lookRotation.normalized), Time.deltaTime * 5);
                }




                // When approaching a talk target (active 1) and already within talk range of its
                // start point, the character is warped to exactly that range along the line to the
                // target. For example, at 0.5 units with range 0.6 it is placed 0.6 units away.
                // Mom, technician and arrow characters skip this.
                if (manager.isMom == false && manager.isTechnician == false && manager.isArrow == false && active == 1 && Vector3.Distance((tObject as TActionObject).trStart.position, manager.transform.position) <= talkingAvailable)
                {
                    Vector3 dir = (tObject as TActionObject).trStart.position - manager.transform.position;

                    Debug.DrawRay((tObject as TActionObject).trStart.position - dir.normalized * (talkingAvailable), Vector3.up, Color.blue);

                    manager.chrMoveto.GetAgent().Warp((tObject as TActionObject).trStart.position - dir.normalized * (talkingAvailable));
                    CompleteWalk();return;
                }

                if (!manager.chrMoveto.GetAgent().isOnNavMesh) return;
                // Arrival uses 0.01 units normally, and 1.2 units when the order leads out of the
                // house.
                if (manager.chrMoveto.GetAgent().remainingDistance <= 0.01f || (manager.currentOrderQueue != null && manager.currentOrderQueue.wantedState == EPlayerStates.PS_ExitHouse && manager.chrMoveto.GetAgent().remainingDistance <= 1.2f))
                {
                    CompleteWalk();return;
                }

                // For youtuberID 200, outside exiting the house, arrival is also accepted at 0.05
                // units, and the agent destination is pinned to the current position.
                if (manager.youtuberID == 200 && manager.currentAction != EPlayerActions.PA_ExitHouse && manager.chrMoveto.GetAgent().remainingDistance <= 0.05f)
                {
                    manager.chrMoveto.GetAgent().destination = manager.transform.position;
                    manager.chrMoveto.GetAgent().updatePosition = true;
                    manager.chrMoveto.GetAgent().updateRotation = false;
                    CompleteWalk();return;
                }

            }




            // Speed is measured from the transform change since the previous frame and eased into
            // "vely"; the zero-delta guard avoids division by zero when time is stopped.
            float velocity = 0;
            if (Time.deltaTime != 0)
                velocity = (manager.transform.position - lastPosition).magnitude / Time.deltaTime;
            manager.root_animator_player.SetFloat("vely", Mathf.Lerp(manager.root_animator_player.GetFloat("vely"), velocity, Time.deltaTime * 8));

            float deltaLastRotation = 0;
            if (Time.deltaTime != 0)
                deltaLastRotation = (manager.transform.eulerAngles.y - lastRotation) / Time.deltaTime;


            // The turn rate in degrees per second is clamped to ±1 before it feeds the blend.
            deltaLastRotation = Mathf.Clamp(deltaLastRotation, -1, 1);

            // Once turning is done, "velx" eases toward 0 and snaps to 0 below 0.01; while turning
            // in place it follows the clamped turn rate.
            if (didRotate)
            {
                manager.root_animator_player.SetFloat("velx", Mathf.Lerp(manager.root_animator_player.GetFloat("velx"), 0, Time.deltaTime * 12));
                if (Mathf.Abs(manager.root_animator_player.GetFloat("velx")) < 0.01f)
                {
                    manager.root_animator_player.SetFloat("velx", 0);
                }
            } else
                manager.root_animator_player.SetFloat("velx", Mathf.Lerp(manager.root_animator_player.GetFloat("velx"), deltaLastRotation, Time.deltaTime * 6));


            lastPositionFrame = manager.transform.position;
            currentTime += Time.deltaTime;
        }
        else
        {
            // With no pending action the walk ends and the character goes idle.
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
        lastPosition = manager.transform.position;
    }
    /// <summary>
    /// Base speed is 1.54 times the animator speed, overridden by role in this order: Xaxa 0.6, mom
    /// 1.54, arrow 2, technician 1.54, or 0.77 for a non-friend with energy below 20. Example:
    /// animator speed 1.5 and energy 10 give 1.155. While paused, the speed is held at 0.
    /// </summary>
    void UpdateSpeed()
    {
        if (Game.instance.GetEngine().game_paused == true)
        {
            manager.chrMoveto.GetAgent().speed = 0;
            return;
        }
        manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
        if (manager.isXaxa)
        {
            manager.chrMoveto.GetAgent().speed = 0.6f * manager.root_animator_player.speed;
        } else
        if (manager.isMom)
        {
            manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
        }
        else
        if (manager.isArrow)
        {
            manager.chrMoveto.GetAgent().speed = 2f * manager.root_animator_player.speed;
        }
        else
        if (manager.isTechnician)
        {
            manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
        }
        else
        if (manager.isFriend == false && manager.youtuber.energy < 20f)
        {
            manager.chrMoveto.GetAgent().speed = 0.77f * manager.root_animator_player.speed;
        }
    }
    /// <summary>
    /// House exit and entry switch state directly, without stopping the agent or firing idle. Other
    /// cases stop the agent at its current position, fire idle, and switch to the wanted state, or
    /// to Idle when there is no order. PA_Goto is cleared after the switch, so the next state
    /// starts with no goto action.
    /// </summary>
    void CompleteWalk()
    {
        if (manager.currentOrderQueue != null && manager.currentOrderQueue.wantedState == EPlayerStates.PS_ExitHouse)
        {
            manager.ChangeState(manager.currentOrderQueue.wantedState);
            return;
        }
        if (manager.currentOrderQueue != null && manager.currentOrderQueue.wantedState == EPlayerStates.PS_EnterHouse)
        {
            manager.ChangeState(manager.currentOrderQueue.wantedState);
            return;
        }
        manager.chrMoveto.GetAgent().destination = manager.transform.position;
        manager.chrMoveto.GetAgent().isStopped = true;
        manager.AnimatorSetTrigger("idle");
        if (manager.currentOrderQueue == null)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
            if (manager.currentAction == EPlayerActions.PA_Goto)
                manager.currentAction = EPlayerActions.PA_None;
        }
        else
        {
            manager.ChangeState(manager.currentOrderQueue.wantedState);
            if (manager.currentAction == EPlayerActions.PA_Goto)
                manager.currentAction = EPlayerActions.PA_None;
        }
    }
}
