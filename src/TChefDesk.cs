/*
 * Chef desk built on the generic utensil object. Clicks need an interactable selected youtuber and
 * canDoClick. During the tutorial the menu is empty; otherwise it lists the pantry, the ingredient
 * shop and the utensil shop. A pick either shows the pantry popup or sets which store opens and
 * queues a shop order for the first player.
 */
using System.Collections.Generic;
using UnityEngine;

public class TChefDesk : TGenericUtensilio
{
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("chef_desk");
    }

    public override void ClickedObject(Vector3 world)
    {
        if(!Engine.Get().IsSelectedYoutuberInteractable())
        {
            return;
        }

        base.ClickedObject(world);
        if(!canDoClick) { return; }
        List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();

        // Ids 1, 2 and 3 match the branches in OnActionClicked; both shop entries pass true as the
        // third argument.
        if (!Engine.Get().tutorial.istutorialActive)
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_company_type_Ingredientes"), 1));
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_buy_ingredients"), 2, true));
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("update_pc"), 3, true));
        }

       
        UISpawner.CreateMenu(world, items.ToArray(), OnActionClicked, this);
    }

    public override bool CheckOutline()
    {
        // This is the base check plus no outline at all while the tutorial is active, which
        // matches the empty menu.
        if (Engine.Get() != null && !Engine.Get().IsSelectedYoutuberInteractable() || (!canDoClick || Engine.Get().tutorial.istutorialActive))
        {
            return false;
        }

        return true;
    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();
        if (index == -1) { return; }

        if(index == 1)
        {
            UIController.instance.ShowScreen(UIController.EPopup.Despensa);
        }
        else if(index == 2)
        {
            UIController.instance.HideAllScreens();
            // The static store choice is set before the shop order is queued; branch 3 does the
            // same for utensils.
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Ingredients;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
        }
        else if(index == 3)
        {
            UIController.instance.HideAllScreens();
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Utensilios;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
        }
    }
}
