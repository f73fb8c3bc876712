/*
 * Bed that offers a single Rest order. A click only opens the menu when the selected youtuber can
 * interact and canDoClick holds. Picking Rest queues it for the first player unless one is already
 * queued, completes the sleep tutorial objective and turns off a bed's tutorial outline.
 */
using System.Collections.Generic;
using UnityEngine;

public class TBed : TActionObject
{
    List<EOrderActions> actions;

    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("bed");
    }
    public override void ClickedObject(Vector3 world)
    {
        if(!Engine.Get().IsSelectedYoutuberInteractable())
        {
            return;
        }

        base.ClickedObject(world);
        if(!canDoClick) { return; }
        // The list is rebuilt on each click, and OnActionClicked indexes into it later.
        actions = new List<EOrderActions>();
        actions.Clear();
        actions.Add(EOrderActions.OA_Rest);

        // One flag per action: Rest is greyed out while either the indoor or the outdoor party
        // flag is set.
        bool[] enable = new bool[] { !Game.instance.isParty && !Game.instance.isPartyOutside };
        string[] enums = new string[actions.Count];
        for (int i = 0; i < enums.Length; i++)
        {
            enums[i] = LocaleManager.getLiteral(actions[i].ToString());
        }
        UISpawner.CreateMenu(world, enums, OnActionClicked, this, enable);
    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();
        // An index of -1 means the menu closed with no choice, so nothing is queued and the
        // outline stays.
        if (index == -1) { return; }


        if (actions[index] == EOrderActions.OA_Rest)
        {
            if(!Game.instance.player[0].is_action_in_queue(EOrderActions.OA_Rest))
            {
                Game.instance.player[0].EnqueueAction(new OrderQueue(actions[index], Game.instance.player[0], this));
                Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Dormir);
            }
               
        }
        else
        {
            Game.instance.player[0].EnqueueAction(new OrderQueue(actions[index], Game.instance.player[0], this));
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Dormir);
        }

        // Finds the first TBed in the global object list, which need not be this one, and clears
        // its tutorial highlight.
        TBed tBedObject = (TBed)Game.instance.tObjects.Find((TObject item) => { return item is TBed; });
        OutlineObject outlineComponent = tBedObject.GetComponent<OutlineObject>();
        outlineComponent.DisableTutorialOutline();
    }
}
