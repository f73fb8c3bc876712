/*
 * Shows the buyable edition of one game with its price, in one of three states: normal, selected
 * or owned. FillEdition stores the game, sets the price and chooses the state, with owned taking
 * precedence over being in the cart; a click toggles between normal and selected and then passes
 * the game and this box to the stored callback. While the box is enabled it reprices on every
 * money-change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameEditionBox : MonoBehaviour
{
    public delegate void OnEditionSelected(DAO.Gaming_game g, UIGameEditionBox go);


    public enum itemState { normal, selected, owned }

	public Text titlePrice;
    public Text textPrice;
	public Image imageBackground;
    public Image imageButton;
    public Button button;
    public Text textButton;

	public Color colorSelected;
	public Color colorOwned;
	public Color colorNormal;
	public Color colorNormal2;

	public Image[] ownedImages;

    public GameObject ownedItemGo;
	DAO.Gaming_game _game;
	OnEditionSelected callback;

	/// <summary>
	/// Decides which way OnButtonClicked toggles.
	/// </summary>
	itemState currState;

    /// <summary>
    /// Looked up lazily on the first ChangeState call.
    /// </summary>
    UIGenericShopItemBoxButton uiGenericShopItemBoxButton;

	private void OnEnable(){
		EventMessagingManager.AddListener<EventMoneyChange>(OnMoneyChange);
	}

	private void OnDisable(){
		EventMessagingManager.RemoveListener<EventMoneyChange>(OnMoneyChange);
	}

	private void OnMoneyChange(EventMoneyChange ev){
		SetPrice();
	}

	public void ChangeState(itemState newState){

        // The cast throws if the Shop screen is not a UIWebShopScreen; the button is pointed at
        // that screen's current generic shop.
        if (uiGenericShopItemBoxButton == null)
        {
            uiGenericShopItemBoxButton = button.GetComponent<UIGenericShopItemBoxButton>();

            UIWebShopScreen shop = (UIWebShopScreen)UIController.instance.GetScreen(UIController.EPopup.Shop);
            uiGenericShopItemBoxButton.shop = shop.getCurrentGenericShop();
        }

        // Cleared on every change; only the normal state sets the purchase legend.
        uiGenericShopItemBoxButton.legendText = string.Empty;
		if(newState == itemState.normal){
			// Normal uses full alpha, while selected and owned backgrounds use alpha 0.2.
			Color bkg = new Color(colorNormal.r, colorNormal.g, colorNormal.b,1);
			imageBackground.color = bkg;
            imageButton.color = bkg;
            ownedItemGo.SetActive(false);
            textButton.gameObject.SetActive(false);
            textPrice.gameObject.SetActive(true);
            for(int i = 0; i < ownedImages.Length;i++){
				ownedImages[i].color = colorNormal2;
			}

            if (uiGenericShopItemBoxButton != null)
            {
                uiGenericShopItemBoxButton.legendText = LocaleManager.getLiteral("purchase");
            }
		}
		else if(newState == itemState.selected){
			// Selected changes only the colours and the button text and leaves the owned marker
			// and price visibility as they were.
			Color bkg = new Color(colorSelected.r, colorSelected.g, colorSelected.b,0.2f);
			imageBackground.color = bkg;
            button.interactable = true;
            textButton.text = LocaleManager.getLiteral("cancel");
		}
		else if(newState == itemState.owned){
			Color bkg = new Color(colorOwned.r, colorOwned.g, colorOwned.b,0.2f);
			imageBackground.color = bkg;
			imageButton.color = colorOwned;
            button.interactable = false;
            textButton.text = LocaleManager.getLiteral("purchased");
			for(int i = 0; i < ownedImages.Length;i++){
				ownedImages[i].color = bkg;
			}
            ownedItemGo.SetActive(true);
            textButton.gameObject.SetActive(true);
            textPrice.gameObject.SetActive(false);
		}

		currState = newState;

	}

    public void FillEdition(DAO.Gaming_game game, bool isInCart, OnEditionSelected oes)
    {
        _game = game;
        SetPrice();
        // Any purchase state other than NotOwned counts as owned, ahead of isInCart.
        if(GamingGamesOwnedDAO.isGameOwned((int)game.Id) != StoreDAO.PuchaseState.NotOwned)
        {
            ChangeState(itemState.owned);
        }
        else if (isInCart)
        {
            ChangeState(itemState.selected);
        }
        else
        {
            ChangeState(itemState.normal);
        }
        // The callback is stored after the state change, so OnButtonClicked needs FillEdition to
        // have run first or Invoke throws a NullReferenceException.
        callback = oes;
    }

	private void SetPrice(){
        float price = GamingGameLibraryDAO.GetEditionPrice(_game);
		UtilsColor.SetPriceAndColor(textPrice, price);
    }

    /// <summary>
    /// Resets to normal, then hides the price and the button and makes the button non-interactable.
    /// </summary>
    public void DeactivateBox()
    {
        ChangeState(itemState.normal);
        titlePrice.gameObject.SetActive(false);
        textPrice.text = string.Empty;
        textPrice.enabled = false;
        button.interactable = false;
        button.gameObject.SetActive(false);

    }

    /// <summary>
    /// Undoes DeactivateBox: forces alpha 1 on the texts of this object and its children and shows
    /// the button again.
    /// </summary>
    public void ActivateBox()
    {
        ChangeState(itemState.normal);
        foreach (Image img in gameObject.GetComponentsInChildren<Image>())
        {
        }
        foreach (Text txt in gameObject.GetComponents<Text>())
        {
            Color txtC = new Color(txt.color.r, txt.color.g, txt.color.b, 1);
            txt.color = txtC;
        }
        foreach (Text txt in gameObject.GetComponentsInChildren<Text>())
        {
            Color txtC = new Color(txt.color.r, txt.color.g, txt.color.b, 1);
            txt.color = txtC;
        }

        titlePrice.gameObject.SetActive(true);
        button.interactable = true;
        button.enabled = true;
        button.gameObject.SetActive(true);

    }

	public void OnButtonClicked()
	{

		// Any state other than normal, owned included, toggles back to normal.
		if(currState == itemState.normal){
			ChangeState(itemState.selected);
		}
		else{
			ChangeState(itemState.normal);

		}
		callback.Invoke(_game,this);
	}
}
