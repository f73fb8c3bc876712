/*
 * Steps the renderer's shared material through a rows-by-columns sprite sheet. On enable it scales
 * the main texture to one cell, then moves the offset one cell every 1/framesPerSecond seconds
 * until the component is disabled.
 */
using UnityEngine;
using System.Collections;

class AnimateTiledTexture : MonoBehaviour {
	public int columns;
	public int rows;
	public float framesPerSecond;
	private int index = 0;
	
	void OnEnable() {
		index = 0;
		StartCoroutine(updateTiling());
		Vector2 size = new Vector2(1f / columns, 1f / rows);
		GetComponent<Renderer>().sharedMaterial.SetTextureScale("_MainTex", size);
	}
	
	IEnumerator updateTiling() {
		while (this.enabled) {
			index++;
			if (index >= rows*columns) {
				index = 0;
			}
			// x is (index mod columns)/columns, and y counts rows down from the top; with 2
			// columns, 2 rows and index 3 this gives (0.5, 0.5).
			Vector2 offset = new Vector2((float)index / columns - (index / columns), 1f - (float)(index / columns) / rows);
			GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
			yield return new WaitForSeconds(1f / framesPerSecond);
		}
	}
}
