/*
 * Holds an adecuation value and a color, both starting at zero.
 */
using UnityEngine;

public class AdecuationResult {
	public long adecuation;
	public Color32 colr;
	
	public AdecuationResult(){
		adecuation = 0;
		colr = new Color32 (0, 0, 0, 0);
	}

}
