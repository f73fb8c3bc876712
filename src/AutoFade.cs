/*
 * Each frame casts a ray from origin back toward the camera and hides the first masked FadeObject
 * it hits; it does nothing while loading.
 */
using UnityEngine;

public class AutoFade : MonoBehaviour {

	public Transform origin;
	public LayerMask mask;

	void Update() {
		if(Camera.main == null || Game.instance.loading) return;

		RaycastHit hit;
		if(Physics.Raycast(origin.position, -Camera.main.transform.forward, out hit, float.MaxValue, mask)){
			FadeObject fOb = hit.collider.gameObject.GetComponent<FadeObject>();
			if(fOb != null){
				fOb.Hide();
			}
		}
	}
}
