/*
 * Lists the foods the youtuber can eat now, as cloned UIFreezerItemBox entries with hunger and
 * energy previews: endless foods first, then store foods with a positive owned quantity. FillData
 * rebuilds the whole list on every In. cancelAction ties the screen to the player's pending
 * action: closing without pressing a food cancels that action, and pressing one lets it go ahead.
 * Alt1 jumps to the food shop and cancel closes the screen; the tutorial blocks both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DAO;

public class UIFoodScreen : UIGenericScreen, IScrollable
{
    public UIFreezerItemBox origianlBoxItem;
    public Transform trContent;
    public Button shopButton;

    /// <summary>
    /// A flag to indicate the creation of a queueOrder produced by the GUI produce a false callback when the action is canceled and clear when the action is triggered
    /// Should be also cleared when the shop is closed, because only should be interpreted when the shop is open (not becouse of changes in channels or by tutorial)
    /// </summary>
    bool cancelAction;

    /// <summary>
    /// Boxes currently shown; each FillData destroys them and clears the list first.
    /// </summary>
    List<UIFreezerItemBox> shownItems = new List<UIFreezerItemBox>();

    void OnEnable()
    {
        // Alt1 is attached on enable and removed in OnDisable, while OnCancel is attached in In.
        InputEventManager.OnAlt1 += OnButtonStore;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= OnButtonClose;
        InputEventManager.OnAlt1 -= OnButtonStore;
    }

    /// <summary>
    /// Set once a box has gamepad focus, so that only the first interactable box is focused.
    /// </summary>
    bool firstAdded;

    protected override void FillData()
    {
        // Nothing is rebuilt while the game is loading.
        if (Game.instance.loading)
            return;

        firstAdded = false;

        // Set on every fill; a click on any food box clears it, and Out cancels the player's
        // current action only while it is still set.
        cancelAction = true;

        foreach (var go in shownItems)
        {
            Destroy(go.gameObject);
        }
        
        shownItems.Clear();



        // Endless foods pass -1 as quantity, which FillBox shows as unlimited.
        foreach (var food in FoodDAO.GetEndlessFoods())
        {
            //Quantity -1 value used as flag to indicate unlimited quantity for endless food
            shownItems.Add(FillBox(food, -1));
        }

        //__________________________

        Food_datas foodsStore = FoodDAO.GetStoreFoods();
        Food_owneds foodsOwned = FoodDAO.GetOwneds();

        foreach (Food_data fd in foodsStore)
        {
            int fo = 0;
            // The owned quantity is looked up by food id; foods not owned, or with none left, get
            // no box, so from here FillBox only receives -1 or a positive count.
            Food_owned fOwn = foodsOwned.Find((Food_owned o) =>
            {
                return o.Id_food == fd.Id;
            });

            if (fOwn != null)
                fo = (int)fOwn.Quantity;

            if (fo > 0)
            {
                shownItems.Add(FillBox(fd, fo));
            }
        }

        // tutorial event, open nevera
        Game.instance.GetEngine().tutorial.CompleteObjective(TutorialState.EObjective.AbreNevera);

        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.FoodShop))
            shopButton.gameObject.SetActive(true);
        else
            shopButton.gameObject.SetActive(false);
    }

    public UIFreezerItemBox FillBox(Food_data data, int q)
    {
		UIFreezerItemBox fib = GetBoxItem();
        fib.title.text = LocaleManager.getLiteral(data.Name);
        fib.itemImg.sprite = FoodDAO.GetFoodSprite(data);
        // Quantities are shown out of 10: q = 3 gives 3/10, and a negative q shows the localized
        // unlimited text.
        fib.num.text = (q < 0) ? LocaleManager.getLiteral("unlimited") : (q+ "/" + 10);

        if(q == 0)
        {
            fib.btn.interactable = false;
        }
        else
        {
            fib.btn.interactable = true;
        }

        // GamepadGUIController
        if(fib.btn.interactable && !firstAdded && GamepadGUIController.instance != null)
        {
            // The first interactable box becomes the gamepad's starting item.
            GamepadGUIController.instance.SetFirstItem(fib.btn);
            firstAdded = true;
        }

        // During the tutorial only foods of Type 2 stay pressable.
        if(Game.instance.GetEngine().tutorial.istutorialActive && data.Type != 2)
        {
            fib.btn.interactable = false;
        }

        fib.food = data;

        YoutuberController youtuber = Game.instance.GetEngine().GetSelectedYoutuber();

		// The second slider previews hunger after eating, which is current hunger plus the reward:
		// 40 and 25 give 65.
		fib.currentHungrySlider.value = youtuber.hunger;
        fib.addHungrySlider.value = youtuber.hunger + data.Hunger_reward;
        fib.hungryValue.text = "+" + data.Hunger_reward;

        // Pressing a food clears cancelAction, so Out leaves the eating action in place.
        fib.btn.onClick.AddListener(() =>
            {
                cancelAction = false;
            }
        );

        if (data.Energy_reward > 0)
        {
            fib.energyGo.SetActive(true);

            fib.currentEnergySlider.value = youtuber.energy;
            fib.addEnergySlider.value = youtuber.energy + data.Energy_reward;

            fib.energyValue.gameObject.SetActive(true);
            fib.energyValue.text = "+" + data.Energy_reward;
        }
        else
        {
            fib.energyValue.gameObject.SetActive(false);
            fib.energyGo.SetActive(false);
        }

        // Both value labels end up hidden whichever branch ran above.
        fib.hungryValue.gameObject.SetActive(false);
        fib.energyValue.gameObject.SetActive(false);

        return fib;
    }

    public void OnButtonClose()
    {
	    // Cancel is left to the gamepad controller while it is inside an item, and ignored during
	    // the tutorial; otherwise the screen closes and the player's current action is set to
	    // none.
	    if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
	    {
		    return;
	    }

        if (Game.instance.GetEngine().tutorial.istutorialActive)
        {
            return;
        }

        Out();
        Game.instance.player[0].currentAction = EPlayerActions.PA_None;
    }

    #region IScrollable implementation

    public void ScrollDown()
    {

    }

    public void ScrollUp()
    {

    }
    #endregion

    public override void In(delegate_InFinished callback = null)
    {
        base.In(null);

        FillData();

        if (callback != null)
        {
            callback();
        }

		InputEventManager.OnCancel += OnButtonClose;
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out(null);

        //Only interpret this if no disable scene is loading (change of channel or change of scene)
        if (!Game.instance.loading && cancelAction && Game.instance.player[0].currentOrderQueue != null)
        {
            // A close without a food press cancels the queued action, unless a load is in progress
            // or no order is queued.
            Game.instance.player[0].CancelCurrentAction(-1);
        }

        if (callback != null)
        {
            callback();
        }
    }

    private UIFreezerItemBox GetBoxItem()
    {
        // Each clone is parented to the content transform, its local position is reset and its
        // scale forced to one.
        GameObject box = Instantiate(origianlBoxItem.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        box.transform.SetParent(trContent);
        box.transform.localPosition = Vector3.zero;
        box.transform.localScale = Vector3.one;
        box.SetActive(true);

        return box.GetComponent<UIFreezerItemBox>();
    }

    public void OnButtonStore()
    {
        if (Game.instance.GetEngine().tutorial.istutorialActive)
        {
            return;
        }

        // The current action is cancelled before closing; then the shop order is queued with the
        // food store preselected through the static directOpenStore.
        Game.instance.player[0].CancelCurrentAction(-1);
        Out();
        UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Food;
        Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
    }
}
