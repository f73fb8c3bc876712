/*
 * Drives one channel box on a channel-selection screen. Fill shows the channel title, and for
 * every channel except Gaming it sets the lock icon, the icon dimming, the label and a localized
 * price, based on which of Music and Cocina the Purchaser reports as bought. OnClick reads the
 * purchase state again. It selects a bought channel (or Gaming) directly; otherwise it starts the
 * matching purchase, whose callback refills the box and selects it, or on failure asks the owning
 * UICCCanales to restore its initial channel. Fill must run before OnClick, since OnClick uses the
 * UICCCanales that Fill stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICCCanalesBox : MonoBehaviour
{
    public Text title;
    public Image image;
    public Text proxText;
    public Text priceText;
    public Text hoverText;
    public Image iconImg;
    public Image lockIcon;
    public Image boxItemImg;

    public Color colorNormal;
    public Color colorSelected = Color.green;

    public ChannelDAO.ChannelType channel;

    /// <summary>
    /// Owning screen stored by Fill; OnClick and the purchase callbacks call into it, so it is null
    /// until Fill has run.
    /// </summary>
    UICCCanales UIccc;

    public Button button;

    public bool selectedByDefault = false;

    /* API */
    #region API
    public void Fill(UICCCanales _uIccc, bool available) {
        UIccc = _uIccc;
        title.text = ChannelDAO.GetChannelTypeName(channel);

        // Resets the box tint on each refill, while Select and UnSelect recolor the Image on this
        // GameObject instead.
        boxItemImg.color = colorNormal;
        button.interactable = available;

        // Gaming boxes skip all lock and price handling and keep only their title, tint and
        // interactable state.
        if(channel != ChannelDAO.ChannelType.Gaming) {
            if (available) {

                // Purchase state is read fresh on every Fill, so calling Fill again after a
                // purchase updates the box. Example: only Music bought gives an unlocked Music box
                // and a Cocina box showing "_new_inapp_pack" with the cooking pack price; nothing
                // bought gives both boxes "_new_event" with single-channel prices.
                bool purchasedMusic = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music);
                bool purchasedCocina = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Cocina);

                // Not Blocked
                if ((purchasedMusic && channel == ChannelDAO.ChannelType.Music) || (purchasedCocina && channel == ChannelDAO.ChannelType.Cocina)) {

                    // Hide lock icon
                    lockIcon.gameObject.SetActive(false);

                    // Hide text
                    proxText.gameObject.SetActive(false);

                    // priceText is optional; every access to it is guarded, so boxes without a
                    // price label still work.
                    if (priceText) {
                        priceText.gameObject.SetActive(false);
                    }

                    // Restores full opacity, undoing the 0.4 alpha dimming that marks a locked
                    // channel.
                    iconImg.color = Color.white;
                }
                // Blocked for next purchase
                else if((purchasedCocina && channel == ChannelDAO.ChannelType.Music) || (purchasedMusic && channel == ChannelDAO.ChannelType.Cocina)) {
                    // show lock icon
                    lockIcon.gameObject.SetActive(true);

                    // Show text
                    proxText.gameObject.SetActive(true);
                    iconImg.color = new Color(1, 1, 1, 0.4f);
                    proxText.text = LocaleManager.getLiteral("_new_inapp_pack");
                    // The pack label is lower-cased here, while the event label below is
                    // upper-cased.
                    proxText.text = proxText.text.ToLower();

                    if (priceText) {
                        priceText.gameObject.SetActive(true);
                    }

                    /* PRICE */
                    if(channel == ChannelDAO.ChannelType.Cocina) {
                        if(priceText) {
                            // The pack price key is used because the other channel is already
                            // owned.
                            priceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableCookingPack);
                        }
                    } else {
                        if(priceText) {
                            priceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableMusicPack);
                        }
                    }
                } else {
                    // show lock icon
                    lockIcon.gameObject.SetActive(true);

                    // Show text
                    proxText.gameObject.SetActive(true);
                    iconImg.color = new Color(1, 1, 1, 0.4f);
                    proxText.text = LocaleManager.getLiteral("_new_event");
                    proxText.text = proxText.text.ToUpper();

                    if (priceText) {
                        priceText.gameObject.SetActive(true);
                    }

                    /* PRICE */
                    if(channel == ChannelDAO.ChannelType.Cocina) {
                        if(priceText) {
                            // The single-channel price key is used because neither channel is
                            // owned yet.
                            priceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableCooking);
                        }
                    } else {
                        if(priceText) {
                            priceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableMusic);
                        }
                    }
                }

                // Available channels stay clickable even when locked, because clicking a locked
                // one starts its purchase in OnClick.
                GetComponent<Button>().interactable = true;
                GetComponent<Animator>().enabled = true;
                
            } else {
                // For an unavailable channel, shows the lock and the label with its existing text,
                // dims the icon, and disables clicking and animation.
                lockIcon.gameObject.SetActive(true);

                proxText.gameObject.SetActive(true);
                iconImg.color = new Color(1, 1, 1, 0.4f);

                GetComponent<Button>().interactable = false;
                GetComponent<Animator>().enabled = false;
            }
        }

    }

    #endregion

    public void OnHover() {
        StartCoroutine(DelayDescriptionText());
    }

    IEnumerator DelayDescriptionText() {
        // Clears the old description first so it is not visible during the 0.1 s wait before the
        // "Show" trigger plays.
        hoverText.text = string.Empty;
        yield return new WaitForSeconds(0.1f);
        hoverText.gameObject.GetComponent<Animator>().SetTrigger("Show");
        hoverText.text = GetChannelDescription();
    }

    public string GetChannelDescription() {
        // Any ChannelType without a case below yields an empty description.
        string res = string.Empty;

        switch (channel) {
            case ChannelDAO.ChannelType.Cocina:
                res = LocaleManager.getLiteral("_descripcion_canal_cocina");
                break;
            case ChannelDAO.ChannelType.Gaming:
                res = LocaleManager.getLiteral("_descripcion_canal_juegos");
                break;
            case ChannelDAO.ChannelType.Music:
                res = LocaleManager.getLiteral("_descripcion_canal_musica");
                break;
            case ChannelDAO.ChannelType.Fashion:
                res = LocaleManager.getLiteral("_descripcion_canal_moda");
                break;
        }

        return res;
    }

    /* CallBack */
    #region CallBack
    public void OnClick() {

        // Purchase state is checked again at click time rather than relying on what Fill last
        // displayed.
        bool purchasedMusic = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music);
        bool purchasedCocina = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Cocina);

        // Available: select channel
        if ( ( purchasedMusic && channel == ChannelDAO.ChannelType.Music) || ( purchasedCocina  && channel == ChannelDAO.ChannelType.Cocina) || channel == ChannelDAO.ChannelType.Gaming) {
            Engine.InitialChannelType = channel;
            UIccc.onChannelTypeSelected();
        }
        // Buy Music
        else if(purchasedMusic == false && channel == ChannelDAO.ChannelType.Music) {

            // The callback runs when the store reports a result. On success it refills this box
            // with available set to true and then selects the channel; on failure the screen
            // reverts to its initial channel.
            Purchaser.instance.BuyNonConsumableMusic(delegate (bool purcahsed_ok) {
                if (purcahsed_ok) {
                    OnScreenLog.Add("Callback: Music Channel purchased");
                    Debug.Log("Callback: Music Channel purchased");

                    // Refresh
                    Fill(UIccc, true);

                    Engine.InitialChannelType = channel;
                    UIccc.onChannelTypeSelected();

                } else {
                    OnScreenLog.Add("Callback: Purchase Music Channel failed");
                    Debug.Log("Callback: Purchase Music Channel failed");
                    UIccc.SetInitialChannel();
                }
            });
        }
        // Buy Cocina
        else if(purchasedCocina == false && channel == ChannelDAO.ChannelType.Cocina) {

            // Same flow as the Music purchase, using the cooking product. A box such as Fashion,
            // neither owned nor Music or Cocina, matches no branch, and clicking it does nothing.
            Purchaser.instance.BuyNonConsumableCooking(delegate (bool purcahsed_ok) {
                if (purcahsed_ok) {
                    OnScreenLog.Add("Callback: Cooking Channel purchased");
                    Debug.Log("Callback: Cooking Channel purchased");

                    // Refresh
                    Fill(UIccc, true);

                    Engine.InitialChannelType = channel;
                    UIccc.onChannelTypeSelected();

                } else {
                    OnScreenLog.Add("Callback: Purchase Cooking Channel failed");
                    Debug.Log("Callback: Purchase Cooking Channel failed");
                    UIccc.SetInitialChannel();
                }

            });
        }
    }
    #endregion

    public void Select() {
        // Tints the Image on this GameObject, which may not be the boxItemImg that Fill resets.
        GetComponent<Image>().color = colorSelected;
    }

    public void UnSelect() {
        GetComponent<Image>().color = colorNormal;
    }
}
