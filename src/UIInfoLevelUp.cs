/*
 * Shows a level-up notification and, once it is clicked, opens the level-up popup.
 * OpenNotification activates the image, enables the button and plays a sound. NotificationClicked
 * closes it and, unless the tutorial is running, fetches the items for the youtuber's current main
 * level and passes them to the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInfoLevelUp : MonoBehaviour
{
	public GameObject objImage;
	public Button btnLevelUp;
	public void Awake()
	{
		// Starts disabled, so a click before OpenNotification cannot open the popup.
		btnLevelUp.interactable = false;
	}

	public void NotificationClicked()
	{
		CloseNotification();
		objImage.gameObject.SetActive(false);
		btnLevelUp.interactable = false;
		if(!Engine.Get().tutorial.istutorialActive)
		{
			List<UIGenericPopup.Data.DataLevelUpItem> listItems = YoutuberDAO.GetItemsForLevel(Engine.Get().youtuber.mainLevel);
			UIController.instance.ShowPopupLevelup(Engine.Get().youtuber.mainLevel , string.Empty, listItems.ToArray());
		}
	}
	
	public void OpenNotification()
	{
		gameObject.SetActive (true);

		objImage.gameObject.SetActive(true);
		btnLevelUp.interactable = true;
		SoundManager.playSound("levelup");
	}

	public void CloseNotification()
	{
		objImage.gameObject.SetActive(false);
		btnLevelUp.interactable = false;
	}
}
