/*
 * Plays a scripted concert part: SetInstrument writes the PlayMusic order for an instrument, and
 * StartPlaying fires the startConcert animator trigger. StopPlaying writes the end-of-concert
 * order for that same instrument, so SetInstrument must come first.
 */
using UnityEngine;

public class AI_ConcertPlay : AI_Base {
	TGenericInstrument instrument;

	public override void Init () {
		// Only fetches the state manager from the same object.
		manager = GetComponent<PlayerStateManager>();
	}
	public void SetInstrument(TGenericInstrument ins) {
		instrument = ins;
		OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_PlayMusic, manager, instrument);    
		orderQueue.wantedState = EPlayerStates.PS_PlayMusic;    
		manager.currentOrderQueue = orderQueue;
		manager.currentAction = EPlayerActions.PA_PlayMusic;	
	}
	public void StartPlaying() {
		manager.AnimatorSetTrigger("startConcert");
	}
	public void StopPlaying() {
		OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_EndConcertPlayer, manager, instrument);    
		orderQueue.wantedState = EPlayerStates.PS_EndConcertPlayer;    
		manager.currentOrderQueue = orderQueue;
		manager.currentAction = EPlayerActions.PA_EndConcertPlayer;		
	}
}
