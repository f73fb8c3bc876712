/*
 * Drives a two-character interaction. On entry it decides whether the interaction succeeds. Each
 * frame it turns both characters toward each other and pulls the partner into the matching state.
 * Once both sides are ready it fires success or failure animation triggers, and it grows the
 * relationship while the animation plays. Subclasses set the associated state and action, the
 * triggers and the animation tag. The state ends by switching to idle once the action no longer
 * matches.
 */
using UnityEngine;

using DAO;

public class BasePlayerInteractionState : BasePlayerState {
	
	//EXCLUSIVO
	protected EPlayerStates associatedState;
	protected EPlayerActions associatedAction;
	protected FriendData.EFriendActions associateFriendAction;

	//CONFIGURACION
	protected string trigger_yes_active;
	protected string trigger_yes_passive;
	
	protected string trigger_no_active;
	protected string trigger_no_passive;
	
	protected string animationTag;
	
	//PARAMETROS
	protected PlayerStateManager targetPlayer;
	protected bool didEnter;
	protected bool success;
	/// <summary>
	/// hasSuccessFilled becomes true only when OnEnterState runs to its end, so any early cancel
	/// leaves it false.
	/// </summary>
	public bool hasSuccessFilled;
	public bool isResultKnown;

	private Vector3 lookdir;
	private Quaternion wantedRotation1;
	private Quaternion wantedRotation2;
	
	public BasePlayerInteractionState(PlayerStateManager m) : base(m) { }

	/// <summary>
	/// Makes the partner point back at this character and gives it an order for the same state and
	/// action as the passive side. Clearing playerIsActive is what later selects the passive
	/// triggers.
	/// </summary>
	protected void ListenToMe(){
		PlayerStateManager friendPSM = manager.targetPlayer;
		friendPSM.targetPlayer = manager;
		
		TActionObject taobj = manager.gameObject.GetComponentInChildren<TPlayer>();
		OrderQueue queueOrder = new OrderQueue(EOrderActions.OA_None, 
		                                       manager, 
		                                       taobj, 
		                                       false); 
		queueOrder.wantedState = associatedState;
		
		friendPSM.currentOrderQueue = queueOrder;
		friendPSM.currentAction = associatedAction;
		friendPSM.playerIsActive = false;
	}
	
	public bool GetSuccess(){
		return success;
	}
	
	public override void OnEnterState()
	{
		if(manager == null) return;

		this.isResultKnown = false;
		this.hasSuccessFilled = false;
		
		success = false;
		
		didEnter = false;
		
		targetPlayer = manager.targetPlayer;
		
		if(targetPlayer == null || targetPlayer.gameObject == null){
			manager.CancelCurrentAction();
			return;
		}
		
		manager.AnimatorResetTrigger("exitSubstate");
		
		if (manager.chrMoveto != null)
		{
			// Warping the agent to the current position keeps the navmesh agent in step with the
			// transform before the interaction starts.
			manager.chrMoveto.GetAgent().Warp(manager.transform.position);
		}
		
		if(!manager.isFriend && targetPlayer.isVIP) {
			AI_ProYoutuber proYT = targetPlayer.GetComponent<AI_ProYoutuber>();
			if(proYT != null && proYT.CallSecurity()) {
				success = false;
				manager.CancelCurrentAction();
				return;
			}
		}

		if (!manager.isFriend && targetPlayer.currentStateEnum == EPlayerStates.PS_InterviewConvention) {
			success = false;
			manager.CancelCurrentAction();
			UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_title_occupied"),
			                                                   LocaleManager.getLiteral("_des_occupied"),
			                                                   targetPlayer.youtuber);
			return;
		}

		if (targetPlayer.currentAction == EPlayerActions.PA_ExitHouse) {
			manager.CancelCurrentAction();
			return;
		}
		
		//we need to setup the conversation
		if(!manager.isFriend && !manager.isMom && !manager.isXaxa && manager.playerIsActive){
			if(Engine.Get().npc != null)
				success = Engine.Get().npc.WillAcceptAction(associateFriendAction, targetPlayer.youtuberID);
			
			Youtuber yt = YoutuberDAO.GetYoutuber(targetPlayer.youtuberID);
			if(yt != null && yt.Is_professional == 2){
				success = true;
			}
			
			Engine.Get().youtuber.currentFriendInteraction = FriendData.GetByYoutuber(targetPlayer.youtuberID);
			Engine.Get().youtuber.SetSocialSpeed(YoutuberController.YoutuberAction.Interaction, 0.0f);

			if(success){
				manager.youtuber.setAction(YoutuberController.YoutuberAction.Interaction);
			}
		}
		else if(!manager.isFriend && !manager.playerIsActive) {
			success = true;
		}

        hasSuccessFilled = true;
	}

	public override void OnExitState()
	{
		this.isResultKnown = false;
		this.hasSuccessFilled = false;

		// The interaction record is saved and then cleared, so a later exit skips this block.
		if(!manager.isFriend && !manager.isMom && !manager.isXaxa && Engine.Get().youtuber.currentFriendInteraction != null){
			manager.youtuber.setAction(YoutuberController.YoutuberAction.Idle);
				
			Engine.Get().youtuber.currentFriendInteraction.Save();
			Engine.Get().youtuber.currentFriendInteraction = null;
			Engine.Get().youtuber.currentNPCResponse = null;
			if(targetPlayer.currentAction == associatedAction)
				targetPlayer.currentAction = EPlayerActions.PA_None;
		}
		
		if(!manager.isMom && !manager.isXaxa && targetPlayer != null && targetPlayer.currentAction == associatedAction)
			targetPlayer.currentAction = EPlayerActions.PA_None;
		
		// exitSubstate fires only while the animator still plays this state's tagged animation.
		if(manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag(animationTag))
			manager.AnimatorSetTrigger("exitSubstate");
	}

	private void StartAnimation(PlayerStateManager p){
		if(p.playerIsActive == true){
			// For example, an active side with success fires trigger_yes_active, and a passive
			// side with failure fires trigger_no_passive.
			p.AnimatorSetTrigger(success ? trigger_yes_active : trigger_no_active);
		}
		else{
			p.AnimatorSetTrigger(success ? trigger_yes_passive : trigger_no_passive);
		}
	}
	
	public override void OnUpdate()
	{
		AnimatorStateInfo stateInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

		// REMOVER el state si el chico ya no es el player actual
		if(!manager.IsMainPlayer && Game.instance.player[0].targetPlayer == manager && manager.targetPlayer != Game.instance.player[0]) {
			manager.ChangeState(EPlayerStates.PS_Idle);
			if(manager.targetPlayer != null)
				manager.targetPlayer.ChangeState(EPlayerStates.PS_Idle);
			return;
		}
		
		//Veo si tengo que llamar la atencion al player
		if(manager.playerIsActive == true && targetPlayer != null){
			if(targetPlayer.currentAction != associatedAction && targetPlayer.currentAction != EPlayerActions.PA_ExitHouse){
				bool listenTo = true;
				// A main player busy in any state other than Idle or Walk is not pulled into the
				// interaction.
				if(targetPlayer == Game.instance.player[0] && 
				   	targetPlayer.currentStateEnum != EPlayerStates.PS_Idle && 
				   	targetPlayer.currentStateEnum != EPlayerStates.PS_Walk)
					listenTo = false;
				
				if(listenTo)
					ListenToMe();
			}
		}
		
		if(targetPlayer == null || targetPlayer.currentAction == EPlayerActions.PA_ExitHouse){
			manager.CancelCurrentAction();
			manager.ChangeState(EPlayerStates.PS_Idle);
			return;
		}

        // While seated (butaca_idle) nobody is turned. Otherwise each side turns by 10×deltaTime
        // per frame, so a 0.02 s frame closes 20% of the remaining angle.
        if (targetPlayer != null && !stateInfo.IsTag("butaca_idle")) {
            lookdir = (targetPlayer.transform.position - manager.transform.position).normalized;
            lookdir.y = 0;
            wantedRotation1 = Quaternion.LookRotation(lookdir);

            manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedRotation1, Time.deltaTime * 10);
            if (manager.currentState == targetPlayer.currentState) {
                wantedRotation2 = Quaternion.LookRotation(-lookdir);
                targetPlayer.transform.rotation = Quaternion.Lerp(targetPlayer.transform.rotation, wantedRotation2, 
                    Time.deltaTime * 10);
            }

        }
			
		// Triggers fire only after both sides share the same state enum and both report ready to
		// start.
		if(manager.currentOrderQueue != null && !didEnter && 
		   this.ReadyToStartAnimation(targetPlayer) &&
		   targetPlayer.currentStateEnum == manager.currentStateEnum && 
		   targetPlayer.currentState.ReadyToStartAnimation(manager))
		{
			manager.root_animator_player.ResetTrigger("sit");

			// A friend facing an active non-friend copies that side's decision; any other friend
			// succeeds.
			if(manager.isFriend && !manager.targetPlayer.isFriend && manager.targetPlayer.playerIsActive){
				success = (targetPlayer.currentState as BasePlayerInteractionState).GetSuccess();
			}
			else if(manager.isFriend && manager.targetPlayer.isFriend){
				success = true;
			}
			else if(manager.isFriend){
				success = true;
			}
			
			// With no failure triggers set, failure reuses the success triggers.
			if(this.trigger_no_active == string.Empty && 
			   this.trigger_no_passive == string.Empty){
				this.trigger_no_active = this.trigger_yes_active;
				this.trigger_no_passive = this.trigger_yes_passive;
			}

			// Talk states that involve the main player skip these triggers.
			if(this.GetType() != typeof(PlayerTalkState) ||
			   (!manager.IsMainPlayer && !targetPlayer.IsMainPlayer)) {
				this.StartAnimation(manager);

				this.StartAnimation(targetPlayer);
			}
			
			if(stateInfo.IsTag("butaca_idle")){
				if(!success){
					manager.CancelCurrentAction();
				}
			}
		}
		
		//revisamos si ya entramos a nuestro estado
		if((!manager.root_animator_player.IsInTransition(0) && stateInfo.IsTag(animationTag)) || stateInfo.IsTag("butaca_idle")) {
			didEnter = true;
		}
		
		//logica pasada
		if(didEnter){
			//logica al salir del estado si las cosas salieron bien
			if(!targetPlayer.sellsStuff && !manager.isFriend && !manager.isMom && !manager.isXaxa && 
			   success && Engine.Get().youtuber.currentFriendInteraction != null && Engine.Get().youtuber.currentNPCResponse != null){
				// Relation and social speed grow every frame while a successful interaction with a
				// non-seller has an NPC response.
				this.IncreaseRelation();
				
				Engine.Get().youtuber.SetSocialSpeed(YoutuberController.YoutuberAction.Interaction, 
				                                     Engine.Get().youtuber.currentNPCResponse.Inc_social_life);
			}
			
			//pasar a idle si estamos en idle
			if(stateInfo.IsTag("idle") || stateInfo.IsTag("drinkIdle")){
				if(!manager.root_animator_player.IsInTransition(0)){
					manager.currentAction = EPlayerActions.PA_None;
				}
			}
		}
		
		if(manager.currentAction != associatedAction){
			manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	/// <summary>
	/// Adds deltaTime × Inc_relation each frame, so an Inc_relation of 2 adds about 2 per second of
	/// animation.
	/// </summary>
	public virtual void IncreaseRelation()
	{
		Engine.Get().youtuber.IncreaseFriendLevelRelation(Engine.Get().youtuber.currentFriendInteraction, 
		                                                  Time.deltaTime*Engine.Get().youtuber.currentNPCResponse.Inc_relation,
		                                                  false);
	}
}
