/*
 * Holds the label, toggle and data index for one popup list entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupItem : MonoBehaviour
{
	public Text label;
    public Toggle toggle;
    public int index;
}
