/*
 * Shows the active and passive talent panels for the game's current channel, with two tabs to
 * switch between them. In calls FillData, which sets the title and picks the channel's
 * active/passive panel pair, then subscribes to the input events that close the screen or switch
 * tabs; OnDisable removes those same subscriptions. ToActives and ToPasives only toggle the chosen
 * panels, tab buttons and pad boxes, so FillData must have picked a pair first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITalents : UIGenericScreen
{
    public Text titleTalentsChannel;

    public GameObject activesGaming;
    public GameObject activesMusica;
    public GameObject activesCocina;

    public GameObject pasivesGaming;
    public GameObject pasivesMusica;
    public GameObject pasivesCocina;

    public Button activesButton;
    public Button pasivesButton;

    YoutuberController youtuber;

    /// <summary>
    /// Panel pair for the current channel, chosen in FillData and toggled by ToActives and
    /// ToPasives.
    /// </summary>
    GameObject activesTalent;
    GameObject pasivesTalent;

    public Button[] ButtonsTabs;

    public GameObject padboxActives;
    public GameObject padboxPasives;

    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnHUDOption -= OnHUDOption;
        InputEventManager.OnCancel -= OnButtonClose;
        InputEventManager.OnTabRight -= pasivesButton.onClick.Invoke;
        InputEventManager.OnTabLeft -= activesButton.onClick.Invoke;
    }
    protected override void FillData()
	{
		// While the game is loading, no panel pair is chosen and the tabs are not reset.
		if (Game.instance.loading)
		{
			return;
		}
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
			// Example: on the Music channel the title inserts the channel_music literal as
			// channel_name into player_talents_channel, and the Musica panels are used.
			titleTalentsChannel.text = LocaleManager.getLiteral("player_talents_channel", "channel_name", LocaleManager.getLiteral("channel_gaming"));
			activesTalent = activesGaming;
            pasivesTalent = pasivesGaming;
		}
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
			titleTalentsChannel.text = LocaleManager.getLiteral("player_talents_channel", "channel_name", LocaleManager.getLiteral("channel_music"));
			activesTalent = activesMusica;
            pasivesTalent = pasivesMusica;
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
			titleTalentsChannel.text = LocaleManager.getLiteral("player_talents_channel", "channel_name", LocaleManager.getLiteral("channel_cocina"));
            activesTalent = activesCocina;
            pasivesTalent = pasivesCocina;
        }
		// Every fill resets the screen to the actives tab.
		ToActives();
    }

    public void OnHUDOption(UIGame.HUDOptions op)
    {
        // Choosing the Talents HUD option while this screen is open closes it, so the same option
        // toggles the screen.
        if(op == UIGame.HUDOptions.Talents)
        {
            OnButtonClose();
        }
    }
    #region BUTTONS_FUNCTION_EVENT
    public void OnButtonClose()
	{
        Debug.Log("talento close");
		// Closing is ignored while gamepad navigation is inside an item of this screen and while
		// the tutorial is active.
		if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)){
			return;
		}
        if (Engine.Get().tutorial.istutorialActive){
            return;
        }
        // When the controller has no previous screen to return to, this screen leaves through Out.
        if (!UIController.instance.HideAndActiveLastScreen()) {
                Out();
        }
        if (UIController.instance.uiGame.fromMenuHud) {
            UIController.instance.uiGame.ShowBoxOptions();
        }
    }
    #endregion delegate       

    #region SCREEN_MANAGEMENT
    public override void In(delegate_InFinished callback = null)
    {
        base.In(null);

       FillData();

        if (callback != null)
        {
            callback();
        }
        // These handlers are removed in OnDisable. The tab events are bound to the buttons'
        // onClick.Invoke, so keyboard tab switching runs the same listeners as a click.
        InputEventManager.OnHUDOption += OnHUDOption;
        InputEventManager.OnCancel += OnButtonClose;
        //Cambio de pestaña con teclado
        InputEventManager.OnTabRight += pasivesButton.onClick.Invoke;
        InputEventManager.OnTabLeft += activesButton.onClick.Invoke;
    }

    public override void Out(delegate_OutFinished callback = null)
	{
		base.Out(null);

		if (callback != null)
		{
			callback();
		}
	}
	#endregion SCREEN_MANAGEMENT

	#region Talents_UI_Section
	public void ToActives()
	{
        GamepadGUIController.instance.SetFirstItem();
        pasivesTalent.SetActive(false);
		activesTalent.SetActive(true);
        // ButtonsTabs[0] is the actives tab and ButtonsTabs[1] the passives tab; the tab for the
        // panel on show is made non-interactable. The array needs at least two entries.
        ButtonsTabs[0].interactable = false;
        ButtonsTabs[1].interactable = true;
        padboxActives.SetActive(true);
        padboxPasives.SetActive(false);
	}

	public void ToPasives()
	{
        GamepadGUIController.instance.SetFirstItem();
        activesTalent.SetActive(false);
        pasivesTalent.SetActive(true);
        ButtonsTabs[0].interactable = true;
        ButtonsTabs[1].interactable = false;
        padboxActives.SetActive(false);
        padboxPasives.SetActive(true);
	}
	#endregion Talents_UI_Section
}
