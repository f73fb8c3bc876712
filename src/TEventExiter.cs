/*
 * Gives the event door a single-entry menu and turns the pick into an enqueued photocall order for
 * the first player: in the Photocall_Cine scene the entry (id 0) enters, and in any other scene
 * the entry (id 1) exits.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEventExiter : TActionObject
{  
    private List<UICircularMenu.MenuData> items;

    public override void Start()
    {
        base.Start();  
        items = new List<UICircularMenu.MenuData>();
    }

    public override void ClickedObject(UnityEngine.Vector3 world)
    {
        if (!Engine.Get().IsSelectedYoutuberInteractable())
            return;

        base.ClickedObject(world);

        // The list is reused across clicks, so it is emptied before the one entry is added.
        items.Clear();

        if (Loader.ActualScene == Loader.Escenario.Photocall_Cine)
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_door_event_photocall"), 0));
        else
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_door_event_photocall_present"), 1));

        UISpawner.CreateMenu(world, items.ToArray(), new UICircularMenu.OnItemClicked(OnActionClicked), this);
    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();

        if (index == 0)
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_PhotocallEnter, Game.instance.player[0], this));
        else if (index == 1)
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_PhotocallExit, Game.instance.player[0], this));
    }
}
