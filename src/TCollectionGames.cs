/*
 * Game shelf. Each click rebuilds a shared item list. It adds a collection entry when the
 * select-collaborator objective is inactive and the shelf has initialized game boxes, and a shop
 * entry outside the tutorial. Collection picks a PC group, clears the pending-multiplayer flag,
 * queues a collection order for the selected youtuber and completes the shelf objective. Shop
 * opens the games store through a shop order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TCollectionGames : TActionObject
{
    public Transform trDestiny;
    List<EOrderActions> actions;
    List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();

    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("collection_games");

        if (!trDestiny)
            trDestiny = transform;
    }

    public override void ClickedObject(Vector3 world)
    {
        base.ClickedObject(world);
        if(!canDoClick) { return; }

        items.Clear();
        // With no entries added, the menu opens empty.
        if (!Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador) && Engine.Get().gamesShelf.GetInitializedGameBoxesNumber() > 0)
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Collection"), (int)OptionConsoleGame.Collection, true));
        }
        if (!Engine.Get().tutorial.istutorialActive)
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Shop"), (int)OptionConsoleGame.Shop, true));
        }
       

        UISpawner.CreateMenu(world, items.ToArray(), (int index) =>
        {
            NotClickedObject();

            if(index == (int)OptionConsoleGame.Collection)
            {
                OutlineObject outlineComponent = gameObject.GetComponent<OutlineObject>();
                outlineComponent.DisableTutorialOutline();

                // First choice: the closest computer to the selected player that is not in use, is
                // free for that player and belongs to a complete PC group.
                TComputer pcAvaliable = (TComputer)Game.instance.GetCloser(Game.instance.GetSelectedPlayerStateManager(), typeof(TComputer), (TObject obj) => { return !obj.isBeingUsed && Game.instance.IsComputerFree((TComputer)obj, Game.instance.GetSelectedPlayerStateManager()) && Game.instance.IsPCGroupComplete((obj).GetGroup()); });

                if(pcAvaliable == null)
                {
                    // Fallback: the closest computer in any complete group, even if it is busy.
                    pcAvaliable = (TComputer)Game.instance.GetCloser(Game.instance.GetSelectedPlayerStateManager(), typeof(TComputer), (TObject obj) => { return Game.instance.IsPCGroupComplete((obj).GetGroup()); });
                }

                // The chosen computer's group is stored as the UI's selected PC group before the
                // order is queued.
                UIController.instance.pc_group_selected = pcAvaliable.GetGroup();
                UIGamesCollection.MultiplayerGamePending = false;

                Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], this, Engine.Get().youtuberSelected));
                Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estanteria);
            }
            else if(index == (int)OptionConsoleGame.Shop)
            {
                UIController.instance.HideAllScreens();
                UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Games;
                Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
            }
      
        }, this, null, null);
    }
}
