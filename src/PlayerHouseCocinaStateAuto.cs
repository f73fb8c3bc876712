/*
 * Runs an automatic kitchen routine that uses one utensil and one ingredient at either the station
 * or a collaborator seat, looping a preparation animation instead of the phased cooking sequence.
 * On entry it decides which seat to use, settles any conflict with the current holder, claims the
 * seat, starts the animation, and reads a recording countdown from the youtuber's working video.
 * Each frame it drops to Idle if the seat is taken by someone else or the action changes, eases
 * the player onto the seat, and keeps restarting the preparation loop. When the countdown runs out
 * it advances the video once. On exit it releases the seat, stops the utensil, returns the
 * borrowed objects, and sets forceMove on the AI.
 */
using DAO;
using UnityEngine;

public class PlayerHouseCocinaStateAuto : BasePlayerState {
    /// <summary>
    /// Local copy of the order's struct. Changes made to it here, such as clearing the station
    /// action, do not reach the order queue.
    /// </summary>
    PlayerHouseCocinaState.StateData cocinaData;

    TGenericUtensilio tObject1;
    TGenericIngrediente ingrediente;
    ObjectsLoaderCocina_CollaboratorAction colaboratorStartAction;
    ObjectsLoaderCocina_StartAction myCocinaStartAction;

    Transform wantedAnimationPosition;
    Vector3 auxDistanceFromAnimation = Vector3.zero;
    Vector3 auxRotationFromAnimation = Vector3.zero;
    Camera actualCamera;
    Transform actualCameraTransform;
    Transform actualCameraDestination;

    AnimatorStateInfo info;

    private const int AutoRepeatTimes = 1;
    /// <summary>
    /// started is set only at the end of a successful entry. timeToWait holds the seconds left
    /// before the video advances.
    /// </summary>
    private bool started;
    private float timeToWait;

    VideoMaker videoMakerState;
    

	public PlayerHouseCocinaStateAuto( PlayerStateManager m ): base( m ) {

	}

    public override void OnEnterState( ) {
		base.OnEnterState( );
        // Without a working video the countdown in OnUpdate never runs.
        videoMakerState = Engine.Get().GetCurrentWorkingVideo(manager.youtuber.GetID());
        if (videoMakerState != null)
        {
            timeToWait = videoMakerState.GetTimeRecordingAutomatic();
        }

        //FIJAMOS PUNTOS
        cocinaData = manager.currentOrderQueue.cocinaStatedata;
        // A collaborator seat takes precedence over the station: clearing the station action in
        // the local copy makes every later choice fall to the seat.
        if (cocinaData.colaboratorStartAction != null) {
            cocinaData.myCocinaStartAction = null;
        }
        myCocinaStartAction = cocinaData.myCocinaStartAction;
        colaboratorStartAction = cocinaData.colaboratorStartAction;
        if (myCocinaStartAction == null && colaboratorStartAction == null) {
			Debug.LogError("PlayerHouseCocinaStateAuto -> cocina_action:(" + myCocinaStartAction + ") colab_action(" + colaboratorStartAction + ")");
            this.ForceEndState(manager);
            return;
        }

        if (cocinaData.util1 == null || cocinaData.ingrediente == null) {
			Debug.LogError("PlayerHouseCocinaStateAuto -> util1:(" + cocinaData.util1 + ") ingrediente:(" + cocinaData.ingrediente + ")");
            this.ForceEndState(manager);
            return;
        }
		
        // utilios de preparacion
        PlayerStateManager isBeingUsed = myCocinaStartAction ? myCocinaStartAction.isBeingUsed : colaboratorStartAction.isBeingUsed;
        // In the house, a friend yields and leaves, and the main player forces the holder out.
        // Otherwise the videos decide: if the holder has no working video and this player does,
        // the holder is forced out; every other case makes this player yield.
        if (Loader.IsInHouse() && isBeingUsed != null && isBeingUsed != manager) {
            if (manager.isFriend) {
                this.ForceEndState(manager);
                return;
            } else if (manager.IsMainPlayer) {
                this.ForceEndState(isBeingUsed);
            } else {
                VideoMaker videC = Engine.Get().GetCurrentWorkingVideo(manager.youtuberID);
                VideoMaker videC2 = Engine.Get().GetCurrentWorkingVideo(isBeingUsed.youtuberID);
                if (videC2 == null && videC != null) {
                    this.ForceEndState(isBeingUsed);
                } else if (videC2 != null ) {
                    this.ForceEndState(manager);
                    return;
                } else {
                    this.ForceEndState(manager);
                    return;
                }
            }
        }

        if(myCocinaStartAction) {
            myCocinaStartAction.isBeingUsed = manager;
        } else {
            colaboratorStartAction.isBeingUsed = manager;
        }
		tObject1 = Engine.Get().objectsLoader.GetUtensilio(cocinaData.util1);
		if (cocinaData.util1.Size == 0) {
			tObject1.gameObject.SetActive(false);
		}

		ingrediente = Engine.Get().objectsLoader.GetIngrediente((IngredienteDAO.IngredientFamily)cocinaData.ingrediente.Id_familia);
		if (manager.HookExtern4 != null && ingrediente != null) {
			ingrediente.SetParent(manager.HookExtern4);
		}

        // The target is the seat object's own transform. Its height is set to the player's in
        // place, so the seat object itself moves vertically.
        wantedAnimationPosition = myCocinaStartAction? myCocinaStartAction.transform : colaboratorStartAction.transform;
        Vector3 wantedAnimationPositionVect = wantedAnimationPosition.position;
        wantedAnimationPositionVect.y = this.transform.position.y;
        wantedAnimationPosition.position = wantedAnimationPositionVect;

        manager.AnimatorResetTrigger("house_cocina_exit");
        StartPreparationAnimation();
        this.manager.chrMoveto.Disable();
		this.started = true;
	}

	/// <summary>
	/// The utensil is stopped first because an aborted entry may have left it null. The station
	/// claim is cleared only if it is this player's, while the collaborator seat is handed back
	/// through the loader in every case.
	/// </summary>
	public override void OnExitState() {
        if (tObject1 != null) {
            tObject1.StopAnimation(manager);
        }

        manager.AnimatorSetTrigger("house_cocina_exit");

        if (myCocinaStartAction != null)
        {
            if (myCocinaStartAction.isBeingUsed == manager)
            {
                myCocinaStartAction.isBeingUsed = null;
            }
        }

        Engine.Get().objectsLoader.ReturnAndSetFreeCocinaSeat_Collaborator(this.manager);

        if (!manager.isFriend) {
            if (MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf) {// quitamos el juego
                MiniGameController.CloseCurrentMinigame();
            }
        }

        // Here the video is null-checked before advancing, and the engine is notified under the
        // same conditions as the manual cooking state.
        if (MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf) {
            VideoMaker vmm = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
            if (vmm != null) {
                vmm.NextStep();
                if (manager.isFriend || manager.currentOrderQueue == null || manager.currentOrderQueue.isActive) {
                    Game.instance.GetEngine().OnVideoStateChanged((int)vmm.data.Id_youtuber);
                }
            }
        }

        if (this.manager.currentAI is AI_Colaborator) {
            (this.manager.currentAI as AI_Colaborator).forceMove = true;
        }
        if (this.manager.currentAI is AI_IntruderPlay) {
            (this.manager.currentAI as AI_IntruderPlay).forceMove = true;
        }

        // The cooking action is cleared only when entry found no working video.
        if (videoMakerState == null && manager.currentAction == EPlayerActions.PA_HouseCocinaAuto)
        {
            manager.currentAction = EPlayerActions.PA_None;
        }

        // The friend trigger set by StartPreparationAnimation is reset so it cannot start the
        // routine again later.
        manager.AnimatorResetTrigger("house_cocina_friend");
        manager.AnimatorSetInteger("house_cocina_utensilio", -1);
        manager.soundManager.StopAllSounds();
        
        manager.chrMoveto.MakeAgent();

        //LIMPIAR
        Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(tObject1);
        Engine.Get().objectsLoader.DisposeIngredient(ingrediente);

        // Any AI_Base component is also told to move, covering AI types beyond the two checked
        // above.
        AI_Base a = manager.GetComponent<AI_Base>();
        if (a!=null) {
           a.forceMove = true;
        }
    }

	public override void OnUpdate() {
		base.OnUpdate ();
        // A null utensil means entry aborted before borrowing it, so the frame is skipped.
        if (tObject1 == null) {
            return;
        }
        // If another player now holds the seat, this one clears its action and goes Idle,
        // prompting a collaborator AI to move.
        PlayerStateManager isBeingUsed = myCocinaStartAction ? myCocinaStartAction.isBeingUsed : colaboratorStartAction.isBeingUsed;
        if (isBeingUsed != null && isBeingUsed != manager) {
            AI_Colaborator iAi = manager.currentAI as AI_Colaborator;
            if (iAi != null) {
                iAi.forceMove = true;
            }
            manager.currentAction = EPlayerActions.PA_None;
            manager.ChangeState(EPlayerStates.PS_Idle);

            return;
        }


        // A changed action sends the player to Idle. There is no return, so the rest of this frame
        // still runs.
        if (manager.currentAction != EPlayerActions.PA_HouseCocinaAuto) {
            manager.ChangeState(EPlayerStates.PS_Idle);
            AI_Base a = manager.GetComponent<AI_Base>();
            if (a!=null) {
                a.forceMove = true;
            }
        }

        // The height is zeroed before measuring, so only horizontal distance counts against the
        // 0.05 threshold.
        auxDistanceFromAnimation = transform.position - wantedAnimationPosition.position;
        auxDistanceFromAnimation.y = 0;
        if (auxDistanceFromAnimation.magnitude > 0.05f) {// si estamos muy lejos del punto en el que estamos activos nos movemos automaticamente.
            auxDistanceFromAnimation = Vector3.Lerp(transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
            auxDistanceFromAnimation.y = transform.position.y;
            transform.position = auxDistanceFromAnimation;
        }

        auxRotationFromAnimation = transform.rotation.eulerAngles - wantedAnimationPosition.rotation.eulerAngles;
        if (auxRotationFromAnimation.magnitude > 0.05f) {
            transform.position = Vector3.Lerp(transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
            transform.rotation = Quaternion.Lerp(transform.rotation, wantedAnimationPosition.rotation, Time.deltaTime * 10f);
            // The utensil is moved and turned with the player while the rotation is still
            // settling.
            if (tObject1 != null) {
                tObject1.transform.position = transform.position;
                tObject1.transform.rotation = transform.rotation;
            }
        }

        info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        if (!manager.root_animator_player.IsInTransition(0)) {
            // Reaching PreNPC re-fires the preparation trigger, which keeps the loop going.
            // Reaching PreCooking jumps back to PreNPC while a video exists; otherwise the order's
            // wanted state becomes Idle and the player goes Idle.
            if (info.IsName("Base Layer.House Cooking.PreNPC")) {
                manager.AnimatorSetTrigger("house_cocina_preparation");
            } else if (info.IsName("Base Layer.House Cooking.PreCooking")) {
                VideoMaker videoAux = Engine.Get().GetCurrentWorkingVideo(manager.youtuberID);
                if (videoAux != null) {
                    manager.AnimatorPlay("PreNPC");
                } else {
                    if (manager.currentOrderQueue != null) {
                        manager.currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
                    }
                    manager.ChangeState(EPlayerStates.PS_Idle);
                }
            }
        }

        if (started && videoMakerState != null)
        {
            
            // Example: a 5 s countdown at 0.02 s per engine frame passes below zero on frame 251.
            // The video then advances one step and the engine is notified, and the infinite value
            // stops any repeat.
            timeToWait -= Engine.Get().delta_time;
            if (timeToWait < 0)
            {
                videoMakerState.NextStep();
                Engine.Get().OnVideoStateChanged(manager.youtuber.GetID());
                timeToWait = float.PositiveInfinity;
            }
        }

        // Once the animator settles outside house_cocina states under a different action, the
        // routine ends.
        if (!info.IsTag("house_cocina"))
        {
            if (!manager.root_animator_player.IsInTransition(0))
            {
                if (manager.currentAction != EPlayerActions.PA_HouseCocinaAuto)
                {// parado de repente ya que hay otra accion
                    StopAnimation();
                }
            }
        }
	}

	#region Preparation Animation

	/// <summary>
	/// Animacion del uso de un utensilio.
	/// </summary>
	public void StartPreparationAnimation() {
        tObject1.gameObject.SetActive(true);

		if (ingrediente != null) {
			ingrediente.gameObject.SetActive(true);
		}
        // The friend trigger and the utensil's kind are set before house_cocina, so the animator
        // enters cooking already knowing the NPC variant and the utensil.
        manager.AnimatorSetTrigger("house_cocina_friend");
        manager.AnimatorSetInteger("house_cocina_utensilio", (int)tObject1.utensilio);
        manager.AnimatorSetTrigger("house_cocina");
		tObject1.StartAnimation(manager);
	}

    /// <summary>
    /// Ends the routine by asking the manager for the Idle state.
    /// </summary>
    public void StopAnimation()
    {
        if (manager != null) {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
    #endregion


}
