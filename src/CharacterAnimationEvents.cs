/*
 * Turns events fired by a character's animation clips into game-world effects: it calls the
 * interaction object the player is using, triggers object animators, and attaches or removes props
 * on the rig's hand bones. Start caches the owning PlayerStateManager and PlayerCustomizer, so
 * events that read them must come after it. Many handlers act only on the object named "root_smr"
 * and return early elsewhere. Props spawned by one event are kept in fields so a matching later
 * event can destroy or dispose of them. A second component caches a NavMeshAgent and an optional
 * NavMeshObstacle and switches them on or off.
 */
using UnityEngine;

public class CharacterAnimationEventsHandler : MonoBehaviour
{
	PlayerStateManager player;
	PlayerCustomizer customizer;
	
	/// <summary>
	/// Set in Start from the object's name; gates most handlers below.
	/// </summary>
	bool iAmRoot = false;
	/// <summary>
	/// Props created by an attach or show event and held until the matching detach or hide event
	/// removes them.
	/// </summary>
	GameObject copydish;
	GameObject copydrink;
	GameObject flowers;
	GameObject goPurse;

	GameObject goMandoPC;
	
	/// <summary>
	/// PrizeGiveAway.prize is a static index into the current place's prizes array: with prize 2
	/// and three prizes the third is activated, and an index past the end does nothing.
	/// </summary>
	public void OnPrizeRecieved()
	{
		if(Game.instance==null || Game.instance.place==null ) return;
		if(Game.instance.place is PrizeGiveAway)
		{
			PrizeGiveAway pp = Game.instance.place as PrizeGiveAway;
			if(pp.prizes!=null && pp.prizes.Length>PrizeGiveAway.prize)
			{
				pp.prizes[PrizeGiveAway.prize].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// GetComponentInParent also searches this object itself; the customizer falls back to a direct
	/// lookup if the parent search finds nothing.
	/// </summary>
	void Start()
	{
		player = GetComponentInParent<PlayerStateManager>();
		customizer = GetComponentInParent<PlayerCustomizer>();
		if(customizer==null) customizer = gameObject.GetComponent<PlayerCustomizer>();
		iAmRoot = gameObject.name == "root_smr";
	}
	
	/// <summary>
	/// Each pad handler resolves ConsolePlay from the player's current object and passes the
	/// player, returning quietly if either is missing.
	/// </summary>
	public void OnAnimationEventGrabPad()
	{
		if(!iAmRoot || player.currentObject==null) return;
		ConsolePlay cp = player.currentObject.gameObject.GetComponent<ConsolePlay>();
		if(cp==null) return;
		cp.Grab(player);
	}
	public void OnAnimationEventGrabPadCopy()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		ConsolePlay cp = player.currentObject.gameObject.GetComponent<ConsolePlay>();
		if(cp==null) return;
		cp.GrabCopy(player);
	}
	
	
	
	public void OnAnimationEventLeavePadCopy()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		ConsolePlay cp = player.currentObject.gameObject.GetComponent<ConsolePlay>();
		if(cp==null) return;
		cp.LeaveCopy();
		
	}
	
	public void OnAnimationEventLeavePad()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		ConsolePlay cp = player.currentObject.gameObject.GetComponent<ConsolePlay>();
		if(cp==null) return;
		cp.Leave();
	}

	/// <summary>
	/// The type test comes before the cast, so a current object other than TShelvesBooks is ignored
	/// rather than throwing.
	/// </summary>
	public void OnAnimationGrabBook()
	{
		if(!iAmRoot || player == null || player.currentObject==null ) return;
		if(player.currentObject is TShelvesBooks)
		{
			TShelvesBooks shelves = (TShelvesBooks)player.currentObject;
			if(shelves!=null) shelves.SetBookToPlayer(player);
		}
	}
	public void OnAnimationLeaveBook()
	{
		if(!iAmRoot || player == null || player.currentObject==null ) return;
		if(player.currentObject is TShelvesBooks)
		{
			TShelvesBooks shelves = (TShelvesBooks)player.currentObject;
			if(shelves!=null) shelves.RestoreBook();
		}
	}
	
	public void OnAnimationGrabMobile()
	{
		if(!iAmRoot || player == null || player.currentObject==null  || !(player.currentObject is TMobile)) return;
		(player.currentObject as TMobile).SetToPlayer(player);
	}
	
	public void OnAnimationLeaveMobile()
	{
		if(!iAmRoot || player == null || player.currentObject==null  || !(player.currentObject is TMobile)) return;
		(player.currentObject as TMobile).LeaveMobile();
	}
	
	
	
	/// <summary>
	/// The iPad and portable handlers delegate to ConsolePlay on the current object in the same way
	/// as the pad handlers above.
	/// </summary>
	public void OnAnimationEventGrabiPad()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		player.currentObject.gameObject.GetComponent<ConsolePlay>().GrabIpad(player);
	}
	
	public void OnAnimationEventGrabiPadCopy()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		player.currentObject.gameObject.GetComponent<ConsolePlay>().GrabIpad(player);
	}
	
	public void OnAnimationEventLeaveiPadCopy()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		player.currentObject.gameObject.GetComponent<ConsolePlay>().LeaveNonPad();
	}
	
	public void OnAnimationEventLeaveiPad()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		player.currentObject.gameObject.GetComponent<ConsolePlay>().LeaveNonPad();
	}

	public void OnAnimationEventLeavePortableCopy()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		player.currentObject.gameObject.GetComponent<ConsolePlay>().LeavePortableCopy();
	}
	public void OnAnimationGrabPortableCopy()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		player.currentObject.gameObject.GetComponent<ConsolePlay>().GrabPortableCopy(player);
	}
	public void OnAnimationGrabPortable()
	{
		if(!iAmRoot || player.currentObject==null ) return;
		player.currentObject.gameObject.GetComponent<ConsolePlay>().GrabPortable(player);
	}
	
	/// <summary>
	/// Has no root gate, so every handler instance that receives this event calls Open.
	/// </summary>
	public void OnAnimationEventOpenBox()
	{
		Game.instance.box.Open();
	}
	
	public void OnAnimationShowItem()
	{
		
	}
	
	public void OnAnimationEventShowMenu()
	{
		
	}
	
	/// <summary>
	/// Fires the "open" trigger on an Animator found on the current object, if it has one.
	/// </summary>
	public void OnAnimationOpenFreezer()
	{
		if(!iAmRoot) return;
		if(player==null || player.currentObject==null) return;
		
		Animator animFreezer = player.currentObject.GetComponent<Animator>();
		if(animFreezer) animFreezer.SetTrigger("open");
	}
	
	public void OnAnimationCloseFreezer()
	{
		if(!iAmRoot) return;
		Animator animFreezer = player.currentObject.GetComponent<Animator>();
		if(animFreezer) animFreezer.SetTrigger("close");
		
		// Reads the PlayerStateManager straight from the transform's parent; for a friend the
		// action is reset to PA_None once the freezer closes.
		if(transform.parent.GetComponent<PlayerStateManager>().isFriend)
		{
			transform.parent.GetComponent<PlayerStateManager>().currentAction = EPlayerActions.PA_None;
		}
		else if(transform.parent.GetComponent<AI_Colaborator>()!=null)
		{
		}
	}
	
	/// <summary>
	/// SetParent with worldPositionStays false keeps the prefab's local position, so the copy lands
	/// relative to the right hand bone.
	/// </summary>
	public void OnAnimationAttachDish()
	{
		if(!iAmRoot) return;
		if(player.currentObject==null || !(player.currentObject is TFreezer) || (player.currentObject as TFreezer).prefabDish==null ) return;
		
		copydish = Instantiate((player.currentObject as TFreezer).prefabDish);
		Transform parent  = player.GetComponentInChildren<BipedBones>().handBoneR;
		if(copydish!=null)
		{
			copydish.transform.SetParent(parent ,false);
			copydish.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Destroys the copy made by OnAnimationAttachDish; the field keeps the destroyed reference
	/// afterwards.
	/// </summary>
	public void OnAnimationDetachDish()
	{
		if(!iAmRoot) return;
		if(copydish!=null)
		{
			Destroy(copydish);
		}
	}
	
	/// <summary>
	/// Same as the dish path, using the freezer's drink prefab.
	/// </summary>
	public void OnAnimationAttachDrink()
	{
		if(!iAmRoot || player==null   || player.currentObject==null || !(player.currentObject is TFreezer) || (player.currentObject as TFreezer).prefabDrink==null ) return;
		copydrink = Instantiate((player.currentObject as TFreezer).prefabDrink);
		Transform parent  = player.GetComponentInChildren<BipedBones>().handBoneR;
		if(copydrink!=null)
		{
			copydrink.transform.SetParent(parent,false);
			copydrink.gameObject.SetActive(true);
		}
	}
	
	public void OnAnimationDetachDrink()
	{
		if(!iAmRoot) return;
		if(copydrink!=null)
		{
			Destroy(copydrink);
		}
	}
	
	
	public void OnAnimationWalkStep()
	{
		if(!iAmRoot) return;
	}
	
	
	public void EventMomPay()
	{
	}
	
	/// <summary>
	/// Plays the named state on layer 0 from normalized time 0, restarting it even if it is already
	/// playing.
	/// </summary>
	public void PlayFaceAnimation(string name)
	{
		if(customizer==null) return;
		
		Animator anim = customizer.GetAnimatorExpression();
		if(anim==null) return;
		anim.Play(name, 0, 0);
	}
	
	/// <summary>
	/// Acts only while the player's state is PlayerStealPC: it hides the original monitor, records
	/// it on AI_Mom, and places the state's copy in the left hand with a zeroed local transform.
	/// </summary>
	public void OnAnimationEventGrapMonitor()
	{
		if(player==null || player.currentState == null || !(player.currentState is PlayerStealPC)) return;
		
		PlayerStealPC state =  player.currentState as PlayerStealPC;
		
		TMonitor monitor = state.GetOriginalMonitor();
		
		if(monitor == null ) return;
		monitor.gameObject.SetActive(false);
		
		// Gives AI_Mom a reference to the hidden original so it can be restored later.
		player.gameObject.GetComponent<AI_Mom>().monitorToSteal = monitor;
		
		GameObject go = state.GetMonitorCopy();
		
		Transform parent  = player.GetComponentInChildren<BipedBones>().handBoneL;
		
		go.transform.SetParent(parent);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Reverses the steal: shows the original again and destroys the left hand bone's first child,
	/// which is taken as the carried copy.
	/// </summary>
	public void OnAnimationEventDropMonitor()
	{
		if(player==null || !(player.currentState is PlayerGiveMonitorState)) return;
		
		PlayerGiveMonitorState state =  player.currentState as PlayerGiveMonitorState;
		
		TMonitor monitor = state.GetOriginalMonitor();
		
		if(monitor == null ) return;
		monitor.gameObject.SetActive(true);
		
		Transform parent  = player.GetComponentInChildren<BipedBones>().handBoneL.GetChild(0);
		if(!parent) return;
		
		Destroy(parent.gameObject);
	}
	
	
	/// <summary>
	/// Takes a pooled "flowers" item and fixes it at a set local offset and rotation in the right
	/// hand; OnHideGift returns it to the factory.
	/// </summary>
	public void OnShowGift()
	{
		if(player==null) return;
		flowers = Game.instance.itemsAssigner.GetFactoryItem("flowers");
		flowers.transform.SetParent(player.GetComponentInChildren<BipedBones>().handBoneR);
		flowers.transform.localPosition = new Vector3(-0.08f,0.019f, -0.012f);
		flowers.transform.localRotation =  Quaternion.Euler(68.4064f, 252.0466f, 258.5111f);
		flowers.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Same pattern for the purse in the left hand.
	/// </summary>
	public void EventAnimationShowPurse()
	{
		if(player==null) return;
		goPurse = Game.instance.itemsAssigner.GetFactoryItem("purse");
		goPurse.transform.SetParent(player.GetComponentInChildren<BipedBones>().handBoneL);
		goPurse.transform.localPosition = new Vector3(0,0, 0);
		goPurse.transform.localRotation =  Quaternion.Euler(69.92911f, 0f, 0f);
		goPurse.transform.localScale = Vector3.one;
		
	}
	
	public void EventAnimationHidePurse()
	{
		if(goPurse)
		{
			Game.instance.itemsAssigner.DisposeFactoyItem(goPurse);
		}
	}
	
	public void OnHideGift()
	{
		if(!flowers) return;
		Game.instance.itemsAssigner.DisposeFactoyItem(flowers);
	}

	/// <summary>
	/// Parents the pooled "mando" item to the customizer rig's pad bone and activates it
	/// explicitly.
	/// </summary>
	public void EventGrabMandoPC()
	{
		if(player==null) return;
		goMandoPC = Game.instance.itemsAssigner.GetFactoryItem("mando");
		goMandoPC.SetActive(true);
		goMandoPC.transform.SetParent(player.gameObject.GetComponent<PlayerCustomizer>().smc.root.GetComponent<BipedBones>().padBone);
		goMandoPC.transform.localPosition = new Vector3(0.01798999f, 0.005001247f, -0.0009973277f);
		goMandoPC.transform.localRotation = Quaternion.Euler(27.37397f, 95.35004f, 136.6579f);
	}
	
	public void EventLeaveMandoPC()
	{
		Game.instance.itemsAssigner.DisposeFactoyItem(goMandoPC);
	}
	
	/// <summary>
	/// Adjusts the current computer's stored health based on how many times the arrow has been
	/// shown, then counts this showing, saves, and hides the child named "arrow_flecha".
	/// </summary>
	public void EventHideArrow()
	{
		((TComputer)player.currentObject).initHealthStatus();
		
		// When health is above 30 and the count is at most 2, count 0 caps health to 30, count 1
		// caps it to 15, and count 2 leaves it unchanged; otherwise health drops to 0. Example:
		// health 80 gives 30, then 15, then 80, then 0 on the fourth call.
		if(Game.instance.GetEngine().techHealth.objects[player.currentObject.GetUniqueID()] > 30 && Engine.Get().savegameData.Arrow_times <= 2)
		{
			if(Engine.Get().savegameData.Arrow_times ==0)
			{
				Game.instance.GetEngine().techHealth.objects[player.currentObject.GetUniqueID()] = 30f;
			}
			else if(Engine.Get().savegameData.Arrow_times ==1)
			{
				Game.instance.GetEngine().techHealth.objects[player.currentObject.GetUniqueID()] = 15f;
			}
		}
		
		else 
		{
			Game.instance.GetEngine().techHealth.objects[player.currentObject.GetUniqueID()] = 0;
		}
		
		// Incremented after the check, so the first call sees 0.
		Engine.Get().savegameData.Arrow_times = Engine.Get().savegameData.Arrow_times+1;
		((TComputer)player.currentObject).saveNewHealthStatus(true);
		gameObject.transform.Find("arrow_flecha").gameObject.SetActive(false);
	}
	
	public void ShowLevelupFX()
	{
		player.goLevelUp.SetActive(true);
	}
}
/// <summary>
/// The agent is required; the obstacle is optional and may be null.
/// </summary>
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class CharacterMoveTo : MonoBehaviour
{
	UnityEngine.AI.NavMeshAgent agent;
	UnityEngine.AI.NavMeshObstacle obstacle;

	public  UnityEngine.AI.NavMeshAgent GetAgent()
	{
		return agent;
	}

	public 	UnityEngine.AI.NavMeshObstacle GetObtacle()
	{
		return obstacle;
	}
	
	public void MakeStatic()
	{
	}
	
	/// <summary>
	/// Switches the obstacle off before switching the agent on.
	/// </summary>
	public void MakeAgent()
	{
		if(obstacle!=null) obstacle.enabled = false;
		if(agent!=null) agent.enabled = true;
	}
	
	/// <summary>
	/// Turns both navigation components off, skipping whichever is absent.
	/// </summary>
	public void  Disable()
	{
		if(agent!=null) agent.enabled = false;
		if(obstacle!=null) obstacle.enabled = false;
	}
	
	/// <summary>
	/// Caches both components in Awake so the getters and toggles work from the first frame.
	/// </summary>
	void Awake() 
	{
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();	
		obstacle = GetComponent<UnityEngine.AI.NavMeshObstacle>();	
	}
}
