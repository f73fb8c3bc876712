/*
 * Shows a topping container that switches between its full model and an empty placeholder. It has
 * a draining progress bar that is shown on demand and raises ClickedCallback when the cursor ray
 * hits it during play.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ToppingView : InteractableView
{
    private UIToppingView m_UIToppingView;
    private GameObject m_toppingEmpty;

    public override void Init(string model3D, Transform spawnPoint, Action clicked, Action onOver)
    {
        base.Init(model3D, spawnPoint, clicked, onOver);

        m_toppingEmpty = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Cocina/3DModels/Toppings/side_empty"));
        // The placeholder gets the spawn point's world position while it has no parent, and
        // assigning transform.parent afterwards keeps that world position.
        m_toppingEmpty.transform.localPosition = spawnPoint.transform.position;
        m_toppingEmpty.transform.parent = this.transform;

        // Requires InitUI to have set m_UIToppingView already.
        m_UIToppingView.ProgressBar.color = Color.green;
    }

    /// <summary>
    /// Exactly one of the two models is visible: true shows the placeholder, and false shows the
    /// full topping.
    /// </summary>
    public void EmptyTopping(bool empty)
    {
        m_toppingEmpty.SetActive(empty);
        m_3DInstance.SetActive(!empty);
    }

    public override void InitUI()
    {
        base.InitUI();
        m_UIToppingView = (UIToppingView)m_UIView;
        UIDisable();
    }

    public void UIEnable()
    {
        m_UIToppingView.gameObject.SetActive(true);
    }

    public void UIDisable()
    {
        m_UIToppingView.gameObject.SetActive(false);
    }

    public void SetProgress(float ammount)
    {
        // Drains as the amount rises: 0.25 leaves the bar 0.75 full.
        m_UIToppingView.ProgressBar.fillAmount = 1.0f - ammount;
    }

    public override void ClickedAction()
    {
    }

    public void Update()
    {
        if (ClickedOnMe() && DesafioCocina.Instance.m_gameState == DesafioCocina.GameState.PLAYING)
        {
            ClickedAction();
            if (ClickedCallback != null)
                ClickedCallback();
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
                Debug.Log("CLICKED ON Topping");
                return true;
            }
        }
        return false;
    }
}
