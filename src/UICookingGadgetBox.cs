/*
 * Renders one shop card for a kitchen tool and reports clicks back to its owner. init stores the
 * tool record, works out a possibly discounted price and fills the card's texts, images and skill
 * badges. ChangeState then recolours the card and relabels its button for the normal, selected or
 * owned state. ButtonPressed forwards the click to callbackPurchase, which the owning list assigns
 * after init, so a click before that does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class UICookingGadgetBox: MonoBehaviour
{
	public Image imageItem;
	public Text title;
	public Text textPrice;
	public Image imageBackground;
	public Image imageButton;
	public Image useImage;
	public Button button;
	public Text textButton;
	public GameObject[] skillsGO;
	public Image[] skillsImages;
	public Text[] skillsBonus;
	[Space(8)]
	public Color colorSelected;
	public Color colorOwned;
	public Color colorNormal;
	public GameObject ownedGo;


	[HideInInspector]
	public DAO.Cocina_utensilio_data utensilio;
	[HideInInspector]
	public object purchaseObject;
	/// <summary>
	/// The price shown on the card and later compared against the player's money; it can be lower
	/// than utensilio.Price after the company discount.
	/// </summary>
	public float price;
	public OnPurchaseCallback callbackPurchase;

	UIGenericShopItemBoxButton uiGenericShopItemBoxButton;

	public void init(DAO.Cocina_utensilio_data _utensilio)
	{
		
		utensilio = _utensilio;
		purchaseObject = utensilio;
		price = utensilio.Price;
		// Tools from a company at level 2 or higher cost 15% less, e.g. a Price of 200 becomes
		// 170.
		if(CompanyDAO.getCompanyLevel((int)utensilio.Id_companyia) >= 2){
			price = price * 0.85f;
		}
		prepareUI();
	}

	void prepareUI()
	{
		textPrice.text = LocaleManager.formatMoney(price, 0);
		UtilsColor.SetPriceAndColor(textPrice, price);
		title.text = UtensilioDAO.GetUtensilioName((int)(utensilio.Id));
		imageItem.sprite = UtensilioDAO.GetUtensiliosImage(utensilio);
		// Tools of family id 10 hide the use icon; every other family shows the icon for its
		// Tipo_uso.
		if ((int)(utensilio.Id_family) == 10)
		{
			useImage.enabled = false;
		}
		else
		{
			useImage.sprite = UtensilioDAO.getUtensilioUsoIcon((int)(utensilio.Tipo_uso));
		}

		List<DAO.Cocina_utensilio_skill> skillList = UtensilioDAO.getUtensilioSkillsBonus((int)utensilio.Id);

		// Each badge slot is hidden first and shown again only when the skill list has an entry at
		// that index with a positive bonus. skillsBonus and skillsImages must be at least as long
		// as skillsGO.
		for (int i = 0; i < skillsGO.Length; i++)
		{
			skillsGO[i].SetActive(false);
			if (skillList.Count > i && (int)skillList[i].Skill_bonus > 0)
			{
				skillsGO[i].SetActive(true);
				skillsBonus[i].text = "+" + (int)skillList[i].Skill_bonus;
				skillsImages[i].sprite = UtensilioDAO.getSkillIcon((int)skillList[i].Id_skill);

				Dictionary<string, string> dict = new Dictionary<string, string>();
				dict.Add("param1", ((int)skillList[i].Skill_bonus).ToString());
				dict.Add("skill_cook", UtensilioDAO.GetSkillName((int)skillList[i].Id_skill));
				string skillPowerText = LocaleManager.getLiteral("cook_shop_tool_hover_skill", dict);
			}
		}
	}

	public enum itemState
	{
		normal,
		selected,
		owned
	}

	/// <summary>
	/// On the first call the shop button helper is looked up and bound to the Shop screen's current
	/// generic shop, so that screen must be reachable by then. legendText is cleared on every call
	/// and refilled only in the normal state.
	/// </summary>
	public void ChangeState(itemState newState)
	{

		//Set shop label
		if (uiGenericShopItemBoxButton == null)
		{
			uiGenericShopItemBoxButton = button.GetComponent<UIGenericShopItemBoxButton>();
			uiGenericShopItemBoxButton.shop = ((UIWebShopScreen)UIController.instance.GetScreen(UIController.EPopup.Shop)).getCurrentGenericShop();
		}

		uiGenericShopItemBoxButton.legendText = string.Empty;


		if (newState == itemState.normal)
		{
			// Normal keeps the background fully opaque; selected and owned below tint it at 0.2
			// alpha.
			Color tempColor = new Color(colorNormal.r, colorNormal.g, colorNormal.b, 1f);
			if (imageBackground != null && imageBackground.isActiveAndEnabled)
				imageBackground.color = tempColor;
			if (button != null && button.isActiveAndEnabled)
				button.interactable = true;
			if (textButton != null && textButton.isActiveAndEnabled)
				textButton.text = LocaleManager.getLiteral("purchase");

			if (uiGenericShopItemBoxButton != null)
				uiGenericShopItemBoxButton.legendText = LocaleManager.getLiteral("purchase");

		}
		else if (newState == itemState.selected)
		{
			Color tempColor = new Color(colorSelected.r, colorSelected.g, colorSelected.b, 0.2f);
			if (imageBackground != null && imageBackground.isActiveAndEnabled)
				imageBackground.color = tempColor;

			if (button != null && button.isActiveAndEnabled)
				button.interactable = true;
			if (textButton != null && textButton.isActiveAndEnabled)
				textButton.text = LocaleManager.getLiteral("cancel");
		}
		else if (newState == itemState.owned)
		{
			Color tempColor = new Color(colorOwned.r, colorOwned.g, colorOwned.b, 0.2f);
			if (imageBackground != null && imageBackground.isActiveAndEnabled)
				imageBackground.color = tempColor;

			if (button != null && button.isActiveAndEnabled)
				button.interactable = false;

			// Owned swaps the price for the "purchased" label and leaves the button
			// non-interactable. These lines use ownedGo and textButton without the checks above,
			// so both must be assigned.
			ownedGo.SetActive(true);
			textButton.gameObject.SetActive(true);
			textPrice.gameObject.SetActive(false);

			textButton.text = LocaleManager.getLiteral("purchased");
		}
	}

	public void ButtonPressed()
	{
		if (callbackPurchase != null)
			callbackPurchase(this);
	}

	/// <summary>
	/// The box passes itself so the handler can read its price and purchaseObject.
	/// </summary>
	public delegate void OnPurchaseCallback(UICookingGadgetBox box);
}
