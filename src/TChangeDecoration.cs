/*
 * Events-panel object. After canDoClick passes, a click shows a one-entry menu, and choosing it
 * opens the mission popup. Start sets the name and uses the object's own transform when trDestiny
 * is unset.
 */
using System.Collections.Generic;
using UnityEngine;

public class TChangeDecoration : TActionObject
{
    public Transform trDestiny;

    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("_events_panel");

        if (!trDestiny)
            trDestiny = transform;
    }
    public override void ClickedObject(Vector3 world)
    {
        base.ClickedObject(world);
        if(!canDoClick) { return; }

        List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();
        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_open_event_panel"), (int)ActionChangeDecoration.OpenEventsPanel));

        UISpawner.CreateMenu(world, items.ToArray(), OnActionClicked, this);


    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();
        if (index == -1) { return; }

        switch (index)
        {
            case (int)ActionChangeDecoration.OpenEventsPanel:
                UIMissions missions = (UIMissions)UIController.instance.GetScreen(UIController.EPopup.MissionPopup);
                // fromMenuHud is set to false before ShowScreen, so the popup sees it cleared when
                // it opens.
                UIController.instance.uiGame.fromMenuHud = false;
                UIController.instance.ShowScreen(UIController.EPopup.MissionPopup);
                
                break;

            // ChangeDecoration and any other id fall through with no effect.
            case (int)ActionChangeDecoration.ChangeDecoration:
                break;
            default:
                break;
        }
    }
}
