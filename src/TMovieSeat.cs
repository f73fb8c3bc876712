/*
 * Cinema seat that builds its own entry point and finds neighbouring seats at Start, and whose
 * menu puts player 0 straight into the seated state.
 */
using System.Collections.Generic;
using UnityEngine;

public class TMovieSeat : TActionObject
{
    public List<TMovieSeat> adjacentSeats;
    public PlayerStateManager associatedPlayer;
    public override void Start()
    {
        base.Start();
        associatedPlayer = null;
        // trStart is a new child, placed at a fixed local offset and rotation.
        GameObject GoStart = new GameObject("trStart");
        GoStart.transform.SetParent(transform);
        GoStart.transform.localPosition = Vector3.zero;
        GoStart.transform.localRotation = Quaternion.identity;
        GoStart.transform.localScale = Vector3.one;

        trStart = GoStart.transform;
        trStart.localPosition = new Vector3(-0.445f, 0f, -0.32f);
        trStart.localRotation = Quaternion.Euler(0f, -90f, -90f);

        literalName = LocaleManager.getLiteral("_seat_cine");

        // Relies on the other seats already being in the registry that TObject.Awake fills.
        var tempGO = Game.instance.tObjects.FindAll(o => o is TMovieSeat);

        adjacentSeats = new List<TMovieSeat>();
        foreach (TMovieSeat o in tempGO)
        {
            if (o == this) continue;

            Vector3 localDistance = o.transform.position - transform.position;
            localDistance.y = 0f;

            // A seat is adjacent when it is within 0.65 horizontally and offset more along z than
            // x: one at (0.1, 0.3, 0.5) from here gives about 0.51 with |z| > |x|, so it is added.
            if (localDistance.magnitude < 0.65f && Mathf.Abs(localDistance.z) > Mathf.Abs(localDistance.x))
            {
                adjacentSeats.Add(o);
            }
        }
    }
    public override void ClickedObject(Vector3 world)
    {
        if (!Engine.Get().IsSelectedYoutuberInteractable()) { return; }
        base.ClickedObject(world);
        if (!canDoClick) { return; }

        var options = new List<UICircularMenu.MenuData>();
        options.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_seat_cine_action"), 0));

        UISpawner.CreateMenu(world, options.ToArray(), (index) => {

            NotClickedObject();
            if (index == 0)
            {
                // Unlike the menus that enqueue orders, this writes the order and action straight
                // onto player 0, replacing whatever was current.
                OrderQueue orden = new OrderQueue(EOrderActions.OA_None, Game.instance.player[0], this);
                orden.wantedState = EPlayerStates.PS_Butaca;
                Game.instance.player[0].currentOrderQueue = orden;
                Game.instance.player[0].currentAction = EPlayerActions.PA_Butaca;
            }

        }, this, null, null);
    }
}
