/*
 * Moves a character out of the house, or to the fridge when its order is to eat, and settles what
 * happens on arrival. OnEnterState opens the door and looks up the first TDoor. OnUpdate sets a
 * walk target once, then on arrival either runs the eating loop until hunger is full, loads
 * another room for a move order, or hides, converts or destroys the character depending on its
 * kind. Whenever currentAction stops being PA_ExitHouse, the state switches to PS_EnterHouse; this
 * is how eating, changed orders and converted collaborators lead back inside. OnExitState
 * completes objectives and grants card rewards from the order's job data.
 */
using UnityEngine;

public class PlayerExitHouseState : BasePlayerState
{
    /// <summary>
    /// Seconds since entering, counted every update once the agent is ready. Past 10, eating starts
    /// even if the fridge animation never reached its idle pose.
    /// </summary>
    private float timeWait;
    private TDoor door;
    private bool walk;
    /// <summary>
    /// Amount eaten in this state, from 0 up to a cap of 100.
    /// </summary>
    private float current;
    /// <summary>
    /// True once the character is at the fridge in its eating pose; the eating loop at the top of
    /// OnUpdate runs only while this is true and the order is to eat.
    /// </summary>
    public bool eating;
    /// <summary>
    /// Set on reaching the fridge and reset to false on entering the state.
    /// </summary>
    private bool arrivedToEat;
    /// <summary>
    /// Eating rate, reset to 25 on each entry, so current reaches 100 after 4 seconds of eating.
    /// </summary>
    public float hungerPerSecond;
    private bool fixOnce;
    private Vector3 lastPosition;
    public PlayerExitHouseState(PlayerStateManager m) : base(m) { }
    public override void OnEnterState()
    {
        //Open Door
        if(manager.isMom && manager.currentAI != null && manager.currentAI is AI_MomInHouse)
        {
            //Portal off
        }
        else if (Game.instance.door != null)
        {
            Game.instance.door.OpenDoor();
        }

        lastPosition = manager.transform.position;
        timeWait = 0;
        fixOnce = false;
        hungerPerSecond = 25;
        door = (TDoor)Game.instance.tObjects.Find(item => item is TDoor);

        // Without a door there is no target, so the action is cleared and the character returns to
        // idle at once.
        if (door == null)
        {
            manager.currentAction = EPlayerActions.PA_None;
            manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }

        OutlineObject t = door.GetComponent<OutlineObject>();
        // Turns off the door's tutorial outline through its OutlineObject component.
        t.DisableTutorialOutline();

        walk = false;
        eating = false;
        arrivedToEat = false;
        current = 0;
    }
    public override void OnExitState()
    {
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estudiar);
        // An exam order adds the AfterExamen key point. Each link of the chain below is
        // null-checked before the job data is read for the reward.
        if(manager.currentOrder == EOrderActions.OA_GoExam)
        {
            Game.instance.GetEngine().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.AfterExamen);
        }

        if (manager != null && manager.currentOrderQueue != null && manager.currentOrderQueue.jobData != null)
        {
            // A job with zero award money counts as study: it adds the AfterEstudiar key point and
            // passes 25 with the tag AfterStudy to the card reward. A paying job passes 30 with
            // AfterWork.
            if (manager.currentOrderQueue.jobData.work.awardMoney == 0)
            {
                Game.instance.GetEngine().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.AfterEstudiar);
                CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), manager.youtuber.mainLevel, 25, "AfterStudy");
            }
            else
            {
                CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), manager.youtuber.mainLevel, 30, "AfterWork");
            }
        }

        Engine.Get().SelectYoutuber(Engine.Get().youtuberSelected);
    }


    public override void OnUpdate()
    {
        // As in the entry state, the first frame only rebuilds the agent, and a disabled agent
        // sends it back to rebuilding on the next frame.
        if (!fixOnce)
        {
            manager.chrMoveto.MakeAgent();
            fixOnce = true;
            return;
        }

        if (!manager.chrMoveto.GetAgent().enabled)
        {
            fixOnce = false;
            return;
        }

        timeWait += Time.deltaTime;

        manager.chrMoveto.GetAgent().updateRotation = true;

        // Any change of currentAction away from exiting turns the character around into the
        // enter-house state. This includes the PA_None set when eating ends and the PA_EnterHouse
        // set for a converted collaborator.
        if (manager.currentAction != EPlayerActions.PA_ExitHouse)
        {
            manager.ChangeState(EPlayerStates.PS_EnterHouse);
            return;
        }

        //Doing current action.
        if (manager.currentOrder == EOrderActions.OA_Eat && eating)
        {
            // Each frame eats hungerPerSecond * deltaTime: at 25 and a 0.02 s frame that is 0.5
            // units, added both to current and to the youtuber through Eat.
            float eatUnit = hungerPerSecond * Time.deltaTime;
            current += eatUnit;
            if (current > 100) current = 100;
            manager.youtuber.Eat(eatUnit);

            // Eating ends when 100 units have been eaten or hunger is already at 99.99 or more.
            // From the settled eat-idle pose, the game is saved and freezer_out is triggered. Once
            // the animator is back in an idle-tagged state, the action is cleared and the job is
            // reported finished with 0.
            if ((current >= 100) || (manager.youtuber.hunger >= 99.99f))
            {
                AnimatorStateInfo currentAnim = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
                if (currentAnim.IsName("anim_nevera_eat_idle") && eating && !manager.root_animator_player.IsInTransition(0))
                {
                    Game.instance.GetEngine().save();
                    manager.AnimatorResetTrigger("freezer_in");
                    manager.AnimatorSetTrigger("freezer_out");
                }
                else if (currentAnim.IsTag("idle"))
                {
                    manager.currentAction = EPlayerActions.PA_None;
                    Game.instance.GetEngine().OnJobFinished(0);
                }
            }
            // Returning here skips the walk, speed and rotation updates while eating.
            return;
        }
        //Still walking from house to a certain place.
        else
         if (!walk)
        {
            // Runs once: starts the walk animation and aims the agent at the door's end point or,
            // for an eat order, at the first TFreezer's start point.
            if (manager.isMom)
            {
                manager.AnimatorSetTrigger("walk");
            }
            else if (manager.isTechnician)
            {
                manager.AnimatorSetTrigger("walk");
            }
            else if (manager.isXaxa)
            {
                manager.AnimatorSetTrigger("XaxaWalk");
            }
            else
            {
                manager.AnimatorSetTrigger("walk");
                manager.youtuber.setAction(YoutuberController.YoutuberAction.Walking);
            }


            if (manager.currentOrder != EOrderActions.OA_Eat)
            {
                manager.chrMoveto.GetAgent().SetDestination(door.trEndPosition.position);
                manager.chrMoveto.GetAgent().isStopped = false;
            }
            else
            {
                TObject t = Game.instance.tObjects.Find(item => item is TFreezer);
                manager.chrMoveto.GetAgent().SetDestination((t as TActionObject).trStart.position);
                manager.chrMoveto.GetAgent().isStopped = false;
            }
            walk = true;
            return;
        }
        else
        {
            // Arrival means being on the nav mesh and within 0.05 units of the target.
            if (manager.chrMoveto.GetAgent().isOnNavMesh && walk && manager.chrMoveto.GetAgent().remainingDistance <= 0.05f)
            {

               // When the current intruder is this character or either of the two fixed IDs
               // compared here, a friend arriving outside clears the intruder flag and sets the
               // intruder to -1.
               if(Game.instance.GetEngine().unexpectedIntruders.currentIntruder == manager.youtuberID || Game.instance.GetEngine().unexpectedIntruders.currentIntruder == 201 || Game.instance.GetEngine().unexpectedIntruders.currentIntruder == 200)
               {
                    if(manager.isFriend)
                    {
                        Game.instance.GetEngine().unexpectedIntruders.isThereIntruder = false;
                        Game.instance.GetEngine().unexpectedIntruders.currentIntruder = -1;
                    }
               }

                // Mom and the technician arriving outside reset their own intruder entries.
                if (manager.isMom)
                {
                    Game.instance.GetEngine().unexpectedIntruders.ResetMom();
                }

                if (manager.isTechnician)
                {
                    Game.instance.GetEngine().unexpectedIntruders.ResetTechnician();
                }


                if (!manager.isFriend)
                {
                    if (manager.currentOrder == EOrderActions.OA_Eat)
                    {
                        // At the fridge, the character is eased onto the fridge's start point and
                        // facing every frame, and the fridge becomes its current object.
                        arrivedToEat = true;
                        TObject t = Game.instance.tObjects.Find(item => item is TFreezer);
                        Vector3 v = (t as TActionObject).trStart.position;
                        manager.transform.position = Vector3.Lerp(manager.transform.position, v, Time.deltaTime * 5.0f);
                        Quaternion r = Quaternion.LookRotation((t as TActionObject).trStart.forward);
                        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, r, Time.deltaTime * 10.0f);
                        manager.currentObject = t;
                        AnimatorStateInfo currentAnim = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
                        // Enters the fridge animation only from a settled state that is not
                        // entering, leaving or already eating. Once the eat-idle pose is reached
                        // without a transition, eating starts and the mover is disabled so the
                        // agent stops driving the body.
                        if (!currentAnim.IsTag("in") && !currentAnim.IsTag("out") && !manager.root_animator_player.IsInTransition(0) && !currentAnim.IsName("anim_nevera_eat_idle"))
                        {
                            manager.AnimatorSetTrigger("idle");
                            manager.AnimatorSetBool("freezerBig", true);
                            manager.AnimatorSetTrigger("freezer_in");
                        }
                        else if (currentAnim.IsName("anim_nevera_eat_idle") && !eating && !manager.root_animator_player.IsInTransition(0))
                        {
                            eating = true;
                            manager.chrMoveto.Disable();
                        }else if(!eating && timeWait > 10f)
                        {
                            eating = true;
                            manager.chrMoveto.Disable();
                        }
                    }
                    else
                    {
                        if (manager.currentOrder == EOrderActions.OA_Move)
                        {
                            // A move order loads a new room, after setting the loading flag and
                            // storing the current engine. In house 5, the final cinematic
                            // coroutine runs on the loading UI before the load; otherwise the room
                            // loads at once.
                            Game.instance.loading = true;
                            Game.currentEngine = Engine.Get();
                            if (Engine.Get().current_house == 5)
                            {
                                UILoading.instance.StartCoroutine(cLoadFinalSceneMobile());
                            }
                            else
                            {
                                Loader.LoadRoom();
                            }
                               
                            return;
                        }
                        else
                        {

                            if (arrivedToEat)
                            {
                                if (manager.currentAction != EPlayerActions.PA_ExitHouse)
                                {
                                    manager.AnimatorSetTrigger("freezer_out");
                                    if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("idle"))
                                    {
                                        manager.AnimatorResetTrigger("freezer_in");
                                        manager.AnimatorResetTrigger("freezer_out");
                                        manager.ChangeState(EPlayerStates.PS_EnterHouse);
                                    }
                                    return;
                                }
                            }
                            else
                            {

                                // For any other order, the character is hidden at the door. A
                                // collaborator that lacks AI_Colaborator is given one: any AI_Base
                                // is destroyed, the new component is set up, and the object is
                                // reactivated. It gets a fresh OA_None order aimed at the door,
                                // idle as its wanted state and PA_EnterHouse as its action, so the
                                // next update sends it back inside.
                                Game.instance.OnPlayerExitDoor(manager.youtuber);
                                manager.gameObject.SetActive(false);
                                if (manager.isCollaborator && manager.gameObject.GetComponent<AI_Colaborator>() == null)
                                {
                                    AI_Base to_remove = manager.gameObject.GetComponent<AI_Base>();
                                    if (to_remove != null)
                                        Object.Destroy(to_remove);
                                    //Transform to Friend
                                    AI_Colaborator new_comp = manager.gameObject.AddComponent<AI_Colaborator>();
                                    new_comp.Init();
                                    new_comp.colaborator = manager.youtuber;
                                    manager.currentAI = new_comp;
                                    manager.gameObject.SetActive(true);
                                    manager.actionQueue.Clear();
                                    manager.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
                                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
                                    manager.currentAction = EPlayerActions.PA_EnterHouse;

                                    manager.youtuber.setAction(YoutuberController.YoutuberAction.Idle);
                                    manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Idle);
                                }
                            }
                        }

                    }
                }
                else
                {
                    // Friends who belong to the game's players are only hidden. Any other friend
                    // is removed from the friends list, clears the mom reference if it is mom, and
                    // has its object destroyed.
                    if (Game.instance.IsInPlayers(manager.youtuberID))
                    {
                        Game.instance.OnPlayerExitDoor(manager.youtuber);
                        manager.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (Game.instance.friends.Contains(manager))
                        {
                            Game.instance.friends.Remove(manager);
                        }
                        if (manager.isMom)
                        {
                            Game.instance.momReference = null;
                        }

                        Object.Destroy(manager.gameObject);
                    }
                }
            }

        }

        UpdateSpeed();
        // Outside a walk-tagged animation the agent is held at 0 after UpdateSpeed, so the body
        // does not glide during other clips.
        if (!manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("walk"))
        {
            manager.chrMoveto.GetAgent().speed = 0;
        }
        Vector3 vel = manager.chrMoveto.GetAgent().velocity;

        if (vel.magnitude > 0.01)
        {
            manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, Quaternion.LookRotation(vel.normalized), Time.deltaTime * 5.0f);
        }

        float dlx = 0;
        float dlz = 0;
        if (Time.deltaTime != 0)
        {
            // Same displacement-based speed as entering: 0.03 units in 0.02 s gives 1.5 for vely,
            // while velx eases toward 0.
            dlz = ((manager.transform.position - lastPosition).magnitude) / (Time.deltaTime);
        }
        manager.root_animator_player.SetFloat("vely", Mathf.Lerp(manager.root_animator_player.GetFloat("vely"), dlz, Time.deltaTime * 4));
        manager.root_animator_player.SetFloat("velx", Mathf.Lerp(manager.root_animator_player.GetFloat("velx"), dlx, Time.deltaTime * 4));

        lastPosition = manager.transform.position;
    }
    /// <summary>
    /// Same rule as entering: 0 while paused; otherwise 1.54 times animator speed, 0.6 for Xaxa, 2
    /// for Arrow and 0.77 for a non-friend below 20 energy.
    /// </summary>
    private void UpdateSpeed()
    {
        if (Game.instance.GetEngine().game_paused)
        {
            manager.chrMoveto.GetAgent().speed = 0f;
        }
        else
        {
            manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
            if (manager.isXaxa)
            {
                manager.chrMoveto.GetAgent().speed = 0.6f * manager.root_animator_player.speed;
            }
            else if (manager.isMom)
            {
                manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
            }
            else if (manager.isArrow)
            {
                manager.chrMoveto.GetAgent().speed = 2f * manager.root_animator_player.speed;
            }
            else if (manager.isTechnician)
            {
                manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
            }
            else if (!manager.isFriend && manager.youtuber.energy < 20)
            {
                manager.chrMoveto.GetAgent().speed = 0.77f * manager.root_animator_player.speed;
            }

        }
        
    }

    //IEnumerators
    public static System.Collections.IEnumerator cLoadFinalSceneMobile()
    {
        // Starts the full-screen final cinematic, which input can cancel, then waits two
        // end-of-frame yields and half a second before loading the room.
        Handheld.PlayFullScreenMovie("FinalCinematic.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);

        Loader.LoadRoom();
    }
}
