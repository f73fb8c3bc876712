using UnityEngine;

public class PlayAnimationHelper : MonoBehaviour
{
    public Animator animator;
    public string myanimation;
    // Start is called before the first frame update
    void Start()
    {
        // Plays the named state as soon as the object starts.
        animator.Play(myanimation);
    }
}
