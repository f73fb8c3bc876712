/*
 * A yes/no prompt. Show stores the callback, sets the text and activates the panel; each button
 * reports true or false to the callback and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConfirmation : MonoBehaviour
{
    public void Show(string text, UIConfirmation.OnResult _callback)
    {
        this.callback = _callback;
        this.textDes.text = text;
        base.gameObject.SetActive(true);
    }

    public void ButtonYes()
    {
        // A missing callback is allowed; the panel still closes.
        if (this.callback != null)
        {
            this.callback(true);
        }
        base.gameObject.SetActive(false);
    }

    public void ButtonCancel()
    {
        if (this.callback != null)
        {
            this.callback(false);
        }
        base.gameObject.SetActive(false);
    }

    public Text textDes;

    private UIConfirmation.OnResult callback;

    public delegate void OnResult(bool ok);
}
