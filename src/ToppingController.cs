/*
 * Manages a topping station with limited stock. Each use lowers Remaining, and at zero the view
 * shows the station empty and outlines it red every frame until Replenish starts a cooldown. When
 * the cooldown runs out, the stock returns to the amount the model had at construction and the
 * empty look is removed.
 */
using System;
using UnityEngine;

public class ToppingController : BaseController<ToppingModel, ToppingView>
{ 
    private enum ToppingState
    {
        IDDLE, REPLENISHING
    }
     
    private ToppingState m_controllerState;
    private float m_maxCoolDown;
    /// <summary>
    /// Stock captured at construction; each refill returns to this value.
    /// </summary>
    private float m_maxRemaining;
    public ToppingController(ToppingModel model, ToppingView view, Transform spawnPoint, Action<ToppingController> toppingClicked) : base(model, view, spawnPoint)
    {
        m_controllerState = ToppingState.IDDLE;
        m_maxCoolDown = m_model.CoolDown;
        m_maxRemaining = m_model.Remaining;
        m_view.Init(model.Model3D, spawnPoint, () =>
        {
            toppingClicked(this);
            
        }, OnOver);
    }

    private void OnOver()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        // Green only if the game config allows this topping on the main in hand and stock remains.
        if (GameConfig.Instance.CanAddToppingToMain(DesafioCocina.CookedOrderData.Main, m_model.Id) && m_model.Remaining > 0)
            m_view.SetOutlineColor(Color.green);
        else
            m_view.SetOutlineColor(Color.red);

        m_view.SetOutLine(true);
    }

    public bool IsEmpty()
    {
        Debug.Log("CANTIDAD TOPPING = " + m_model.Remaining);
        return m_model.Remaining == 0;
    }

    public void ToppingUsed()
    {
        m_model.Remaining--;
        // The station is marked empty when the count reaches exactly zero.
        if (m_model.Remaining == 0)
        {
            EmptyTopping();
        }
    }

    private void EmptyTopping()
    {
        m_view.EmptyTopping(true);
    }
    public int GetId()
    {
        return m_model.Id;
    }

    public override void Update(float dt)
    {
        switch (m_controllerState)
        {
            case ToppingState.IDDLE:
                UpdateIddle(dt);
                break;
            case ToppingState.REPLENISHING:
                UpdateReplenishing(dt);
                break;

        }
        // Keeps the red outline while empty, overriding hover colours, until replenishing starts.
        if(m_model.Remaining == 0 && m_controllerState != ToppingState.REPLENISHING)
        {
            m_view.SetOutlineColor(Color.red);
            m_view.SetOutLine(true);
        }
    }

    private void UpdateIddle(float dt)
    {
    }

    private void UpdateReplenishing(float dt)
    {
        // m_maxCoolDown is the running timer here: with CoolDown 5, the bar shows 4/5 = 0.8 after
        // 1 second.
        m_maxCoolDown -= dt;
        m_view.SetProgress(m_maxCoolDown / m_model.CoolDown);
        if(m_maxCoolDown <= 0)
        {
            ResetUI();
            m_controllerState = ToppingState.IDDLE;
            m_model.Remaining = m_maxRemaining;
            m_maxCoolDown = m_model.CoolDown;
            m_view.EmptyTopping(false);
        }
    }

    private void ResetUI()
    {
        m_view.SetProgress(m_model.CoolDown);
        m_view.UIDisable();
    }

    public void Replenish()
    {
        m_controllerState = ToppingState.REPLENISHING;
        m_view.UIEnable();
    }
}
