/*
 * Base class for shop panels: it declares the lifecycle hooks each shop implements and, under
 * gamepad control, handles tab switching. The tab inputs walk the tabs past inactive ones, invoke
 * the new tab's click and move the focus highlight to it. tabs and focusImages are indexed by the
 * same currentTab, so both arrays must line up.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIGenericShop : MonoBehaviour {


  
    public GameObject loading;
    public Button[] tabs;

    public Image[] focusImages;

    [HideInInspector]
    public int currentTab;

  
    public  abstract void InitShop();

    public abstract void InitShop(UIWebShopScreen _webShop);

    public abstract void backClicked();

    public abstract void FillShop();

    public abstract void ResetFilter();

    [Header("Legend")]
    public Text actionButtonText;

    public virtual void OnEnable()
    {
        // Only gamepad mode subscribes to the tab inputs; it hides the action text, shows the tabs
        // with their animators off, and activates the focus images while keeping them
        // unhighlighted.
        if (InputEventManager.IsGamePadControlled)
        {
            if (tabs.Length > 0)
            {
                InputEventManager.OnTabRight += OnTabRight;
                InputEventManager.OnTabLeft += OnTabLeft;
            }

            actionButtonText.gameObject.SetActive(false);

            foreach (Button go in tabs)
            {

                if (go != null)
                {

                    go.gameObject.SetActive(true);
                    Animator anim = go.GetComponent<Animator>();
                    if (anim != null)
                        anim.enabled = false;
                }
            }
            foreach (Image go in focusImages)
            {
                if (go != null)
                {
                    go.enabled = false;
                    go.gameObject.SetActive(true);
                }
            }

        }
    }
   
    public virtual void OnDisable()
    {
        // Unsubscribes in every mode; removing a handler that was never added does nothing for a
        // C# event.
        if (tabs.Length > 0)
        {
            InputEventManager.OnTabRight -= OnTabRight;
            InputEventManager.OnTabLeft -= OnTabLeft;
        }
    }

    void OnTabRight()
    {
        // Skips inactive tabs: from tab 0 with tab 1 inactive and tab 2 active it moves to 2, and
        // if no active tab is found nothing changes.
        int nextTab = currentTab + 1;
        while (nextTab < tabs.Length && !tabs[nextTab].gameObject.activeSelf)
        {
            nextTab++;
        }
        if (nextTab < tabs.Length)
        {
            focusImages[currentTab].enabled = false;
            currentTab = nextTab;
            tabs[currentTab].onClick.Invoke();

            focusImages[currentTab].enabled = true;
        }
    }

    void OnTabLeft()
    {
        // The same walk to the left, stopping below index 0.
        int nextTab = currentTab - 1;
        while (nextTab >= 0 && !tabs[nextTab].gameObject.activeSelf)
        {
            nextTab--;
        }
        if (nextTab >= 0)
        {
            focusImages[currentTab].enabled = false;
            currentTab = nextTab;
            tabs[currentTab].onClick.Invoke();

            focusImages[currentTab].enabled = true;
        }
    }

    /// <summary>
    /// Default for shops without a cart: clearing does nothing and itemsOnCart reports false.
    /// </summary>
    public virtual void ClearCart()
    {
    }

    public virtual bool itemsOnCart()
    {
        return false;
    }
}
