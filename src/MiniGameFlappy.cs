/*
 * Runs a flappy-style mini game. When the countdown ends, the bird gets physics. Each frame,
 * GameUpdate spawns a cloud and a pipe at objectsStart whenever their frequency interval has
 * passed. Spawned objects return through CloudBackToBucket and PipeBackToBucket when they pass
 * objectsEnd, and they wait in the lists to be reused before any new instance is made. OnGameEnd
 * makes the bird kinematic again and stops every moving cloud and pipe.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiniGameFlappy : MiniGameAbstract 
{	
	public Text countdown; 	

	public List<FlappyCloud> clouds;
	public List<FlappyPipe> pipes;

	public GameObject cloudPrefab;
	public GameObject pipePrefab;
	public FlappyPlayer scenePlayer;

	public Transform backMoveParent;
	public Transform gameParent;
	public Transform objectsStart;
	public Transform objectsEnd;

	public GameObject ground;
	public GameObject ceil;

	float cloudTime;
	float pipeTime;

	public float xMoveSpeed = 20;
	Vector3 posAux = Vector3.zero;

	public float cloudFrequency = 1.0f;
	public float pipeFrequency = 1.0f;

	public void Start()
	{
	}

	public override void Init (int level, GameEndedDelegate OnGameEnded)
	{
		base.Init (level, OnGameEnded);
		clouds = new List<FlappyCloud> ();
		pipes = new List<FlappyPipe> ();
	}

	public override void CountDownUpdate()
	{
		// With 2.7 seconds left this shows "2", with 1.0 it shows "1", and below 1 it shows the
		// localized go text.
		if (countdownTimer >= 1)
			countdown.text = "" + (int)Mathf.Floor (countdownTimer);
		else
			countdown.text = LocaleManager.getLiteral ("_go_minigame");
	}

	public override void CountDownEnd()
	{
		countdown.gameObject.SetActive (false);
		scenePlayer.StartGame ();
	}

	public override void GameUpdate()
	{
		//SpawnClouds
		if (cloudTime + cloudFrequency < Time.timeSinceLevelLoad) {
			FlappyCloud cloud;

			if (clouds.Count > 0) {
				cloud = clouds[0];
				clouds.RemoveAt (0);
			} else {
				GameObject go = GameObject.Instantiate (cloudPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				go.transform.SetParent (backMoveParent, false);

				cloud = go.GetComponent<FlappyCloud> ();
			}

			// Cloud heights lie between 30% and 90% of the ceiling-to-ground distance below the
			// ceiling: a ceiling at y 1 and ground at y -1 give bounds of 0.4 and -0.8.
			float rangeFlap = ceil.transform.localPosition.y - ground.transform.localPosition.y;
			posAux.y = UnityEngine.Random.Range (ceil.transform.localPosition.y - rangeFlap*0.3f, ceil.transform.localPosition.y - rangeFlap*0.9f);
			posAux.x = objectsStart.localPosition.x;

			cloud.Init (posAux, objectsEnd.localPosition.x , CloudBackToBucket);

			cloudTime = Time.timeSinceLevelLoad;
		}

		//Spawn Pipes
		if (pipeTime + pipeFrequency < Time.timeSinceLevelLoad) {
			FlappyPipe pipe;

			if (pipes.Count > 0) {
				pipe = pipes[0];
				pipes.RemoveAt (0);
			} else {
				GameObject go = GameObject.Instantiate (pipePrefab, Vector3.zero, Quaternion.identity) as GameObject;
				go.transform.SetParent (gameParent, false);

				pipe = go.GetComponent<FlappyPipe> ();
			}


			// FlappyPipe.Init replaces this y with its own random height, so only x takes effect.
			posAux.y = pipe.transform.localPosition.x;
			posAux.x = objectsStart.localPosition.x;

			pipe.Init (posAux, objectsEnd.localPosition.x, PipeBackToBucket);

			pipeTime = Time.timeSinceLevelLoad;
		}
	}

	public void CloudBackToBucket(FlappyCloud cloud)
	{
		clouds.Add (cloud);
	}

	public void PipeBackToBucket(FlappyPipe pipe)
	{
		pipes.Add (pipe);
	}

	public override void OnGameEnd()
	{
		scenePlayer.EndGame ();
		// FindObjectsOfType returns only active objects by default, so this stops the clouds and
		// pipes still in flight; pooled ones are already inactive.
		FlappyCloud [] clouds = GameObject.FindObjectsOfType<FlappyCloud> ();
		foreach (FlappyCloud cloud in clouds)
			cloud.Stop ();

		FlappyPipe [] pipes = GameObject.FindObjectsOfType<FlappyPipe> ();
		foreach (FlappyPipe pipe in pipes)
			pipe.Stop ();
	}
}
