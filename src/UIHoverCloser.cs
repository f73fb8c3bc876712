/*
 * On disable, turns off every NewHover beneath this object, inactive ones included.
 */
using UnityEngine;

public class UIHoverCloser : MonoBehaviour
{
	private void OnDisable()
	{
		NewHover[] allHovers = GetComponentsInChildren<NewHover>(true);
		for (int i = 0; i < allHovers.Length; i++)
		{
			allHovers[i].DisableHover();
		}
	}	
}
