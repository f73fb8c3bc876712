/*
 * Wardrobe mirror offering a change of appearance and sometimes a clothes shop. Clicks need an
 * interactable selected youtuber and canDoClick. Changing appearance queues the order on this
 * object, completes the change-clothes tutorial objective and removes this object's tutorial
 * outline. Buying clothes sets the clothing store to open and queues a shop order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TClothCloset : TActionObject
{
    List<string> actions;

    public override void Start()
    {
        base.Start();
        literalName = LocaleManager.getLiteral("mirror");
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
        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_ChangeAppearance"), (int)ActionCloathCloset.ChangeAppearance));

        // The shop entry is hidden during the tutorial and until the ClothShop progress element is
        // reached.
        if(!Engine.Get().tutorial.istutorialActive && Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ClothShop))
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("buy_clothes"), (int)ActionCloathCloset.BuyClothCloset));
        }
        

        UISpawner.CreateMenu(world, items.ToArray(), OnActionClicked, this);
        
    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();
        if (index == -1) { return; }

        if (index == (int)ActionCloathCloset.ChangeAppearance)
        {
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_ChangeAppearance, Game.instance.player[0], this));
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CambiarRopa);
            // Uses the OutlineObject that the base Start adds to non-player objects.
            OutlineObject outlineComponent = GetComponent<OutlineObject>();
            outlineComponent.DisableTutorialOutline();

            return;
        }

        if(index == (int)ActionCloathCloset.BuyClothCloset)
        {
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Clothing;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
            return;
        }
        
    }
}
