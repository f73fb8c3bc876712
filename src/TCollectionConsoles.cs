/*
 * Console shelf with collection and shop entries. After canDoClick passes, each click clears the
 * shared items list and refills it. The menu callback closes the menu, then either queues a
 * collection order on this shelf or opens the consoles store through a shop order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TCollectionConsoles : TActionObject
{
    List<EOrderActions> actions;
    /// <summary>
    /// Kept between clicks, which is why ClickedObject clears it before each rebuild.
    /// </summary>
    List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();
    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("collection_consoles");
    }

    public override void ClickedObject(Vector3 world)
    {
        base.ClickedObject(world);
        if(!canDoClick) { return; }

        items.Clear();
        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Collection_consoles"), (int)OptionConsoleMenu.Collection, true));
        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Shop"), (int)OptionConsoleMenu.Shop, true));
        // Any other index, including -1, only closes the menu.
        UISpawner.CreateMenu(world, items.ToArray(), (int index) =>
        {
            NotClickedObject();

            if(index == (int)OptionConsoleMenu.Collection)
            {
                Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], this));
            }
            else if(index == (int)OptionConsoleMenu.Shop)
            {
                UIController.instance.HideAllScreens();
                UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Consoles;
                Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
            }

        }, this, null, null);
    }
}
