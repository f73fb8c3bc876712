/*
 * Music shelf whose circular menu always offers the song collection and may add continuing a music
 * video and the shop; the chosen index becomes an order for player 0.
 */
using System.Collections.Generic;
using UnityEngine;
using static UICircularMenu;

public class TMusicShelf : TActionObject
{
    public Transform trDestiny;

    public override void Start()
    {
        base.Start();
        literalName = LocaleManager.getLiteral("music_shelf");
    }
    public override void ClickedObject(Vector3 world)
    {
        if (!Engine.Get().IsSelectedYoutuberInteractable()) { return; }
        base.ClickedObject(world);
        if (!canDoClick) { return; }

        var options = new List<MenuData>();
        options.Add(new MenuData(LocaleManager.getLiteral("_open_music_collection"), 0));
        // Continue appears only with a music channel, outside the SeleccionarColaborador
        // objective, with a working video and no OA_CreateVideo order already queued.
        if (ChannelDAO.getChannel(ChannelDAO.ChannelType.Music) != null && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
        {
            var tempVideo = Engine.Get().GetMyYoutuberWorkingVideo();
            if (tempVideo != null && !Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_CreateVideo))
            {
                options.Add(new MenuData(LocaleManager.getLiteral("continue_video"), 5));
            }
        }
        if (!Engine.Get().tutorial.istutorialActive)
        {
            // The shop is offered only outside the tutorial.
            options.Add(new MenuData(LocaleManager.getLiteral("OA_Shop"), 1, true));
        }
        UISpawner.CreateMenu(world, options.ToArray(), OnActionClicked, this, null, null);
    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();
        if (index == -1) { return; }

        // Opening the collection also completes the Estanteria tutorial objective and turns off
        // the shelf's tutorial outline.
        if (index == 0) // OPEN MUSIC COLLECTION
        {
            UISongsCollection.MultiplayerGamePending = false;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], this,Engine.Get().youtuberSelected));
            Game.instance.GetEngine().tutorial.CompleteObjective(TutorialState.EObjective.Estanteria);
            OutlineObject tempOutline = gameObject.GetComponent<OutlineObject>();
            tempOutline.DisableTutorialOutline();
        }
        else if (index == 1)
        {
            // Sets the shop to open on the music store before queuing the shop order.
            UIController.instance.HideAllScreens();
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Music;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
        }
        else if (index == 5) // CONTINUAR VIDEO MUSICA
        {
            // The group is stored on the UI controller before the OA_CreateVideo order, which
            // carries no object.
            UIController.instance.pc_group_selected = GetGroup();
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0]));
        }
    }
}
