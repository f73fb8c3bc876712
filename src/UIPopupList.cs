/*
 * Drives a drop-down list. SetData stores entry descriptions and Fill rebuilds one cloned item per
 * entry, while OpenPopup toggles the list panel. An iTween value tween animates the panel height
 * between zero and a clamped target. The isAnimating flag blocks a new show or hide while a tween
 * runs, and the completion callbacks clear it. Each frame, Update hides the open list once neither
 * this object nor any item is the EventSystem's selected object. ItemClicked shows the check mark
 * when any toggle is on and raises eventClickedItem with the item's stored index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[System.Serializable]
public class UIPopupItemData
{
	public string displayText;
    public int indexer;

    public UIPopupItemData(string _displayText, int _index)
    {
        displayText = _displayText;
        indexer = _index;
    }

    public UIPopupItemData()
    {
    }
}

public class UIPopupList : MonoBehaviour
{
	public Text mainLabel;
	public Image panelList;
	public RectTransform trpanelContent;
	public GameObject itemInstace;
	public UIPopupItemData[] data;
	public float itemHeight = 40f;
    public int currentSelected = -1;
    public GameObject goCheckMark;
    public RectTransform rectPanel;

    public event Action<int> eventClickedItem;

	private bool isAnimating = false;
	private UIPopupItem[] items;
	private float wantedSizeDeltaY;
    /// <summary>
    /// Label text captured in Awake and used as the locale key for the main label; Fill recaptures
    /// it while it is still empty.
    /// </summary>
    private string default_text = string.Empty;

    void Awake()
    {
        default_text = mainLabel.text;
    }

	void OnEnable()
	{
		// Clears the guard on enable, so show and hide are not left blocked if a tween was still
		// marked as running when the object was disabled.
		isAnimating = false;
	}

	void OnUpdateSizeDeltaY(float value)
	{
		rectPanel.sizeDelta = new Vector2(rectPanel.sizeDelta.x, value);
	}

	void OnCompleteHide()
	{
		isAnimating = false;
		panelList.gameObject.SetActive(false);
    }

	void OnCompleteShow()
	{
		isAnimating = false;
	}

	void ShowItems()
	{
		if (isAnimating)
			return;

		// One 45-unit row per entry plus one, capped at 450: 3 entries give 180, while 12 give
		// 585, which is clamped to 450.
		wantedSizeDeltaY = (data.Length+1) * 45f;
		wantedSizeDeltaY = Mathf.Clamp(wantedSizeDeltaY, 0, 450);

		isAnimating = true;
		panelList.gameObject.SetActive(true);
		rectPanel.sizeDelta = new Vector2(rectPanel.sizeDelta.x, 0f);

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"name", "itween",
				"from", 0f,
				"to", wantedSizeDeltaY,
				"time", 0.2f,
				"onupdatetarget", gameObject,
				"onupdate", "OnUpdateSizeDeltaY",
				"oncompletetarget", gameObject,
				"oncomplete", "OnCompleteShow"
			)
		);
	}

	public void HideItems()
	{
        if (isAnimating)
			return;

		isAnimating = true;
		wantedSizeDeltaY = 0f;

		// Shrinks from the current height to zero over 0.1 s; OnCompleteHide then deactivates the
		// panel.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"name", "itween",
				"from", rectPanel.sizeDelta.y,
				"to", wantedSizeDeltaY,
				"time", 0.1f,
				"onupdatetarget", gameObject,
				"onupdate", "OnUpdateSizeDeltaY",
				"oncompletetarget", gameObject,
				"oncomplete", "OnCompleteHide"
			)
		);
    }

	bool ClickedAnyItem()
	{
		bool clicked = false;

		if (items != null)
		{
			foreach(UIPopupItem item in items)
			{
				if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == item.gameObject)
				{
					clicked = true;
					break;
				}
			}
		}

		return clicked;
	}

	void Update()
	{
		// Selecting the popup itself keeps the list open; any other selection, or none, hides it
		// unless an item is the selected object.
		if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
		{
			if (!ClickedAnyItem() && panelList.gameObject.activeSelf)
			{
				HideItems();
			}
		}
	}

	private void Fill()
	{
        goCheckMark.SetActive(false);

		if (default_text == string.Empty)
			default_text = mainLabel.text;

		mainLabel.text = LocaleManager.getLiteral(default_text);

		if (items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				// Destroys the previous clones first, so repeated SetData calls do not stack
				// items.
				Destroy(items[i].gameObject);
			}
		}

		items = new UIPopupItem[data.Length];

		for (int i = 0; i < data.Length; i ++)
		{
			items[i] = Instantiate(itemInstace, Vector3.zero, Quaternion.identity).GetComponent<UIPopupItem>();
			items[i].transform.SetParent(trpanelContent);
			items[i].transform.localPosition = Vector3.zero;
			items[i].transform.localScale = Vector3.one;
			items[i].transform.localRotation = Quaternion.identity;
            items[i].gameObject.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            items[i].index = data[i].indexer;
			items[i].label.text = data[i].displayText;
        }

		// The template is hidden after cloning, so clones made by later Fill calls copy its
		// inactive state; OpenPopup therefore activates every item.
		itemInstace.SetActive(false);

		panelList.gameObject.SetActive(false);
	}

    public void SetData(UIPopupItemData[] newData)
	{
		data = newData;
		Fill();
	}

	public UIPopupItem[] GetItems()
	{
		return items;
	}

	public void OpenPopup()
	{
		if (panelList.gameObject.activeSelf)
			HideItems();
		else
			ShowItems();

		foreach (UIPopupItem _item in items)
			_item.gameObject.SetActive(true);
    }

	public void ItemClicked(UIPopupItem item)
	{
        // Scans every toggle, not just the clicked item, so the check mark reflects whether any
        // entry is on; null or destroyed entries are skipped.
        bool a_itemselectedAnyChecked = false;
        foreach (UIPopupItem item_tmp in items) {
            if (item_tmp == null)
                continue;

            GameObject ItemObj = item_tmp.gameObject;
            if (!ItemObj)
                continue;

            Toggle toggle = ItemObj.GetComponent<Toggle>();

            if (toggle.isOn) {
                a_itemselectedAnyChecked = true;
            }
        }

        if (a_itemselectedAnyChecked) {
            goCheckMark.SetActive (true);
        } else {
            goCheckMark.SetActive (false);
            // With nothing checked, the main label reverts to the localized default text.
            mainLabel.text = LocaleManager.getLiteral(default_text);
        }
        

        if (eventClickedItem != null)
            eventClickedItem(item.index);
	}
}
