/*
 * Radial menu that lays pooled buttons out on a circle around a centre icon. Awake builds a pool
 * of 20 buttons: the template plus 19 clones. Create deactivates the pool and activates one button
 * per item. Each button's UICircularMenuButton is wired to ItemClicked with the item id, so the
 * caller's callback receives ids rather than positions. A click, or a cancel input while no other
 * UI blocks it, starts a coroutine that waits a frame, clears the UI selection and removes the
 * menu through UISpawner. OnEnable and OnDisable register and unregister the panel with the
 * gamepad controller and the cancel event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class UICircularMenu : MonoBehaviour {

	public class MenuData 
	{
		/// <summary>
		/// The id is what the callback receives and also becomes the button's name.
		/// </summary>
		public MenuData(string _title, int _id) 
		{ 
			title = _title; 
			id = _id;
			interactable = true;
			original_order = _id;
		}

		public MenuData(string _title, int _id, bool _interactable) 
		{ 
			title = _title; 
			id = _id; 
			interactable = _interactable; 
		}

		public string title;
		public int id;
		public bool interactable;
		public int original_order;
		public PlayerTalkState.ETalkSubject talkSubject;
	}

	public float radius = 1.5F; // this should be set by respect to the button size.
	/// <summary>
	/// Angular spacing in degrees between neighbouring items on the same side.
	/// </summary>
	public float deltaAngle = 30.0F;
	public Sprite[] spriteIcons;
	public GameObject originalButton, originalButtonCentre;
	/// <summary>
	/// Filled in Awake; Create reads instances.Length, so Awake must have run first.
	/// </summary>
	Button[] instances = null;
	public UnityEngine.UI.Image imageCenter;
	public TObject queEs;
	// This menu shows no tutorial tips of its own, so there is nothing to remove.
	public void DestroyTutorialTips() { }

	public delegate void OnItemClicked(int index);
	public OnItemClicked callback;
    
    /// <summary>
    /// Ids are array positions. A null clickable makes every item interactable; otherwise clickable
    /// needs at least as many entries as items.
    /// </summary>
    public void Create(string[] items, bool hasMiddleCancel, OnItemClicked _callback, TObject queEs, bool[] clickable = null)
    {
        MenuData[] datas = new MenuData[items.Length];
        for (var i = 0; i < items.Length; i++)
        {
            datas[i] = new MenuData(items[i], i, clickable == null || clickable[i]);
        }

        Create(datas, hasMiddleCancel, _callback, queEs);
    }

    public void Create(MenuData[] items, bool hasMiddleCancel, OnItemClicked _callback, TObject _queEs, Sprite _force_sprite = null, string _force_label = null)
    {
        queEs = _queEs;
        for (int i = 0; i < instances.Length; i++)
        {
            instances[i].gameObject.SetActive(false);
        }

        if (hasMiddleCancel && originalButtonCentre != null) {
            originalButtonCentre.SetActive(true);
            // The centre cancel button is named "-1", following the same id-as-name convention as
            // the item buttons.
            originalButtonCentre.name = "-1";
        } else if (originalButtonCentre != null) {
            originalButtonCentre.SetActive(false);
        }

        //Paint center image
        if (imageCenter != null) {
            Color alpha = imageCenter.color;
            alpha.a = 1f;

            if (_force_sprite != null) {
                imageCenter.sprite = _force_sprite;
                imageCenter.enabled = true;
                imageCenter.color = alpha;
            } else {
                imageCenter.sprite = null;
                if (items != null) {
                    imageCenter.enabled = true;
                    // The first matching type picks the icon index. An object of any unlisted type
                    // leaves the centre image enabled but with alpha 0, which makes it invisible.
                    if (queEs is TBed) {
                        imageCenter.sprite = spriteIcons[4];
                    } else if (queEs is TShelvesBooks) {
                        imageCenter.sprite = spriteIcons[1];
                    } else if (queEs is TComputer) {
                        imageCenter.sprite = spriteIcons[2];
                    } else if (queEs is TDoor || queEs is TEventExiter) {
                        imageCenter.sprite = spriteIcons[0];
                    } else if (queEs is TClothCloset) {
                        imageCenter.sprite = spriteIcons[5];
                    } else if (queEs is TTelevision) {
                        imageCenter.sprite = spriteIcons[3];
                    } else if (queEs is TBoxGift) {
                        imageCenter.sprite = spriteIcons[7];
                    } else if (queEs is TCollectionGames || queEs is TRecreativa) {
                        imageCenter.sprite = spriteIcons[8];
                    } else if (queEs is TCollectionConsoles || queEs is TGenericConsole) {
                        imageCenter.sprite = spriteIcons[9];
                    } else if (queEs is TMovieSeat) {
                        imageCenter.sprite = spriteIcons[10];
                    } else if (queEs is TFreezer) {
                        imageCenter.sprite = spriteIcons[11];
                    } else if (queEs is TPoseFor) {
                        imageCenter.sprite = spriteIcons[12];
                    } else if (queEs is TPlayer) {
                        if ((queEs as TPlayer).targetPlayer.sellsStuff) {
                            imageCenter.sprite = spriteIcons[14];
                        } else {
                            imageCenter.sprite = spriteIcons[6];
                        }
                    } else if (queEs is TStairs) {
                        imageCenter.sprite = spriteIcons[15];
                    } else if (queEs is TBasicPCBuyer) {
                        imageCenter.sprite = spriteIcons[14];
                    } else if (queEs is TGenericInstrument) {
                        imageCenter.sprite = spriteIcons[17];
                    } else if (queEs is TMusicShelf) {
                        imageCenter.sprite = spriteIcons[16];
                    } else if (queEs is TChefDesk) {
                        imageCenter.sprite = spriteIcons[19];
                    } else if (queEs is TReceiptShelf) {
                        imageCenter.sprite = spriteIcons[18];
                    } else if (queEs is TGenericUtensilio) {
                        imageCenter.sprite = spriteIcons[20];
                    } else if (queEs is TWhiteBoard) {
                        imageCenter.sprite = spriteIcons[21];
                    } else {
                        alpha.a = 0f;
                    }

                    imageCenter.color = alpha;
                } else
                {
                    imageCenter.enabled = false;
                }
            }
        }

        if (_force_label != null) { }

        if (items == null) {
			return;
		}

		if (items.Length == 0) {
			return;
		}
		// Radio details. =============================================================================
		int numItems = items.Length; // Number of Items to display.
		callback = _callback;

		float deltaInitial = 0.0f; // I want initial first icon around 45degrees on right side.
		// The right side holds at most four items, so the starting angle centres up to four of
		// them on 0 degrees.
		int itemCount = numItems >= 4 ? 4 : numItems;

		// Deal With the Starting Angle of the menu.
		deltaInitial = this.deltaAngle * (itemCount - 1) / 2.0F;
		// ==============================================================================================/

		int side = 0;
		float deltaInitial_mirror = deltaInitial;
		bool firstButtonSelected = false;

		// Trace with 30-degree spacing and ten items: items 0-3 sit at 45, 15, -15 and -45 on the
		// right; items 4-7 sit at 135, 165, 195 and 225 on the left; item 8 sits at -90 (bottom)
		// and item 9 at 90 (top). Any later item also lands at 90. Items beyond the 20 pooled
		// buttons are skipped.
		for (int i = 0 ; i < numItems ; ++i) {

			// Calculation of the pos of the each Item on the circle
			Button instance = GetAvailableButtonInstances();

			// A skipped item does not advance the angle.
			if (instance == null) {
				continue;
			}

			instance.gameObject.SetActive(true);
			instance.interactable = items[i].interactable;
			instance.name = items[i].id.ToString();

			UICircularMenuButton script = instance.GetComponent<UICircularMenuButton>();
			if(script != null) {
				script.setCallBack( (index) => { ItemClicked(index);}, items[i].id);
			}

			Text title = instance.GetComponentInChildren<Text>();
			if (title != null) {
				title.text = items[i].title;
			}

			RectTransform rt = instance.gameObject.GetComponent<RectTransform>();
			float angleRad = deltaInitial * Mathf.Deg2Rad;
			rt.localPosition = new Vector3(Mathf.Cos(angleRad), Mathf.Sin(angleRad), 0) * radius;

			rt.pivot = new Vector2(0.5f, rt.pivot.y);

			if (side == 0) {
				// Pivot x 0 on the right side and 1 on the left side make each label extend away
				// from the centre. The top and bottom items keep the centred 0.5 pivot.
				rt.pivot = new Vector2(0, rt.pivot.y);
				deltaInitial -= deltaAngle;
			} else if (side == 1) {
				rt.pivot = new Vector2(1, rt.pivot.y);
				deltaInitial += deltaAngle;
			} 

			if (side == 0 && i == 3) {
				deltaInitial = 180 - deltaInitial_mirror;
				side = 1;
			} 

			if (side == 1 && i == 7) {
				side = 2;
				deltaInitial = -90;
			} 

			if (side == 2 && i == 8) {
				deltaInitial = 90;
			}

			// The first interactable button becomes the gamepad's initial selection.
			if (instance.interactable && firstButtonSelected == false && GamepadGUIController.instance != null) {
				GamepadGUIController.instance.SetFirstItem(instance);
				firstButtonSelected = true;
			}
		}
	}

	public void Release()
	{
		for (int i = 0; i < instances.Length; i++)
		{
			instances[i].gameObject.SetActive(false);
		}
		
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The removal coroutine waits a frame, so the caller's callback runs before the menu is
	/// removed.
	/// </summary>
	public void ItemClicked(int index)
	{
		StartCoroutine(_RemoveCircularMenu());

		if (callback != null) {
			callback(index);
		}
	}

	/// <summary>
	/// Returns the first pooled button that is non-null and inactive, or null if all are in use.
	/// </summary>
	Button GetAvailableButtonInstances()
	{
		if (instances == null) {
			return null;
		}

		for (int i = 0; i < instances.Length; i++) {
			
			if (instances[i] == null) {
				continue;
			}

			if (instances[i].gameObject.activeSelf == true) {
				continue;
			}

			return instances[i];
		}

		return null;
	}

	void Awake()
	{
		instances = new Button[20];
		// Slot 0 is the template itself; it is deactivated so it is not shown unused.
		instances[0] = originalButton.GetComponent<Button>();
		originalButton.SetActive(false);

		for (int i = 1; i < instances.Length; i++)
		{
			GameObject instance = (GameObject)GameObject.Instantiate(originalButton);
			instance.transform.SetParent(transform);
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;
			instance.transform.localRotation = originalButton.transform.localRotation;
			instances[i] = instance.GetComponent<Button>();
			instance.SetActive(false);
		}
	}

    private void OnEnable()
    {
        if (GamepadGUIController.instance != null) {
            GamepadGUIController.instance.StartPanel(this.gameObject);
        } else {
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
        }

        InputEventManager.OnCancel += OnHideMenu;

		// Removes any FirstSelected component below this menu; the first selection is set in
		// Create through SetFirstItem.
		Destroy(GetComponentInChildren<FirstSelected>());
	}

	private void OnDisable()
	{
		InputEventManager.OnCancel -= OnHideMenu;

		if (GamepadGUIController.instance != null) {			
			GamepadGUIController.instance.EndPanel(this.gameObject);			
		} else {
			Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
		}
	}

	void OnHideMenu()
	{
		// Cancel is ignored while the tutorial or any popup, screen or minigame is visible.
		if (Engine.Get().tutorial.istutorialActive || UIController.instance.IsTherePopupVisible() || UIController.instance.IsThereScreenVisible() || UIController.instance.IsMiniGameVisible()) {
			return;
		}

		StartCoroutine(_RemoveCircularMenu());
	}

	public IEnumerator _RemoveCircularMenu() 
	{
        yield return null;

        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject) {
			EventSystem.current.SetSelectedGameObject(null);
		}

        UISpawner.RemoveMenu(-1);
        Debug.Log("Remove circular");
    }
}
