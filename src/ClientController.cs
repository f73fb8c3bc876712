/*
 * Drives one customer through a visit as a state machine updated every frame. The client starts
 * hidden, gets a queue point from Enqueue, waits out an idle delay, walks to the bar and waits
 * there. It then orders and loses patience while cycling through a queue of moods. A delivered
 * order is graded against the static Matchers list, which adjusts the mood's points modifier and
 * triggers a reaction. When the reaction ends it calls Dequeue, which raises OrderCompleted and
 * walks the client to DequeuePoint before it is disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClientController : BaseController<ClientModel, ClientView>
{
    private enum ControllerState
    {
        /// <summary>
        /// IDDLE is the countdown before the client appears, and QUEUEING is the state before
        /// Enqueue is called.
        /// </summary>
        IDDLE, QUEUEING, WAITING, SERVED, LEAVING, REACTING, WAITNIG_AT_BAR
    }

    public enum ClientOrderResult
    {
        Perfect, WrongToppings, WrongMain 
    }

    private  ControllerState m_controllerState;

    private ClientMood m_currentMood;

    private Transform m_queuePoint;

    private int m_indexForUI;
    /// <summary>
    /// Shared exit target for every client; it must be set before any client is dequeued.
    /// </summary>
    public static Transform DequeuePoint;

    public ClientOrderResult orderResult;
    /// <summary>
    /// Checked in list order, and the first match wins. Its index also selects the entry in
    /// ClientMood.RestoPointsModifiers, so both lists must line up.
    /// </summary>
    public static List<Maching> Matchers;

    public static Action<ClientController, float, bool, ClientMood> OrderCompleted;
    public ClientController(ClientModel model, ClientView view, Transform spawnPoint, Action<ClientController> clientClicked) : base(model, view, spawnPoint)
    {
        // Clicks are forwarded only while the client waits for food, so clicks while walking,
        // reacting or leaving are ignored.
        m_view.Init(model.Model3D, spawnPoint, () =>
        {
            if (m_controllerState == ControllerState.WAITING)
                clientClicked(this);
        }, onOverClient);
        m_controllerState = ControllerState.QUEUEING;
        m_view.gameObject.SetActive(false);
        m_view.NavmeshAgent.enabled = false;
        orderResult = ClientOrderResult.Perfect;
        m_view.SetIdle();
        m_view.DisableUI();
    }

    public override Vector3 GetWorldPosition()
    {
        return m_view.transform.position;
    }

    private void onOverClient()
    {
        if(!DesafioCocina.CookedOrderData.areHandsFree())
            m_view.SetOutLine(true);
    }

    public bool IsWaitingToGetPlace()
    {
        return m_controllerState == ControllerState.QUEUEING;
    }

    public bool IsWaitingToGetFood()
    {
        return m_controllerState == ControllerState.WAITING;
    }

    public bool IsServed()
    {
        return m_controllerState == ControllerState.SERVED;
    }

    /// <summary>
    /// The patience bar shows CurrentPatience/MaxPatience in most states, full at the bar and empty
    /// while reacting. MaxPatience should be set through SetPatience first.
    /// </summary>
    public override void Update(float dt)
    {
        switch (m_controllerState)
        {
            case ControllerState.IDDLE :
                UpdateIddle(dt);
                m_view.CustomUpdate(m_model.CurrentPatience / m_model.MaxPatience);
                break;
            case ControllerState.QUEUEING:
                UpdateQueueing(dt);
                break;
            case ControllerState.WAITING:
                UpdateWaiting(dt);
                m_view.CustomUpdate(m_model.CurrentPatience / m_model.MaxPatience);
                break;
            case ControllerState.SERVED:
                UpdateServed(dt);
                m_view.CustomUpdate(m_model.CurrentPatience / m_model.MaxPatience);
                break;
            case ControllerState.LEAVING:
                UpdateLeaving(dt);
                m_view.CustomUpdate(m_model.CurrentPatience / m_model.MaxPatience);
                break;
            case ControllerState.REACTING:
                m_view.CustomUpdate(0f);
                break;
            case ControllerState.WAITNIG_AT_BAR:
                m_view.CustomUpdate(1f);
                UpdateWaitingAtBar(dt);
                break;
        }



    }

    /// <summary>
    /// When the bar wait runs out the client orders, which switches it to WAITING, so Order runs
    /// once.
    /// </summary>
    private void UpdateWaitingAtBar(float dt)
    {
        m_model.WaitingAtBarTime -= dt;
        if(m_model.WaitingAtBarTime <= 0f)
        {
            Order();
        }
    }

    private void UpdateLeaving(float dt)
    {

    }

    private void UpdateIddle(float dt)
    {
        m_model.IddleTime -= dt;

        // The disabled-agent check keeps the walk from being started again on later frames while
        // the timer stays below zero.
        if (m_model.IddleTime <= 0f && !m_view.NavmeshAgent.enabled)
        {
            m_view.gameObject.SetActive(true);
            m_view.NavmeshAgent.enabled = true;
            m_view.SetWalking();
            m_view.SetDestination(m_queuePoint, () =>
            {
                m_view.SetIdle();
                m_controllerState = ControllerState.WAITNIG_AT_BAR;
            });
        }
    }

    private void UpdateQueueing(float dt)
    {

    }

    private void UpdateServed(float dt)
    {

    }
    /// <summary>
    /// Each mood ends once patience falls to its PatienceMin share of the maximum. With MaxPatience
    /// 30 and PatienceMin 0.5, the next mood starts when CurrentPatience reaches 15 or less.
    /// </summary>
    private void UpdateWaiting(float dt)
    {
        m_model.CurrentPatience -= dt;
        if(m_currentMood.PatienceMin * m_model.MaxPatience >= m_model.CurrentPatience)
        {
            NextMood();
        }
    }

    private void SetClientMood(ClientMood mood)
    {
        m_currentMood = mood;
    }

    /// <summary>
    /// With no moods left the client reacts with reaction 1 and stops waiting. With three or fewer
    /// left it also switches to the angry idle animation before taking the next mood.
    /// </summary>
    private void NextMood()
    {
        if (m_model.MoodsData.Count == 0)
        {
            ClientReaction(1);
        }
        else
        {
            if (m_model.MoodsData.Count <= 3)
                m_view.SetIdleAngry();
            SetClientMood(m_model.MoodsData.Dequeue());
        }
    }
    public void Enqueue(Transform queuePoint, int index)
    {
        m_controllerState = ControllerState.IDDLE;
        m_queuePoint = queuePoint;
        m_indexForUI = index;
    }

    /// <summary>
    /// Runs as the reaction's completion callback. Points are raised before the walk out, and the
    /// client is marked SERVED only once it reaches DequeuePoint.
    /// </summary>
    public void Dequeue()
    {
        GivePoints(m_model.OrderData.Points);
        m_controllerState = ControllerState.LEAVING;
        m_view.NavmeshAgent.enabled = true;
        m_view.SetWalking();
        m_view.DisableUI();
        m_view.SetDestination(DequeuePoint, () =>
        {
            m_controllerState = ControllerState.SERVED;
            Disable();
      });
    }
    
    /// <summary>
    /// Takes the first mood from the queue, so MoodsData must hold at least one entry when the
    /// client orders.
    /// </summary>
    public void Order()
    {
        m_view.EnableUI(m_indexForUI);
        m_controllerState = ControllerState.WAITING;
        SetClientMood(m_model.MoodsData.Dequeue());
    }
    /// <summary>
    /// Ignored unless the client is waiting. The modifier is clamped to 0..1 after adding, so 0.8
    /// plus 0.3 gives 1. A Perfect match uses the first reaction value; WrongToppings and any other
    /// match use the last and record the result. If no matcher matches, nothing changes.
    /// </summary>
    public void RecieveOrder(CookedOrderData cookedOrderData)
    {
        if(m_controllerState != ControllerState.WAITING)
        {
            return;
        }
        for(int i = 0; i < Matchers.Count; i++)
        {
            if(Matchers[i].Matches(cookedOrderData, m_model.OrderData))
            {
                Debug.Log("VAMOS A SUMAR AL MOOD QUE AHORA TENIA: " + m_currentMood.PointsModifier + "  LO SIGUIENTE : " + ClientMood.RestoPointsModifiers[i]);
                m_currentMood.PointsModifier += ClientMood.RestoPointsModifiers[i];
                m_currentMood.PointsModifier = Mathf.Clamp01(m_currentMood.PointsModifier);
                if (Matchers[i].GetType() == typeof(Perfect))
                {
                    ClientReaction(ClientMood.ReactionValues[0].Value);
                    orderResult = ClientOrderResult.Perfect;
                }
                else
                {
                    if (Matchers[i].GetType() == typeof(WrongToppings))
                    {
                        orderResult = ClientOrderResult.WrongToppings;
                    }
                    else orderResult = ClientOrderResult.WrongMain;
                    ClientReaction(ClientMood.ReactionValues[ClientMood.ReactionValues.Count - 1].Value);
                }
                break;

            }
        }
    }

    /// <summary>
    /// The reaction view gets Dequeue as its callback, which is how the client leaves. Switching to
    /// REACTING stops patience from draining and blocks further deliveries.
    /// </summary>
    private void ClientReaction(int reaction)
    {      
        m_view.SetReaction(reaction, Dequeue);

        
        if(m_currentMood.PointsModifier >= 0.9f)
        {
            m_view.bubble.SetOnce(2, 4.0f);
        }
        else
        {
            m_view.bubble.SetOnce(15, 4.0f);
        }
        m_view.DisableUI();
        m_controllerState = ControllerState.REACTING;
    }

    /// <summary>
    /// Passes the shared base score, the mood's combo flag and the mood itself; nothing happens if
    /// no handler is attached.
    /// </summary>
    public void GivePoints(float orderPoints)
    {      
        if (OrderCompleted != null)
        { 
            OrderCompleted(this, DesafioCocina.m_baseScore, m_currentMood.ComboChain, m_currentMood);
        }
    }

    public void SetOrderData(OrderData orderData)
    {
        m_view.SetOrderData(orderData);
        m_model.OrderData = orderData;
    }
    public int GetId()
    {
        return m_model.Id;
    }

    public void Disable()
    {
        m_view.enabled = false;
        m_view.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets current and maximum patience together, so the bar starts full.
    /// </summary>
    public void SetPatience(float patience)
    {
        m_model.CurrentPatience = m_model.MaxPatience = patience;
    }
}
