/*
 * Animator state behaviour that does nothing on enter and, on exit, calls EndCardDestroy on a
 * UICardBox on the animator's object if it has one.
 */
using UnityEngine;

public class AddCardBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateExit(animator, stateInfo, layerIndex);
		if (animator != null && animator.gameObject != null && animator.gameObject.GetComponent<UICardBox>())
		{
			animator.gameObject.GetComponent<UICardBox>().EndCardDestroy();
		}
	}
}
