/*
 * Computer part that fires the desplegar trigger on start and plegar on stop; both calls do
 * nothing without an animator.
 */
using UnityEngine;

public class TCroma : TComputerPart
{
    public Animator animator;

    public void StartAnimation()
    {
        if (animator != null)
        {
            animator.SetTrigger("desplegar");
        }    
    }

    public void StopAnimation()
    {
        if (animator != null)
        {
            animator.SetTrigger("plegar");
        }
    }
}
