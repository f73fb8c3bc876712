/*
 * Offers a fridge menu that can eat, open the food shop, or eat one of up to four owned foods, and
 * maps the picked id back to an order on the first player. The food list fetched while building
 * the menu is kept in a field so that the callback can resolve ids of 100 and above.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFreezer : TActionObject
{
    public GameObject prefabDish;
    public GameObject prefabDrink;
    private DAO.Food_datas foods;

    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("freezer");
    }

    public override void ClickedObject(Vector3 world)
    {
        if (!Engine.Get().IsSelectedYoutuberInteractable())
            return;

        base.ClickedObject(world);

        if (!canDoClick)
            return;

        List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();

        if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreNevera))
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Eat"), 0));
        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.FoodShop))
        {
            if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreTiendaComida))
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("buy_food"), 1));
        }

        if (!Game.instance.GetEngine().tutorial.istutorialActive)
        {
            // Outside the tutorial, at most four foods with an owned count above zero are listed;
            // each id uses the food's position x in the full list, so skipped foods leave gaps.
            // Example: counts [0, 2, 1] yield ids 101 and 102.
            int encontrados = 0;
            foods = FoodDAO.GetOwnedFoods();
            for (int x = 0; x < foods.Count; x++)
            {
                if (encontrados < 4)
                {
                    if (FoodDAO.getNumOwned(foods[x].Id) > 0L)
                    {
                        encontrados++;
                        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral(foods[x].Name), 100 + x));
                    }
                }
            }
        }
        UISpawner.CreateMenu(world, items.ToArray(), new UICircularMenu.OnItemClicked(OnActionClicked), this);
    }


    void OnActionClicked(int index)
    {
        NotClickedObject();

        if (index == -1)
            return;

        if (index == 0)
        {
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Eat, Game.instance.player[0], this));
        }
        else if (index == 1)
        {
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Food;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
        }
        else if (index >= 100)
        {
            // foods stays null until a menu has been built outside the tutorial.
            if (foods == null)
                return;

            int foodIndex = index - 100;

            if (foodIndex >= 0 && foodIndex < foods.Count)
            {
                // The chosen food and autoEat are set on the player before queuing the eat order,
                // which also carries the food.
                Game.instance.player[0].foodToEat = foods[foodIndex];
                Game.instance.player[0].autoEat = true;

                Game.instance.player[0].EnqueueAction((new OrderQueue(EOrderActions.OA_Eat, Game.instance.player[0], this, foods[foodIndex])));

                // Eating bread adds one to the NumBreads statistic.
                if (foods[foodIndex].Id == (int)FoodData.TYPE.BREAD)
                    Statistics.UpdateStats("NumBreads", 1);
            }
        }
    }
}
