/*
 * Builds and controls a list of menu rows, each cloned from a template row under trContent. Add
 * clones, fills and records a row. Open, Close and ToggleOpenClose show or hide every recorded row
 * together and track the state in isOpen. Empty must run before a refill, or the old clones would
 * stay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoMenuYoutuber : MonoBehaviour
{

	public UIMyInfoMenuYoutuberItem originalItem;
	public Transform trContent;
	List<UIMyInfoMenuYoutuberItem> items = new List<UIMyInfoMenuYoutuberItem>();

	public void Add(YoutuberController youtuber, UIMyInfoMenuYoutuberItem.Delegate_OnPointerEnter _callback, bool odd, UIMyInfoScreen infoscreen, bool hire)
	{
		UIMyInfoMenuYoutuberItem item = GetItem();
		item.gameObject.SetActive(true);
		item.Fill(youtuber, _callback, odd, infoscreen, hire);
		items.Add(item);
	}

	bool isOpen = false;
	public void ToggleOpenClose()
	{
		if (isOpen)
			Close();
		else
			Open();
	}

	public void Open()
	{
		isOpen = true;
		for (int i = 0; i < items.Count; i++)
			items[i].gameObject.SetActive(true);
	}

	public void Close()
	{
		isOpen = false;
		for (int i = 0; i < items.Count; i++)
			items[i].gameObject.SetActive(false);
	}

	public void Empty()
	{
		foreach (UIMyInfoMenuYoutuberItem i in items)
			Destroy(i.gameObject);
		items.Clear();
		originalItem.gameObject.SetActive(false);
		Close(); // hide by default
	}

	/// <summary>
	/// Rows whose id differs lose their highlight. A matching row is highlighted and, if it has a
	/// Selectable and a gamepad controller exists, the controller's panel is reset and pointed at
	/// that row.
	/// </summary>
	public void SetActiveLastAdded(int yId)
	{
		if (items.Count == 0)
			return;

		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].yid != yId) //if the id does not match, skip
			{
				items[i].SetInactive();
				continue;
			}
			else
			{
				items[i].SetActive();
				if (GamepadGUIController.instance != null)
				{
					if (items[i].GetComponent<Selectable>() != null)
					{
						GamepadGUIController.instance.ResetPanel();
						GamepadGUIController.instance.SetFirstItem(items[i].GetComponent<Selectable>());
					}
				}
			}
		}
	}

	UIMyInfoMenuYoutuberItem GetItem()
	{
		// The local transform is reset after parenting, so each row takes its position, rotation
		// and scale from trContent.
		GameObject go = (GameObject)Instantiate(originalItem.gameObject, Vector3.zero, Quaternion.identity);
		go.transform.SetParent(trContent);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return (go.GetComponent<UIMyInfoMenuYoutuberItem>());
	}
}
