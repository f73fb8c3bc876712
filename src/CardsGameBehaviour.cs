/*
 * Animator state behaviour that on entry calls the base handler, then tests whether the active
 * popup is a UIVideoCardsGame.
 */
using UnityEngine;
using DAO;

public class CardsGameBehaviour : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        if (UIController.instance.activePopup != null && UIController.instance.activePopup is UIVideoCardsGame)
        {
        }

    }
}
