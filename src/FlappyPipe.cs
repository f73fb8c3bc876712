/*
 * Moves one pipe obstacle left at baseSpeed and recycles it through the callback once it passes
 * the cut-off x. It also awards a point when something enters its trigger.
 */
using System;
using UnityEngine;

public class FlappyPipe : MonoBehaviour {
	public delegate void OnPipeDeadCallback(FlappyPipe pipe);

	private Transform myTransform;
	private OnPipeDeadCallback callback;
	private float timeCount = 0;

	private bool moving = false;
	private float endXposition;
    
	public float baseSpeed = 1.0f;

	public void Init(Vector3 positionStart, float xEnd, OnPipeDeadCallback _cb)
	{		
		myTransform = transform;
		callback = _cb;
		endXposition = xEnd;

        // The y passed in is replaced by a random height between -0.3 and 0.3.
        positionStart.y = UnityEngine.Random.Range(-0.3f, 0.3f);
		myTransform.localPosition = positionStart;
		this.gameObject.SetActive (true);
		moving = true;
	}

	void Update()
	{
		if (moving == false) 
			return;

		myTransform.Translate (new Vector3 (- baseSpeed* Time.deltaTime, 0, 0), Space.World);
		// Uses the same half-second throttled cut-off check as the clouds, so a pipe may overshoot
		// endXposition slightly.
		if (timeCount + 0.5f < Time.timeSinceLevelLoad) {
			if (myTransform.localPosition.x < endXposition) {
				moving = false;
				this.gameObject.SetActive (false);
				if (callback != null)
					callback (this);
			}
			timeCount = Time.timeSinceLevelLoad;
		}
	}

	public void Stop()
	{
		moving = false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Adds one point each time any 2D collider enters the trigger, counted on whichever game
		// UIVideoMiniGame reports as current.
		UIVideoMiniGame.GetActualGame ().AddPoints (1);
	}
}
