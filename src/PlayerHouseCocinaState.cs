/*
 * Drives a player through a scripted cooking sequence at a kitchen station. On entry it reads the
 * queued order's cooking data, claims the station, borrows two utensils, an ingredient and a
 * plate, and fires the opening animator trigger. Each frame OnUpdate watches the animator's base
 * layer; when that layer settles on a "Pre..." state it moves actualState forward through
 * ChangeCocinaState, which hides the previous phase's props and shows the next ones. Meanwhile the
 * player is eased onto the station's active point, and the utensil's web camera is eased toward a
 * destination chosen per phase. On exit it tears down whichever phase is current, frees the
 * station if this player still holds it, and hands every borrowed object back to the loader.
 */
using UnityEngine;
using System.Collections;
using DAO;

public class PlayerHouseCocinaState : BasePlayerState
{
    /// <summary>
    /// Phases in playing order. OnUpdate only steps forward from None through Talking; End is
    /// reached only when another action interrupts the sequence.
    /// </summary>
    public enum CocinaState
    {
        None,
        Showing,
        Preparation,
        Cooking,
        Talking,
        End
    }

    /// <summary>
    /// Cooking parameters carried on the order queue. This state reads the two utensils, the
    /// ingredient and the station action; colaboratorStartAction is used by the automatic variant.
    /// </summary>
    public struct StateData
    {
        public Cocina_utensilio_data util1;
        public Cocina_utensilio_data util2;
        public Cocina_ingrediente_data ingrediente;
        public ObjectsLoaderCocina_StartAction myCocinaStartAction;
        public ObjectsLoaderCocina_CollaboratorAction colaboratorStartAction;
    }
    
    //POR CADA MODULO
    public CocinaState actualState;
    /// <summary>
    /// Copied from the order queue on entry. Being a struct, it is a snapshot, so later edits to
    /// the queue's copy do not reach this state.
    /// </summary>
    StateData cocinaData;

    /// <summary>
    /// tObject1 is the preparation utensil and tObject2 the cooking utensil. Both come from the
    /// objects loader on entry and are returned to it in OnExitState.
    /// </summary>
    TGenericUtensilio tObject1;
    TGenericUtensilio tObject2;
    TGenericIngrediente ingrediente;
    ObjectsLoaderCocina_StartAction myCocinaStartAction;

    /// <summary>
    /// Station point the player is pulled toward every frame. Its height is overwritten on entry to
    /// match the player.
    /// </summary>
    Transform wantedAnimationPosition;
    Vector3 auxDistanceFromAnimation = Vector3.zero;
    Vector3 auxRotationFromAnimation = Vector3.zero;
    GameObject plato;
    /// <summary>
    /// Camera mounted on the preparation utensil. webCameraTransform is eased toward
    /// webCameraDestination, which StartCookingAnimation and StartTalkAnimation change.
    /// </summary>
    Camera actualCamera;
    Transform webCameraTransform;
    Transform webCameraDestination;
    
    AnimatorStateInfo info;
    /// <summary>
    /// Once-only guards for InitCookingUtil and ReleaseCookingUtil within one entry. OnExitState
    /// also checks the release flag, so the cooking utensil is stopped even if the cooking phase
    /// was cut short.
    /// </summary>
    bool utensilioCookingInicializado;
    bool utensilioCookingDescartado;

    public PlayerHouseCocinaState(PlayerStateManager m)
        : base(m)
    {
    }

    public override void OnEnterState()
    {
        // Reset on each entry so that a repeated entry on the same instance starts with the
        // cooking utensil neither added nor cleaned.
        utensilioCookingInicializado = false;
        utensilioCookingDescartado = false;

        actualState = CocinaState.None;
        
        //FIJAMOS PUNTOS
        cocinaData = manager.currentOrderQueue.cocinaStatedata;

        myCocinaStartAction = cocinaData.myCocinaStartAction;
        // Missing station data ends the state at once, and the return skips every later step, so
        // no objects are borrowed.
        if (myCocinaStartAction == null)
        {
			Debug.LogError("PlayerHouseCocinaState -> cocina_action:(" + myCocinaStartAction + ")");
            ForceEndState(manager);
            return;
        }

        if (cocinaData.util1 == null || cocinaData.ingrediente == null)
        {
			Debug.LogError("PlayerHouseCocinaState -> util1:(" + cocinaData.util1 + ") ingrediente:(" + cocinaData.ingrediente + ")");
            ForceEndState(manager);
            return;
        }

        // utilios de preparacion
        PlayerStateManager isBeingUsed = myCocinaStartAction.isBeingUsed;
        // When another player holds the station inside the house, a friend yields and leaves, and
        // a collaborator also yields. Anyone who is neither forces the holder out and continues,
        // then claims the station below.
        if (Loader.IsInHouse() && isBeingUsed != null && isBeingUsed != manager)
        {
            if (manager.isFriend)
            {
                this.ForceEndState(manager);
                return;
            }
            else if (!manager.isCollaborator)
            {
                this.ForceEndState(isBeingUsed);
            }
            else
            {
                this.ForceEndState(manager);
                return;
            }
        }
        myCocinaStartAction.isBeingUsed = manager;

        // The preparation utensil becomes the manager's current object until the cooking phase
        // swaps in tObject2. A utensil whose data Size is 0 stays hidden.
        tObject1 = Engine.Get().objectsLoader.GetUtensilio(cocinaData.util1);
        manager.currentObject = tObject1;
        if (cocinaData.util1.Size == 0)
        {
            tObject1.gameObject.SetActive(false);
        }
        tObject2 = Engine.Get().objectsLoader.GetUtensilio(cocinaData.util2);
        if (cocinaData.util2.Size == 0)
        {
            tObject2.gameObject.SetActive(false);
        }

        // The ingredient is fetched by its family id, cast to the IngredientFamily enum, and
        // attached to HookExtern4 when both the hook and the ingredient exist.
        ingrediente = Engine.Get().objectsLoader.GetIngrediente((IngredienteDAO.IngredientFamily)cocinaData.ingrediente.Id_familia);
        if (manager.HookExtern4 != null && ingrediente != null)
        {
            ingrediente.SetParent(manager.HookExtern4);
        }

        // The plate stays hidden until the show and talk phases parent it to HookExtern3.
        plato = Game.instance.itemsAssigner.GetFactoryItem("cocina_plato");
        if (plato)
        {
            plato.SetActive(false);
        }

        // This writes into the station transform itself. Its height becomes the player's, so the
        // distance check in OnUpdate effectively measures horizontal offset.
        wantedAnimationPosition = myCocinaStartAction.positionActive;
        Vector3 wantedAnimationPositionVect = wantedAnimationPosition.position;
        wantedAnimationPositionVect.y = this.transform.position.y;
        wantedAnimationPosition.position = wantedAnimationPositionVect;

        //COLCAMOS CAMARA
        actualCamera = null;
        // The camera starts heading to the base view. It is taken from the preparation utensil, so
        // a missing cameraWebRT on that utensil would fail here.
        webCameraDestination = myCocinaStartAction.baseCameraPosition;
        actualCamera = (tObject1).cameraWebRT.GetComponent<Camera>();
        webCameraTransform = (tObject1).cameraWebRT.transform;
        // The pending exit trigger is cleared before the enter trigger is set, so a trigger left
        // over from a previous exit cannot end the new sequence at once.
        manager.AnimatorResetTrigger("house_cocina_exit");
        manager.AnimatorSetTrigger("house_cocina");
        // Navigation is disabled so that only OnUpdate moves the player; OnExitState restores it
        // with MakeAgent.
        manager.chrMoveto.Disable();
    }

    public override void OnExitState()
    {
        manager.AnimatorSetTrigger("house_cocina_exit");
        Game.instance.cameras.SetMainCamera();

        if (myCocinaStartAction != null)
        {
            // The claim is cleared only if it is still this player's, so a player forced off the
            // station does not erase the new holder's claim.
            if (myCocinaStartAction.isBeingUsed == manager)
            {
                myCocinaStartAction.isBeingUsed = null;
            }
        }

        // Non-friends close an active minigame. If a minigame is still active after that, the
        // youtuber's working video advances one step, and the engine is notified for friends, when
        // there is no order queue, or when the queue is active.
        if (!manager.isFriend)
        {
            if (MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
            {// quitamos el juego
                MiniGameController.CloseCurrentMinigame();
            }
        }

        if (MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			VideoMaker vmm = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
			vmm.NextStep();
			if (manager.isFriend || manager.currentOrderQueue == null || manager.currentOrderQueue.isActive)
			{
				Game.instance.GetEngine().OnVideoStateChanged((int)vmm.data.Id_youtuber);
			}
		}

        // Props are torn down for whichever phase was running when the state ended. Talking and
        // End share the same cleanup.
        if (actualState == CocinaState.Showing)
        {
            EndShowAnimation();
        }
        else if (actualState == CocinaState.Preparation)
        {
            EndPreparationAnimation();
        }
        else if (actualState == CocinaState.Cooking)
        {
            EndCookingAnimation();
        }
        else if (actualState == CocinaState.Talking)
        {
            EndTalkAnimation();
        }
        else if (actualState == CocinaState.End)
        {
            EndTalkAnimation();
        }
        // The cooking utensil is stopped if the CLEAN_UTENSILIO tag was never reached, for example
        // when the sequence is interrupted mid-cook.
        if (!utensilioCookingDescartado)
        {
            ReleaseCookingUtil();
            utensilioCookingDescartado = true;
        }
        manager.soundManager.StopAllSounds();
        // Setting the value to -1 clears the utensil parameter so that a later cooking entry sets
        // it afresh.
        manager.AnimatorSetInteger("house_cocina_utensilio", -1);

        manager.chrMoveto.MakeAgent();

        //LIMPIAR
        Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(tObject1);
        Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(tObject2);
        Engine.Get().objectsLoader.DisposeIngredient(ingrediente);
        Game.instance.itemsAssigner.DisposeFactoyItem(plato);
    }

    public override void OnUpdate()
    {
        // Layer 0 is sampled once per frame. Phases change only outside transitions, so the state
        // name being tested is the settled one.
        info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        if (!manager.root_animator_player.IsInTransition(0))
        {
            if (actualState == CocinaState.None)
            {
                // Example: entry leaves actualState at None; once the animator settles on PreShow,
                // the state becomes Showing and the show-ingredient trigger fires.
                if (info.IsName("Base Layer.House Cooking.PreShow"))
                {// ha terminado explicacion
                    ChangeCocinaState(CocinaState.Showing);
                }
            }
            else if (actualState == CocinaState.Showing)
            {
                if (info.IsName("Base Layer.House Cooking.PrePreparation"))
                {// ha terminado explicacion
                    ChangeCocinaState(CocinaState.Preparation);
                }
            }
            else if (actualState == CocinaState.Preparation)
            {
                if (info.IsName("Base Layer.House Cooking.PreCooking"))
                {// ha terminado explicacion
                    ChangeCocinaState(CocinaState.Cooking);
                }
            }
            else if (actualState == CocinaState.Cooking)
            {
                if (info.IsName("Base Layer.House Cooking.PreTalk"))
                {// ha terminado explicacion
                    ChangeCocinaState(CocinaState.Talking);
                }
            }
        }

        // The player is eased to the station with a lerp factor of deltaTime*10. At 60 fps that is
        // about 0.167, so each frame closes about a sixth of the remaining gap until it is under
        // 0.01 units. The height is kept.
        auxDistanceFromAnimation = transform.position - wantedAnimationPosition.position;
        if (auxDistanceFromAnimation.magnitude > 0.01f)
        {// si estamos muy lejos del punto en el que estamos activos nos movemos automaticamente.
            auxDistanceFromAnimation = Vector3.Lerp(transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
            auxDistanceFromAnimation.y = transform.position.y;
            transform.position = auxDistanceFromAnimation;
        }

        // Rotation is compared by the magnitude of the Euler-angle difference. Above 0.1 both the
        // rotation and the position are lerped toward the station at the same rate.
        auxRotationFromAnimation = transform.rotation.eulerAngles - wantedAnimationPosition.rotation.eulerAngles;
        if (auxRotationFromAnimation.magnitude > 0.1f)
        {
            transform.position = Vector3.Lerp(transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
            transform.rotation = Quaternion.Lerp(transform.rotation, wantedAnimationPosition.rotation, Time.deltaTime * 10f);
        }

        // The camera uses a factor of plain deltaTime, about 0.017 at 60 fps, so it drifts ten
        // times slower than the player and stops within 0.05 units.
        if (actualCamera != null)
        {
            auxDistanceFromAnimation = webCameraTransform.position - webCameraDestination.position;
            if (auxDistanceFromAnimation.magnitude > 0.05f)
            {
                webCameraTransform.position = Vector3.Lerp(webCameraTransform.position, webCameraDestination.position, Time.deltaTime);
                webCameraTransform.rotation = Quaternion.Lerp(webCameraTransform.rotation, webCameraDestination.rotation, Time.deltaTime);
            }
        }
        // During cooking, animator state tags drive the cooking utensil: ADD_UTENSILIO starts it
        // and shows the ingredient, and CLEAN_UTENSILIO stops it. Each happens once per entry.
        if (actualState == CocinaState.Cooking)
        {
            if (!utensilioCookingInicializado && info.IsTag("ADD_UTENSILIO"))
            {// se introduce el ingrediente en el utensilio de cocina
                InitCookingUtil();
                utensilioCookingInicializado = true;
            }
            else if (!utensilioCookingDescartado && info.IsTag("CLEAN_UTENSILIO"))
            {
                ReleaseCookingUtil();
                utensilioCookingDescartado = true;
            }
        }

        // Once the animator settles outside states tagged house_cocina, the result depends on the
        // action. If the cooking action still stands, friends simply wait, while a youtuber whose
        // next action is Recording switches to the utensil camera and jumps to recording. Any
        // other action ends the sequence.
        if (!info.IsTag("house_cocina"))
        {
            if (!manager.root_animator_player.IsInTransition(0))
            {
                if (manager.currentAction == EPlayerActions.PA_HouseCocina)
                {
                    if (manager.isFriend)
                    {// ya puede volver idle
                        return;
                    }
                    if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
                    {
                        if (actualCamera != null)
                        {
                            Game.instance.cameras.SetCamera(actualCamera);
                        }
                        manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
                    }
                }
                else
                {// parado de repente ya que hay otra accion
                    ChangeCocinaState(CocinaState.End);
                }
            }
        }
    }

    /// <summary>
    /// Each step ends the previous phase before starting the next one. actualState is assigned only
    /// after those calls, so the End methods still see the phase being left.
    /// </summary>
    private void ChangeCocinaState(CocinaState newState)
    {
        if (newState == CocinaState.Showing)
        {
            StartShowAnimation();
        }
        else if (newState == CocinaState.Preparation)
        {
            EndShowAnimation();
            StartPreparationAnimation();
        }
        else if (newState == CocinaState.Cooking)
        {
            EndPreparationAnimation();
            StartCookingAnimation();
        }
        else if (newState == CocinaState.Talking)
        {
            EndCookingAnimation();
            StartTalkAnimation();
        }
        else if (newState == CocinaState.End)
        {
            EndTalkAnimation();
            StopAnimation();
        }
        actualState = newState;
    }

    #region Show Animation

    /// <summary>
    /// Animacion del intro de presentar el ingrediente a cocinar, antes de hacer las vistas de preparacion y cocinado
    /// </summary>
    public void StartShowAnimation()
    {
        // The player is snapped exactly onto the station point before the trigger, instead of
        // waiting for the easing in OnUpdate.
        this.transform.position = myCocinaStartAction.positionActive.position;
        this.transform.rotation = myCocinaStartAction.positionActive.rotation;
        manager.AnimatorSetTrigger("house_cocina_show_ingredient");
        if (plato != null)
        {
            // Parented with worldPositionStays false and then zeroed, so the plate sits exactly at
            // the hook.
            plato.transform.SetParent(manager.HookExtern3, false);
            TransformCopy.GoToZero(plato.transform);
            plato.SetActive(true);
        }
        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(true);
        }
    }

    public void EndShowAnimation()
    {
        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(false);
        }
        if (plato != null)
        {
            plato.SetActive(false);
        }
    }

    #endregion

    #region Preparation Animation

    /// <summary>
    /// Animacion del uso de un utensilio.
    /// </summary>
    public void StartPreparationAnimation()
    {
        this.transform.position = myCocinaStartAction.positionActive.position;
        this.transform.rotation = myCocinaStartAction.positionActive.rotation;

        // Clears the per-frame distance buffer that OnUpdate reuses.
        auxDistanceFromAnimation = Vector3.zero;

        tObject1.gameObject.SetActive(true);

        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(true);
        }
        manager.AnimatorSetTrigger("house_cocina_preparation");
        // The utensil's kind is passed to the animator as an integer parameter alongside the
        // preparation trigger.
        manager.AnimatorSetInteger("house_cocina_utensilio", (int)tObject1.utensilio);
        tObject1.StartAnimation(manager);
    }

    public void EndPreparationAnimation()
    {
        tObject1.StopAnimation(manager);
        tObject1.gameObject.SetActive(false);

        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Cooking Animation

    /// <summary>
    /// Animacion del uso de un utensilio de cocina.
    /// </summary>
    public void StartCookingAnimation()
    {
        // The current object switches to the cooking utensil. Only the camera destination changes
        // here; showing the utensil waits for the ADD_UTENSILIO tag.
        manager.currentObject = tObject2;
        this.transform.position = myCocinaStartAction.positionActive.position;
        this.transform.rotation = myCocinaStartAction.positionActive.rotation;
        manager.AnimatorSetInteger("house_cocina_utensilio", (int)tObject2.utensilio);
        manager.AnimatorSetTrigger("house_cocina_cooking");

        if (actualCamera != null)
        {
            // The cooking utensil's family id picks the camera view: 4 and 5 go to the grill view,
            // 6 to the microwave view, and 7, 8 and 9 to the oven view. Any other id keeps the
            // base view.
            switch (cocinaData.util2.Id_family)
            {
                case 7:
                    webCameraDestination = myCocinaStartAction.ovenCameraPosition;
                    break;
                case 6:
                    webCameraDestination = myCocinaStartAction.microwaveCameraPosition;
                    break;
                case 5:
                    webCameraDestination = myCocinaStartAction.grillCameraPosition;
                    break;
                case 4:
                    webCameraDestination = myCocinaStartAction.grillCameraPosition;
                    break;
                case 9:
                    webCameraDestination = myCocinaStartAction.ovenCameraPosition;
                    break;
                case 8:
                    webCameraDestination = myCocinaStartAction.ovenCameraPosition;
                    break;
                default:
                    webCameraDestination = myCocinaStartAction.baseCameraPosition;
                    break;
            }
        }
    }

    /// <summary>
    /// Called from OnUpdate when the ADD_UTENSILIO tag first appears. It starts the cooking
    /// utensil's animation and shows it together with the ingredient.
    /// </summary>
    public void InitCookingUtil()
    {
        tObject2.StartAnimation(manager);

        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(true);
        }
        tObject2.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops the cooking utensil and hides the ingredient, but leaves the utensil object active;
    /// the loader takes it back on exit.
    /// </summary>
    public void ReleaseCookingUtil()
    {
        tObject2.StopAnimation(manager);

        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(false);
        }
    }

    public void EndCookingAnimation()
    {
    }

    #endregion

    #region Talk Animation

    /// <summary>
    /// El player explica a la camara el procedimiento del plato.
    /// </summary>
    public void StartTalkAnimation()
    {
        this.transform.position = myCocinaStartAction.positionActive.position;
        this.transform.rotation = myCocinaStartAction.positionActive.rotation;

        manager.AnimatorSetTrigger("house_cocina_talk");
        if (plato != null)
        {
            plato.transform.SetParent(manager.HookExtern3, false);
            TransformCopy.GoToZero(plato.transform);
            plato.SetActive(true);
        }
        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(true);
        }

        // The camera returns to the base view for the talking phase.
        if (webCameraTransform != null)
        {
            webCameraDestination = myCocinaStartAction.baseCameraPosition;
        }
    }
    public void EndTalkAnimation()
    {
        if (ingrediente != null)
        {
            ingrediente.gameObject.SetActive(false);
        }
        if (plato != null)
        {
            plato.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// Ends the sequence by asking the manager for the Idle state.
    /// </summary>
    public void StopAnimation()
    {
        if (manager != null)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }

    /// <summary>
    /// Waits three seconds of scaled game time, then ends the state through StopAnimation.
    /// </summary>
    IEnumerator Test_DELAY()
    {
        yield return new WaitForSeconds(3);

        this.StopAnimation();

        yield return null;
    }

}
