/*
 * Gathers each particle system on this object and its children and turns their emission off in
 * Awake. One frame later it turns emission back on and restarts them with their children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;

	void Awake()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(var ps in systems)
		{
			ps.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame()
	{
		yield return null;
		foreach(var ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
