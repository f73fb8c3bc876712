/*
 * Registers its GameObject as a panel with GamepadGUIController on enable and ends that panel on
 * disable.
 */
using UnityEngine;

public class PanelInItem : MonoBehaviour
{
    void OnEnable()
    {
        // The controller check runs inside the delayed callback, so it is read when the callback
        // runs. EndPanel, by contrast, is called at once.
        StartCoroutine(Utils.DelayedFunction(() =>
        {
            if (GamepadGUIController.instance != null)
            {
                GamepadGUIController.instance.StartPanel(gameObject);
            }
            else
            {
                Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
            }
        }, 0f));
        
    }

    void OnDisable()
    {
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.EndPanel(gameObject);
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }
}
