/*
 * On each enable, resets the shared gamepad controller's cursor, or logs an error when no
 * controller exists.
 */
using UnityEngine;

public class FirstSelected : MonoBehaviour {

	public bool IsValid = true;

	public void OnEnable(){
		if(GamepadGUIController.instance!=null)
		{
			GamepadGUIController.instance.ResetCursor();
		}
		else
		{
			Debug.LogError("GamepadGUIController NULL! en "+gameObject.name);
		}
	}
}
