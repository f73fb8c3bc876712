/*
 * Loops the renderer's shared material offset over a rows-by-columns sprite sheet from Start
 * onward, one cell per 1/framesPerSecond seconds, and leaves the material's tiling scale as it is.
 */
using UnityEngine;
using System.Collections;

class AnimateTiledTextures : MonoBehaviour {
	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;
	private int index = 0;
	

	void Start() {
		StartCoroutine(updateTiling());
	}
	
	IEnumerator updateTiling() {
		while (true) {
			index++;
			if (index >= rows*columns) {
				index = 0;
			}
			Vector2 offset = new Vector2((float)index / columns - (index / columns), 1f - (float)(index / columns) / rows);
			GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
			yield return new WaitForSeconds(1f / framesPerSecond);
		}
	}
}
