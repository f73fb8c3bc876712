/*
 * Fills a drink while the player holds it down. DrinkModel turns the fill time into a per-second
 * rate. DrinkController adds that rate to an amount from 0 to 1, shows it as progress, and calls
 * the click callback once the amount passes 1.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class DrinkModel : BaseModel
{
    private float m_time;
    private float m_fillRate;

    public DrinkModel(int id, string model3D, float time) : base(id, model3D)
    {
        m_time = time;
        // A time of 4 gives 0.25 per second, so a full fill takes 4 seconds.
        m_fillRate = 1.0f / time;
        Model3D = model3D;
    }

    public float Ammount
    {
        get { return m_time; }
        set { m_time = value; }
    }

    public float FillRate
    {
        get { return m_fillRate; }
        set { m_fillRate = value; }
    }
}
public class DrinkController : BaseController<DrinkModel, DrinkView>
{
    private float m_currentAmmount;
    private bool m_fill;

    Action callback;

    public bool CanUse = true;

    public DrinkController(DrinkModel model, DrinkView view, Transform spawnPoint, Action Clicked) : base(model, view, spawnPoint)
    {
        callback = Clicked;
        // Pressing starts filling and releasing stops it; the amount reached is kept after
        // release.
        m_view.Init(model.Model3D, spawnPoint, () => {
            m_fill = true;           
        }, ()=> {
            m_fill = false;
        }, OnOverDrink);
    }

    private void OnOverDrink()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        
        // Green only when nothing is held and no main is selected. The outline itself appears only
        // while playing with water chosen in the config.
        if (DesafioCocina.CookedOrderData.areHandsFree() && DesafioCocina.MainSelected < 0)
        {
            m_view.SetOutlineColor(Color.green);
        }
        else
        {
            m_view.SetOutlineColor(Color.red);
        }

        if (DesafioCocina.Instance.m_gameState == DesafioCocina.GameState.PLAYING && DesafioCocina.Instance.m_gameConfig.hasSelectedWater)
            m_view.SetOutLine(true);
    }

    private void Reparent(GameObject go, Transform transform)
    {
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
    }

    public override void Update(float dt)
    {
        if (m_fill && CanUse)
        {
            m_currentAmmount += m_model.FillRate * dt;
        }

        // Passing 1 fires the callback once and sets CanUse to false, which stops further filling
        // until CanUse is set back. An amount of zero keeps the progress UI hidden.
        if(m_currentAmmount > 1)
        {
            callback();
            CanUse = false;
            Reset();
        }
        else if(m_currentAmmount <= 0)
        {
            Reset();
        }
        else
        {
            m_view.UIEnable();
            m_view.SetProgress(m_currentAmmount / 1.0f);
        }
    }

    private void Reset()
    {
        m_currentAmmount = 0;
        m_view.UIDisable();
        m_view.SetProgress(0);
    }
}
