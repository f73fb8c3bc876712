/*
 * Plays the Animator state named by animToPlay at Start, if an Animator is present.
 */
using UnityEngine;

public class AnimationPlayer : MonoBehaviour
{
    public string animToPlay;
    Animator anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();

        if (anim != null) anim.Play(animToPlay);
    }
}
