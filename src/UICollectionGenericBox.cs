/*
 * Base for collection boxes: hiding, showing and closing contracts.
 */
using UnityEngine;

public abstract class UICollectionGenericBox : MonoBehaviour {

	public abstract void HideDownBox ();
	public abstract void ShowDownBox ();
    public abstract void CloseBox();
}
