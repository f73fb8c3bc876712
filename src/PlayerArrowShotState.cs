/*
 * Plays the arrow-shot animation at the TComputer named by the current order and shows a comment
 * popup once per shot. The character is frozen and turned toward trStartShot's forward direction.
 * The popup appears when anim_arrow_shot starts. Once the animator is back at a settled
 * idle-tagged state, the action is cleared and the state returns to idle.
 */
using UnityEngine;

public class PlayerArrowShotState : BasePlayerState
{
	public PlayerArrowShotState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		this.manager.chrMoveto.Disable();
		this.tObject = this.manager.currentOrderQueue.targetObject;
		// Resetting didEnter on each entry lets the popup show again for every new shot.
		this.didEnter = false;
		if (this.manager.previousStateEnum == EPlayerStates.PS_Idle || this.manager.previousStateEnum == EPlayerStates.PS_Walk)
		{
			this.manager.AnimatorSetTrigger("shoot");
		}
		this.manager.chrMoveto.MakeStatic();
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
		// With t = deltaTime * 10 the turn closes about a sixth of the remaining angle per frame
		// at 60 fps.
		Quaternion targetRotation = Quaternion.LookRotation((this.tObject as TComputer).trStartShot.forward);
		this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, targetRotation, Time.deltaTime * 10f);
		AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
		if (currentAnimatorStateInfo.IsName("anim_arrow_shot") && !this.didEnter)
		{
			this.didEnter = true;
			int arrowTimes = (int)Engine.Get().savegameData.Arrow_times;
			string text = string.Empty;
			// Example: Arrow_times 0 gives "comment_arrow_1", 2 gives "comment_arrow_3", and 5
			// takes the else branch, which also gives "comment_arrow_3".
			if (arrowTimes < 3)
			{
				text = "comment_arrow_" + (arrowTimes + 1);
			}
			else
			{
				text = "comment_arrow_3";
			}
			UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("comment_arrow_title"), LocaleManager.getLiteral(text), AssetsLoader.Instance.GetImage("Store/Other/arrow_face", string.Empty).sprite, null, 0f, false);
		}
		if (this.didEnter && currentAnimatorStateInfo.IsTag("idle") && !this.manager.root_animator_player.IsInTransition(0))
		{
			this.manager.currentAction = EPlayerActions.PA_None;
			this.manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	private TObject tObject;

	private bool didEnter;
}
