/*
 * Builds the shelf's context menu. Its entries depend on the active tutorial objective, the
 * cooking channel and whether the selected youtuber has a video in progress. The chosen index
 * either enqueues an order for player[0] (collection or video creation) or opens the cookbook or
 * recipe-creation screen. Along the way it completes tutorial objectives and clears the tutorial
 * outline.
 */
using System.Collections.Generic;
using UnityEngine;

public class TReceiptShelf : TActionObject
{
	public Transform trDestiny;

	public override void Start()
	{
		base.Start();
		literalName = LocaleManager.getLiteral("receipt_shelf");
		if (trDestiny == null)
		{
			// Fallback so trDestiny is never null once Start has run.
			trDestiny = base.transform;
		}
	}

	public override void ClickedObject(Vector3 world)
	{
		if (!Engine.Get().IsSelectedYoutuberInteractable())
		{
			return;
		}
		base.ClickedObject(world);
		if (!canDoClick)
		{
			return;
		}
		List<UICircularMenu.MenuData> menuEntries = new List<UICircularMenu.MenuData>();
		// While the SeleccionarColaborador objective is active, none of the first three entries
		// are offered.
		if (!Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
		{
			// During the tutorial exactly one of video (0) and create-recipe (27) appears: video
			// under Estanteria or Creatividad, recipe otherwise. Outside the tutorial both appear.
			if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Estanteria) || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Creatividad))
			{
				menuEntries.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("create_video_cocina"), 0));
			}
			if (!Engine.Get().tutorial.istutorialActive || (!Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Estanteria) && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Creatividad)))
			{
				menuEntries.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_create_recipe_title"), 27));
			}
			if (!Engine.Get().tutorial.istutorialActive)
			{
				menuEntries.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_open_cookbook"), 3));
			}
		}
		if (ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina) != null && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
		{
			VideoMaker myYoutuberWorkingVideo = Engine.Get().GetMyYoutuberWorkingVideo();
			// Continue-video needs a video in progress and no OA_CreateVideo order already queued,
			// so a second create order isn't added.
			if (myYoutuberWorkingVideo != null && !Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_CreateVideo))
			{
				menuEntries.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("continue_video"), 5));
			}
		}
		// The menu is created even when no entry qualifies.
		UISpawner.CreateMenu(world, menuEntries.ToArray(), OnActionClicked, this, null, null, false);
	}

	private void OnActionClicked(int index)
	{
		NotClickedObject();
		// -1 is the index for a dismissed menu.
		if (index == -1)
		{
			return;
		}
		switch (index)
		{
		case 0:
		{
			// Both video paths reset MultiplayerVideoPending before queueing their order.
			UICookingCollection.MultiplayerVideoPending = false;
			OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], this, Engine.Get().youtuberSelected);
			Game.instance.player[0].EnqueueAction(orderQueue);
			Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estanteria);
			OutlineObject tutorialOutline = base.gameObject.GetComponent<OutlineObject>();
			tutorialOutline.DisableTutorialOutline();
			break;
		}
		case 2:
			UIController.instance.HideAllScreens();
			UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Ingredients;
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
			break;
		case 3:
			UIController.instance.ShowScreen(UIController.EPopup.Recetario);
			break;
		case 5:
		{
			UICookingCollection.MultiplayerVideoPending = false;
			// pc_group_selected is set to this shelf's group before the create-video order is
			// enqueued.
			UIController.instance.pc_group_selected = GetGroup();
			OrderQueue createVideoOrder = new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0]);
			Game.instance.player[0].EnqueueAction(createVideoOrder);
			break;
		}
		case 27:
			if (CocinaRecetaOwnedDAO.FreeRecetasSpace() < 1)
			{
				if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
				{
					UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_no_recipe_space_text"));
				}
			}
			else
			{
				UIController.instance.ShowScreen(UIController.EPopup.CrearReceta);
				Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreCrearReceta);
				OutlineObject tutorialOutline = GetComponent<OutlineObject>();
				tutorialOutline.DisableTutorialOutline();
			}
			break;
		}
	}
}
