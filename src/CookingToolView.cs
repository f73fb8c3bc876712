/*
 * Drives the visuals and sounds of one cooking station. Init finds the effect children inside the
 * spawned model and leaves the station idle. Cooking, OverCooking, Burned and NotCooking then
 * switch the progress UI, the effect objects, the "Working" animator flag and the sounds between
 * states. SetProgress only paints the bar, and the cooking logic lives elsewhere. Update runs a
 * cursor raycast each frame and forwards hits to ClickedCallback while the kitchen game is
 * PLAYING.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(OutlineObject))]
[RequireComponent(typeof(HighlightingSystem.Highlighter))]
public class CookingToolView : InteractableView
{
    private UICookingToolView m_castedUIVIew;
    private GameObject m_FXParent;
    private GameObject m_FXOverCooked;
    protected Animator m_animator;
    private PlayerSoundManager m_sound;
    /// <summary>
    /// Limits the "burned" sound to one play per cooking cycle; Cooking and NotCooking clear it.
    /// </summary>
    private bool burned_played_once;

    public override void Init(string model3D, Transform position, Action clicked, Action onOver)
    {
        base.Init(model3D, position, clicked, onOver);
        this.GetComponent<OutlineObject>().renderers = GetComponentsInChildren<Renderer>();

        // Transform.Find searches only direct children, so the model needs children named exactly
        // FX_Util and Food_overcooked, or .gameObject throws.
        m_FXParent = m_3DInstance.transform.Find("FX_Util").gameObject;

        m_FXOverCooked = m_3DInstance.transform.Find("Food_overcooked").gameObject;
        m_FXOverCooked.SetActive(false);

        m_animator = m_3DInstance.GetComponent<Animator>();

        m_sound = m_3DInstance.GetComponent<PlayerSoundManager>();

        // Starts idle: UI hidden, effects off, animation and working sound stopped.
        NotCooking();
    }

    public override void InitUI()
    {
        base.InitUI();
        // The cast throws InvalidCastException if the UI view is not a UICookingToolView.
        m_castedUIVIew = (UICookingToolView)m_UIView;
    }

    //el metodo A LLAMAR deberia de ser este! porque aqui estan los graficos
    public void Cooking()
    {
        burned_played_once = false;

        m_UIView.gameObject.SetActive(true);
        m_FXParent.SetActive(true);
        m_FXOverCooked.SetActive(false);

        m_animator.SetBool("Working", true);

        m_sound.playSound("working");

        m_castedUIVIew.Cooking();
    }

    //el metodo A LLAMAR deberia de ser este! porque aqui estan los graficos
    public void NotCooking()
    {
        m_UIView.gameObject.SetActive(false);
        m_FXParent.SetActive(false);
        m_FXOverCooked.SetActive(false);

        m_animator.SetBool("Working", false);
        m_sound.stopSound("working");

        burned_played_once = false;
    }




    /// <summary>
    /// In overcooking mode the bar fills with the amount and its colour shifts: 0 gives red 2 and
    /// green 0, 0.5 gives 1 and 1 (yellow), and 1 gives red 0 and green 2. Otherwise the bar
    /// drains, so 0.25 leaves it 0.75 full.
    /// </summary>
    public void SetProgress(float ammount, bool isOverCooking = false)
    {        
        if (isOverCooking)
        {
            Color newcolor = Color.white;
            newcolor.b = 0;
            newcolor.g = ammount * 2;
            newcolor.r = 2 - (ammount * 2);
            m_castedUIVIew.ProgressBar.color = newcolor;

            m_castedUIVIew.ProgressBar.fillAmount = ammount;
        }
        else
        {
            m_castedUIVIew.ProgressBar.fillAmount = 1.0f - ammount;
        }
    }

    public void OverCooking()
    {
        m_castedUIVIew.OverCooking();
        m_sound.playSound("warning");
    }

    public override void ClickedAction()
    {

    }

    /// <summary>
    /// Safe to call repeatedly: the visuals are reapplied each time, but the flag keeps the burned
    /// sound to a single play.
    /// </summary>
    public void Burned()
    {
        m_UIView.gameObject.SetActive(false);
        m_FXParent.SetActive(false);
        m_FXOverCooked.SetActive(true);

        m_castedUIVIew.Burned();

        if (!burned_played_once)
        {
            burned_played_once = true;
            m_sound.playSound("burned");
        }
    }

    public void Update()
    {
        // Fires on every frame in which the ray test succeeds during PLAYING, not once per press.
        if (ClickedOnMe() && DesafioCocina.Instance.m_gameState == DesafioCocina.GameState.PLAYING)
        {
            ClickedAction();
            if (ClickedCallback != null)
                ClickedCallback();
        }
    }

    /// <summary>
    /// Casts a ray from the main camera through the cursor pad's screen point, up to 1000 units,
    /// and returns true only when the nearest hit's transform is this object's own.
    /// </summary>
    public bool ClickedOnMe()
    {
        if (action && cursorPad != null)
        {
            RaycastHit hit;
            Ray ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());
            if (Physics.Raycast(ray, out hit, 1000) && hit.transform == this.transform)
            {
                Debug.Log("CLICKED ON CookingTool");
                return true;
            }
        }
        return false;
    }
}
