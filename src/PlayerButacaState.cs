/*
 * Seats a character on the TObject named by the current order. Entry refuses if the object is in
 * use. Otherwise it claims the object, disables the NavMeshAgent and movement, and stores the
 * position that exit restores. Update turns toward trStart and fires "butaca_in" once the turn
 * completes. The state stays while currentAction is PA_Butaca, moves to the talk state on
 * PA_Talk_Interaction and goes to idle otherwise.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerButacaState : BasePlayerState
{
	public PlayerButacaState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		this.once = false;
		this.ok = false;
		this.tObject = this.manager.currentOrderQueue.targetObject;
		// A refused entry leaves ok false and sends the character straight to idle with no action.
		if (this.tObject.isBeingUsed)
		{
			this.manager.currentAction = EPlayerActions.PA_None;
			this.manager.ChangeState(EPlayerStates.PS_Idle);
			return;
		}
		this.ok = true;
		this.tObject.isBeingUsed = true;
		if (!this.manager.isFriend)
		{
			// Friends keep their currentOrder, and only other characters have it cleared.
			this.manager.currentOrder = EOrderActions.OA_None;
		}
		this.manager.currentObject = this.tObject;
		NavMeshAgent component = this.manager.GetComponent<NavMeshAgent>();
		component.enabled = false;
		this.manager.chrMoveto.Disable();
		this.originalPos = this.manager.transform.position;
	}

	public override void OnExitState()
	{
		// Cleared only when this character sat, so a refused entry leaves the chair to whoever is
		// using it.
		if (this.ok)
		{
			this.tObject.isBeingUsed = false;
			this.manager.transform.position = this.originalPos;
		}
	}

	public override void OnUpdate()
	{
		Quaternion rotation = Quaternion.LookRotation((this.manager.currentObject as TActionObject).trStart.forward);
		// once keeps "butaca_in" from firing again on later frames after the rotation has been
		// reached.
		if (base.RotateUpdate(rotation) && !this.once)
		{
			this.once = true;
			this.manager.AnimatorSetTrigger("butaca_in");
		}
		if (this.manager.currentAction == EPlayerActions.PA_Butaca)
		{
			return;
		}
		if (this.manager.currentAction == EPlayerActions.PA_Talk_Interaction)
		{
			this.manager.ChangeState(EPlayerStates.PS_Talk);
			return;
		}
		this.manager.ChangeState(EPlayerStates.PS_Idle);
	}

	private Vector3 originalPos;

	private bool ok;

	private TObject tObject;

	private bool once;
}
