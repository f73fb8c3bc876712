/*
 * Plays the UITime animation and the "time" sound when the screen comes in, unless the game is
 * loading, and stops both when it goes out. The Animator is cached in Awake.
 */
using UnityEngine;

public class UITime : UIGenericScreen
{

    public PlayerSoundManager sound;
    private Animator animator;


    void Awake()
    {
        animator = this.GetComponent<Animator>();

        
    }

    void Update()
    {
    }

    public override void In(delegate_InFinished callback = null)
    {
        base.In(null);
        if (!Game.instance.loading)
        {
            animator.Play("UITime");
			sound.playSound("time");
			
		}
        // The callback runs straight after base.In and does not wait for the animation.
        if (callback != null)
        {
            callback();
        }
    }
    
    public override void Out(delegate_OutFinished callback = null)
	{
		base.Out(null);
		animator.StopPlayback();
		sound.stopSound("time");
		

		if (callback != null)
		{
			callback();
		}

	}
}
