/*
 * Clothing shop page. cFillTobby filters the cloth catalog by house, youtuber level, a positive
 * price, sex and season, and then either samples up to four random items of each visible piece
 * type or shows only the type chosen by filter. Each box shows a localized title, the perk-scaled
 * price, a tinted icon, whether the item is owned, and its dress code. Clicking a box calls
 * ClothSelected, which checks the money, buys the item and marks the box as owned. SetFilter and
 * the console dropdown both refill the page through FillTobby.
 */
using DAO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITobbyShop : UIGenericShop
{
	[Header("TobbyShop")]
	public UIGenericShopItemBox originalItemBox;

	public Transform trTobbyContent;

    public Dropdown tobbyConsole;

	private List<UIGenericShopItemBox> genericItemBoxList;

    #region variables personales de TobbyShop

    /// <summary>
    /// A cloth type as an int, compared directly with Cloth_item.Type. A negative value selects the
    /// mixed random view, and ResetFilter sets it to 0.
    /// </summary>
    private int filter;
	private Cloth_items activeClothes;

	#endregion

	public override void ResetFilter()
	{
		filter = 0;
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

	#region Tobby

	#region metodos generales Tobby

	/// <summary>
    /// Fills the shop
    /// </summary>
    public override void FillShop()
	{
		FillTobby ();
        // The tab highlight comes from the base shop and is switched on without waiting for the
        // fill to finish.
        focusImages[currentTab].enabled = true;
    }

	/// <summary>
	/// Fills the oufit shop with the current variables (filter) 
	/// </summary>
	private void FillTobby()
	{
		// Earlier fills are stopped so a filter change does not mix boxes from two runs.
		StopAllCoroutines ();
        if (gameObject.activeSelf)
            StartCoroutine(cFillTobby());
	}

	/// <summary>
	/// Filling the Tobby
	/// </summary>
	/// <returns></returns>
	public IEnumerator cFillTobby()
	{
        if (Game.instance.loading)
            yield break;
        loading.SetActive(true);
        gameObject.SetActive(true);
        Vector3 old = trTobbyContent.localPosition;
        // Resets the scroll content to the top before the new boxes are added.
        trTobbyContent.localPosition = new Vector3(old.x, 0, old.z);

        //instantiate a new
        if (genericItemBoxList == null)
		{
			genericItemBoxList = new List<UIGenericShopItemBox>();
		}
		foreach(var item in genericItemBoxList)
		{
			Destroy(item.gameObject);
		}

		genericItemBoxList.Clear();

		yield return null;

        // Body features (beard, eyebrows, eyes, hair, mouth, skin) are left out of the mixed view.
        // This list is used only when filter is negative.
        var visiblePieces = new List<CustomizerDAO.ClothType>();
        for (int i = 0; i < CustomizerDAO.ClothDataValuesHelper.Length; i++)
        {
            var pt = CustomizerDAO.ClothDataValuesHelper[i];
            if (pt == CustomizerDAO.ClothType.beard
                || pt == CustomizerDAO.ClothType.eyebrows
                || pt == CustomizerDAO.ClothType.eyes
                || pt == CustomizerDAO.ClothType.hair
                || pt == CustomizerDAO.ClothType.mouth
                || pt == CustomizerDAO.ClothType.skin)
                continue;
            visiblePieces.Add(pt);
        }


		activeClothes = new Cloth_items();
        
		var clothes_owned = ClothDAO.GetOwned();
		// Items with Season 0 are offered in every season; all others only in the current season.
		activeClothes.FillData(o =>  o.Num_house<=Game.instance.GetEngine().current_house && o.Level<=Game.instance.GetEngine().youtuber.GetLevel() && o.Price>0 
								&& o.Sex == Game.instance.GetEngine().youtuber.data.Sex && (o.Season == 0 || o.Season == (int)(SeasonCustomizer.GetCurrentSeason())));
        yield return null;
		var filteredCloth = new List<Cloth_item>();
        if (filter < 0)
        {
            foreach (var t in visiblePieces)
            {
                // The list is shuffled and the first min(count, 4) are kept: seven shirts give
                // four random ones, two give both.
                var list = activeClothes.FindAll(o => o.Type == (int)t);
                list.Shuffle();
                filteredCloth.AddRange(list.GetRange(0, Math.Min(list.Count, 4)));
            }
        }
        else
        {
            // With a non-negative filter no piece types are excluded, so face types can be listed
            // through SetFilter.
            filteredCloth = activeClothes.FindAll(o => o.Type == filter);
        }
		yield return null;

        float powerUpPrice = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);

		for(int i = 0; i < filteredCloth.Count; i++){
			var iCloth = filteredCloth[i];
			UIGenericShopItemBox box = this.GetItemBox();
			// The title is the item name, the "_para" literal, and the lowercased male or female
			// literal.
			box.title.text = LocaleManager.getLiteral(iCloth.Title) +" "+ LocaleManager.getLiteral("_para") + " "+ LocaleManager.getLiteral(iCloth.Sex == 0 ? "_male" : "_female").ToLower();
            box.SetPrice(iCloth.Price * powerUpPrice);
			box.imageItem.color = Color.white;
			string path = "Store/Cloth/" + iCloth.Store_icon_path;
			box.imageItem.sprite = AssetsLoader.Instance.GetImage(path).sprite;
			// The icon is tinted with the item's hex colour.
			box.imageItem.color = CustomizerDAO.hexToColor(iCloth.Color_hex);

            // Owned items are marked owned, but their purchase callback is still attached.
            if (clothes_owned.Find(o => o.Id_cloth == iCloth.Id) != null)
            {
                box.ChangeState(UIGenericShopItemBox.itemState.owned);
            }
            else
            {
                box.ChangeState(UIGenericShopItemBox.itemState.normal);
            }

            box.setDressCode((int)iCloth.Dresscode);
			box.setDressCodeColor((int)iCloth.Dresscode_color);
			//call when purchase a cloth
			box.purchaseObject = iCloth;
			box.callbackPurchase = (box2) => {
				this.ClothSelected((Cloth_item)box2.purchaseObject, box2);
			};
			this.genericItemBoxList.Add (box);
			yield return null;
		}

		// The clothing-selection tutorial objective is completed each time a fill finishes.
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.RopaSelecionar);
		loading.SetActive(false);
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
            // The count check covers filters that match no clothes.
            if (genericItemBoxList.Count > 0)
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
	/// <param name="cloth">Cloth data.</param>
	/// <param name="go">The Gameobject.</param>
	void ClothSelected(Cloth_item cloth, UIGenericShopItemBox go){
        float powerUpPrice = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        float price = cloth.Price * powerUpPrice;
        // The scaled price is compared with the current money before buying.
        if (price <= Game.instance.GetEngine().Money){
			//buy
			Game.instance.GetEngine().PurchaseCloth(cloth);
			var clothes_owned = ClothDAO.GetOwned();
			// The box shows owned only if the purchase actually added the item to the owned list.
			if (clothes_owned.Find(o => o.Id_cloth == cloth.Id) != null)
			{
				go.ChangeState(UIGenericShopItemBox.itemState.owned);
			}
			else
			{
				go.ChangeState(UIGenericShopItemBox.itemState.normal);
			}
		    SoundManager.playSound("tienda_comprar");
        }
		else{
			
            if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
        }
	}

	/// <summary>
	/// Filters the current clothes shop with a tipe
	/// </summary>
	/// <param name="i">The tipe.</param>
	public void SetFilter (int i){
		// Stores the type and rebuilds the page straight away.
		filter = i;
		FillTobby();
	}

    /// <summary>
    /// Filtered tobby cart
    /// </summary>
    public void OnTobbyPurchaseClicked()
    {
        Debug.LogError("NO CART AVAILABLE");
    }

    UIGenericShopItemBox GetItemBox()
    {
		GameObject go = GameObject.Instantiate(originalItemBox.gameObject);
		go.transform.SetParent(trTobbyContent, false);
		go.SetActive(true);
		return go.GetComponent<UIGenericShopItemBox>();
	}

    #endregion

    /// <summary>
    /// Refills with the current filter; the dropdown's value is not read here.
    /// </summary>
    public void OnDropdownConsoleChanged()
    {
        FillTobby();
    }
	#endregion
}
