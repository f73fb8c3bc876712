/*
 * Adds no behaviour to AI_Base; it only derives from it.
 */
using UnityEngine;

public class AI_Dummy : AI_Base {
	#region init
	#endregion
}
