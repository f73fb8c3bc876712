/*
 * One row of the load screen, for a single save file. Fill stores the file name, parent screen,
 * popup and delete callback, then shows the slot date, channel name, alias, level and channel icon
 * from the file's metadata. While the pointer is over the row, the Alt1 input deletes it after
 * confirmation. Load disables every row, loads the slot and starts the game, or shows a
 * corrupt-save alert on failure. After a delete, the row is blanked and hidden, and the parent
 * load screen is hidden and shown again so its rows are re-evaluated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DAO;
using System;




public class UIMainPanelSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int slot;// number of slot
    public Text txtNombreCanal;
    public Text txtNombre;
	public Text txtNivel;
    public Text txtFecha;
    public Image spriteChannel;


    /// <summary>
    /// Indexed by the integer value of the channel type; a type outside the array hides the icon.
    /// </summary>
    public Sprite[] channelTypeSprites;
    public Button buttonLoad;
    public Button buttonDelete;

    public UIPopupAlert popup;

    /// <summary>
    /// Set by Fill; Load and Delete act on this file.
    /// </summary>
    [HideInInspector]
    public string filename;

    private UIMainLoad uiParent;

    public delegate void OnGameDeleted();
    public OnGameDeleted deleteCallback;


	/// <summary>
	/// Alt1 deletes the row only while the pointer is over it; leaving the row, disabling it,
	/// loading or confirming a delete removes the subscription.
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData)
	{
		InputEventManager.OnAlt1 += OnDelete;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		InputEventManager.OnAlt1 -= OnDelete;
	}

	private void OnDisable()
	{
		InputEventManager.OnAlt1 -= OnDelete;
	}

	public void OnButtonLoadClicked()
    {
        Debug.Log("OnButtonLoadClicked");
        // The row's own button and then every row's Load button are disabled so only one load can
        // start, and Alt1 is dropped so the row cannot be deleted mid-load.
        buttonLoad.interactable = false;
        uiParent.disableAllSlots();
        InputEventManager.OnAlt1 -= OnDelete;
        SaveGameDataManager.Instance.LoadSlot(filename, delegate(bool loaded_ok) 
		{
            Debug.Log("Loaded result = " + loaded_ok);
			if (loaded_ok == false)
			{
                // popup is null if Fill was given none; a failure then only hides the overlay.
                if(popup != null)
                    popup.showAlertMessage(LocaleManager.getLiteral("_corrupt_savegame"), true);
				buttonLoad.interactable = false;
				UILoading.instance.HideLoading();
                
			}
			else
			{
                GameSaver.StartGameLoaded(filename);
			}
		});
    }

    public void OnDelete()
	{
        Debug.Log("OnDelete");
		// Nothing is deleted unless the player confirms.
		UIMainController.instance.showPopupConfirmation("_confirm_delete", "_button_confirm",
             "_button_cancel",	delegate(bool ok){

                if (ok)
                {
                    InputEventManager.OnAlt1 -= OnDelete;
                    // Failures while deleting the slot are logged and do not stop the row and
                    // screen refresh below.
                    try
                    {
                        // DeleteSlot returns an identifier that is then passed to
                        // GameSaver.DeleteSlot.
                        string deleted_identifier = SaveGameDataManager.Instance.DeleteSlot(filename);
                        GameSaver.DeleteSlot(deleted_identifier);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("TROLL trying to delete a database that is currently open in another application");
                        if(e != null)
                        {
                            Debug.LogError(e.ToString());
                            Debug.LogError(e.StackTrace);
                        }
                    }
                    
                    // The parent is deactivated and then shown again through In, which
                    // re-activates it, replays its in animation and recomputes the rows;
                    // UIMainLoad does not override Init, so that call runs the empty base method.
                    FillEmpty();
                    gameObject.SetActive(false);
                    uiParent.gameObject.SetActive(false);
                    uiParent.Init();
                    uiParent.In();

                    if (deleteCallback != null)
                    {
                        deleteCallback();
                    }
                }
            }
        );
	}

    public void FillEmpty()
    {
        txtNombreCanal.text = LocaleManager.getLiteral ("_vacio");
        txtNombre.text = string.Empty;
        txtFecha.text = string.Empty;
        txtNivel.text = string.Empty;

        buttonLoad.interactable = false;
        buttonDelete.interactable = false;
    }

	public void Fill(UIMainLoad _uiParent, DAO.Savegame sav, string _filename, UIPopupAlert _popup, OnGameDeleted _deleteCallback)
	{
        filename = _filename;
        uiParent = _uiParent;
        popup = _popup;
        deleteCallback = _deleteCallback;

		txtFecha.text = SaveGameDataManager.Instance.GetSaveSlotDate(filename);

		SaveGameDataManager.SaveMetadata metadata = SaveGameDataManager.SaveMetadata.parse (filename);
		txtNombreCanal.text= metadata.channel_name;
		txtNombre.text =  metadata.alias;

		// Files whose name starts with _auto_ get the localised autosave tag after the alias.
		if (filename.StartsWith("_auto_"))
		{
			txtNombre.text += " (" + LocaleManager.getLiteral("_autosaved_savegame") + ")";
		}

		// level_n is filled under key n with the level, or with ? when the level is 0 or less;
		// level 7 gives the text for 7, and level 0 gives ?.
		txtNivel.text = LocaleManager.getLiteral("level_n", "n", metadata.level > 0 ? metadata.level.ToString() : "?");

        // Example: with three sprites, types 0 to 2 show an icon and type 3 hides it.
        if (metadata.channel_type >= 0 && (int)metadata.channel_type < channelTypeSprites.Length)
        {
            spriteChannel.gameObject.SetActive(true);
            spriteChannel.sprite=channelTypeSprites[(int)metadata.channel_type];
        }
        else
        {
            spriteChannel.gameObject.SetActive(false);
        }

        // Fill leaves both buttons enabled; UIMainLoad.In turns Load off again when the screen is
        // shown.
        buttonLoad.interactable = true;
        buttonDelete.interactable = true;
	}

}
