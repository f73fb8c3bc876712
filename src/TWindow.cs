/*
 * Adds two inspector-assigned transforms, trStartOuter and trEndInner, to TObject, with no logic.
 */
using UnityEngine;

public class TWindow : TObject
{
	[Header("Window")]
	public Transform trStartOuter;

	public Transform trEndInner;
}
