/*
 * Wraps a drink station whose effects and "Working" animation run only while the cursor ray hits
 * it. Each frame, Update runs either ClickedAction and ClickedCallback or UnClickedAction and
 * UnClickedCallback. m_working makes the effect and animator changes happen only on transitions,
 * while both callbacks fire every frame. The progress UI starts hidden, and the caller shows,
 * hides and fills it through UIEnable, UIDisable and SetProgress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DrinkView : InteractableView
{
    private UIDrinkView m_castedUIView;
    private GameObject m_FXParent;
    private Animator m_animator;
    /// <summary>
    /// True while the effects and animation are on; only ClickedAction and UnClickedAction flip it.
    /// </summary>
    private bool m_working;
    protected Action UnClickedCallback;

    public void Init(string model3D, Transform position, Action clicked, Action unclick, Action OnOverDrink)
    {
        base.Init(model3D, position, clicked, OnOverDrink);

        UnClickedCallback = unclick;

        m_FXParent = m_3DInstance.transform.Find("FX_Util").gameObject;

        m_FXParent.SetActive(false);

        //Get my animator
        m_animator = m_3DInstance.GetComponent<Animator>();

        // m_castedUIView must already have been set by InitUI, or this line throws.
        m_castedUIView.ProgressBar.color = Color.green;
    }

    public override void InitUI()
    {
        base.InitUI();
        m_castedUIView = (UIDrinkView)m_UIView;
        UIDisable();
    }

    public void Update()
    {
    if (ClickedOnMe() && DesafioCocina.Instance.m_gameState == DesafioCocina.GameState.PLAYING)
        {
            ClickedAction();

            if (ClickedCallback != null)
                ClickedCallback();
        }
        else
        {
            UnClickedAction();
            if (UnClickedCallback != null)
                UnClickedCallback();
        }
    }

    public virtual void UnClickedAction()
    {
        if (m_working)
        {
            m_FXParent.SetActive(false);
            m_animator.SetBool("Working", false);

            m_working = false;
        }
    }

    public override void ClickedAction()
    {
        if (!m_working)
        {
            m_FXParent.SetActive(true);
            m_animator.SetBool("Working", true);

            m_working = true;
        }
    }


    public bool ClickedOnMe()
    {
        if (action && cursorPad != null)
        {
            RaycastHit hit;
            Ray ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());
            if (Physics.Raycast(ray, out hit, 1000) && hit.transform == this.transform)
            {
                Debug.Log("CLICKED ON Drink");
                return true;
            }
        }
        return false;
    }
        
    public void UIEnable()
    {
        m_castedUIView.gameObject.SetActive(true);
    }

    public void UIDisable()
    {
        m_castedUIView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills directly, unlike the cooking and topping bars, which drain: 0.3 shows 0.3.
    /// </summary>
    public void SetProgress(float ammount)
    {
        m_castedUIView.ProgressBar.fillAmount = ammount;
    }
}
