using UnityEngine;

/// <summary>
/// A computer part type that adds nothing to TComputerPart.
/// </summary>
public class TCase : TComputerPart {
	public TCase() : base() {
	}
} //End of class TCase
