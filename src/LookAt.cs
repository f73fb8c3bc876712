/*
 * Each late update, turns this object so its forward axis points against the active camera's view
 * direction; skipped while loading or when no camera is active.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;

public class LookAt : MonoBehaviour {

	void LateUpdate() {
        Camera camera = null;

        if (Game.instance == null || Game.instance.loading) {
            return;
        }

		if(Game.instance.cameras != null)
			camera = Game.instance.cameras.GetActiveCamera();
		if(camera == null)
			return;

		transform.LookAt(transform.position - camera.transform.forward); 
	}
}
