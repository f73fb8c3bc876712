/*
 * String set on the object naming the next item to select; it holds no logic.
 */
using UnityEngine;

public class NextSelected : MonoBehaviour {
	public string nextSelectedItem;
}
