/*
 * Runs a two-character cooking scene at a chef desk, where the main player leads and its partner
 * performs the cooking stages. Until the scene starts, the main player writes an order into the
 * partner's state manager every frame, handing over the same cooking data and desk so that both
 * run this state. On entry the active character claims the station, while the inactive one loads
 * the utensils, ingredient, plate and utensil camera. When both face the desk and report ready,
 * the animator is triggered. After that the partner follows the animator's named states through
 * the show, preparation, cooking and talk stages, and either character goes to idle once the
 * animator leaves the cooking states and its action has changed.
 */
using UnityEngine;

public class PlayerHouseCocinaStateDuo : BasePlayerState
{
	/// <summary>
	/// Current cooking stage. Only the non-main player advances it from None through Talking;
	/// either side can set End.
	/// </summary>
	public PlayerHouseCocinaState.CocinaState actualState;

	/// <summary>
	/// Taken from the order on entry. The main player passes this same object to its partner in
	/// DoItWithMe.
	/// </summary>
	private PlayerHouseCocinaState.StateData cocinaData;

	private TChefDesk chefDesk;

	/// <summary>
	/// Preparation-stage utensil. It is also made manager.currentObject on entry and supplies the
	/// recording camera.
	/// </summary>
	private TGenericUtensilio tObject1;

	/// <summary>
	/// Cooking-stage utensil. Its util2 family decides where the camera is sent in
	/// StartCookingAnimation.
	/// </summary>
	private TGenericUtensilio tObject2;

	private TGenericIngrediente ingrediente;

	private ObjectsLoaderCocina_StartAction myCocinaStartAction;

	/// <summary>
	/// Desk anchor this character slides toward once started: trStart for the main player,
	/// trDuoPassive for the other.
	/// </summary>
	private Transform wantedAnimationPosition;

	private GameObject plato;

	private Camera actualCamera;

	private Transform webCameraTransform;

	/// <summary>
	/// Target that webCameraTransform is eased toward each frame; the stage methods repoint it.
	/// </summary>
	private Transform webCameraDestination;

	/// <summary>
	/// Base-layer animator state sampled in OnUpdate by the non-main player. It drives stage
	/// changes, utensil tags and the end check.
	/// </summary>
	private AnimatorStateInfo info;

	/// <summary>
	/// These two flags make the cooking utensil get placed once and released once per session.
	/// OnExitState also reads the release flag so the release is not repeated.
	/// </summary>
	private bool utensilioCookingInicializado;

	private bool utensilioCookingDescartado;

	private PlayerStateManager targetPlayer;

	private Vector3 auxDistanceFromAnimation = Vector3.zero;

	/// <summary>
	/// Stays false until both characters face the desk and report ready. While it is false, the
	/// main player keeps re-sending its order and nothing slides or animates.
	/// </summary>
	private bool started;

	public PlayerHouseCocinaStateDuo(PlayerStateManager m)
		: base(m)
	{
	}

	/// <summary>
	/// Builds an order with no action that asks for this same state, is marked inactive and points
	/// back at this manager. It then installs that order directly as the partner's current order,
	/// with the same cocina data and desk. With playerIsActive false, the partner takes the
	/// prop-loading branch of OnEnterState.
	/// </summary>
	private void DoItWithMe()
	{
		OrderQueue newQueue = new OrderQueue(EOrderActions.OA_None, targetPlayer);
		newQueue.wantedState = EPlayerStates.PS_HouseCocinaDuo;
		newQueue.playerIsActive = false;
		newQueue.targetPlayer = manager;
		targetPlayer.playerIsActive = false;
		targetPlayer.targetPlayer = manager;
		targetPlayer.currentOrderQueue = newQueue;
		targetPlayer.currentAction = EPlayerActions.PA_HouseCocinaDuo;
		targetPlayer.currentOrderQueue.cocinaStatedata = cocinaData;
		targetPlayer.currentOrderQueue.targetObject = chefDesk;
	}

	public override void OnEnterState()
	{
		// Reset on every entry so that flags and stage from an earlier session do not carry over.
		utensilioCookingInicializado = false;
		utensilioCookingDescartado = false;
		actualState = PlayerHouseCocinaState.CocinaState.None;
		cocinaData = manager.currentOrderQueue.cocinaStatedata;
		myCocinaStartAction = cocinaData.myCocinaStartAction;
		chefDesk = (TChefDesk)manager.currentOrderQueue.targetObject;
		// A missing start action, first utensil or ingredient ends the state at once. util2 is not
		// checked here.
		if (myCocinaStartAction == null)
		{
			Debug.LogError("PlayerHouseCocinaStateAuto -> cocina_action:(" + myCocinaStartAction + ")");
			ForceEndState(manager);
			return;
		}
		if (cocinaData.util1 == null || cocinaData.ingrediente == null)
		{
			Debug.LogError("PlayerHouseCocinaStateAuto -> util1:(" + cocinaData.util1 + ") ingrediente:(" + cocinaData.ingrediente + ")");
			ForceEndState(manager);
			return;
		}
		targetPlayer = manager.targetPlayer;
		// The active character settles who holds the station inside a house. A friend or a
		// collaborator who finds another holder gives up; anyone else ends the holder's state and
		// takes the station.
		if (manager.playerIsActive)
		{
			PlayerStateManager isBeingUsed = myCocinaStartAction.isBeingUsed;
			if (Loader.IsInHouse() && isBeingUsed != null && isBeingUsed != manager)
			{
				if (manager.isFriend)
				{
					ForceEndState(manager);
					return;
				}
				if (!manager.isCollaborator)
				{
					ForceEndState(isBeingUsed);
				}
				else
				{
					ForceEndState(manager);
					return;
				}
			}
			myCocinaStartAction.isBeingUsed = manager;
		}
		else
		{
			// The inactive character loads the props. A utensil whose Size is 0 is still loaded
			// but hidden.
			tObject1 = Engine.Get().objectsLoader.GetUtensilio(cocinaData.util1);
			manager.currentObject = tObject1;
			if (cocinaData.util1.Size == 0L)
			{
				tObject1.gameObject.SetActive(false);
			}
			tObject2 = Engine.Get().objectsLoader.GetUtensilio(cocinaData.util2);
			if (cocinaData.util2.Size == 0L)
			{
				tObject2.gameObject.SetActive(false);
			}
			// The ingredient is fetched by family id and parented to the HookExtern4 hook when the
			// character has one.
			ingrediente = Engine.Get().objectsLoader.GetIngrediente((IngredienteDAO.IngredientFamily)(int)cocinaData.ingrediente.Id_familia);
			if (manager.HookExtern4 != null && ingrediente != null)
			{
				ingrediente.SetParent(manager.HookExtern4);
			}
			actualCamera = null;
			webCameraDestination = myCocinaStartAction.baseCameraPosition;
			// The view comes from the first utensil's cameraWebRT and starts out aimed at
			// baseCameraPosition.
			actualCamera = tObject1.cameraWebRT.GetComponent<Camera>();
			webCameraTransform = tObject1.cameraWebRT.transform;
			// The plate stays hidden until the show or talk stage parents it to the hand.
			plato = Game.instance.itemsAssigner.GetFactoryItem("cocina_plato");
			if ((bool)plato)
			{
				plato.SetActive(false);
			}
			// Movement is disabled for the session and restored with MakeAgent in OnExitState.
			manager.chrMoveto.Disable();
		}
		if (manager.IsMainPlayer)
		{
			wantedAnimationPosition = chefDesk.trStart;
		}
		else
		{
			wantedAnimationPosition = chefDesk.trDuoPassive;
		}
	}

	public override void OnExitState()
	{
		// Both characters restore the main camera, whichever role they had.
		Game.instance.cameras.SetMainCamera();
		manager.AnimatorSetTrigger("house_cocina_exit");
		manager.chrMoveto.MakeAgent();
		if (myCocinaStartAction != null && myCocinaStartAction.isBeingUsed == manager)
		{
			myCocinaStartAction.isBeingUsed = null;
		}
		// Only the partner owns the props, so only it closes the running stage and disposes the
		// utensils, ingredient and plate.
		if (!manager.IsMainPlayer)
		{
			if (myCocinaStartAction != null && myCocinaStartAction.isBeingUsed == manager)
			{
				myCocinaStartAction.isBeingUsed = null;
			}
			// Closes whichever stage was running so the props it showed are hidden. Talking and
			// End both close through EndTalkAnimation.
			if (actualState == PlayerHouseCocinaState.CocinaState.Showing)
			{
				EndShowAnimation();
			}
			else if (actualState == PlayerHouseCocinaState.CocinaState.Preparation)
			{
				EndPreparationAnimation();
			}
			else if (actualState == PlayerHouseCocinaState.CocinaState.Cooking)
			{
				EndCookingAnimation();
			}
			else if (actualState == PlayerHouseCocinaState.CocinaState.Talking)
			{
				EndTalkAnimation();
			}
			else if (actualState == PlayerHouseCocinaState.CocinaState.End)
			{
				EndTalkAnimation();
			}
			// The value -1 clears the utensil selector that the preparation and cooking stages
			// set.
			manager.AnimatorSetInteger("house_cocina_utensilio", -1);
			if (!utensilioCookingDescartado)
			{
				ReleaseCookingUtil();
				utensilioCookingDescartado = true;
			}
			manager.soundManager.StopAllSounds();
			Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(tObject1, false);
			Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(tObject2, false);
			Engine.Get().objectsLoader.DisposeIngredient(ingrediente);
			Game.instance.itemsAssigner.DisposeFactoyItem(plato);
			AI_Base component = manager.GetComponent<AI_Base>();
			if (component != null)
			{
				component.forceMove = true;
			}
		}
		// The main player clears its partner's action, which lets the partner's end check in
		// OnUpdate fire.
		if (targetPlayer != null && manager.IsMainPlayer)
		{
			targetPlayer.currentAction = EPlayerActions.PA_None;
		}
		started = false;
	}

	public override void OnUpdate()
	{
		// Until the scene starts, the order is re-sent every frame, unless the partner is busy
		// with PA_PlayMusicDuo.
		if (!started && manager.IsMainPlayer && targetPlayer.currentAction != EPlayerActions.PA_PlayMusicDuo)
		{
			DoItWithMe();
		}
		if (started)
		{
			// The slide is horizontal only: y is dropped from the distance and kept from the
			// current position. With t = deltaTime*10 at 60 fps (deltaTime ≈ 0.0167), each frame
			// closes about a sixth of the remaining gap, until the gap is within 0.05 units.
			auxDistanceFromAnimation = manager.transform.position - wantedAnimationPosition.position;
			auxDistanceFromAnimation.y = 0f;
			if (auxDistanceFromAnimation.magnitude > 0.05f)
			{
				auxDistanceFromAnimation = Vector3.Lerp(manager.transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
				auxDistanceFromAnimation.y = manager.transform.position.y;
				manager.transform.position = auxDistanceFromAnimation;
			}
			if (!manager.IsMainPlayer)
			{
				info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
				// Stages advance only outside transitions and strictly in order. Each check needs
				// the previous stage plus its matching Pre* animator state, so a stage reached out
				// of order is not picked up.
				if (!manager.root_animator_player.IsInTransition(0))
				{
					if (actualState == PlayerHouseCocinaState.CocinaState.None && info.IsName("Base Layer.House Cooking.PreShow"))
					{
						ChangeCocinaState(PlayerHouseCocinaState.CocinaState.Showing);
					}
					else if (actualState == PlayerHouseCocinaState.CocinaState.Showing && info.IsName("Base Layer.House Cooking.PrePreparation"))
					{
						ChangeCocinaState(PlayerHouseCocinaState.CocinaState.Preparation);
					}
					else if (actualState == PlayerHouseCocinaState.CocinaState.Preparation && info.IsName("Base Layer.House Cooking.PreCooking"))
					{
						ChangeCocinaState(PlayerHouseCocinaState.CocinaState.Cooking);
					}
					else if (actualState == PlayerHouseCocinaState.CocinaState.Cooking && info.IsName("Base Layer.House Cooking.PreTalk"))
					{
						ChangeCocinaState(PlayerHouseCocinaState.CocinaState.Talking);
					}
				}
				if (actualCamera != null)
				{
					auxDistanceFromAnimation = webCameraTransform.position - webCameraDestination.position;
					if (auxDistanceFromAnimation.magnitude > 0.05f)
					{
						// With t = deltaTime, each frame closes about 1.7% of the gap at 60 fps,
						// so the camera drifts much more slowly than the body.
						webCameraTransform.position = Vector3.Lerp(webCameraTransform.position, webCameraDestination.position, Time.deltaTime);
						webCameraTransform.rotation = Quaternion.Lerp(webCameraTransform.rotation, webCameraDestination.rotation, Time.deltaTime);
					}
				}
				if (actualState == PlayerHouseCocinaState.CocinaState.Cooking)
				{
					// Inside the cooking stage, animator tags place the second utensil once
					// (ADD_UTENSILIO) and clean it once (CLEAN_UTENSILIO).
					if (!utensilioCookingInicializado && info.IsTag("ADD_UTENSILIO"))
					{
						InitCookingUtil();
						utensilioCookingInicializado = true;
					}
					else if (!utensilioCookingDescartado && info.IsTag("CLEAN_UTENSILIO"))
					{
						ReleaseCookingUtil();
						utensilioCookingDescartado = true;
					}
				}
			}
		}
		Quaternion quaternion = Quaternion.LookRotation((!manager.IsMainPlayer) ? chefDesk.trDuoPassive.forward : chefDesk.trStart.forward);
		// Starting needs three things: RotateUpdate must accept the desk-facing rotation, and both
		// this state and the partner's current state must report ReadyToStartDuo.
		if (!started && RotateUpdate(quaternion) && ReadyToStartDuo() && targetPlayer.currentState.ReadyToStartDuo())
		{
			manager.AnimatorResetTrigger("house_cocina_exit");
			manager.AnimatorSetTrigger("house_cocina");
			manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
			started = true;
			if (manager.IsMainPlayer)
			{
				if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
				{
					manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
				}
				// Only the main player fires the duo trigger; the non-main player instead switches
				// the view to the utensil camera.
				manager.AnimatorSetTrigger("house_cocina_duo");
			}
			else if (actualCamera != null)
			{
				Game.instance.cameras.SetCamera(actualCamera);
			}
		}
		// Ends the scene once the animator is outside every house_cocina-tagged state, is not in a
		// transition, and this character's action is no longer PA_HouseCocinaDuo.
		if (!info.IsTag("house_cocina") && !manager.root_animator_player.IsInTransition(0) && manager.currentAction != EPlayerActions.PA_HouseCocinaDuo)
		{
			ChangeCocinaState(PlayerHouseCocinaState.CocinaState.End);
		}
	}

	/// <summary>
	/// The non-main player closes the old stage and opens the new one. The main player only reacts
	/// to End, which goes to idle through StopAnimation. actualState is written after these calls.
	/// </summary>
	private void ChangeCocinaState(PlayerHouseCocinaState.CocinaState newState)
	{
		if (!manager.IsMainPlayer)
		{
			if (newState == PlayerHouseCocinaState.CocinaState.Showing)
			{
				StartShowAnimation();
			}
			else if (newState == PlayerHouseCocinaState.CocinaState.Preparation)
			{
				EndShowAnimation();
				StartPreparationAnimation();
			}
			else if (newState == PlayerHouseCocinaState.CocinaState.Cooking)
			{
				EndPreparationAnimation();
				StartCookingAnimation();
			}
			else if (newState == PlayerHouseCocinaState.CocinaState.Talking)
			{
				EndCookingAnimation();
				StartTalkAnimation();
			}
			else if (newState == PlayerHouseCocinaState.CocinaState.End)
			{
				EndTalkAnimation();
				StopAnimation();
			}
		}
		else if (newState == PlayerHouseCocinaState.CocinaState.End)
		{
			EndTalkAnimation();
			StopAnimation();
		}
		actualState = newState;
	}

	public void StartShowAnimation()
	{
		manager.transform.position = myCocinaStartAction.positionActive.position;
		manager.transform.rotation = myCocinaStartAction.positionActive.rotation;
		manager.AnimatorSetTrigger("house_cocina_show_ingredient");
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
	}

	public void EndShowAnimation()
	{
		if (ingrediente != null)
		{
			ingrediente.gameObject.SetActive(false);
		}
	}

	public void StartPreparationAnimation()
	{
		manager.transform.position = myCocinaStartAction.positionActive.position;
		manager.transform.rotation = myCocinaStartAction.positionActive.rotation;
		auxDistanceFromAnimation = Vector3.zero;
		tObject1.gameObject.SetActive(true);
		if (ingrediente != null)
		{
			ingrediente.gameObject.SetActive(true);
		}
		manager.AnimatorSetTrigger("house_cocina_preparation");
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

	public void StartCookingAnimation()
	{
		manager.currentObject = tObject2;
		manager.transform.position = myCocinaStartAction.positionActive.position;
		manager.transform.rotation = myCocinaStartAction.positionActive.rotation;
		manager.AnimatorSetInteger("house_cocina_utensilio", (int)tObject2.utensilio);
		manager.AnimatorSetTrigger("house_cocina_cooking");
		if (!(actualCamera != null))
		{
			return;
		}
		// Only families 4–9 get a special spot; the switch works on id_family - 4. For example,
		// family 6 gives case 2 and the microwave spot, 4 and 5 give the grill spot, and 7 to 9
		// give the oven spot. Any other family falls through to baseCameraPosition.
		long id_family = cocinaData.util2.Id_family;
		if (id_family >= 4 && id_family <= 9)
		{
			switch ((int)(id_family - 4))
			{
			case 1:
				webCameraDestination = myCocinaStartAction.grillCameraPosition;
				return;
			case 0:
				webCameraDestination = myCocinaStartAction.grillCameraPosition;
				return;
			case 5:
				webCameraDestination = myCocinaStartAction.ovenCameraPosition;
				return;
			case 4:
				webCameraDestination = myCocinaStartAction.ovenCameraPosition;
				return;
			case 2:
				webCameraDestination = myCocinaStartAction.microwaveCameraPosition;
				return;
			case 3:
				webCameraDestination = myCocinaStartAction.ovenCameraPosition;
				return;
			}
		}
		webCameraDestination = myCocinaStartAction.baseCameraPosition;
	}

	/// <summary>
	/// Called once, on the ADD_UTENSILIO tag: it starts the utensil animation, then shows the
	/// ingredient and the utensil.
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
	/// Stops the utensil animation and hides the ingredient but leaves the utensil visible.
	/// OnExitState returns the utensil through ReUpdateCocinaUtensilio.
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

	public void StartTalkAnimation()
	{
		manager.transform.position = myCocinaStartAction.positionActive.position;
		manager.transform.rotation = myCocinaStartAction.positionActive.rotation;
		manager.AnimatorSetTrigger("house_cocina_talk");
		if (plato != null)
		{
			// The plate is re-parented to the hand hook at zero offset, and the camera is sent
			// back to its base spot for the talk.
			plato.transform.SetParent(manager.HookExtern3, false);
			TransformCopy.GoToZero(plato.transform);
			plato.SetActive(true);
		}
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

	/// <summary>
	/// Leaving for idle runs this state's OnExitState, which disposes the props on the partner's
	/// side.
	/// </summary>
	public void StopAnimation()
	{
		if (manager != null)
		{
			manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}
}
