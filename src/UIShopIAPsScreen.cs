/*
 * Shows purchase buttons for the Music and Cocina channels and keeps them in line with what the
 * Purchaser reports as owned. OnEnable rebuilds this state each time the object is enabled. Each
 * button handler starts a non-consumable purchase, and its callback repeats the same ownership
 * check. Once one channel is owned, its box is hidden and the other box switches to the pack
 * product with the complete-collection text; once both are owned, the whole parentBox is hidden.
 * After a successful purchase the main UI leaves the LOAD screen, or the MAIN screen is
 * re-initialised.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopIAPsScreen : MonoBehaviour
{
    public GameObject parentBox;
    public GameObject musicBox;
    public GameObject cookingBox;

    public Text musicPriceText;
    public Text cookingPriceText;
    public Text musicInfoText;
    public Text cookingInfoText;

    /// <summary>
    /// Locale key for the info text shown on the remaining box once the other channel is owned.
    /// </summary>
    public string keyCompleteCollection;

    void OnEnable()
    {
		OnScreenLog.Add("OnEnable Buttons Purchase");

        // Ownership is read fresh on every enable, so a purchase made while this object was
        // inactive shows up the next time it is enabled.
        bool music = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music);
        bool cooking = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Cocina);

        if (music && cooking)
        {
            if (parentBox)
            {
                parentBox.SetActive(false);
				OnScreenLog.Add("Hide Buttons purchase");

            }
        }
        else
        {
            // Both boxes start with their single-channel prices; the branches below overwrite one
            // of them with the pack price when the other channel is already owned.
            cookingPriceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableCooking);
            musicPriceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableMusic);
            // Example: music owned, cooking not: the music box is hidden and the cooking box shows
            // the cooking pack price instead of the single cooking price. The swap happens only
            // when musicBox is assigned.
            if (music)
            {
                if (musicBox)
                {
                    musicBox.SetActive(false);
					OnScreenLog.Add("Hide Button Music purchase");
					cookingPriceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableCookingPack);
                    cookingInfoText.text = LocaleManager.getLiteral(keyCompleteCollection);
                }
            }
            else if (cooking)
            {
                if (cookingBox)
                {
                    cookingBox.SetActive(false);
					OnScreenLog.Add("Hide Button Cooking purchase");
					musicPriceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableMusicPack);
                    musicInfoText.text = LocaleManager.getLiteral(keyCompleteCollection);
                }
            }
        }
    }

    public void OnButtonMusicChannel()
    {
        // The callback gets whether the purchase succeeded; on failure only logs are written and
        // the UI is left unchanged.
        Purchaser.instance.BuyNonConsumableMusic((purcahsed_ok) =>
        {
            if (purcahsed_ok)
            {
				OnScreenLog.Add("Callback: Music Channel purchased");

				Debug.Log("Callback: Music Channel purchased");

                // Ownership is re-read after the purchase, so buying the second channel hides the
                // whole parentBox rather than just one box.
                bool singstream = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music);
                bool cooking = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Cocina);
                if (singstream && cooking)
                {
                    if (parentBox)
                    {
                        parentBox.SetActive(false);
						OnScreenLog.Add("Hide Buttons purchase");

                    }
                }
                else if (musicBox)
                {
                    musicBox.SetActive(false);
					OnScreenLog.Add("Hide Music Button purchase");


					cookingPriceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableCookingPack);
                    cookingInfoText.text = LocaleManager.getLiteral(keyCompleteCollection);
                }
                // The current main screen decides the follow-up: from LOAD the controller moves to
                // MAIN, on MAIN the existing screen is re-initialised, and on any other screen
                // nothing is refreshed.
                UIMainController.MAIN_SCREEN last = UIMainController.instance.GetCurrentScreenEnum();
                if (last == UIMainController.MAIN_SCREEN.LOAD)
                {
                    UIMainController.instance.ChangeScreen(UIMainController.MAIN_SCREEN.MAIN);
                }
                else if (last == UIMainController.MAIN_SCREEN.MAIN)
                {
                    UIMainScreen mainscreen = UIMainController.instance.GetCurrentScreen();
                    mainscreen.Init();
                }
            }
            else
            {
				OnScreenLog.Add("Callback: Purchase Music Channel failed");
				Debug.Log("Callback: Purchase Music Channel failed");
            }
        });
    }

    public void OnButtonCookingChannel()
    {
        // Same flow as OnButtonMusicChannel with the roles swapped: success hides the cooking box,
        // or everything when both channels are owned, and moves the music box to the music pack
        // price.
        Purchaser.instance.BuyNonConsumableCooking((purcahsed_ok) =>
        {
            if (purcahsed_ok)
            {
				OnScreenLog.Add("Callback: Cooking Channel purchased");

				Debug.Log("Callback: Cooking Channel purchased");

                bool singstream = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music);
                bool cooking = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Cocina);
                if (singstream && cooking)
                {
                    if (parentBox)
                    {
                        parentBox.SetActive(false);
						OnScreenLog.Add("Hide Buttons purchase");

                    }
                }
                else if (cookingBox)
                {
                    cookingBox.SetActive(false);
					OnScreenLog.Add("Hide Cooking Button purchase");

					musicPriceText.text = Purchaser.instance.GetLocalizedPriceProductByKey(Purchaser.kProductIDNonConsumableMusicPack);
                    musicInfoText.text = LocaleManager.getLiteral(keyCompleteCollection);
                }
                UIMainController.MAIN_SCREEN last = UIMainController.instance.GetCurrentScreenEnum();
                if (last == UIMainController.MAIN_SCREEN.LOAD)
                {
                    UIMainController.instance.ChangeScreen(UIMainController.MAIN_SCREEN.MAIN);
                }
                else if (last == UIMainController.MAIN_SCREEN.MAIN)
                {
                    UIMainScreen mainscreen = UIMainController.instance.GetCurrentScreen();
                    mainscreen.Init();
                }
            }
            else
            {
				OnScreenLog.Add("Callback: Purchase Cooking Channel failed");
				Debug.Log("Callback: Purchase Cooking Channel failed");
            }
        });
    }
}
