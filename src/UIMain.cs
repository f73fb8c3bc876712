/*
 * Drives the title menu. On Init it works out which of Continue, New and Load can be pressed, from
 * the saved slots and the channel purchases. It then adds FirstSelected to one button, resets the
 * gamepad panel and unlocks the welcome achievement. Continue loads the first slot, and New loads
 * default data and then the intro cinematic. Load and Options ask UIMainController to switch
 * screens, and Quit asks for confirmation before saving preferences and exiting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;




using UnityEngine.UI;





public class UIMain : UIMainScreen
{
	public Button buttonContinue;
	public Button buttonNew;
	public Button buttonLoad;


	public UIPopupAlert popup;
	/// <summary>
	/// Static, so it survives scene loads; Init sets it to true, recording that the player passed
	/// through this menu.
	/// </summary>
	public static bool Test_CameThroughMainMenu = false;
    public override void Init()
    {
        Test_CameThroughMainMenu = true;
		// Continue is offered only if the first slot is playable; see IsThereLoadedGame.
		bool isLoadedGame = IsThereLoadedGame();
		if (!isLoadedGame)
		{
			buttonContinue.interactable = false;
			buttonNew.interactable = true;
			buttonNew.gameObject.AddComponent<FirstSelected>();
			buttonLoad.interactable = false;
			List<string> slots = SaveGameDataManager.Instance.GetSlots();
			// The loop reads the metadata of each non-empty slot and enables Load as soon as one
			// holds a Gaming, Music or Cocina game.
			foreach (string slot in slots)
			{
				if (slot != string.Empty)
				{
					string autofile = slot;
					SaveGameDataManager.SaveMetadata metadata = SaveGameDataManager.SaveMetadata.parse(autofile);
					// Purchase state is not checked here, unlike in IsThereLoadedGame: if the
					// first slot is on an unpurchased Music channel, Continue is disabled, yet
					// Load still turns on because this test accepts Music regardless.
					if ((metadata.channel_type == ChannelDAO.ChannelType.Gaming || metadata.channel_type == ChannelDAO.ChannelType.Music
						|| metadata.channel_type == ChannelDAO.ChannelType.Cocina))
					{
						OnScreenLog.Add("No continue pero partida existente: " + metadata.channel_type + " name " + metadata.channel_name);
						buttonLoad.interactable = true;
						break;
					}
				}
			}
		}
		else
		{
			buttonContinue.interactable = true;
			buttonNew.interactable = true;
			buttonLoad.interactable = true;
			buttonContinue.gameObject.AddComponent<FirstSelected>();
		}

		GamepadGUIController.instance.ResetPanel();

		Logros.Unlock(Logros.LogroID.ACH_WELCOME);
    }

    /// <summary>
    /// Looks only at the first entry of GetSlots. Gaming always counts, while Cocina and Music
    /// count only when Purchaser reports the channel as bought; with no slots it returns false.
    /// </summary>
    bool IsThereLoadedGame()
    {
		if (SaveGameDataManager.Instance.ExistsAnySlot())
        {
			bool musicPurchased = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music);
			bool cookingPurchased=Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Cocina);
			string filename = SaveGameDataManager.Instance.GetSlots()[0];
			SaveGameDataManager.SaveMetadata metadata = SaveGameDataManager.SaveMetadata.parse(filename);
			if ((metadata.channel_type == ChannelDAO.ChannelType.Gaming || (metadata.channel_type == ChannelDAO.ChannelType.Cocina && cookingPurchased)
			|| (metadata.channel_type == ChannelDAO.ChannelType.Music && musicPurchased)))
			{
                return true;
            }
            return false;
        }
        return false;
    }

	public void OnButtonContinueClicked()
	{
		// Disabled first so a second click cannot start another load while this one runs; it stays
		// disabled if loading fails.
		buttonContinue.interactable = false;
		LoadLastGame();
	}

	private void LoadLastGame()
	{
		SaveGameDataManager.Instance.LoadLastGame(delegate(bool loaded_ok)
		{
			if (loaded_ok)
			{
				// The game is started from the first slot name, the same one IsThereLoadedGame
				// checked.
				string filename = SaveGameDataManager.Instance.GetSlots()[0];
				GameSaver.StartGameLoaded(filename);
			}
			else
			{
				// On failure the loading overlay is hidden and Continue stays off, leaving New and
				// Load to the player.
				popup.showAlertMessage(LocaleManager.getLiteral("_corrupt_savegame"), true);
				buttonContinue.interactable = false;
				UILoading.instance.HideLoading();
			}
		});
	}

	public void OnButtonNewClicked()
	{
        // The callback ignores loaded_ok, so the intro cinematic scene loads whether or not the
        // default data loaded.
        SaveGameDataManager.Instance.LoadDefaultGame(delegate(bool loaded_ok)
        {
			Debug.Log("XXXXXX => Load Scene Intro Cinematic");
			Loader.LoadScene("Intro Cinematic 2");
		});
        
		// These resets follow the LoadDefaultGame call, so no slot index, save name or engine
		// carries over from a previous game.
		Game.slotToLoad = -1;
		GameSaver.SetSaveGameName (null);
		Game.currentEngine = null;
	}

	public void OnButtonLoadClicked()
	{
		UIMainController.instance.ChangeScreen(UIMainController.MAIN_SCREEN.LOAD);
	}

	public void OnButtonOptionsClicked()
	{
		UIMainController.instance.ChangeScreen (UIMainController.MAIN_SCREEN.OPTIONS_GAME);
	}

	public void OnButtonQuitClicked()
	{
        
		// showPopupConfirmation localises these literal keys; only an accept saves
		// PlayerPrefsCustom and quits, and a cancel leaves the menu as it is.
		UIMainController.instance.showPopupConfirmation("_confirm_exit", "_button_confirm", "_button_cancel", delegate(bool ok)
        {
            if (ok)
            {
				PlayerPrefsCustom.Save();
                Application.Quit();
            }
        });
	}



    /// <summary>
    /// Each social button opens the studio's page in the system browser.
    /// </summary>
    public void OnButtonFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }
    public void OnButtonTwitter()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }
    public void OnButtonInstagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }
    public void OnButtonYoutube()
    {
        Application.OpenURL("https://www.youtube.com/user/examplestudio");
    }
}
