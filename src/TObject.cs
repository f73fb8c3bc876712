/*
 * Base scene object that registers itself in Game.instance.tObjects on Awake and leaves the list
 * on destroy, with no duplicates either way. It supplies a default identity (its id, group -1),
 * per-floor activity, a price read from owned technology data, and use-queue calls that forward to
 * Game under a key derived from the group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TObject : MonoBehaviour
{
    [Header("TObject common")]
    public int id;
    public bool hasUpdate;
    public bool isBeingUsed;
    protected float price;
    protected bool _activeByFloor = true;
    public virtual void Awake()
    {
        // Without a Game instance, the object is simply not registered.
        if (Game.instance != null)
        {
            if (Game.instance.tObjects == null)
            {
                Game.instance.tObjects = new List<TObject>();
            }
            if (!Game.instance.tObjects.Contains(this))
            {
                Game.instance.tObjects.Add(this);
            }
        }
    }
    void OnDestroy()
    {
        if (Game.instance != null)
        {
            if (Game.instance.tObjects != null)
            {
                if (Game.instance.tObjects.Contains(this))
                {
                    Game.instance.tObjects.Remove(this);
                }
            }
        }
    }
    public virtual void Start()
    {
    }
    public bool IsActiveByFloor()
    {
        return _activeByFloor;
    }
    public virtual void SetStatusByFloor(bool value)
    {
        _activeByFloor = value;
    }
    public virtual int GetUniqueID()
    {
        return id;
    }
    public virtual int GetGroup()
    {
        return -1;
    }
    public virtual void MyUpdate()
    {
    }
    public void loadPrice()
    {
        // Collects the ids of technology items with Model 0, then the active owned entries of this
        // save and group among them; the first entry's price is used.
        DAO.Technology_items technology_Items = new DAO.Technology_items();
        technology_Items.FillData(o => o.Model == 0, null, -1, false);
        List<long> list = new List<long>();
        for (int i = 0; i < technology_Items.Count; i++)
        {
            list.Add(technology_Items[i].Id);
        }

        DAO.Technology_owneds technology_Owneds = new DAO.Technology_owneds();
        technology_Owneds.FillData(delegate (DAO.Technology_owned o)
        {
            return o.Id_savegame == Engine.GetSavegame() && o.Active == 1L && o.Id_group == this.GetGroup() && list.Contains(o.Id_technology);
        }, null, -1, false);
        DAO.Technology_item byid = DAO.DAOExcel.Technology_item.getByid(technology_Owneds[0].Id_technology);
        this.price = byid.Price;
        // A price of 0 falls back to 100.
        if (this.price == 0f)
        {
            this.price = 100f;
        }
    }
    public virtual CameraWebCamRealtimeRT GetCameraWebcamController()
    {
        return null;
    }
    public virtual void AddToUseQueue(PlayerStateManager pmanager)
    {
        int i = GetGroup();
        // TComputer keys are shifted by 10, so a computer in group 2 queues under 12 instead of
        // sharing key 2; all four queue methods use the same key.
        if (this is TComputer)
        {
            i += 10;
        }
        Game.instance.AddToUseQueue(i, pmanager);
    }
    public virtual PlayerStateManager NextUser()
    {
        int i = GetGroup();
        if (this is TComputer)
        {
            i += 10;
        }
        return Game.instance.NextUser(i);
    }
    public virtual bool IsNextUser(PlayerStateManager pmanager)
    {
        int i = GetGroup();
        if (this is TComputer)
        {
            i += 10;
        }
        return Game.instance.IsNextUser(i, pmanager);
    }
    public virtual void RemoveFromQueue(PlayerStateManager pmanager)
    {
        int i = GetGroup();
        if (this is TComputer)
        {
            i += 10;
        }
        Game.instance.RemoveFromQueue(i, pmanager);
    }
}
