/*
 * A confirmation panel. In sets the title, the upper-cased button labels and a result callback,
 * then activates the object. Enabling the panel registers it with GamepadGUIController and sends
 * the cancel input to OnButtonCancel; disabling it undoes both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBackToMenu : MonoBehaviour
{
    private void OnEnable()
    {
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.StartPanel(base.gameObject);
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + base.gameObject.name);
        }
        // Paired with the unsubscribe in OnDisable, so the cancel handler is attached only while
        // the panel is shown.
        InputEventManager.OnCancel += this.OnButtonCancel;
    }

    private void OnDisable()
    {
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.EndPanel(base.gameObject);
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + base.gameObject.name);
        }
        InputEventManager.OnCancel -= this.OnButtonCancel;
    }

    public void In(string _title, string _acceptBut, string _cancelBut, UIBackToMenu.delegate_Result _callback)
    {
        this.title.text = _title;
        this.acceptBut.text = _acceptBut.ToUpper();
        this.cancelBut.text = _cancelBut.ToUpper();
        this.callbackResult = _callback;
        base.gameObject.SetActive(true);
    }

    public void Out()
    {
        base.gameObject.SetActive(false);
    }

    public void OnButtonAccept()
    {
        // The panel is hidden before the callback runs, so a callback that calls In again
        // re-enables the panel and registers it again.
        this.Out();
        if (this.callbackResult != null)
        {
            this.callbackResult(true);
        }
    }

    public void OnButtonCancel()
    {
        this.Out();
        if (this.callbackResult != null)
        {
            this.callbackResult(false);
        }
    }

    protected UIBackToMenu.delegate_Result callbackResult;

    public Text title;

    public Text acceptBut;

    public Text cancelBut;

    public delegate void delegate_Result(bool ok);
}
