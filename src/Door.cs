/*
 * Plays the door's open trigger and pauses or resumes its Animator through speed. While enabled,
 * it registers with Game's pausable list each time loading completes, and it removes itself on
 * destroy.
 */
using UnityEngine;

public class Door : MonoBehaviour, IPausable
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Paired with OnDisable, so a disabled door stops registering on later loads.
    /// </summary>
    void OnEnable()
    {
        Game.eventLoadingCompleted += Game_eventLoadingCompleted;
    }

    void OnDisable()
    {
        Game.eventLoadingCompleted -= Game_eventLoadingCompleted;
    }

    void Game_eventLoadingCompleted()
    {
        Game.instance.AddPausableElement(this);
    }

    void OnDestroy()
    {
        if (Game.instance != null && Game.instance.pausableElements != null && Game.instance.pausableElements.Contains(this))
        {
            Game.instance.pausableElements.Remove(this);
        }
    }


    public void OpenDoor()
    {
        animator.SetTrigger("opendoor");
    }

    #region IPausable implementation
    public void OnPause()
    {
        animator.speed = 0;
    }

    public void OnResum()
    {
        animator.speed = 1;
    }
    #endregion
}
