/*
 * Lists shop kitchen tools as UICookingGadgetBox cards and handles buying them. FillShop and
 * OnFilter both go through FillUtensilios, which stops any running fill and starts
 * cFillUtensilios. That coroutine destroys the previous cards, loads the store list for
 * activeFilter, clones one card per tool, marks owned ones and wires each card's click to
 * UtensilioItemSelected. A successful purchase spends money through the engine and refills the
 * list, so the new tool shows as owned.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using DAO;


public class UICookingGadgets: UIGenericShop
{
	[Header("CookingGadgets")]
	public UICookingGadgetBox originalGadgetItemBox;
	public Transform trConsolesContent;

	private List<UICookingGadgetBox> utensilioItemBoxList;

	Sprite rivalFace;

	Coroutine fillRoutine;

	/// <summary>
	/// Stays NONE until OnFilter casts a tab index to UtensilioUso, so tab indexes must follow the
	/// enum's numbering.
	/// </summary>
	UtensilioDAO.UtensilioUso activeFilter = UtensilioDAO.UtensilioUso.NONE;

	public override void OnEnable()
	{
		base.OnEnable();
	}


	public void OnFilter(int index)
    {
		activeFilter = (UtensilioDAO.UtensilioUso)index;
		FillUtensilios();
	}

	public override void ResetFilter()
    {

	}

	public override void backClicked()
	{
	
	}

	public override void InitShop()
	{
	
	}

	public override void InitShop(UIWebShopScreen _webShop)
	{
	
	}

	public override void FillShop()
	{
		FillUtensilios();
		// focusImages and currentTab come from the base shop. The focus image turns on right away,
		// before the coroutine has added any cards.
		focusImages[currentTab].enabled = true;
	}

	private void FillUtensilios()
	{
		// Nothing is rebuilt while the object is inactive. Stopping the old routine first keeps
		// two fills from adding cards to the same list.
		if (this.gameObject.activeInHierarchy == true)
		{
			if (fillRoutine != null)
			{
				StopCoroutine(fillRoutine);
				loading.SetActive(false);
			}
			fillRoutine = StartCoroutine(cFillUtensilios());
		}
	}

	public IEnumerator cFillUtensilios()
	{
		// The whole rebuild is skipped while the game is loading, and the loading indicator is not
		// shown.
		if (Game.instance.loading == true)
			yield break;

		loading.SetActive(true);

		// The rival photo is requested only while rivalFace is unset; the callback stores it
		// whenever it arrives.
		if (rivalFace == null)
		{
			Game.instance.youtubeGen.GetPhoto(Narrativa.GetYoutuberController(), delegate (Sprite photo, UnityEngine.Object data) {
				rivalFace = photo;
			}, rivalFace);
		}

		yield return null;

		if (utensilioItemBoxList == null)
		{
			utensilioItemBoxList = new List<UICookingGadgetBox>();
		}

		foreach (UICookingGadgetBox go in utensilioItemBoxList)
		{
			GameObject.Destroy(go.gameObject);
		}
		utensilioItemBoxList.Clear();

		yield return null;



		List<Cocina_utensilio_data> utensilios = new List<Cocina_utensilio_data>();

		utensilios = UtensilioDAO.GetStoreUtensilioByFilter(activeFilter);
		Cocina_utensilio_datas utensiliosOwned = UtensilioDAO.GetOwnedUtensilios();
		yield return null;

		// Builds one card per frame, so a long list appears over several frames.
		foreach (Cocina_utensilio_data utensilio in utensilios)
		{
			UICookingGadgetBox box = GetUtensilioItemBox();

			Cocina_utensilio_data utenAUX = utensilio;
			box.init(utensilio);

			// A tool counts as owned when its Id is in the owned list; owned cards get a disabled
			// button, so they can't be bought again.
			if (utensiliosOwned.Find(o => o.Id == utenAUX.Id) != null)
			{
				box.ChangeState(UICookingGadgetBox.itemState.owned);
			}
			else
			{
				box.ChangeState(UICookingGadgetBox.itemState.normal);
			}

			box.purchaseObject = utenAUX;
			// The handler reads purchaseObject back from the pressed box, so the tool always
			// matches the card that was clicked.
			box.callbackPurchase = delegate (UICookingGadgetBox box2) {
				UtensilioItemSelected((Cocina_utensilio_data)box2.purchaseObject, box2);
			};

			utensilioItemBoxList.Add(box);
			yield return null;
		}

		yield return null;
		loading.SetActive(false);


		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.ResetPanel();
			if (utensilioItemBoxList.Count > 0)
				GamepadGUIController.instance.SetFirstItem(utensilioItemBoxList[0].button); 
		}
		else
			Debug.LogError("GamepadGUIController NULL! en " + ((GameObject)this.gameObject).name);


	}

	public void KillAux(GameObject destrozado)
	{
		GameObject.Destroy(destrozado);
	}


	private void UtensilioItemSelected(Cocina_utensilio_data utensilio, UICookingGadgetBox go)
	{
		// Checks the desk level against Min_cooking_desk first, then the card's discounted price
		// against money. Either failure aborts, and it shows an alert only when no popup is open
		// and no tutorial is active.
		long deskLevel = UtensilioDAO.GetDeskLevel();
		if (deskLevel < utensilio.Min_cooking_desk)
		{
			if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
			{
				UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_shop_tool_no_desk_full_text"));
			}
			return;
		}

		if (go.price > Game.instance.GetEngine().Money)
		{
			//mostrar popup de que no tenemos dinero
			if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
			{
				UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
			}
			return;
		}
		//Compra realizada
		Game.instance.GetEngine().purchaseUtensilio(utensilio, go.price);
		// Rebuilds every card so the bought one switches to the owned state.
		FillUtensilios();
		SoundManager.playSound("tienda_comprar");        
    }

	public void OnUtensiliosPurchaseClicked()
	{
		Debug.LogError("NO CART AVAILABLE");
	}

	private UICookingGadgetBox GetUtensilioItemBox()
	{
		// Clones the template card under trConsolesContent, keeping its local layout, and
		// activates it in case the template is inactive.
		GameObject go = Instantiate(this.originalGadgetItemBox.gameObject) as GameObject;
		go.transform.SetParent(this.trConsolesContent, false);
		go.SetActive(true);
		return go.GetComponent<UICookingGadgetBox>();
	}
}
