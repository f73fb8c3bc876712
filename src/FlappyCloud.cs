/*
 * Moves one background cloud left at a random speed and size until it passes a cut-off x. It then
 * deactivates the cloud and hands it back through the callback so the spawner can reuse it. Init
 * can be called again on a recycled cloud, and Stop freezes it in place.
 */
using System;
using UnityEngine;

public class FlappyCloud : MonoBehaviour {
	public delegate void OnCloudDeadCallback(FlappyCloud cloud);

	private Transform myTransform;
	private OnCloudDeadCallback callback;
	private float timeCount = 0;

	private bool moving = false;
	private float endXposition;
	private float baseSpeed;

	public void Init(Vector3 positionStart, float xEnd, OnCloudDeadCallback _cb)
	{		
		myTransform = transform;
		callback = _cb;
		endXposition = xEnd;

		myTransform.localPosition = positionStart;

		// Uniform scale between 0.2 and 0.8 and speed between 0.2 and 0.6 world units per second,
		// rerolled on each reuse.
		float random = UnityEngine.Random.Range (0.2f, 0.8f);
		myTransform.localScale = new Vector3 (random, random, random);
		baseSpeed = UnityEngine.Random.Range (0.2f, 0.6f);

		this.gameObject.SetActive (true);
		moving = true;
	}

	void Update()
	{
		if (moving == false) 
			return;

		myTransform.Translate (new Vector3 (-baseSpeed* Time.deltaTime, 0, 0), Space.World);
		// The cut-off check runs at most once every half second of level time, so a cloud may
		// travel a little past endXposition before it is recycled.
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
}
