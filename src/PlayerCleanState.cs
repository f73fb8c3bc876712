/*
 * Plays a left- or right-handed cleaning animation at the TActionObject from the current order.
 * Entry picks the side from where trStart's forward points relative to the character. Update eases
 * the character onto trStart and turns it 90 degrees from trStart's facing, toward the chosen
 * side. It returns to idle when currentAction is no longer PA_Clean.
 */
using UnityEngine;

public class PlayerCleanState : BasePlayerState
{
	public PlayerCleanState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		this.tObject = this.manager.currentOrderQueue.targetObject;
		this.manager.currentObject = this.tObject;
		// Converting trStart.forward into the character's local space shows its side. A negative x
		// gives "clean_left" and dir -1, and anything else, including exactly 0, gives the right.
		if ((this.manager.transform.InverseTransformVector((this.tObject as TActionObject).trStart.forward)).x < 0f)
		{
			this.manager.AnimatorSetTrigger("clean_left");
			this.dir = -1;
			return;
		}
		this.manager.AnimatorSetTrigger("clean_right");
		this.dir = 1;
	}

	public override void OnExitState()
	{
		this.manager.AnimatorResetTrigger("clean_left");
		this.manager.AnimatorResetTrigger("clean_right");
	}

	public override void OnUpdate()
	{
		this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, (this.tObject as TActionObject).trStart.position, Time.deltaTime * 10f);
		Quaternion b = Quaternion.LookRotation((this.tObject as TActionObject).trStart.forward);
		if (this.dir == -1)
		{
			// The ±90° turn about y leaves the character standing sideways to trStart instead of
			// facing along it.
			b *= Quaternion.Euler(0f, 90f, 0f);
		}
		else
		{
			b *= Quaternion.Euler(0f, -90f, 0f);
		}
		this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, b, Time.deltaTime * 10f);
		if (this.manager.currentAction != EPlayerActions.PA_Clean)
		{
			this.manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	private TObject tObject;

	private int dir;
}
