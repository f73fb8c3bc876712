/*
 * Persists across scene loads and, after the splash screen, loops scenes forever: Movie, then
 * Stage and Movie alternately. Each scene stays until something calls GoNextPhase, which clears
 * the shared static wait flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{

	private static bool condition_wait_ = false;
	// Use this for initialization
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator playSceneAndBlock(string scene_name)
	{
		SceneManager.LoadScene(scene_name);
		condition_wait_ = true;
		while (condition_wait_)
			yield return null;
	}

	IEnumerator Start()
	{
		while (Application.isShowingSplashScreen) 
			yield return null;

		yield return StartCoroutine(playSceneAndBlock("Movie"));
		while (true)
		{
			yield return StartCoroutine(playSceneAndBlock("Stage"));
			yield return StartCoroutine(playSceneAndBlock("Movie"));
		}


	}

	public static void GoNextPhase()
	{
		condition_wait_ = false;
	}
}
