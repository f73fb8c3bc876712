/*
 * Two-button popup: Show copies a Data into the UI and opens it through In, which may schedule an
 * automatic close after the data's wait time. OK closes the popup and reports true. Cancel and the
 * timer both close through OnButtonCancel and report false, but only while the options screen is
 * not involved.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIGenericPopupBi : UIGenericPopup
{
    // UI
    public Image image;                 // Imagen de la noti
    public Text textTitle;              // Texto principal de la noti
    public Text textDes;                // Segundo texto de la noti
    public Text labelButtonOk;
    public Text labelButtonCancel;
    public Button buttonCancel;
    public Button buttonOk;

    // Logic
    private float timeToHide;

    public void Show(Data _data)
    {
        textTitle.text = _data.title;
        textDes.text = _data.des;

        if (_data.textOK != null)
        {
            labelButtonOk.text = _data.textOK;
        }
        if (_data.textNO != null)
        {
            labelButtonCancel.text = _data.textNO;
        }

        if (_data.hasCancel)
        {
            buttonCancel.gameObject.SetActive(true);
        }
        else
        {
            buttonCancel.gameObject.SetActive(false);
        }

        // The regular sprite wins and the market sprite is used only when no regular sprite is
        // given. With neither, the image keeps its previous sprite.
        if (_data.sprite != null)
        {
            image.sprite = _data.sprite;
        }
        else if (_data.spriteMarket != null)
        {
            image.sprite = _data.spriteMarket;
        }

        // Must be set before In, which reads it to decide on the automatic close.
        timeToHide = _data.waitTime;

       

        In(null, _data.callbackResult);
    }

    public override void In(delegate_InFinished callback, delegate_Result _callbackResult)
    {
        base.In(callback, _callbackResult);
        gameObject.SetActive(true);

        // CancelInvoke runs first, so reopening replaces an earlier timer instead of adding a
        // second close.
        if (timeToHide > 0)
        {
            CancelInvoke("DelayedOut");
            Invoke("DelayedOut", timeToHide);
        }
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        SoundManager.playSound("people_popup_exit");

        if (timeToHide > 0)
        {
            CancelInvoke("DelayedOut");
        }

        base.Out(callback);
        gameObject.SetActive(false);
    }

    public void OnButtonOk()
    {
        // Out runs before the callback, so the popup is already hidden when the callback runs.
        Out();

        if (callbackResult != null)
            callbackResult(true);
    }

    public void OnButtonCancel()
    {
        UIGenericScreen relation = UIController.instance.GetScreen(UIController.EPopup.Options);

        if (relation != null && !relation.gameObject.activeSelf)
        {
            // This condition is equivalent to the active popup not being a UIOptionsScreen, and a
            // null active popup also passes. If the options screen is open or missing, cancel does
            // nothing and the popup stays.
            if (UIController.instance.activePopup != null &&
                !(UIController.instance.activePopup is UIOptionsScreen) ||
                UIController.instance.activePopup == null)
            {

                Debug.Log("cancelamos:" + UIController.instance.activePopup);
                Out();

                if (callbackResult != null)
                    callbackResult(false);
            }
        }
    }

    /// <summary>
    /// A timed expiry acts as cancel and reports false. It is skipped if the popup has already
    /// closed.
    /// </summary>
    private void DelayedOut()
    {
        if (isVisible)
            OnButtonCancel();
    }

    
}
