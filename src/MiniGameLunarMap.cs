/*
 * Shows a map and resets the landed state of each pad.
 */
using UnityEngine;

public class MiniGameLunarMap : MonoBehaviour {

	public MiniGameLunarBase[] bases;

	public void Init(){
		gameObject.SetActive (true);
		for(int i=0;i<bases.Length;i++){
			bases [i].Init ();
		}
	}
}
