/*
 * Drives a character through the door into the house in three phases, tracked by the walk and
 * waitingDoorOpen flags. First the nav agent walks to the door's outer start point, then the door
 * opens, then the character walks to a point inside and switches to idle. OnEnterState sets the
 * first destination. OnUpdate advances the phases each frame and eases rotation and the animator's
 * velocity floats. OnExitState rebuilds the agent and runs the tutorial, story and post-tutorial
 * checks.
 */
using UnityEngine;

public class PlayerEnterHouseState : BasePlayerState
{
    /// <summary>
    /// First TDoor found in the game's object list on entry; its trStartOuter and trStart
    /// transforms give the two walk targets.
    /// </summary>
    private TDoor door;
    /// <summary>
    /// Countdown for the door-opening pause; it is set to -1 when the door opens and reduced by
    /// frame time in OnUpdate.
    /// </summary>
    private float timeWait;
    private bool walk;
    private bool waitingDoorOpen;
    private Vector3 lastPosition;
    /// <summary>
    /// While false, the next OnUpdate only rebuilds the agent and returns. It is cleared again
    /// whenever the agent is found disabled, so rebuilding repeats until the agent is enabled.
    /// </summary>
    private bool fixOnce;
    public PlayerEnterHouseState(PlayerStateManager m) : base(m) { }

    /// <summary>
    /// Picks the walk trigger for the character type: XaxaWalk for Xaxa and walk for all others.
    /// Only characters that are not mom, technician or Xaxa also have their youtuber action set to
    /// Walking.
    /// </summary>
    void MakeWalk()
    {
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
    }
    public override void OnEnterState()
    {
        timeWait = 0;
        fixOnce = false;
        lastPosition = manager.transform.position;

        // Uses the first TDoor in the list; its outer start point becomes the first destination
        // below.
        door = (TDoor)Game.instance.tObjects.Find(item => item is TDoor);
        walk = false;

        // Clears pending idle and walk triggers so one left over from the previous state cannot
        // fire a second transition.
        manager.AnimatorResetTrigger("idle");
        manager.AnimatorResetTrigger("walk");
        // Walk is triggered only when the base layer is not already in a walk-tagged state.
        if (!manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("walk"))
        {
            MakeWalk();
        }

        manager.chrMoveto.GetAgent().SetDestination(door.trStartOuter.position);
        manager.chrMoveto.GetAgent().isStopped = false;
    }
    public override void OnExitState()
    {
        // Rebuilds the nav agent for the next state, clears the current action and records
        // entering as the last action.
        manager.chrMoveto.MakeAgent();
        manager.currentAction = EPlayerActions.PA_None;
        manager.lastAction = EPlayerActions.PA_EnterHouse;
        manager.AnimatorResetTrigger("walk");
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estudiar2);
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ComePuerta2);

        // Story checks run once the character is inside, with this manager passed for the
        // EnterHouse event.
        Engine.Get().storyFactory.CheckStories(Story.StoryEvent.EnterHouse, manager);
        Engine.Get().storyFactory.CheckCreateStories(Story.StoryEvent.VideoPublish);
        Engine.Get().SelectYoutuber(Engine.Get().youtuberSelected);

        //Posttutorial check if its the first time entering an scene
        if(Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Cinema))
        {
            Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Cine);
        }
        if (Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Disco))
        {
            Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Fiesta);
        }
    }
    public override void OnUpdate()
    {
        // The first frame only rebuilds the agent and returns, so nothing below touches an agent
        // that has not yet been made.
        if(!fixOnce)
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


        // If the character is still in a freezer_eat pose and its transition has settled,
        // freezer_out is triggered so it leaves the eating animation before walking.
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("freezer_eat")
            && !manager.root_animator_player.IsInTransition(0))
        {
            manager.AnimatorSetTrigger("freezer_out");
        }
        if(!walk)
        {
            // Phase one: until the walk animation is fully playing, the agent is held at speed 0
            // and the walk trigger is set again. Returning here also skips UpdateSpeed, so the
            // character does not slide during the blend.
            if(!manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("walk") 
                || manager.root_animator_player.IsInTransition(0) )
            {
                manager.chrMoveto.GetAgent().speed = 0;
                MakeWalk();
                return;
            }
            else if(manager.chrMoveto.GetAgent().remainingDistance <= 1.0f)
            {
                waitingDoorOpen = true;
                if (Game.instance.door != null)
                    Game.instance.door.OpenDoor();
                walk = true;
                // With timeWait at -1, the first phase-two frame subtracts frame time, for example
                // -1 - 0.016 = -1.016. That is already at or below zero, so the inner destination
                // is set on that frame.
                timeWait = -1.0f;
            }
            
        }
        else if (waitingDoorOpen)
        {

            timeWait -= Time.deltaTime;
            if (timeWait <= 0)
            {
                waitingDoorOpen = false;
                Vector3 v = door.trStart.position;

                // For the character whose youtuberID matches the engine's youtuber, the target is
                // shifted 1.2 units from trStart: along the door's own forward in Casa1, world +Z
                // in Casa2 to Casa4, and world -Z in Casa5 and Casa6. For example, trStart at (3,
                // 0, 5) in Casa2 gives (3, 0, 6.2). Every other case uses trStart unchanged.
                if(Loader.ActualScene == Loader.Escenario.Casa1 && manager.youtuberID == Engine.Get().youtuber.GetID() && door.trStart != null)
                {
                    v += door.trStart.forward * 1.2f;
                }else if (Loader.ActualScene == Loader.Escenario.Casa2 && manager.youtuberID == Engine.Get().youtuber.GetID() && door.trStart != null)
                {
                    v += Vector3.forward * 1.2f;
                }
                else if (Loader.ActualScene == Loader.Escenario.Casa3 && manager.youtuberID == Engine.Get().youtuber.GetID() && door.trStart != null)
                {
                    v += Vector3.forward * 1.2f;
                }
                else if (Loader.ActualScene == Loader.Escenario.Casa4 && manager.youtuberID == Engine.Get().youtuber.GetID() && door.trStart != null)
                {
                    v += Vector3.forward * 1.2f;
                }
                else if (Loader.ActualScene == Loader.Escenario.Casa5 && manager.youtuberID == Engine.Get().youtuber.GetID() && door.trStart != null)
                {
                    v -= Vector3.forward * 1.2f;
                }
                else if (Loader.ActualScene == Loader.Escenario.Casa6 && manager.youtuberID == Engine.Get().youtuber.GetID() && door.trStart != null)
                {
                    v -= Vector3.forward * 1.2f;
                }

                manager.chrMoveto.GetAgent().SetDestination(v);
                manager.chrMoveto.GetAgent().isStopped = false;
                manager.chrMoveto.GetAgent().updateRotation = true;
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
            }
        }
        else
        {
            // Phase three: once within 0.1 units of the inner point, the state hands over to idle.
            if (manager.chrMoveto.GetAgent().remainingDistance <= 0.1f)
            {
                manager.ChangeState(EPlayerStates.PS_Idle);
            }
        }
        Vector3 vel = manager.chrMoveto.GetAgent().velocity;
        // Turns toward the agent's velocity only above 0.01, since a near-zero vector gives no
        // usable heading; the deltaTime * 5 factor makes the turn gradual.
        if (vel.magnitude > 0.01)
        {
            manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, Quaternion.LookRotation(vel.normalized), Time.deltaTime * 5.0f);

        }
        UpdateSpeed();
        float dlx = 0;
        float dlz = 0;
        if (Time.deltaTime != 0)
        {
            // Forward speed is measured from actual displacement: 0.03 units in a 0.02 s frame
            // gives 1.5. dlx stays 0, so velx always eases toward zero. The deltaTime check avoids
            // dividing by zero while time is stopped.
            dlz = ((manager.transform.position - lastPosition).magnitude) / (Time.deltaTime);
        }

        // Each float moves a fraction deltaTime * 4 of the way to its target per frame, about
        // 0.067 at 60 fps, which smooths the blend.
        manager.root_animator_player.SetFloat("vely", Mathf.Lerp(manager.root_animator_player.GetFloat("vely"), dlz, Time.deltaTime * 4));
        manager.root_animator_player.SetFloat("velx", Mathf.Lerp(manager.root_animator_player.GetFloat("velx"), dlx, Time.deltaTime * 4));

        lastPosition = manager.transform.position;
    }
    /// <summary>
    /// Sets agent speed from the animator's playback speed so movement matches the walk cycle. It
    /// is 0 while paused; otherwise 1.54 times animator speed, 0.6 for Xaxa, 2 for Arrow, and 0.77
    /// for a non-friend with energy below 20. With animator speed 1 and energy 15, a regular
    /// character walks at 0.77. Xaxa is checked first, so its factor wins over later flags.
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
            if(manager.isXaxa)
            {
                manager.chrMoveto.GetAgent().speed = 0.6f * manager.root_animator_player.speed;
            }
            else if(manager.isMom)
            {
                manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
            }
            else if(manager.isArrow)
            {
                manager.chrMoveto.GetAgent().speed = 2f * manager.root_animator_player.speed;
            }
            else if (manager.isTechnician)
            {
                manager.chrMoveto.GetAgent().speed = 1.54f * manager.root_animator_player.speed;
            }
            else if(!manager.isFriend && manager.youtuber.energy < 20)
            {
                manager.chrMoveto.GetAgent().speed = 0.77f * manager.root_animator_player.speed;
            }
            
        }
    }
}
