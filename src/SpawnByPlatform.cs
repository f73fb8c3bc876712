using UnityEngine;

public class SpawnByPlatform : MonoBehaviour {

	public GameObject objectToSpawn = null;
	public bool spawnForStandalone = false;
	public bool spawnForIos = false;
	public bool spawnForAndroid = false;
	public bool spawnForPs4 = false;
	public bool spawnForXboxOne = false;
	public bool spawnForWii = false;

	void Awake() 
    {
		// Only the flag for the platform this build targets triggers a spawn in Awake.
		bool spawn = false;
#if UNITY_STANDALONE
		spawn = spawnForStandalone;
#elif UNITY_IOS
		spawn = spawnForIos;
#elif UNITY_ANDROID
		spawn = spawnForAndroid;
#elif UNITY_PS4
		spawn = spawnForPs4;
#elif UNITY_XBOXONE
		spawn = spawnForXboxOne;
#elif UNITY_WII
		spawn = spawnForWii;
#endif
		if (spawn)
        {
			SpawnObject();
		}
	}

	public void SpawnObject()
    {
		if (objectToSpawn)
        {
			// Instantiate names copies "<name>(Clone)", so a copy anywhere in the scene blocks
			// another spawn.
			GameObject target = GameObject.Find (objectToSpawn.name+"(Clone)");

            if (target == null)
            {
				GameObject spawnedCopy = Instantiate(objectToSpawn);

				// After parenting, the local transform is reset so the copy sits exactly on this
				// object.
				spawnedCopy.transform.SetParent (transform);
				spawnedCopy.transform.localPosition = Vector3.zero;
				spawnedCopy.transform.localScale = Vector3.one;
				spawnedCopy.transform.localRotation = Quaternion.identity;
			}
		}
	}
}
