/*
 * Keeps one persistent object whose children are shown or hidden depending on the active scene,
 * then resets other game singletons. The first check records each direct child's own active flag.
 * Every later check re-applies those flags only in scenes after "main" whose name lacks "
 * Cinematic", and deactivates the children elsewhere. Children holding an EventSystem are left
 * untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CommonClon : MonoBehaviour
{
	public static CommonClon instance = null;
	public bool JUMP_TO_MAIN = true;

	private Transform myTransform;

	private bool ChildrenInicialized = false;
	private List<Transform> children;
	private List<bool> childrenInitState;

	void Awake()
	{
		myTransform = transform;
		SceneManager.sceneLoaded += OnLevelLoaded;

		// A duplicate destroys itself, and the CheckAvailability call below then works on the
		// surviving instance.
		if(instance != null && !instance.Equals(this))
		{
			gameObject.SetActive(false);
			DestroyImmediate(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		CheckAvailability();
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnLevelLoaded;
	}

	void OnLevelLoaded(Scene _scene, LoadSceneMode _mode)
	{
	}

	public static void CheckAvailability()
	{
		if(instance != null)
		{
			instance.transform.SetSiblingIndex(0);
			instance.Check();
		}
	}

	private void Check()
	{
		if(!ChildrenInicialized)
		{
			children = new List<Transform>();
			childrenInitState = new List<bool>();

			foreach(Transform t in gameObject.transform)
				if(t.parent == myTransform)
				{
					children.Add(t);
					childrenInitState.Add(t.gameObject.activeSelf);
				}

			ChildrenInicialized = true;
		}

		bool activateEverything = false;

		// GetBuildIndexByScenePath returns -1 for an unknown path, and in that case every built
		// scene passes this test.
		if(SceneManager.GetActiveScene().buildIndex > SceneUtility.GetBuildIndexByScenePath("main"))
			if(!SceneManager.GetActiveScene().name.Contains(" Cinematic"))
				activateEverything = true;

		int i = 0;
		while(i < children.Count)
		{
			// Destroyed children compare equal to null and are removed from both lists at once, so
			// the indices stay aligned.
			if(children[i] == null)
			{
				children.RemoveAt(i);
				childrenInitState.RemoveAt(i);
			}
			else
			{
				if(children[i].GetComponent<UnityEngine.EventSystems.EventSystem>() == null)
					children[i].gameObject.SetActive(activateEverything && childrenInitState[i]);
				i++;
			}
		}

		if (RealtimeCharacterGenerator.Instance != null) {
			RealtimeCharacterGenerator.Instance.Start();
		}

		if (UIController.instance != null) {
			UIController.instance.Reset();
		}

		if (Game.instance != null) { //Disable Flags!!!
			Game.instance.loaded = false;
			Game.instance.loading = false;
			Game.instance.Initialize();
		}
	}
}
