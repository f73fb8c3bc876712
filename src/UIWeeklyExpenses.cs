/*
 * Weekly expenses screen. FillData shows the current house's rent, fills up to four collaborator
 * slots with name, salary and photo, marks the remaining slots as locked, and totals salaries plus
 * rent. In fills the data, runs the callback and subscribes the Money HUD option and the cancel
 * input, both of which close the screen. OnDisable removes those subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWeeklyExpenses : UIGenericScreen
{
    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnHUDOption -= this.OnHUDOption;
        InputEventManager.OnCancel -= this.OnButtonClose;
    }

    protected override void FillData()
    {
        base.FillData();
        // While the game is loading, only the base data is filled, and the house and collaborator
        // fields keep their previous values.
        if (Game.instance.loading)
        {
            return;
        }
        int currentHouse = Game.instance.GetEngine().current_house;
        this.houseName.text = LocaleManager.getLiteral("_title_casa_" + currentHouse);
        this.housePrice.text = LocaleManager.formatMoney((float)HouseData.alquiler[currentHouse], 0);
        // A house without a matching sprite keeps the previous image.
        if (currentHouse < this.spriteHomes.Length)
        {
            this.houseImage.sprite = this.spriteHomes[currentHouse];
        }
        float salaryTotal = 0f;
        int slotIndex = 0;
        // The collaborator whose ID matches the player's own youtuber is skipped, and each other
        // collaborator takes the next slot in order. infoColabs needs at least four entries, and
        // at most four such collaborators fit.
        foreach (YoutuberController youtuberController in Engine.Get().collaborators.Get())
        {
            if (youtuberController.GetID() != Engine.Get().youtuber.GetID())
            {
                this.infoColabs[slotIndex].unavailablePanel.SetActive(false);
                this.infoColabs[slotIndex].availablePanel.SetActive(true);
                this.infoColabs[slotIndex].colabsName.text = youtuberController.name;
                float collaboratorSalary = Engine.Get().collaborators.GetCollaboratorSalary(youtuberController.GetID());
                salaryTotal += collaboratorSalary;
                this.infoColabs[slotIndex].colabsSalary.text = LocaleManager.formatMoney(collaboratorSalary, 0);
                // The photo callback uses a copy of the slot index taken here, so even if it runs
                // after the loop it writes to this collaborator's slot.
                int slot = slotIndex;
                Game.instance.youtubeGen.GetPhoto(youtuberController, delegate(Sprite s, UnityEngine.Object data)
                {
                    this.infoColabs[slot].colabsImage.sprite = s;
                }, null);
                slotIndex++;
            }
        }
        // Each empty slot shows as locked and names the house that unlocks it, which is slot index
        // plus two: with one collaborator, slots 1 to 3 name houses 3, 4 and 5.
        while (slotIndex < 4)
        {
            this.infoColabs[slotIndex].unavailablePanel.SetActive(true);
            this.infoColabs[slotIndex].availablePanel.SetActive(false);
            int unlockHouse = slotIndex + 2;
            this.infoColabs[slotIndex].unlock_text.text = LocaleManager.getLiteral("_unlocks_at_house", "house", LocaleManager.getLiteral("_title_casa_" + unlockHouse));
            slotIndex++;
        }
        this.salaryTotals.text = LocaleManager.formatMoney(salaryTotal, 0);
        // Example: salaries of 300 and a rent of 500 show a total of 800.
        this.totalExpenses.text = LocaleManager.formatMoney(salaryTotal + HouseData.alquiler[currentHouse], 0);
    }

    public void OnHUDOption(UIGame.HUDOptions op)
    {
        if (op == UIGame.HUDOptions.Money)
        {
            this.OnButtonClose();
        }
    }

    public void OnButtonClose()
    {
        // Closing is skipped while GamepadGUIController reports InItem for this screen.
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(base.gameObject))
        {
            return;
        }
        // When the screen was opened from the HUD menu, closing it returns to the box options.
        if (UIController.instance.uiGame.fromMenuHud)
        {
            UIController.instance.uiGame.ShowBoxOptions();
        }
        this.Out(null);
    }

    public override void In(UIGenericScreen.delegate_InFinished callback)
    {
        base.In(callback);
        this.FillData();
        if (callback != null)
        {
            callback();
        }
        // Each call to In subscribes again, so every In must be paired with an OnDisable to keep a
        // single handler.
        InputEventManager.OnHUDOption += this.OnHUDOption;
        InputEventManager.OnCancel += this.OnButtonClose;
    }

    public override void Out(UIGenericScreen.delegate_OutFinished callback)
    {
        // base.Out gets no callback; the given callback is invoked directly right here.
        base.Out(null);
        if (callback != null)
        {
            callback();
        }
    }

    public Sprite[] spriteHomes;

    public Text houseName;

    public Image houseImage;

    public Text housePrice;

    public Text salaryTotals;

    public Text totalExpenses;

    public UIWeeklyExpenses.InfoColab[] infoColabs;

    [Serializable]
    public struct InfoColab
    {
        public GameObject unavailablePanel;

        public GameObject availablePanel;

        public Text colabsName;

        public Text colabsSalary;

        public Image colabsImage;

        public Text unlock_text;
    }
}
