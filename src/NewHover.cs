/*
 * Base hover that subclasses extend by overriding ActiveHover. Disabling the object cancels a
 * pending UpdateHover invoke and deactivates its GameObject.
 */
using UnityEngine;

public class NewHover : MonoBehaviour {
	float tIn;
	bool activate;

	const float delayTime = 0.5f;

	GameObject myObject;

	public virtual void ActiveHover()
	{
	}

	void OnDisable()
	{
		DisableHover ();
	}
	
	public virtual void DisableHover()
	{
		CancelInvoke("UpdateHover");
		activate = false;

		if (myObject == null)
			myObject = gameObject;

		if (myObject.activeSelf)
			myObject.SetActive (false);
	}

	void UpdateHover()
	{

	}
}
