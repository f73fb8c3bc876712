/*
 * Drives gamepad navigation over Unity UI panels: StartPanel pushes a panel and EndPanel pops it,
 * and the top panel supplies the Selectable items that the arrow cursor moves between. While
 * enabled, it listens to InputEventManager's navigate, OK and cancel events. OnNavigate turns
 * stick values into one of four directions with a repeat delay, MoveCursor picks the nearest
 * on-screen item in that direction, and SetCursorOnItem parents the arrow to that item and scrolls
 * it into view. OK clicks the item or opens a dropdown list as a new panel, while sliders and
 * scrollbars enter a blocked mode where the stick edits their value until OK or cancel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GamepadGUIController : MonoBehaviour
{
	/// <summary>
	/// Newest instance wins: Awake destroys any earlier one and replaces this reference.
	/// </summary>
	public static GamepadGUIController instance;
	/// <summary>
	/// Stick threshold for a direction to count as pressed; OnNavigate clamps it into 0..1 if it is
	/// set outside.
	/// </summary>
	public float dead = 0.5f;
	/// <summary>
	/// Wait after the first step in a new direction; currentDelay is reset to this whenever the
	/// direction changes or the stick is released.
	/// </summary>
	public float firstDelay = 0.4f;
	/// <summary>
	/// Repeat wait used once the stick stays held while a step is still cooling down.
	/// </summary>
	public float fastDelay = 0.1f;
	public float currentDelay = 0.4f, minimDelay = 0.2f;
	private float timeLastMove = -1f;
	/// <summary>
	/// Used by MoveCursor both to push its starting reference far past the screen edge and as the
	/// weight on cross-axis distance for candidates outside the current item's span.
	/// </summary>
	public float offset = 2f;
	public GameObject flecha;
	private Camera canvasCam;
	private bool canMove = true;
	/// <summary>
	/// Panel stack, where the last element is the active panel; IsPanelActive, InItem and
	/// ResetPanel all read only the top.
	/// </summary>
	private List<GameObject> panels;
	/// <summary>
	/// Direction code from getMoveDir for the last accepted input, so a change of direction
	/// restarts the delay.
	/// </summary>
	private int last_dir = -1;
	/// <summary>
	/// Button sprites keyed by enum value; only successful loads are stored, so a missing sprite is
	/// looked up again on every call.
	/// </summary>
	private static Dictionary<ButtonsJoystick, Sprite> image_cache = new Dictionary<ButtonsJoystick, Sprite>(15); 
	public RectTransform cursor;
    /// <summary>
    /// Every Selectable under the top panel, including inactive ones, so entries may be hidden or
    /// disabled and must pass NavigableItem before use.
    /// </summary>
    private Selectable[] items;
	/// <summary>
	/// Index into items of the element under the cursor; it must be refreshed whenever items is
	/// rebuilt.
	/// </summary>
	private int onItem;
	/// <summary>
	/// Slider or scrollbar value saved when blocked mode starts, restored by OnCancel.
	/// </summary>
	private float lastVal;
	/// <summary>
	/// True while a slider or scrollbar is being edited: OnNavigate changes its value instead of
	/// moving the cursor, and InItem reports true.
	/// </summary>
	private bool blocked;
	private TouchScreenKeyboard keyboard = null;
	private InputField activeInputField = null;	// Used by the virtual keyboard. 
	[Header("Debug Logs")]
	public bool debugBasic;
	public bool debugItems, debugFirst, debugNavig;
    /// <summary>
    /// Raised around the remember-current-item steps in StartPanel and EndPanel so that a
    /// ResetCursor call made in between returns early.
    /// </summary>
    private bool ending_panel;
	/// <summary>
	/// Pending repeat-delay coroutine; while it is non-null, OnNavigate does not start another
	/// move.
	/// </summary>
	private Coroutine moveDelay;

	private void Awake()
	{
		if (instance)
		{
			// Destroys the whole GameObject of the previous controller at once, not just the
			// component, before this one takes over.
			DestroyImmediate(instance.gameObject);
			if(debugBasic) Debug.Log("<color=magenta>GamepadGUI "+instance.GetInstanceID()+" destruido</color>");
		}
		panels = new List<GameObject>();
		instance = this;
		
		// Keeps the controller alive across scene loads, so the panel stack is only emptied by
		// EndPanel or OnDisable.
		DontDestroyOnLoad(gameObject);
		if(debugBasic) Debug.Log("<color=magenta>GamepadGUI "+GetInstanceID()+" creado</color>");
		currentDelay = firstDelay;
	}

	private void OnEnable()
	{
		// Under non-gamepad control the arrow is hidden and no listeners are added, so the
		// controller stays enabled but inert.
		if(!InputEventManager.IsGamePadControlled)
		{
			if (flecha != null && flecha.activeSelf)
				flecha.SetActive(false);
			return;
		}

		if(flecha != null)
			flecha.SetActive(true);

		// Subscribes to input only while enabled; StartPanel sets enabled, and EndPanel clears it
		// when the stack empties.
		AddListeners();
		// disable the main camera so that it won't ray cast objects when navigating through the UI	
		CameraMove camMove = CameraMove.instance;
		if (camMove) camMove.enabled = false;
		else if(debugBasic) Debug.LogWarning("cameraMove NOT FOUND OnEnable GamepadGUI -> Scene sin GamePlay o MainCamera disabled?");
		
		if(UIBoxCursorPad.instance) UIBoxCursorPad.instance.ShowCursor(false);
		if(debugBasic) Debug.Log("<color=yellow>GamepadGUI "+GetInstanceID()+" habilitado</color>");
	}

	private void OnDisable()
	{
		if (flecha != null)
			flecha.SetActive(false);

		RemoveListeners();
		// Disabling forgets every panel, so a later StartPanel begins a fresh stack.
		panels.Clear();
		
		CameraMove camMove = CameraMove.instance;
		// Restores the camera movement that OnEnable switched off for UI navigation.
		if (camMove) camMove.enabled = true;
		else if(debugBasic) Debug.LogWarning("cameraMove NOT FOUND OnEnable GamepadGUI -> Scene sin GamePlay o MainCamera disabled?");
		if(UIBoxCursorPad.instance) UIBoxCursorPad.instance.ShowCursor(true);
		if(debugBasic) Debug.Log("<color=yellow>GamepadGUI "+GetInstanceID()+" deshabilitado</color>");

	}
	private void AddListeners()
	{
		InputEventManager.OnNavigateUI += OnNavigate;
		InputEventManager.OnOK += OnOK;
		InputEventManager.OnCancel += OnCancel;
	}

	private void RemoveListeners()
	{
		InputEventManager.OnNavigateUI -= OnNavigate;
		InputEventManager.OnOK -= OnOK;
		InputEventManager.OnCancel -= OnCancel;
	}

	public bool IsPanelActive(GameObject panel)
	{
		// Returns true only for the top of the stack; a panel buried under another returns false.
		if (panels.Count == 0)
		{
			return false;
		}
		if (panels[panels.Count - 1] == panel)
		{
			return true;
		}
		return false;
	}

	public void StartPanel(GameObject panel)
	{
		// Unity's overloaded equality makes this true once the component has been destroyed, so a
		// stale reference does nothing.
		if (this == null) return;
		if(!InputEventManager.IsGamePadControlled) return;
		if (panel == null)
		{
			Debug.LogError("<color=cyan>StartPanel NULL!</color>");
			return;
		}
		
		// A repeated panel is only logged; it is still pushed a second time below.
		if (panels.Contains(panel))
		{
			Debug.LogError("<color=cyan>¡StartPanel "+panel.name+" repetido!</color>");
		}
		else if(debugBasic) Debug.Log("<color=cyan>StartPanel "+panel.name+"</color>");
		// Before covering a normal panel, marks the current item as that panel's first element, so
		// returning to it restores the cursor there; dropdown panels are skipped.
		if (panels.Count > 0 && panels[panels.Count-1].GetComponentInParent<Dropdown>() == null && items != null && items.Length > 0 && NavigableItem(items[onItem]))
        {
            ending_panel = true;
            SetFirstItem(null);
			Utils.ItemExit(items[onItem].gameObject);
            ending_panel = false;
        }
		// ResetPanel runs before enabling, so items and cursor are ready when OnEnable subscribes
		// to input.
		panels.Add(panel);

		ResetPanel();

		enabled = true;
	}

	public void EndPanel(GameObject panel)
	{
		if (this == null) return;
		if(!InputEventManager.IsGamePadControlled) return;
		if (panel == null)
		{
			Debug.LogError("<color=cyan>EndPanel NULL!</color>");
			return;
		}
		if(debugBasic) Debug.Log("<color=cyan>EndPanel "+panel.name+"</color>");
		if (panels.Count > 0)
		{
			// A dropdown list panel is hidden and the EventSystem selection is cleared.
			if (panel.GetComponentInParent<Dropdown>() != null)
			{
				panel.SetActive(false);
				EventSystem.current.SetSelectedGameObject(null);
			}
            else if (!InItem(panel) && items != null && items.Length > 0 && NavigableItem(items[onItem]))
            {
                ending_panel = true;
                SetFirstItem(null);
				Utils.ItemExit(items[onItem].gameObject);
                ending_panel = false;
            }
		}
		// Removes only the first occurrence, so a panel pushed twice needs two EndPanel calls.
		panels.Remove(panel);
		if (panels.Count == 0)
		{
			// Disabling runs OnDisable, which unsubscribes input and restores the camera.
			enabled = false;
		}
		else
		{
			// The panel underneath becomes active again with its own items and first element.
			ResetPanel();
		}
	}

	//20-03-2020 precondiciones y activa el PANEL
	public void ResetPanel()
	{
		if (this == null) return;
		if(!InputEventManager.IsGamePadControlled) return;
		if (panels.Count == 0)
		{
			if(debugBasic) Debug.LogError("<color=white>ResetPanel NULL!</color>");
			return;
		}
		GameObject panel = null;
		// Drops destroyed panels from the top until a live one or an empty stack remains.
		while (panel == null && panels.Count > 0)
		{
			panel = panels[panels.Count - 1];
			if (panel == null) panels.RemoveAt(panels.Count - 1);
		}
		if (panel != null)
		{
			if(debugBasic) Debug.Log("<color=white>ResetPanel "+panel.name+" ("+panels.Count+")</color>");
			Canvas[] cs = panel.GetComponentsInParent<Canvas>();
			if (cs.Length == 0) cs = panel.GetComponents<Canvas>();
			// Uses the world camera of the last Canvas found walking up from the panel; that
			// camera does all screen conversions in MoveCursor.
			if (cs.Length > 0) canvasCam = cs[cs.Length - 1].worldCamera;
			if (canvasCam == null)
			{
				if(debugBasic) Debug.LogError("canvasCam NULL!");
				// Without a camera the panel is ended, which calls ResetPanel again for the next
				// panel down if one remains.
				EndPanel(panel);
				return;
			}
			if (!panel.activeSelf)
			{
				panel.SetActive(true);
            }
			// Passing true includes inactive children, which is why navigation filters with
			// NavigableItem.
			items = panel.GetComponentsInChildren<Selectable>(true);
			if(debugItems)
			{
				Debug.Log("items.Length = "+items.Length);
				foreach (Selectable it in items)
					Debug.Log(it.name);
			}
			if (flecha == null)
			{
				if(debugBasic) Debug.Log("flecha NULL!");
				// The arrow prefab is created on demand, and its transform becomes the cursor that
				// SetCursorOnItem reparents.
				flecha = Instantiate(Resources.Load<GameObject>("GUI/FlechaGamepad"));
				cursor = flecha.transform as RectTransform;
			}
			ResetCursor();
		}
	}

	public void ResetCursor()
	{
		if (this == null) return;
		if(!InputEventManager.IsGamePadControlled) return;
		if (panels.Count == 0 || items.Length == 0) return;
        if (ending_panel) return;
        // Sends an exit to the previous item only if the old index is still in range for the
        // rebuilt items array.
        if (onItem >= 0 && onItem < items.Length && items[onItem].gameObject != null)
			Utils.ItemExit(items[onItem].gameObject);
		onItem = GetFirstItem();
		SetCursorOnItem();
		if(debugBasic) Debug.Log("ResetCursor "+items[onItem].name);
	}

	/// <summary>
	/// Picks the starting item of the top panel. In a dropdown panel it is the first navigable
	/// toggle that is on. Otherwise the scan runs from the end, so the highest-index navigable item
	/// with a valid FirstSelected wins, and without one the lowest-index navigable item is used.
	/// Example: navigable items 1, 3 and 4 with valid markers on 1 and 3 give 3; with no markers
	/// they give 1. If nothing qualifies, 0 is returned.
	/// </summary>
	private int GetFirstItem()
	{
		if (debugFirst)
			Debug.Log("GetFirstItem de " + items.Length + " elementos");
		if (panels[panels.Count - 1].GetComponentInParent<Dropdown>() != null)
		{
			if(debugFirst) Debug.Log("inItem");
			for(int i=0;i<items.Length;i++)
				if(NavigableItem(items[i]) && (items[i] as Toggle).isOn)
					return i;
		}
		else
		{
			if(debugFirst) Debug.Log("!inItem");
			int first = 0;
			for (int i = items.Length - 1; i >= 0; i--)
			{
				if (NavigableItem(items[i]))
				{
					if (GetValidFirstSelected(items[i].gameObject) != null)
					{
						if (debugFirst) Debug.Log("first de " + panels[panels.Count - 1].name + " = " + items[i].name);
						return i;
					}
					else first = i;
				}
			}
			if (debugFirst) Debug.Log("!first de " + panels[panels.Count - 1].name + " = " + items[first].name);
			return first;
		}
		return 0;
	}

	/// <summary>
	/// Moves the FirstSelected marker of the top panel to item, defaulting to the current item. If
	/// the present first item already carries a valid marker and is item, nothing changes;
	/// otherwise that marker is dropped and a new one is added to item.
	/// </summary>
	public void SetFirstItem(Selectable item = null)
	{
		if (this == null) return;
		if(!InputEventManager.IsGamePadControlled) return;
		if (item == null)
			item = items[onItem];
		if (panels.Count > 0)
		{
			Selectable first = items[GetFirstItem()];
			if (NavigableItem(first))
			{
				FirstSelected oldFirst = GetValidFirstSelected(first.gameObject);
				if (oldFirst != null)
				{
					if (item == first)
					{
						if (debugFirst) Debug.Log(first.name + " ya es primer elemento");
						return;
					}
					else
					{
						if (debugFirst) Debug.Log("Quitando " + first.name + " como primer elemento");
						// Marks the old marker invalid before Destroy, because Unity removes the
						// component only at the end of the frame and GetValidFirstSelected would
						// otherwise still find it now.
						oldFirst.IsValid = false;
						Destroy(oldFirst);
					}
				}
			}
		}
		if (NavigableItem(item))
		{
			if (debugFirst) Debug.Log("Estableciendo " + item.name + " como primer elemento");
			item.gameObject.AddComponent<FirstSelected>();
		}
	}

	//para poder accionar item directamente al llegar el foco desde Firstselected
	public Selectable GetSelectedItem()
	{
		// Returns null when the panel has no items; otherwise the item under the cursor, navigable
		// or not.
		if (items == null || items.Length <= 0) return null;
		return items[onItem];
	}

	private void SetCursorOnItem()
	{
		if (this == null) return;
		if(!InputEventManager.IsGamePadControlled) return;
		// Parents the cursor to the item itself, to the handle of a slider or scrollbar, or to a
		// toggle's checkmark graphic or else its target graphic; a toggle with neither keeps its
		// old parent.
		if (!NavigableItem(items[onItem])) return;

		if (!(items[onItem] is Slider) && !(items[onItem] is Scrollbar) && !(items[onItem] is Toggle))
			cursor.SetParent(items[onItem].transform, false);
		else if (items[onItem] is Slider)
			cursor.SetParent(((Slider)items[onItem]).handleRect.transform, false);
		else if (items[onItem] is Scrollbar)
			cursor.SetParent(((Scrollbar)items[onItem]).handleRect.transform, false);
		else if (items[onItem] is Toggle)
		{
			Toggle t = items[onItem] as Toggle;
			if (t.graphic != null)
				cursor.SetParent(t.graphic.transform, false);
			else if (t.targetGraphic != null)
				cursor.SetParent(t.targetGraphic.transform, false);
		}

		GameObject image = flecha.transform.GetChild(0).gameObject;
		int layer = items[onItem].gameObject.layer;
		// The arrow and its first child take the item's layer so any camera that renders the item
		// by layer also renders the arrow.
		flecha.layer = layer; image.layer = layer;

		ScrollRect scroll = items[onItem].GetComponentInParent<ScrollRect>();
		// Scrollbars are left alone because moving the scroll content would not bring the
		// scrollbar itself into view.
		if (scroll != null && !(items[onItem] is Scrollbar))
		{
			RectTransform viewport = scroll.viewport;
            RectTransform item = items[onItem].gameObject.transform as RectTransform;

			Rect viewportRect = viewport.rect;
			// The item rectangle is expressed in viewport space so both rectangles can be compared
			// directly.
			Rect itemRect = RectHelper.RectRelativeTo(item, viewport);
			if (!RectContains(viewportRect, itemRect))
			{
				Vector2 newScrollPos = scroll.content.anchoredPosition;
				if (scroll.vertical)
				{
					if (itemRect.yMax > viewportRect.yMax)
					{
						float difference = itemRect.yMax - viewportRect.yMax;
						// An item sticking out above the viewport shifts the content by the
						// overshoot plus 60 units. Example: viewport yMax 200 and item yMax 230
						// give a shift of 90, so y decreases by 90. Below the bottom, the extra is
						// 10.
						newScrollPos.y -= difference + 60f;
					}
					else if (itemRect.yMin < viewportRect.yMin)
					{
						float difference = viewportRect.yMin - itemRect.yMin;
						newScrollPos.y += difference + 10f;
					}
					// Vertical content position is kept at 0 or more.
					if (newScrollPos.y < 0)
					{
						newScrollPos.y = 0;
                    }
				}
				if (scroll.horizontal)
				{
                    if (itemRect.xMax > viewportRect.xMax)
					{
						float difference = itemRect.xMax - viewportRect.xMax;
                        newScrollPos.x -= difference + 10f;
					}
					else if (itemRect.xMin < viewportRect.xMin)
					{
						float difference = viewportRect.xMin - itemRect.xMin;
						newScrollPos.x += difference + 10f;
					}
					// Horizontal content position is kept at 0 or less.
					if (newScrollPos.x > 0)
					{
						newScrollPos.x = 0;
                    }
				}
				scroll.content.anchoredPosition = newScrollPos;
			}
		}
		// The enter event is deferred through a zero-delay coroutine and checks the index again
		// when it runs. Sliders and scrollbars get their enter only when OK starts blocked mode.
		StartCoroutine(Utils.DelayedFunction(() =>
		{
			if (onItem < items.Length)
			if (!(items[onItem] is Slider) && !(items[onItem] is Scrollbar))
				if (items[onItem] != null)
				{
					Utils.ItemEnter(items[onItem].gameObject);
				}
				else
				{
					Debug.LogError("Set cursor on item, Item NULL on place: " + onItem);
				}
		}, 0f));
	}

	// Función auxiliar para determinar la dirección del movimiento basado en los valores de los ejes
	// Convierte los valores de movimiento (true/false) en un número único que representa la dirección
	// Cada valor es multiplicado por una potencia de 10 para evitar colisiones entre direcciones
	private int getMoveDir(bool u, bool d, bool l, bool r)
	{
		int result =
			(u ? 1 : 0) +
			(d ? 10 : 0) +
			(l ? 100 : 0) +
			(r ? 1000 : 0);
		return result;
	}

	private void OnNavigate(float up, float down, float left, float right)
	{
		// With no items, or a current item that cannot be navigated, stick input is ignored.
		if (items.Length == 0 || !NavigableItem(items[onItem])) return;
		if (items[onItem] is Slider && Mathf.Abs(right) > 0.1f)
		{
			Slider slider = items[onItem] as Slider;
			if (slider.wholeNumbers)
			{
				if (canMove)
				{
					// A whole-number slider steps by 1 per repeat, using the same delay coroutine
					// as cursor moves.
					slider.value += right > 0 ? 1 : -1;
					canMove = false;
					if (moveDelay == null)
					{
						moveDelay = StartCoroutine(Utils.DelayedFunction(
						() =>
						{
							canMove = true;
                            moveDelay = null;
                        },
						currentDelay));
                    }
				}
			}
			else
			{
				// A continuous slider moves by its full range per second at full deflection.
				// Example: range 0 to 100, right = 0.5 and a 0.02 s frame add 1.
				slider.value += Time.unscaledDeltaTime * (slider.maxValue - slider.minValue) * right;
			}
			return;
		}
		// In blocked mode the stick edits the value rather than moving; a scrollbar follows only
		// the up axis, by one unit per second at full deflection.
		if (blocked)
		{
			if (items[onItem] is Slider)
			{
				Slider slider = items[onItem] as Slider;
				slider.value += Time.unscaledDeltaTime * (slider.maxValue - slider.minValue) * right;
			}
			else
			{
				if (items[onItem] is Scrollbar)
				{
					Scrollbar scrollbar = items[onItem] as Scrollbar;
					scrollbar.value += Time.unscaledDeltaTime * up;
				}
			}
			return;
		}
		if (dead < 0 || dead > 1)
		{
			Debug.LogError("dead (" + dead + ") debe estar entre 0 y 1");
			dead = Mathf.Clamp(dead, 0f, 1f);
		}
		bool mdu = up > dead, mdd = down > dead, mdl = left > dead, mdr = right > dead;
		float maxvert = Mathf.Max(up, down), maxhoriz = Mathf.Max(left, right);
		// When both axes pass the threshold, the stronger one is kept, so diagonal input moves
		// along a single axis.
		if ((mdu || mdd) && (mdl || mdr))
		{
			if (maxvert > maxhoriz)
			{
				mdl = mdr = false;
			}
			else
			{
				mdu = mdd = false;
			}
		}
		if (mdu || mdd || mdl || mdr)
		{
			int curr_dir = getMoveDir(mdu, mdd, mdl, mdr);
			// A new direction resets the delay, so the first step in it happens now and the next
			// waits firstDelay.
			if (curr_dir != last_dir)
			{
				resetDelay();
				last_dir = curr_dir;
			}
			if (canMove && moveDelay == null)
			{
				// Vertical is set for up or down; positive is set for up or right. MoveCursor maps
				// this pair to left 0, right 1, down 2 and up 3.
				MoveCursor(mdu || mdd, mdu || mdr);
				canMove = false;
				if (moveDelay == null)
				{
					moveDelay = StartCoroutine(Utils.DelayedFunction(
					() =>
					{
						canMove = true;
                        moveDelay = null;
                    },
					currentDelay));
                }
			}
			else
			{
				// Holding the stick while a move is cooling down shortens the next wait. Example:
				// the first press moves and waits 0.4 s; still holding sets 0.1, so later repeats
				// come every 0.1 s.
				currentDelay = fastDelay;
			}
		}
		else
		{
			// Releasing the stick stops any pending delay, so the next press moves at once.
			resetDelay();
		}
	}

	private void resetDelay()
	{
		if (moveDelay != null)
		{
			StopCoroutine(moveDelay);
			moveDelay = null;
		}
		currentDelay = firstDelay;
		canMove = true;
	}

	/// <summary>
	/// Casts through the EventSystem at the pointer position and is true only when the first hit
	/// lies under this Selectable, meaning the item is not covered by another UI element there.
	/// </summary>
	private bool PointerOnItem(PointerEventData pointer, Selectable item)
	{
		List<RaycastResult> raycasts = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, raycasts);
		if(raycasts.Count > 0 )
        {
            if(raycasts[0].gameObject != null)
            {
                if(debugNavig && raycasts.Count > 0)
					Debug.Log("Raycast Target: "+raycasts[0].gameObject.name);
                return raycasts[0].gameObject.GetComponentInParent<Selectable>() == item; 
            }
        }
		return false;
	}

	private bool NavigableItem(Selectable item)
	{
		if(debugItems && debugNavig)
		{
			if(item == null)
				Debug.Log("item NULL!");
			else if(!item.enabled)
				Debug.Log(item.name+" deshabilitado");
			else if(!item.gameObject.activeInHierarchy)
				Debug.Log(item.name+" o algún ancestro desactivado");
			else if(!item.IsInteractable() && item is Slider)
				Debug.Log(item.name+" es un slider no clicable");
			else if(item.tag == "NoNavigPAD")
				Debug.Log(item.name+" no navegable");
		}
		// Non-interactable items stay navigable unless they are sliders; the tag NoNavigPAD
		// excludes an item completely.
		return item != null && item.enabled && item.gameObject.activeInHierarchy && (item.IsInteractable() || !(item is Slider)) && item.tag != "NoNavigPAD";
	}

	/// <summary>
	/// Moves onItem to the best item in one direction, in screen pixels of canvasCam. The current
	/// item's bottom-left and top-right corners give min and max. Each navigable candidate outside
	/// the current ScrollRect must also be the top raycast hit at its centre. A candidate must lie
	/// beyond the current item on the moving axis, and the one closest on that axis with the least
	/// weighted sideways distance wins. If none qualifies, onItem is unchanged and the cursor is
	/// placed back on the same item.
	/// </summary>
	private void MoveCursor(bool vertical, bool positive)
	{
		timeLastMove = Time.realtimeSinceStartup;
		Utils.ItemExit(items[onItem].gameObject);

		//select new item
		Vector3[] corners = new Vector3[4];
		(items[onItem].transform as RectTransform).GetWorldCorners(corners);
		Vector3 min = canvasCam.WorldToScreenPoint(corners[0]), max = canvasCam.WorldToScreenPoint(corners[2]);
		Vector3 center = (min + max) / 2;
		Vector3 radius = max - center;
		if (debugNavig) Debug.Log(items[onItem].name+": min = "+min+"; max = "+max+"; center = "+center+"; radius = "+radius);
		ScrollRect sr = items[onItem].GetComponentInParent<ScrollRect>();
		bool scrolls = sr != null && !(items[onItem] is Scrollbar);
		switch (2 * System.Convert.ToByte(vertical) + System.Convert.ToByte(positive))
		{
			case 0: //left
				// Starts far left of the screen so any real candidate scores higher; with a
				// ScrollRect, it starts further still by the content's size.
				float lastLeft = canvasCam.pixelRect.xMin-offset*canvasCam.pixelHeight;
				if (scrolls) lastLeft -= sr.content.rect.width + offset * sr.content.rect.height;
				for (int i = 0; i < items.Length; i++)
				{
					if (!NavigableItem(items[i])) continue;
					(items[i].transform as RectTransform).GetWorldCorners(corners);
					Vector3 minI = canvasCam.WorldToScreenPoint(corners[0]), maxI = canvasCam.WorldToScreenPoint(corners[2]);
					Vector3 rad = (maxI-minI) / 2;
					if(debugNavig) Debug.Log(items[i].name+": min = "+minI+"; max = "+maxI+"; radius = "+rad);
					PointerEventData pointer = new PointerEventData(null);
						pointer.position = minI + rad;
					if(debugNavig) Debug.DrawRay(canvasCam.transform.position, items[i].transform.position - canvasCam.transform.position, Color.red, 3.0f);
					if((!scrolls || items[i].GetComponentInParent<ScrollRect>() != sr) && !PointerOnItem(pointer, items[i])) continue;	//Si está dentro del mismo scroll seguimos
					float toCenterMin = minI.y-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).y;
					float toCenterMax = maxI.y-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).y;
					// Sideways distance from the arrow image to the candidate's vertical span, or
					// 0 when the arrow lies within it.
					float toCenter = toCenterMin < 0 && toCenterMax > 0 ? 0 : Mathf.Min(Mathf.Abs(toCenterMin), Mathf.Abs(toCenterMax));
					// Candidates beyond the current item's far edge have their sideways distance
					// weighted by offset, which favours items in line with the cursor.
					float offsetscroll = toCenter < max.y-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).y ? 1 : offset;
					if (debugNavig) Debug.Log("toCenterMin = "+toCenterMin+"; toCenterMax = "+toCenterMax+"; toCenter = "+toCenter);
					// Overlap tolerance of the smaller half-width. Example: current min.x 500 and
					// margin 20 accept a candidate whose right edge is 515, since 495 < 500.
					float margin = Mathf.Min(radius.x, rad.x);
					// Score is the candidate's right edge minus the weighted sideways distance.
					// Example: from min.x 500, an in-line item ending at 400 scores 400 and beats
					// one ending at 450 that is 100 off with weight 2, which scores 250.
					float thisLeft = maxI.x - offsetscroll*toCenter;
					if (scrolls && items[i].GetComponentInParent<ScrollRect>() != sr)
						thisLeft -= sr.content.rect.width + offset * sr.content.rect.height;
					if (debugNavig) Debug.Log("margin = "+margin+"; lastRef = "+lastLeft+"; thisRef = "+thisLeft);
					if (maxI.x - margin < min.x && thisLeft > lastLeft)
					{
						lastLeft = thisLeft;
						onItem = i;
					}
				}
				break;
			case 1: //right
				// Mirror of the left case: the smallest score beyond the right edge wins.
				float lastRight = canvasCam.pixelRect.xMax+offset*canvasCam.pixelHeight;
				if (scrolls) lastRight += sr.content.rect.width + offset * sr.content.rect.height;
				for (int i = 0; i < items.Length; i++)
				{
					if (!NavigableItem(items[i])) continue;
					(items[i].transform as RectTransform).GetWorldCorners(corners);
					Vector3 minI = canvasCam.WorldToScreenPoint(corners[0]), maxI = canvasCam.WorldToScreenPoint(corners[2]);
					Vector3 rad = (maxI-minI) / 2;
					if(debugNavig) Debug.Log(items[i].name+": min = "+minI+"; max = "+maxI+"; radius = "+rad);
					PointerEventData pointer = new PointerEventData(null);
						pointer.position = minI + rad;
					if(debugNavig) Debug.DrawRay(canvasCam.transform.position, items[i].transform.position - canvasCam.transform.position, Color.red, 3.0f);
					if((!scrolls || items[i].GetComponentInParent<ScrollRect>() != sr) && !PointerOnItem(pointer, items[i])) continue;	//Si está dentro del mismo scroll seguimos
					float toCenterMin = minI.y-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).y;
					float toCenterMax = maxI.y-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).y;
					float toCenter = toCenterMin < 0 && toCenterMax > 0 ? 0 : Mathf.Min(Mathf.Abs(toCenterMin), Mathf.Abs(toCenterMax));
					float offsetscroll = toCenter < max.y-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).y ? 1 : offset;
					if (debugNavig) Debug.Log("toCenterMin = "+toCenterMin+"; toCenterMax = "+toCenterMax+"; toCenter = "+toCenter);
					float margin = Mathf.Min(radius.x, rad.x); 
					float thisRight = minI.x + offsetscroll*toCenter;
					if (scrolls && items[i].GetComponentInParent<ScrollRect>() != sr)
						thisRight += sr.content.rect.width + offset * sr.content.rect.height;
					if (debugNavig) Debug.Log("margin = "+margin+"; lastRef = "+lastRight+"; thisRef = "+thisRight);
					if (minI.x + margin > max.x && thisRight < lastRight)
					{
						lastRight = thisRight;
						onItem = i;
					}
				}
				break;
			case 2: //down
				// Mirror of the left case on the y axis, using screen width for the far start.
				float lastDown = canvasCam.pixelRect.yMin-offset*canvasCam.pixelWidth;
				if (scrolls) lastDown -= sr.content.rect.height + offset * sr.content.rect.width;
                for (int i = 0; i < items.Length; i++)
				{
					if (!NavigableItem(items[i])) continue;
					(items[i].transform as RectTransform).GetWorldCorners(corners);
					Vector3 minI = canvasCam.WorldToScreenPoint(corners[0]), maxI = canvasCam.WorldToScreenPoint(corners[2]);
					Vector3 rad = (maxI-minI) / 2;
					if(debugNavig) Debug.Log(items[i].name+": min = "+minI+"; max = "+maxI+"; radius = "+rad);
					PointerEventData pointer = new PointerEventData(null);
						pointer.position = minI + rad;
					if(debugNavig) Debug.DrawRay(canvasCam.transform.position, items[i].transform.position - canvasCam.transform.position, Color.red, 3.0f);
					if((!scrolls || items[i].GetComponentInParent<ScrollRect>() != sr) && !PointerOnItem(pointer, items[i])) continue;	//Si está dentro del mismo scroll seguimos
					float toCenterMin = minI.x-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).x;
					float toCenterMax = maxI.x-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).x;
					float toCenter = toCenterMin < 0 && toCenterMax > 0 ? 0 : Mathf.Min(Mathf.Abs(toCenterMin), Mathf.Abs(toCenterMax));
					float offsetscroll = toCenter < max.x-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).x ? 1 : offset;
					if (debugNavig) Debug.Log("toCenterMin = "+toCenterMin+"; toCenterMax = "+toCenterMax+"; toCenter = "+toCenter);
					float margin = Mathf.Min(radius.y, rad.y);
					float thisDown = maxI.y - offsetscroll*toCenter;
					if (scrolls && items[i].GetComponentInParent<ScrollRect>() != sr)
						thisDown -= sr.content.rect.height + offset * sr.content.rect.width;
					if (debugNavig) Debug.Log("margin = "+margin+"; lastRef = "+lastDown+"; thisRef = "+thisDown);
					if (maxI.y - margin < min.y && thisDown > lastDown)
					{
						lastDown = thisDown;
						onItem = i;
					}
				}
				break;
			case 3: //up
				// Mirror of the down case: the smallest score above the current item wins.
				float lastUp = canvasCam.pixelRect.yMax+offset*canvasCam.pixelWidth;
				if (scrolls) lastUp += sr.content.rect.height + offset * sr.content.rect.width;
				for (int i = 0; i < items.Length; i++)
				{
					if (!NavigableItem(items[i])) continue;
					(items[i].transform as RectTransform).GetWorldCorners(corners);
					Vector3 minI = canvasCam.WorldToScreenPoint(corners[0]), maxI = canvasCam.WorldToScreenPoint(corners[2]);
					Vector3 rad = (maxI-minI) / 2;
					if(debugNavig) Debug.Log(items[i].name+": min = "+minI+"; max = "+maxI+"; radius = "+rad);
					PointerEventData pointer = new PointerEventData(null);
						pointer.position = minI + rad;
					if(debugNavig) Debug.DrawRay(canvasCam.transform.position, items[i].transform.position - canvasCam.transform.position, Color.red, 3.0f);
					if((!scrolls || items[i].GetComponentInParent<ScrollRect>() != sr) && !PointerOnItem(pointer, items[i])) continue;	//Si está dentro del mismo scroll seguimos
					float toCenterMin = minI.x-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).x;
					float toCenterMax = maxI.x-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).x;
					float toCenter = toCenterMin < 0 && toCenterMax > 0 ? 0 : Mathf.Min(Mathf.Abs(toCenterMin), Mathf.Abs(toCenterMax));
					float offsetscroll = toCenter < max.x-canvasCam.WorldToScreenPoint(flecha.GetComponentInChildren<Image>().transform.position).x ? 1 : offset;
					if (debugNavig) Debug.Log("toCenterMin = "+toCenterMin+"; toCenterMax = "+toCenterMax+"; toCenter = "+toCenter);
					float margin = Mathf.Min(radius.y, rad.y);
					float thisUp = minI.y + offsetscroll*toCenter;
					if (scrolls && items[i].GetComponentInParent<ScrollRect>() != sr)
						thisUp += sr.content.rect.height + offset * sr.content.rect.width;
					if (debugNavig) Debug.Log("margin = "+margin+"; lastRef = "+lastUp+"; thisRef = "+thisUp);
					if (minI.y + margin > max.y && thisUp < lastUp)
					{
						lastUp = thisUp;
						onItem = i;
					}
				}
				break;
		}
		// Runs even if no candidate was found, re-entering the same item after the exit at the
		// start.
		SetCursorOnItem();
	}

	private void OnOK()
	{
		if (this == null) return;
		if(!InputEventManager.IsGamePadControlled) return;
		if (items.Length == 0 || !NavigableItem(items[onItem])) return;

		if(debugBasic || debugItems)
			Debug.Log("OK "+items[onItem].name);
		// The action runs in a zero-delay coroutine, and the deferred code reads onItem and panels
		// again when it runs.
		StartCoroutine(Utils.DelayedFunction(() =>
		{
			if (items[onItem] == null) return;

			if (items[onItem] is Button)
			{
				SoundManager.playSound("click", 0f);
				// After a click, a NextSelected component moves the cursor to the navigable item
				// with that name; if several match, the last index wins.
				NextSelected nxt = items[onItem].GetComponent<NextSelected>();
				Utils.ItemClick(items[onItem].gameObject);
				if (nxt != null)
				{
					int prevItem = onItem;
					for (int i = 0; i < items.Length; i++)
						if (NavigableItem(items[i]) && items[i].name == nxt.nextSelectedItem)
							onItem = i;
					if (onItem != prevItem)
					{
						if (items[prevItem] != null) Utils.ItemExit(items[prevItem].gameObject);
						SetCursorOnItem();
					}
				}
			}
			else if (items[onItem] is Toggle)
			{
				SoundManager.playSound("click", 0f);
				Utils.ItemClick(items[onItem].gameObject);
				// Picking an option inside a dropdown list closes that list panel.
				if (panels[panels.Count - 1].GetComponentInParent<Dropdown>() != null)
					EndPanel(panels[panels.Count - 1]);
			}
			else if (items[onItem] is Slider)
			{
				// OK toggles blocked mode: entering saves the value for cancel and sends enter,
				// leaving keeps the new value and sends exit.
				blocked = !blocked;
				if (blocked)
				{
					lastVal = (items[onItem] as Slider).value;
					Utils.ItemEnter(items[onItem].gameObject);
				}
				else
				{
					Utils.ItemExit(items[onItem].gameObject);
				}
			}
			else if (items[onItem] is Scrollbar)
			{
				blocked = !blocked;
				if(blocked)
                {
					lastVal = (items[onItem] as Scrollbar).value;
					Utils.ItemEnter(items[onItem].gameObject);
                }else{
					Utils.ItemExit(items[onItem].gameObject);
				}
			}
			else if (items[onItem] is DropDownImproved)
			{
				SoundManager.playSound("click", 0f);
				DropDownImproved dd = items[onItem] as DropDownImproved;
				if (dd.dropdownObject == null || dd.dropdownObject.activeSelf)
				{
					Transform parent = items[onItem].transform;
					int prevChilNum = parent.childCount;
					Utils.ItemClick(items[onItem].gameObject);
					// A child added by the click is taken as the opened list and pushed as the new
					// panel.
					if (parent.childCount > prevChilNum)
						StartPanel(parent.GetChild(prevChilNum).gameObject);
				}
			}
			else if (items[onItem] is Dropdown)
			{
				SoundManager.playSound("click", 0f);
				Transform parent = items[onItem].transform;
				int prevChilNum = parent.childCount;
				Utils.ItemClick(items[onItem].gameObject);
				if (parent.childCount > prevChilNum)
					StartPanel(parent.GetChild(prevChilNum).gameObject);
			}
			else if (items[onItem] is InputField)
			{
				SoundManager.playSound("click", 0f);
				Utils.ItemClick(items[onItem].gameObject);
				// Remembered so Update can copy finished on-screen keyboard text into this field.
				activeInputField = items[onItem] as InputField;
			}
		}, 0f));
	}

	private void OnCancel()
	{
		if (items.Length == 0 || !NavigableItem(items[onItem])) return;

		if(debugBasic || debugItems)
			Debug.Log("Cancel "+items[onItem].name);
		// Cancel acts only while inside an item: blocked editing, a dropdown list on top, or a
		// panel that is not the top.
		if (panels.Count > 0 && InItem(panels[panels.Count - 1]))
		{
			StartCoroutine(Utils.DelayedFunction(() =>
			{
				if (blocked)
				{
					if (items[onItem] is Slider)
					{
						// Leaving blocked mode through cancel restores the value saved when it
						// began.
						blocked = false;
						(items[onItem] as Slider).value = lastVal;
						Utils.ItemExit(items[onItem].gameObject);
					}
					else if (items[onItem] is Scrollbar)
					{
						blocked = false;
						(items[onItem] as Scrollbar).value = lastVal;
						Utils.ItemExit(items[onItem].gameObject);
					}
				}
				else
				{
					// Without blocked mode, the dropdown above the current item is hidden and its
					// list panel is ended.
					items[onItem].GetComponentInParent<Dropdown>().Hide();
					EndPanel(panels[panels.Count - 1]);
				}
			}, 0f));
		}
	}

	public bool InItem(GameObject panel)
	{
		// True when editing a slider or scrollbar, when panel is not the top of the stack, or when
		// the top is a dropdown list.
		return blocked || (panels.Count > 0 && (panels[panels.Count - 1] != panel || panels[panels.Count - 1].GetComponentInParent<Dropdown>() != null));
	}

	private void Update()
	{
		// Get the text from the keyboard and assign it to the activeInputField		
		if (keyboard != null && keyboard.done && activeInputField != null)
		{
			// Copies the text once the keyboard reports done and clears the keyboard reference so
			// it is copied only once.
			activeInputField.text = keyboard.text;
			keyboard = null;
		}
	}

	private bool RectContains(Rect outr, Rect inr)
	{
		// Checks only the bottom-left and top-right corners, which for axis-aligned rectangles
		// means the whole inner rectangle fits.
		return outr.Contains(new Vector2(inr.xMin, inr.yMin)) && outr.Contains(new Vector2(inr.xMax, inr.yMax));
	}

	public void SetImageCursor(Sprite sprite)
	{
	}

    /// <summary>
    /// Looks the sprite up with GetButtonSprite and assigns it only when a renderer is given; a
    /// failed load assigns null.
    /// </summary>
    public static void SetButonSprite(SpriteRenderer renderer, string consolePath, ButtonsJoystick actionButton)
    {
        Sprite sprite = GetButtonSprite(actionButton);
        if (renderer != null) renderer.sprite = sprite;
    }

    public static void SetButonSprite(Image image, ButtonsJoystick actionButton)
    {
        Sprite sprite = GetButtonSprite(actionButton);
        if (image != null) image.sprite = sprite;
    }

    /// <summary>
    /// Builds the resource path "Buttons/ANDROID/" plus the enum name, loads it once and serves
    /// later calls from image_cache.
    /// </summary>
    public static Sprite GetButtonSprite(ButtonsJoystick buttonJoystick)
    {
        Sprite actionSprite;
        if (image_cache.ContainsKey(buttonJoystick))
        {
            actionSprite = image_cache[buttonJoystick];
        }
        else
        {
            string controlOS = string.Empty;

            controlOS = "ANDROID/";

            StringBuilder builder = new StringBuilder("Buttons/").Append(controlOS);
            builder.Append(buttonJoystick.ToString());

            actionSprite = Resources.Load<Sprite>(builder.ToString());
            if (actionSprite != null) image_cache.Add(buttonJoystick, actionSprite);
        }
        return actionSprite;
    }


	// 06-01-2022 miramos para que el primer elemento sea por defecto el foco 
    public static FirstSelected GetValidFirstSelected(GameObject go)
    {
        if (go == null) return null;
        FirstSelected ret = go.GetComponent<FirstSelected>();
        return ret != null && ret.IsValid ? ret : null;
    }

}
