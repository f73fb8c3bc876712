/*
 * Turns stored delivery records into delivery items that are shown one at a time and then
 * completed. SetDeliveries loads the pending records into dailyDeliveries. While nothing is
 * showing, Update takes the first record whose day has arrived, converts it with GetItem and hands
 * it to ShowExpress. ShowExpress sets currentItem and isShowing and marks the purchase as
 * delivered. FinishDelivery must come after that, because it reads currentItem: it completes the
 * record, refreshes the affected scene objects, reloads the list and clears the showing state, so
 * the next Update can pick the next delivery.
 */
using DAO;
using System;
using UnityEngine;
using System.Collections.Generic;

public class DeliverySystem
{
    /// <summary>
    /// GetDeliveryTime returns this constant unchanged; nothing in this class changes it.
    /// </summary>
    private const float timePresent = 0.2f;

    public int state;
    public bool isShowing;
    /// <summary>
    /// Replaced wholesale by SetDeliveries; Update also removes a record from it as soon as that
    /// record starts showing.
    /// </summary>
    public DAO.Delivery_datas dailyDeliveries = new DAO.Delivery_datas();
    /// <summary>
    /// Set only by ShowExpress and read by FinishDelivery; FinishDelivery and ResetNotOpened set it
    /// back to null.
    /// </summary>
    public DeliverySystem.Item currentItem;

    public DeliverySystem()
    {
        isShowing = false;
        state = 0;
    }

    /// <summary>
    /// Resets only the showing flags; dailyDeliveries and currentItem are left as they are, so
    /// SetDeliveries is still needed to load records.
    /// </summary>
    public void Init()
    {
        isShowing = false;
        state = 0;                  
    }

    public float GetDeliveryTime()
    {
        return timePresent;
    }

    public void Update()
    {
        // Outside the house nothing is picked, and due deliveries wait in the list.
        if (!Loader.IsInHouse()) return;
        if (!isShowing)
        {
            if (dailyDeliveries.Count > 0)
            {
                // Find returns the first match in list order, not the earliest day: with current
                // day 5 and records for days 7, 3, 5 in that order, the day-3 record is chosen.
                Delivery_data delivery = dailyDeliveries.Find(o => o.Delivery_day <= Engine.Get().current_day);
                if (delivery != null)
                {
                    // Removing the record before showing it keeps the next Update from picking it
                    // again; if ShowExpress then finds no box, the record stays out of the list
                    // until SetDeliveries reloads it.
                    dailyDeliveries.Remove(delivery);
                    Item item = GetItem(delivery);
                    ShowExpress(item);
                }              
            }
        }
    }

    private Item GetItem(Delivery_data delivery)
    {
        Item itemDelivery = new Item();
        itemDelivery.id_delivery = (int)delivery.Id;

        // The stored numeric Type is cast straight to the enum, so Type 2 maps to GAME with
        // Reference_id1 as the game and Reference_id2 as the edition.
        switch ((Item.TYPE)delivery.Type)
        {
            case Item.TYPE.CONSOLE:
                itemDelivery.type = Item.TYPE.CONSOLE;
                itemDelivery.referenceDataConsole = (GamingPlatformDAO.GamingPlatform)delivery.Reference_id1;
                itemDelivery.referenceConsoleGroup = (int)delivery.Reference_id2;
                break;
            case Item.TYPE.DECORATION:
                itemDelivery.type = Item.TYPE.DECORATION;
                itemDelivery.referenceDataDeco = (int)delivery.Reference_id1;
                break;
            case Item.TYPE.GAME:
                itemDelivery.type = Item.TYPE.GAME;               
                itemDelivery.referenceDataGame = (int)delivery.Reference_id1;
                itemDelivery.referenceDataGameEditon = (int)delivery.Reference_id2;                
                break;
            case Item.TYPE.TECH:
                itemDelivery.type = Item.TYPE.TECH;
                itemDelivery.referenceDataTech = (int)delivery.Reference_id1;
                itemDelivery.referenceDataTechGroup = (int)delivery.Reference_id2;
                break;
            case Item.TYPE.INSTRUMENT:
                itemDelivery.type = Item.TYPE.INSTRUMENT;
                itemDelivery.referenceInstrument = (int)delivery.Reference_id1;
                break;
            case Item.TYPE.SONG:
                itemDelivery.type = Item.TYPE.SONG;
                itemDelivery.referenceSong = (int)delivery.Reference_id1;
                break;
            case Item.TYPE.RECETA:
                itemDelivery.type = Item.TYPE.RECETA;
                itemDelivery.referenceReceta = (int)delivery.Reference_id1;
                break;
            case Item.TYPE.UTENSILIO:
                itemDelivery.type = Item.TYPE.UTENSILIO;
                itemDelivery.referenceUtensilio = (int)delivery.Reference_id1;
                break;
            // An unknown Type leaves type at its default, DECORATION (0), with only id_delivery
            // filled in.
            default:
                break;
        }

        return itemDelivery;
    }

    public void FinishDelivery()
    {
        Delivery_data item = null;
        try
        {
            // If currentItem is null, this throws; the catch below logs it, and the list is still
            // reloaded and the state cleared.
            item = DeliveryDataDAO.CompleteDelivery(currentItem.id_delivery);
            if (item != null) dailyDeliveries.Remove(item);

            // The games shelf is rebuilt for recipes, songs, games and consoles, but only when a
            // shelf exists.
            if (currentItem.type == Item.TYPE.RECETA || currentItem.type == Item.TYPE.SONG || currentItem.type == Item.TYPE.GAME || currentItem.type == Item.TYPE.CONSOLE)
            {
                if (Engine.Get().gamesShelf != null)
                {
                    Engine.Get().gamesShelf.InitShelves();
                }
            }
            
            if (currentItem.type == Item.TYPE.CONSOLE)
            {
                Engine.Get().objectsLoader.ReUpdateConsoles();
            }
            else if (currentItem.type == Item.TYPE.DECORATION)
            {
                CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel,100, "CardDecoration");
            }
            else if (currentItem.type == Item.TYPE.TECH)
            {
                Technology_item tech = DAOExcel.Technology_item.getByid((long)currentItem.referenceDataTech);
                // Model 0 repairs the computer whose group matches the delivered tech group; model
                // 8 passes Model_level, as a mobile id, to the narrative event; any other model
                // does nothing more.
                if (tech.Model == 0)
                {
                    TObject TObjectComputer = Game.instance.tObjects.Find(o => o is TComputer && ((TComputer)o).group == currentItem.referenceDataTechGroup);
                    if (TObjectComputer != null)
                    {
                        ((TComputer)TObjectComputer).Repair();
                    }
                }
                else if (tech.Model == 8)
                {
                    TechnologyDAO.EMobiles id = (TechnologyDAO.EMobiles)tech.Model_level;
                    Engine.Get().narrativa.OnConfigureMobileEvent(id);
                }
            }
            else if (currentItem.type == Item.TYPE.INSTRUMENT)
            {
                // Find returns the first matching instrument, or null if none is in the scene, and
                // the result is passed on as it is.
                TGenericInstrument TObjecIntrument = (TGenericInstrument)Game.instance.tObjects.Find(i => i is TGenericInstrument && (int)(i as TGenericInstrument).instrument == currentItem.referenceInstrument);
                Engine.Get().objectsLoader.ReUpdateInstrument(TObjecIntrument);
            }
            else if (currentItem.type == Item.TYPE.UTENSILIO)
            {
                TGenericUtensilio TObjecCocinaUtensilio = null;
                // The loop has no break, so if several utensils match, the last one in tObjects is
                // refreshed.
                foreach (TObject tObject in Game.instance.tObjects)
                {
                    if (tObject is TGenericUtensilio)
                    {
                        int referenceUtensilio = (int)(tObject as TGenericUtensilio).utensilio;
                        if (referenceUtensilio == currentItem.referenceUtensilio)
                        {
                            TObjecCocinaUtensilio = (TGenericUtensilio)tObject;
                        }
                    }
                }
                if (TObjecCocinaUtensilio != null)
                {
                    Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(TObjecCocinaUtensilio, true);
                }
            }

        }
        catch (Exception e){
            Debug.Log("PETE DEVELOPER BoxPresent.cs FinishDelivery() -> "+e.Message);
            Debug.Log("PETE DEVELOPER BoxPresent.cs FinishDelivery() -> "+e.StackTrace);
        }

        // Reloading here also replaces the local removal above with the stored list.
        SetDeliveries();

        isShowing = false;
        currentItem = null;
    }

    private void ShowExpress(Item item)
    {
        // With no box, nothing is shown and isShowing stays false, so Update is free to pick
        // another due record.
        if (Game.instance.box != null)
        {
            currentItem = item;
            state = 0;
            isShowing = true;
            Game.instance.box.MakeAppear();

            // Only consoles, games, tech, decorations, songs and recipes get a Delivered state
            // here; instruments and utensils are handled only in FinishDelivery.
            if (item.type == Item.TYPE.CONSOLE)
            {
                GamingPlatformDAO.setPlatformOwnedState((int)item.referenceDataConsole, StoreDAO.PuchaseState.Delivered);
            }
            else if (item.type == Item.TYPE.GAME)
            {
                GamingGamesOwnedDAO.setGameOwnedState(item.referenceDataGame, StoreDAO.PuchaseState.Delivered);
            }
            else if (item.type == Item.TYPE.TECH)
            {
                TechnologyDAO.SetTechOwnedState(item.referenceDataTech, StoreDAO.PuchaseState.Delivered, item.referenceDataTechGroup);
            }
            else if (item.type == Item.TYPE.DECORATION)
            {
                DecorationDAO.SetDecoState(item.referenceDataDeco, StoreDAO.PuchaseState.Delivered);
            }
            else if (item.type == Item.TYPE.SONG)
            {
                MusicSongsOwnedDAO.setSongOwnedState(item.referenceSong, StoreDAO.PuchaseState.Delivered);
            }
            else if (item.type == Item.TYPE.RECETA)
            {
                CocinaRecetaOwnedDAO.SetRecetaOwnedState(item.referenceReceta, StoreDAO.PuchaseState.Delivered);
            }
        }
    }

    public void SetDeliveries()
    {
        // Runs first, so the reset Delivered values are saved before GetNotDelivered reads the
        // records again.
        ResetNotOpened();
        dailyDeliveries = DeliveryDataDAO.GetNotDelivered();
    }

    private void ResetNotOpened()
    {
        Delivery_datas delivered = DeliveryDataDAO.GetDeliveriesNotOpened();
        // The box is reset before the flags are cleared, so an item that was showing but never
        // finished is dropped from the scene.
        if (Game.instance.box != null) Game.instance.box.ResetBox();
        foreach (Delivery_data item in delivered)
        {
            item.Delivered = 0;
            item.Save();
        }
        isShowing = false;
        currentItem = null;
        state = 0;
    }

    public class Item
    {
        /// <summary>
        /// These values must match the numeric Type stored in delivery records, because GetItem
        /// casts that number directly.
        /// </summary>
        public enum TYPE
        {
            DECORATION =0,
            TECH =1,
            GAME = 2,
            CONSOLE = 3,
            INSTRUMENT = 4,
            SONG = 5,
            UTENSILIO = 6,
            RECETA = 7
        }

        public TYPE type;
        public int referenceDataDeco;
        public int referenceDataTech;
        public int referenceDataTechGroup;
        public GamingPlatformDAO.GamingPlatform referenceDataConsole;
        public int referenceDataGame;
        public int referenceDataGameEditon;
        public int referencePCGroup;
        public int referenceConsoleGroup;
        public int referenceInstrument;
        public int referenceSong;
        public int referenceReceta;
        public int referenceUtensilio;
        public int id_delivery;
    }
}
