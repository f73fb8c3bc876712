/*
 * Food shop page. It lists store foods, leaving out water and soft drinks, as item boxes priced
 * with the shop-price perk and showing hunger and energy arrows. FillShop starts the
 * cFillSuperfood coroutine, which removes the old boxes and then builds one box per frame.
 * Clicking a box calls ItemSelected, which checks the money, buys one unit and refreshes that
 * box's owned count. A food with 10 or more units owned has its button disabled.
 */
using DAO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISuperfoodShop : UIGenericShop
{
    [Header("Supoerfood")]
    public UIGenericShopItemBox originalItemBox;

    public Transform trSuperfoodContent;

    public Animator animCarritoText;

    private List<UIGenericShopItemBox> genericItemBoxList;

    #region variables personales de SuperFoodShop
    /// <summary>
    /// Replaced with a fresh store list on every fill.
    /// </summary>
    DAO.Food_datas foods = new Food_datas();
    
    #endregion



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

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

    #region Superfood

    #region metodos generales Superfood

    /// <summary>
    /// Fills the shop
    /// </summary>
    public override void FillShop()
	{
		FillSuperfood ();
	}
	
	/// <summary>
    /// Fills the food shop
    /// </summary>
    private void FillSuperfood()
    {
        // Stopping earlier fills keeps two coroutines from adding boxes to the list at the same
        // time. Unity cannot start a coroutine on an inactive object, which is why activeSelf is
        // checked.
        StopAllCoroutines();
		if (gameObject.activeSelf)
			StartCoroutine(cFillSuperfood());
	}

    /// <summary>
    /// Filling the Superfood
    /// </summary>
    /// <returns></returns>
    public IEnumerator cFillSuperfood()
    {
		// While the game is loading, the fill stops early and the existing boxes are kept.
		if(Game.instance.loading)
			yield break;
        loading.SetActive(true);
		gameObject.SetActive(true);
        Vector3 old = trSuperfoodContent.localPosition;
        // Puts the scroll content back at y = 0 so the list opens at the top.
        trSuperfoodContent.localPosition = new Vector3(old.x, 0,old.z);
        //instantiate a new
        if (genericItemBoxList == null)
        {
            genericItemBoxList = new List<UIGenericShopItemBox>();
        }
        // The old boxes are destroyed before the list is cleared, so no orphaned boxes stay in the
        // hierarchy.
        foreach (var item in genericItemBoxList)
        {
            Destroy(item.gameObject);
        }

        genericItemBoxList.Clear();

		// These yields spread the work over frames, so a long catalog does not stall one frame.
		yield return null;

        foods = FoodDAO.GetStoreFoods();
        var owneds = FoodDAO.GetOwneds();

		yield return null;
        // The multiplier is 1 plus the perk value: a perk of 0.1 gives 1.1, so a food priced 20
        // shows 22. ItemSelected uses the same formula for its money check.
        float powerUpPrice = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);

        for (int i = 0; i < foods.Count; i++)
        {
            var iFood = foods[i];
            // Water and REFRESCO foods are not sold on this page.
            if (iFood.Type == (int)FoodData.TYPE.WATER || iFood.Type == (int)FoodData.TYPE.REFRESCO)
                continue;
            UIGenericShopItemBox box = this.GetItemBox();
            box.title.text = LocaleManager.getLiteral(iFood.Name);
            box.SetPrice(iFood.Price * powerUpPrice);
            box.imageItem.sprite = FoodDAO.GetFoodSprite(iFood);
            box.setPowerArrows(FoodDAO.Rewards.Hunger, iFood.Hunger_reward);
            box.setPowerArrows(FoodDAO.Rewards.Energy, iFood.Energy_reward);
            var ow = owneds.Find(o => o.Id_food == iFood.Id);
			box.ChangeState(UIGenericShopItemBox.itemState.normal);
			// Ten units is the ownership cap, and the same cap is passed to UpdateAlreadyOwned.
			if (ow != null && ow.Quantity >= 10) {
				box.button.interactable = false;
			} else {
				box.button.interactable = true;
			}
			box.UpdateAlreadyOwned ((int)(ow == null ? 0 : ow.Quantity), 10);
            //call when purchase a food 
            box.purchaseObject = iFood;
            // The callback reads the food back from purchaseObject on the box it is given.
            box.callbackPurchase = (box2) =>
            {
                this.ItemSelected((Food_data)box2.purchaseObject, box2);
            };
            this.genericItemBoxList.Add(box);
			yield return null;
		}

		yield return null;
        loading.SetActive(false);
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
            // Gamepad focus starts on the first box.
            GamepadGUIController.instance.SetFirstItem(genericItemBoxList[0].button);
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }

    /// <summary>
    /// Removes an item
    /// </summary>
    /// <param name="destrozado">Destrozado.</param>
    public void KillAux (GameObject destrozado){
		GameObject.Destroy(destrozado);
	}

    /// <summary>
    /// the item has been selected
    /// </summary>
    /// <param name="food">food data.</param>
    /// <param name="go">The Gameobject.</param>
    void ItemSelected(Food_data food, UIGenericShopItemBox go)
    {
        float powerUpPrice = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        float price = food.Price * powerUpPrice;
        // Only the scaled price is compared with the money here; PurchaseFood is asked for one
        // unit by food type.
        if (price <= Game.instance.GetEngine().Money)
        {
            //buy
            Game.instance.GetEngine().PurchaseFood((FoodData.TYPE)food.Type, 1);
            // Ownership is read again after the purchase so the count and the cap reflect the new
            // quantity.
            var owneds = FoodDAO.GetOwneds();
            var ow = owneds.Find(o => o.Id_food == food.Id);
		    go.ChangeState(UIGenericShopItemBox.itemState.normal);
		    if(ow!=null && ow.Quantity>=10){
                go.button.interactable = false;
            }else{
                go.button.interactable = true;
            }
            go.UpdateAlreadyOwned ((int)(ow==null ? 0 : ow.Quantity),10);
        }
        else
        {
            // The no-money alert is suppressed when another popup is open or the tutorial is
            // running.
            if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
        }
    }

    /// <summary>
    /// Filtered Superfood cart
    /// </summary>
    public void OnSuperfoodPurchaseClicked()
    {
        Debug.LogError("NO CART AVAILABLE");
    }

    /// <summary>
    /// Clones the template box under the content transform. Passing false to SetParent keeps its
    /// local layout values.
    /// </summary>
    UIGenericShopItemBox GetItemBox()
    {
        GameObject go = GameObject.Instantiate(originalItemBox.gameObject);
        go.transform.SetParent(trSuperfoodContent, false);
        go.SetActive(true);
        return go.GetComponent<UIGenericShopItemBox>();
    }

    #endregion

    #endregion
}
