/*
 * Drives a channel screen whose content is split into tabs. In resets each tab's built flag, fills
 * the screen and hooks the gamepad handlers; OnDisable unhooks them. FillData takes the channel at
 * the static current_section and shows its name. It activates only the tab at the static
 * current_tab and builds it through its own FillData once; later visits only reset the gamepad
 * panel. A tab change fires the animator and refills 0.08 s later. A section change or a rename
 * clears the built flags, so tabs are rebuilt for the new data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChannelScreen : UIGenericScreen, IScrollable
{
    /// <summary>
    /// Index into ChannelDAO.getChannelsList(). Because it is static, the selected channel is kept
    /// across openings of the screen.
    /// </summary>
    public static int current_section = 0;
    public UIGame.HUDOptions channelType;

    public Animator animPanelTabs;
    public UIChannelScreenSection[] tabs;
    public Button[] ButtonsTabs;

    private DAO.Channel channel;

    /// <summary>
    /// Static as well, so the screen reopens on the last tab viewed.
    /// </summary>
    public static int current_tab;

    public string old_name;
    // The channel's name, which the player edits; its end of editing calls ChannelNameChangedEnd.
    public InputField channelName;

    /// <summary>
    /// One flag per entry of tabs, set once that tab has been built. In allocates it and resets it.
    /// </summary>
    bool[] tabs_init;


    public override void OnDisable()
    {
        // Removes the four handlers added in In, so a disabled screen no longer reacts to HUD,
        // cancel or tab input.
        base.OnDisable();

        InputEventManager.OnHUDOption -= OnHUDOption;
        InputEventManager.OnCancel -= OnButtonClose;
        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;
    }

    /// <summary>
    /// The typed name becomes the channel's. After a rename, every tab is flagged with force_update
    /// and unbuilt, and the screen is refilled, so the visible tab shows the new name.
    /// </summary>
    public void ChannelNameChangedEnd()
    {
        channel.Name = channelName.text;
        Debug.Log("ChannelNameChangedEnd " + old_name + " " + channel.Name);
        // If the name did not change, nothing is saved and no tab is rebuilt.
        if (channel.Name != old_name)
        {
            channel.Save();
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].force_update = true;
                tabs_init[i] = false;
            }

            FillData();


        }
    }

    protected override void FillData()
    {
        // While the game is loading nothing is filled, and channel keeps its previous value.
        if (Game.instance.loading) return;

        List<DAO.Channel> lc = ChannelDAO.getChannelsList();


        // current_section is used directly as a list index.
        channel = lc[current_section];

        old_name = channel.Name;
        channelName.text = channel.Name;

        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].gameObject.SetActive(false);
            ButtonsTabs[i].interactable = true;
        }

        for (int i = 0; i < tabs.Length; i++)
        {
                       
            if (current_tab == i)
            {
                tabs[i].gameObject.SetActive(true);

                // The first visit since the flags were cleared builds the tab. Later visits keep
                // the existing content and only reset the gamepad panel.
                if (!tabs_init[i])
                {
                    tabs[i].FillData(channel);
                    tabs_init[i] = true;
                }
                else
                {
                    if (GamepadGUIController.instance != null)
                    {
                        GamepadGUIController.instance.ResetPanel();
                    }
                    else
                    {
                        Debug.LogError("GamepadGUIController NULL! en "+this.gameObject.name);
                    }
                }

                // The current tab's button is disabled, so clicking the tab already shown does
                // nothing.
                ButtonsTabs[i].interactable = false;

            }
            else
            {
                tabs[i].gameObject.SetActive(false);
                ButtonsTabs[i].interactable = true;
            }
        }    
      

    }

    public void RBClick()
    {
        // Stops at the last tab. With 3 tabs and current_tab 2, the click is ignored and no
        // animation fires.
        if (current_tab < tabs.Length - 1)
        {
            current_tab++;
            animPanelTabs.SetTrigger("Right");
            StartCoroutine(DelaySwitchTabData());
        }
    }
    public void LBClick()
    {
        if (current_tab > 0)
        {
            current_tab--;
            animPanelTabs.SetTrigger("Left");
            StartCoroutine(DelaySwitchTabData());
        }
    }

    IEnumerator DelaySwitchTabData()
    {
        // The animator trigger is set first, and the content is refilled 0.08 s later.
        yield return new WaitForSeconds(0.08f);
        FillData();
    }

    public void OnButtonTabClicked(int i)
    {
        if (i == current_tab) return;

        // The animation direction follows the click: a lower index slides left, a higher one
        // slides right.
        if (i < current_tab)
        {
            animPanelTabs.SetTrigger("Left");
        }
        else
        {
            animPanelTabs.SetTrigger("Right");
        }

        current_tab = i;
        StartCoroutine(DelaySwitchTabData());

    }

    public void OnButtonSectionClicked(int i)
    {
        if (i == current_section) return;

        current_section = i;
        // A different channel invalidates every built tab, so the current tab runs its FillData
        // again for the new channel.
        for (int t = 0; t < tabs.Length; t++) tabs_init[t] = false;
        FillData();

       
    }

    public void OnHUDOption(UIGame.HUDOptions op)
    {
        // Pressing this screen's own HUD option again closes it.
        if(op == channelType)
        {
            OnButtonClose();
        }
    }

    public void OnButtonClose()
    {
        // Closing is blocked while the gamepad focus is inside this screen, and while the tutorial
        // is active.
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
        {
            return;
        }

        if (Engine.Get().tutorial.istutorialActive)
        {
            return;
        }

        // If there is no previous screen to return to, this screen simply goes out.
        bool ok = UIController.instance.HideAndActiveLastScreen();

        if (!ok)
        {
            Out();
        }

        // When the screen was opened from the HUD menu, the box options are shown again.
        if(UIController.instance.uiGame.fromMenuHud)
        UIController.instance.uiGame.ShowBoxOptions();
        
    }

    public void ScrollDown()
    {
    }

    public void ScrollUp()
    {
    }




    public override void In(UIGenericScreen.delegate_InFinished callback = null)
    {

        // The flags array is allocated once, but every opening resets all flags, so each tab is
        // rebuilt the first time it is shown.
        if(tabs_init==null)  tabs_init = new bool[tabs.Length];
        for (int i = 0; i < tabs.Length; i++) tabs_init[i] = false;

        base.In();
        FillData();
        // The callback runs right after FillData and before the input handlers are hooked.
        if (callback != null) callback();



        
        InputEventManager.OnHUDOption += OnHUDOption;
        InputEventManager.OnCancel += OnButtonClose;
        InputEventManager.OnTabRight += RBClick;
        InputEventManager.OnTabLeft += LBClick;

    }

    public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {

        base.Out();
        // The callback is not passed to base.Out; it is called immediately after it.
        if (callback != null) callback();

    }


    public void ButtonOpenHelp()
    {
    }


}
