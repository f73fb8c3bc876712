/*
 * Lists saved games on the load screen. PreInit, called once during menu loading, instantiates one
 * UIMainPanelSlot under contents for each file name from SaveGameDataManager and fills it. Each
 * time the screen is shown, In re-reads every row's metadata. It greys out and disables rows whose
 * Music or Cocina channel is not purchased, and Gaming rows stay enabled. Rows call
 * disableAllSlots before loading, and Cancel returns to the main screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIMainLoad : UIMainScreen
{
    public GameObject slotPrefab;
    public Transform contents;
    public UIPopupAlert popup;
    public ScrollOptimizer scrollRect;



    /// <summary>
    /// Rows in the same order as the slot names; built only in PreInit and kept for every later In.
    /// </summary>
    List<UIMainPanelSlot> slotList;
    public override void PreInit()
    {
        List<string> slots = SaveGameDataManager.Instance.GetSlots();

        slotList = new List<UIMainPanelSlot>();

        for (int i = 0; i < slots.Count; i++)
        {

            string filename = slots[i];

            UIMainPanelSlot mainPanel = GetBoxItem(i);
            slotList.Add(mainPanel);

            // No Savegame object is passed and the delete callback does nothing; a deletion
            // refreshes the screen itself.
            mainPanel.Fill(this, null, filename, popup, delegate ()
			{
			});

		}
	}

	private void OnEnable()
	{
		InputEventManager.OnCancel += OnCancel;
	}

	private void OnDisable()
	{
		InputEventManager.OnCancel -= OnCancel;
	}

	/// <summary>
	/// base.In activates the screen and starts its in animation before the rows are updated.
	/// </summary>
	public override void In (DelegateOnFinish _callback = null)
	{
        
		base.In (_callback);

		bool musicPurchased = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music);
		bool cookingPurchased = Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Cocina);
		for (int i = 0; i < slotList.Count; i++)
		{
            slotList[i].buttonLoad.interactable = false;//Por defecto no se puede darle al boton de continuar de cualquier partida
            SaveGameDataManager.SaveMetadata metadata = SaveGameDataManager.SaveMetadata.parse(slotList[i].filename);
            // Each row needs a child named DisabledMobile with an Image; its colour is 0.7 grey
            // for an unpurchased channel and white otherwise.
            Image disabled = slotList[i].transform.Find("DisabledMobile").GetComponent<Image>();
            if (metadata.channel_type == ChannelDAO.ChannelType.Cocina)
            {
                // Only the row's root Image and Button follow the purchase state; the row's own
                // Load button stays off after this loop.
                slotList[i].GetComponent<Image>().enabled = cookingPurchased;
                slotList[i].GetComponent<Button>().interactable = cookingPurchased;
                if (!cookingPurchased)
                {
                    disabled.color = new Color(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    disabled.color = Color.white;
                }
            }
            else if(metadata.channel_type == ChannelDAO.ChannelType.Music)
            {
                slotList[i].GetComponent<Image>().enabled = musicPurchased;
                slotList[i].GetComponent<Button>().interactable = musicPurchased;
                if (!musicPurchased)
                {
                    disabled.color = new Color(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    disabled.color = Color.white;
                }
            }
            else if (metadata.channel_type == ChannelDAO.ChannelType.Gaming)
			{
				// Gaming rows are always enabled; rows of any other channel type keep their
				// earlier Image, Button and colour state.
				slotList[i].GetComponent<Image>().enabled = true;
				slotList[i].GetComponent<Button>().interactable = true;
				disabled.color = Color.white;
			}
		}
	}
    /// <summary>
    /// Called by a row just before it starts loading, so no other row's Load button can start a
    /// second load.
    /// </summary>
    public void disableAllSlots()
    {
		for (int i = 0; i < slotList.Count; i++)
		{
			slotList[i].buttonLoad.interactable = false;//Por defecto no se puede darle al boton de continuar de cualquier partida
		}
	}

    /// <summary>
    /// Instantiates the prefab under contents without keeping world position, zeroes its local
    /// position, resets its scale and appends the 1-based index to the clone's name; for listPos 0,
    /// a prefab named Slot becomes Slot(Clone)1.
    /// </summary>
    UIMainPanelSlot GetBoxItem(int listPos)
    {
        GameObject slotObject = Instantiate(slotPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
        slotObject.transform.SetParent(contents,false);
		slotObject.transform.localPosition = Vector3.zero;
		slotObject.transform.localScale = Vector3.one;
        slotObject.name += (listPos+1).ToString();
        slotObject.SetActive(true);
        return slotObject.GetComponent<UIMainPanelSlot>();
    }

    public void OnCancel()
    {
        UIMainController.instance.ChangeScreen(UIMainController.MAIN_SCREEN.MAIN);
    }
}
