/*
 * Base class for the title menu screens. In activates the object and plays the in animation state
 * from its start, while Out plays the out state without deactivating. Both store one callback,
 * which runs later when an OnAnimationFinish method is called; the two disable variants deactivate
 * the object first. A new In or Out before the previous animation finishes replaces the pending
 * callback, since there is only one callback slot. PreInit and Init are empty hooks for
 * subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMainScreen : MonoBehaviour
{
	public delegate void DelegateOnFinish();

	/// <summary>
	/// Shared by In and Out; the latest call wins.
	/// </summary>
	private DelegateOnFinish callback;

	// --------------------

	private Animator animator;

	// Use this for initialization
	public virtual void PreInit ()
	{
        //Se lanzan en  el start
	}



	/// <summary>
	/// UIMainController calls Init on the target screen each time it switches to it, before In.
	/// </summary>
	public virtual void Init ()
	{
	}

	/// <summary>
	/// Requires an Animator on the same object with a state named in on layer 0.
	/// </summary>
	public virtual void In (DelegateOnFinish _callback = null)
	{
		if (animator == null)
		{
			animator = GetComponent<Animator> ();
		}

		gameObject.SetActive (true);

		callback = _callback;

		// Normalised time 0 restarts the state even if it was already playing.
		animator.Play ("in", 0, 0f);
	}

	/// <summary>
	/// Does not deactivate the object; only the OnAnimationFinish_Disable methods do that, before
	/// running the callback.
	/// </summary>
	public virtual void Out (DelegateOnFinish _callback = null)
	{
		if (animator == null)
		{
			animator = GetComponent<Animator> ();
		}

		callback = _callback;

		animator.Play ("out", 0, 0f);
	}
    


	/// <summary>
	/// Runs the stored callback without changing the object's active state.
	/// </summary>
	public void OnAnimationFinish_In()
	{
		if (callback != null)
		{
			callback();
		}
	}


	public void OnAnimationFinish_DisableImmediately()
	{
		gameObject.SetActive (false);

		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Waits in scaled time, so a time scale of zero holds back both the deactivation and the
	/// callback.
	/// </summary>
	public void OnAnimationFinish_DisableImmediatelyDelay(float seconds)
	{
		StartCoroutine(cDisableDelayed(seconds));
	}

	IEnumerator cDisableDelayed(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		gameObject.SetActive(false);

		if (callback != null)
		{
			callback();
		}
	}
}
