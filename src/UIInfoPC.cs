/*
 * Shows the parts of one computer group together with its damage and speed, and offers a repair
 * and a trip to the tech shop. FillData reads the owned items of groupPC. The model-0 item feeds
 * the main panel, health bar and speed text, and every other item fills the next ItemData slot
 * with one star per model level. The repair price and the shop and repair buttons are then set
 * from the life-objective perk, tutorial state, progress and technician availability.
 * OnButtonRepair either queues a free repair by the player or pays and calls a technician, while
 * onButtonUpgrade cancels the video being made and queues a shop order at the same computer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DAO;
using System.Linq;

public class UIInfoPC : UIGenericScreen
{

    /// <summary>
    /// One slot for a non-main part. starsQuality holds the star images shown for its model level.
    /// </summary>
    [Serializable]
    public struct ItemData
    {
        public Text rendering;
        public Text title;
        public Image img;
        public Image[] starsQuality;
    }



    public Text mainTitle;
    public Text mainRendering;
    public Image mainImg;

    public ItemData[] itemsData;

    /// <summary>
    /// Computer group this screen describes. A value of -1 makes FillData do nothing, so it must be
    /// set before In.
    /// </summary>
    public int groupPC = -1;

    public Text pcspeed;
    public UICustomBar damage;
    public Button shopButton;
    public Button repairButton;
    public Text repairText;

    /// <summary>
    /// When set, closing returns to OriginScreen and restores videMaker as the engine's working
    /// video maker instead of calling Out.
    /// </summary>
    public bool fromOtherscreen;
    public UIController.EPopup OriginScreen;
    public VideoMaker videMaker;

    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= OnButtonClose;

    }


    protected override void FillData()
    {
        if (Game.instance.loading)
        {
            return;
        }

        if (this.groupPC == -1)
        {
            return;
        }

        DAO.Technology_items it_model0 = new DAO.Technology_items();
        it_model0.FillData(o => o.Model == 0);

        float damageVal = 0f;

        DAO.Technology_items items = TechnologyDAO.GetItemsOwneds(groupPC);

        int itemsDataIdx = 0;

        // Items are taken in the order the DAO returns them, and slots are filled in that order,
        // skipping the model-0 item.
        foreach(DAO.Technology_item it in items)
        {
            if(it.Model == 0)
            {
                this.mainImg.sprite = AssetsLoader.Instance.GetImage(it.Image_path).sprite;
                string modelName = ((TechonolgyItem.TYPE)it.Model).ToString().ToLower();
                mainTitle.text = LocaleManager.getLiteral("pc_" + modelName + "_name_" + (it.Model_level + 1));
                mainRendering.text = it.Reward_rendering + "" ;

                //GET DAMMAGE
                DAO.Technology_owneds items_ownes = new DAO.Technology_owneds();
                // The active owned record for this save, group and item. Its Health is treated as
                // a percentage and becomes the bar fraction; for example, 75 gives 0.75.
                items_ownes.FillData(o=> o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && o.Id_group == groupPC && o.Id_technology == it.Id);
                damageVal = (float)items_ownes[0].Health;
                this.damage.SetDoublePercent((float)damageVal / 100f, 0f);

                //PCSpeed
                this.pcspeed.text = LocaleManager.formatNumberShortMHz( Mathf.Max(1f, (it.Reward_rendering * 30f)) * 5f);
                continue;
            }

            string modelNameItem = ((TechonolgyItem.TYPE)it.Model).ToString().ToLower();
            // Parts beyond the available slots are skipped rather than indexed out of range.
            if(itemsDataIdx >= this.itemsData.Length)
            {
                continue;
            }
            this.itemsData[itemsDataIdx].img.sprite = AssetsLoader.Instance.GetImage(it.Image_path).sprite;
            this.itemsData[itemsDataIdx].title.text = LocaleManager.getLiteral("pc_" + modelNameItem + "_name_" + (it.Model_level+1));
            this.itemsData[itemsDataIdx].rendering.text = it.Reward_rendering + "";

            // Model_level is zero-based, so level 0 shows one star. All stars are hidden first so
            // a slot reused from an earlier fill loses its old stars.
            int stars = (int)it.Model_level + 1;

            foreach(Image im in this.itemsData[itemsDataIdx].starsQuality)
            {
                im.gameObject.SetActive(false);
            }
            for(int i = 0; i < stars; i++)
            {
                this.itemsData[itemsDataIdx].starsQuality[i].gameObject.SetActive(true);
            }

            itemsDataIdx++;
        }


        // Multiplier of 1 plus the ShopPrices perk value. The repair price is 20 times this, so a
        // perk value p gives 20*(1+p).
        float LifeObjective_ShopPercentReduction = (1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices));


        TComputer computer = (TComputer)Game.instance.tObjects.Find(item=>item is TComputer && (item as TComputer).group == this.groupPC);
        repairText.text = LocaleManager.getLiteral("repair");
        // A free repair shows no price.
        if (!computer.freeRepair())
            repairText.text += " ("+ LocaleManager.formatMoney(20f* LifeObjective_ShopPercentReduction) + ")";


        //SHOP BUTTON
        if (!Engine.Get().tutorial.istutorialActive && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.TechShop))
        {
            this.shopButton.interactable = true;
        }
        else
        {
            this.shopButton.interactable = false;
        }

        //Repair BUTTON
        bool noTechnicianYet = false;
        // Below 50% health, the repair button unlocks only if no friend is a technician and the
        // one-time technician flag is still false. During the tutorial it is always enabled.
        if (damageVal < 50f)
        {
            noTechnicianYet = Game.instance.friends.Find(f => f.isTechnician) == null && Engine.Get().unexpectedIntruders.oneTimeTechnician == false;
        }

        if (noTechnicianYet || Engine.Get().tutorial.istutorialActive)
        {
            this.repairButton.interactable = true;
        }
        else
        {
            this.repairButton.interactable = false;
        }

    }


    public void OnButtonClose()
    {

        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
        {
            return;
        }

        // Closing is blocked for the whole tutorial.
        if (Engine.Get().tutorial.istutorialActive)
            return;

        if (fromOtherscreen)
        {
            Game.instance.GetEngine().currentWorkingVideoMaker = this.videMaker;
            UIVideoCreativity uv = ((UIVideoCreativity)UIController.instance.GetScreen(OriginScreen));
            UIController.instance.ShowScreen(OriginScreen, null);
        }
        else
            Out();
    }

    /// <summary>
    /// Acts only outside the tutorial and once TechShop progress is reached. The working video and
    /// its youtuber's current action are cancelled first, the store type is set to Technology, and
    /// a shop order at this group's computer is queued.
    /// </summary>
    public void onButtonUpgrade()
    {
        if (Engine.Get().tutorial.istutorialActive)
            return;

        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.TechShop))
        {

            if(videMaker != null)
            {
                Engine.Get().CancelCurrentWorkingVideo(videMaker.data.Id_youtuber);
                Game.instance.GetPlayerFromId(videMaker.data.Id_youtuber).CancelCurrentAction();
            }

            Out();
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Technology;
            TComputer computer = (TComputer)Game.instance.tObjects.Find(item => item is TComputer && (item as TComputer).group == this.groupPC);
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0], computer));

        }
    }

    public void OnButtonRepair()

    {
        float LifeObjective_ShopPercentReduction = (1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices));

        TComputer computer = (TComputer)Game.instance.tObjects.Find(item => item is TComputer && (item as TComputer).group == this.groupPC);

        bool free =computer.freeRepair();

        // The charge is skipped during the tutorial and for free repairs. The amount is truncated
        // to int; for example, 20*1.17 = 23.4 charges 23.
        if (!Engine.Get().tutorial.istutorialActive && !free && !Engine.Get().SpendMoney((int)(20f* LifeObjective_ShopPercentReduction)))
        {

            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_no_money_repair_title"),
                LocaleManager.getLiteral("_no_money_repair_desc"),
               Narrativa.GetYoutuberController(),
               null,
                0f);
            return;
        }

        // A free repair sends player 0 to trStartRepair and counts toward the mis_repair_pc
        // mission. A paid one makes a technician appear at this computer.
        if (free)
        {
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Repair, Game.instance.player[0], computer, computer.trStartRepair.position));
            Engine.Get().missions.SetProgressByObjective("mis_repair_pc", 1);
        }
        else
            Game.instance.GetEngine().unexpectedIntruders.MakeTechnicianAppearence(computer);

       

        Out();

        // The tutorial objective and post-tutorial step are reported after every repair that gets
        // past the money check, whether or not the tutorial is active.
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Reparar2);
        Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Reparar);
    }

    /// <summary>
    /// OnCancel is added on each In and removed in OnDisable.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In();
        FillData();
        if (callback != null) callback();

        InputEventManager.OnCancel += OnButtonClose;
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        if (callback != null) callback();

    }
}
