/*
 * Each time the object is enabled, passes GamepadGUIController's ResetPanel to
 * Utils.DelayedFunction with zero delay, and logs an error when no controller exists.
 */
using UnityEngine;

public class OnEnableReset : MonoBehaviour
{
    void OnEnable()
    {
        if (GamepadGUIController.instance != null)
        {
            StartCoroutine(Utils.DelayedFunction(GamepadGUIController.instance.ResetPanel, 0f));
        }else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }
}
