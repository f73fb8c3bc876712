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
		// Only the Android flag triggers a spawn in Awake.
		if (spawnForAndroid)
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
				GameObject obj = Instantiate(objectToSpawn);

				// After parenting, the local transform is reset so the copy sits exactly on this
				// object.
				obj.transform.SetParent (transform);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.transform.localRotation = Quaternion.identity;
			}
		}
	}
}
