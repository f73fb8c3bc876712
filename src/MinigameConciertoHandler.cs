/*
 * Routes on-screen button presses to the concert minigame. It also declares a shared base class,
 * MinigameBaseHandler, which the lunar handler uses too. The base receives Unity pointer events
 * and stores which button the object stands for, and subclasses override the handlers they need.
 * MinigameConciertoHandler does nothing until SetMiniJuegoConcierto hands it a MiniJuego. After
 * that, each press becomes a CheckPrecision call with a per-direction code, and releasing the fire
 * button while a ball is held sends a second CheckPrecision call flagged true.
 */
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// The handlers are empty virtual methods, so a subclass overrides only the pointer events it
/// needs, and the interfaces make Unity's EventSystem call them on this object.
/// </summary>
public class MinigameBaseHandler: MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// Set per object in the Inspector; subclasses switch on it to decide what a press or release
    /// does.
    /// </summary>
    public HandlerButtonType buttonType;
    public virtual void OnPointerDown(PointerEventData eventData) { }
    public virtual void OnPointerUp(PointerEventData eventData) { }
    public virtual void OnPointerClick(PointerEventData eventData) { }
}

public class MinigameConciertoHandler : MinigameBaseHandler
{
    /// <summary>
    /// Unset until SetMiniJuegoConcierto is called; both handlers test it first and only log a
    /// warning while it is missing.
    /// </summary>
    private MiniJuego miniJuegoConcierto;

    public void SetMiniJuegoConcierto(MiniJuego minijuego)
    {
        miniJuegoConcierto = minijuego;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // A press counts only when the minigame is set, bolas holds at least one ball, the game
        // has started and esBolaPulsada is false; while a ball is held, further presses are
        // ignored.
        if (miniJuegoConcierto && miniJuegoConcierto.bolas.Count > 0 && miniJuegoConcierto.juegoIniciado && !miniJuegoConcierto.esBolaPulsada)
        {
            switch (buttonType)
            {
                case HandlerButtonType.HBT_UP:
                    Debug.Log("up");
                    // Codes sent: right 1, left 2, up 3, down 4, fire 5.
                    miniJuegoConcierto.CheckPrecision(3);
                    break;
                case HandlerButtonType.HBT_DOWN:
                    Debug.Log("down");
                    miniJuegoConcierto.CheckPrecision(4);
                    break;
                case HandlerButtonType.HBT_LEFT:
                    Debug.Log("left");
                    miniJuegoConcierto.CheckPrecision(2);
                    break;
                case HandlerButtonType.HBT_RIGHT:
                    Debug.Log("right");
                    miniJuegoConcierto.CheckPrecision(1);
                    break;
                case HandlerButtonType.HBT_FIRE:
                    Debug.Log("space");
                    miniJuegoConcierto.CheckPrecision(5);
                    break;
            }
        }
        else
        {
            // Reached when any guard condition fails, not only when the reference is null, so this
            // warning also appears with no balls, before the game starts or while a ball is held.
            Debug.LogWarning("miniJuegoConcierto null in " + name+"type "+buttonType.ToString());
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (miniJuegoConcierto && miniJuegoConcierto.bolas.Count > 0 && miniJuegoConcierto.juegoIniciado)
        {
            if (buttonType == HandlerButtonType.HBT_FIRE)
            {
                Debug.Log("space release");
                // A release matters only for the fire button and only while esBolaPulsada is set,
                // so a held fire press that began with CheckPrecision(5) is closed by
                // CheckPrecision(5, true).
                if(miniJuegoConcierto.esBolaPulsada)
                {
                    miniJuegoConcierto.CheckPrecision(5, true);
                }
            }
        }
        else
        {
            Debug.LogWarning("miniJuegoConcierto null in " + name + "type " + buttonType.ToString());
        }
    }
}
