/*
 * Lists every decoration as a shop box and buys one when its box is pressed. FillShop restarts a
 * coroutine that destroys the previous boxes, loads the decorations and owned records, then clones
 * the template box per decoration, spreading the work over frames. Each box keeps its decoration
 * and a callback into ItemSelected, which charges the perk-adjusted price, then re-reads ownership
 * and restyles only that box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIIdeaShop : UIGenericShop
{
    [Header("Idea Shop")]
    public UIGenericShopItemBox originalItemBox;
    public Transform trIdeaContent;
    public Dropdown ideaConsole;

    public Sprite[] rewardImages;

    public Animator animCarritoText;

    /// <summary>
    /// Replaced on each fill; boxes keep their own reference to their decoration in purchaseObject.
    /// </summary>
    DAO.Decoration_items activeDecorations;

    /// <summary>
    /// Boxes created by the last fill; destroyed and cleared at the start of the next one.
    /// </summary>
    List<UIGenericShopItemBox> genericItemBoxList;

    public override void ResetFilter()
    {
    }

    public override void InitShop()
    {
    }

    public override void InitShop(UIWebShopScreen _webShop)
    {        
    }

    public override void backClicked()
    {

    }

    public override void FillShop()
    {
        FillIdea();
    }

    void FillIdea()
    {
        // Cancels any fill in progress so two fills don't add boxes to the same list; a coroutine
        // can't run on an inactive object, hence the activeSelf check.
        StopAllCoroutines();
        if (gameObject.activeSelf)
        {
            StartCoroutine(cFillIdea());
        }
    }

    public IEnumerator cFillIdea()
    {
        // Nothing is built while the game reports loading, and the loading indicator is not shown.
        if (Game.instance.loading)
        {
            yield break;
        }

        loading.SetActive(true);
        gameObject.SetActive(true);

        // Moves the content back to y 0 so the rebuilt list starts from its first item.
        Vector3 old = trIdeaContent.localPosition;
        trIdeaContent.localPosition = new Vector3(old.x, 0, old.z);
        
        if (genericItemBoxList == null)
        {
            genericItemBoxList = new List<UIGenericShopItemBox>();
        }

        foreach (UIGenericShopItemBox uiGenericShopItemBox in genericItemBoxList)
        {
            Destroy(uiGenericShopItemBox.gameObject);
        }

        genericItemBoxList.Clear();
        // Waits a frame so the destroyed boxes are gone before new ones are added.
        yield return null;
        activeDecorations = DecorationDAO.GetItems();
        DAO.Decoration_owneds decos_owned = DecorationDAO.GetOwned();
        yield return null;

        // Perk value added to 1: a perk of 0 keeps prices as listed, and a perk of -0.1 turns a
        // price of 200 into 200 × 0.9 = 180.
        float powerUpPrice = 1.0f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);

        for (int i = 0; i < activeDecorations.Count; i++)
        {
            DAO.Decoration_item iDeco = activeDecorations[i];
            {
                UIGenericShopItemBox box = GetItemBox();
                box.title.text = DecorationDAO.GetItemName(iDeco);


                box.SetPrice(iDeco.Price * powerUpPrice);
                box.imageItem.sprite = AssetsLoader.Instance.GetImage(iDeco.Image_path).sprite;
                if (box.imageItem.sprite == null)
                {
                    Debug.Log("Decoration Shop error: " + iDeco.Image_path + " not found");
                }

                // Owned when any owned record's decoration id matches this decoration's id.
                if (decos_owned.Find(delegate (DAO.Decoration_owned o) { return (o.Id_decoration == iDeco.Id); }) != null)
                {
                    box.ChangeState(UIGenericShopItemBox.itemState.owned);
                }
                else
                {
                    box.ChangeState(UIGenericShopItemBox.itemState.normal);
                }

                box.purchaseObject = iDeco;
                // The callback casts purchaseObject back, so purchaseObject must keep this box's
                // Decoration_item.
                box.callbackPurchase =
                    delegate (UIGenericShopItemBox box2)
                    {
                        ItemSelected((DAO.Decoration_item)box2.purchaseObject, box2);
                    };

                genericItemBoxList.Add(box);

                // One box per frame keeps long lists from stalling a single frame.
                yield return null;
            }
        }

        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.DecoracionSelecionar);


        yield return null;
        loading.SetActive(false);

        // Gamepad focus goes to the first box when at least one exists.
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
            if (genericItemBoxList.Count > 0)
            {
                GamepadGUIController.instance.SetFirstItem(genericItemBoxList[0].button);
            }
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }

    public void KillAux(GameObject destrozado)
    {
        GameObject.Destroy(destrozado);
    }

    void ItemSelected(DAO.Decoration_item deco, UIGenericShopItemBox go)
    {
        // Recomputes the price with the current perk instead of reading it from the box.
        float powerUpPrice = 1.0f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        float price = deco.Price * powerUpPrice;

        // Equal money is enough. After buying, ownership is re-read rather than assumed, so the
        // box shows owned only if the purchase was recorded.
        if (price <= Game.instance.GetEngine().Money)
        {
            Game.instance.GetEngine().PurchaseDecoration(deco);
            DAO.Decoration_owneds decos_owned = DecorationDAO.GetOwned();
            if (decos_owned.Find(delegate (DAO.Decoration_owned o) { return (o.Id_decoration == deco.Id); }) != null)
            {
                go.ChangeState(UIGenericShopItemBox.itemState.owned);
            }
            else
            {
                go.ChangeState(UIGenericShopItemBox.itemState.normal);
            }

            SoundManager.playSound("tienda_comprar");
        }
        else if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
        {
            UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
        }
    }

    /// <summary>
    /// Clones the template (which may itself be inactive), parents it without keeping its world
    /// position so the content layout places it, then activates it.
    /// </summary>
    UIGenericShopItemBox GetItemBox()
    {
        GameObject newGameObject = (GameObject)Instantiate(originalItemBox.gameObject);
        newGameObject.transform.SetParent(trIdeaContent, false);

        newGameObject.SetActive(true);

        return newGameObject.GetComponent<UIGenericShopItemBox>();
    }
}
