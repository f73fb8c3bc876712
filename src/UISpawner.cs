using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// Scene-wide spawner for circular context menus and popup panels. Every static member reads the
/// single instance, so it only works once Awake has run.
/// </summary>
public class UISpawner : MonoBehaviour {

	/// <summary>
	/// Set in Awake. The last UISpawner to wake wins.
	/// </summary>
	public static UISpawner instance;

    public delegate void ClosedMenu();
    public ClosedMenu closedMenu;

    private UIFriendInfoMenu _friendMenu;
    /// <summary>
    /// Fetched lazily from friendInfo on first access and then cached.
    /// </summary>
    public static UIFriendInfoMenu friendMenu
    {
        get
        {
            if (instance._friendMenu == null)
                instance._friendMenu = instance.friendInfo.GetComponent<UIFriendInfoMenu>();
            return instance._friendMenu;
        }
    }

    private UIPlaceInfoMenu _placeMenu;
    /// <summary>
    /// Fetched lazily from placeInfo on first access and then cached.
    /// </summary>
    public static UIPlaceInfoMenu placeMenu
    {
        get
        {
            if (instance._placeMenu == null)
                instance._placeMenu = instance.placeInfo.GetComponent<UIPlaceInfoMenu>();
            return instance._placeMenu;
        }
    }

    public GameObject circularMenu;
    public GameObject floatingText;
    public GameObject coinParticle;
    public GameObject destroyParticle;
    public GameObject markerParticles;
    public GameObject moodParticles;
    public GameObject friendInfo;
    public GameObject locationInfo;
    public GameObject placeInfo;
    public GameObject youtuberInfo;
    public GameObject breakPanel;
    public GameObject floatingPoints;

    /// <summary>
    /// Open menus in creation order. The last entry is treated as the active one.
    /// </summary>
    private List<UICircularMenu> activeMenus;

    private GameObject _youtuberInfoClone;
    public static GameObject youtuberInfoClone { get { return instance._youtuberInfoClone; } }

    /// <summary>
    /// Same as reading instance. Returns null before Awake.
    /// </summary>
    public static UISpawner Get(){
		return instance;
	}

	void Awake(){
		instance = this;
	}

	/// <summary>
	/// The list is created here, not in Awake, so CreateMenu called before Start would find it
	/// null.
	/// </summary>
	void Start () {
        activeMenus = new List<UICircularMenu>();
        _youtuberInfoClone = null;
    }
	
    /// <summary>
    /// Reuses a UIBreakSomething already on the current popup, so repeated calls never stack
    /// panels. queEs is applied and Init runs only when a new panel is made. pos is unused.
    /// </summary>
    public static UIBreakSomething CreateSmashMenu(Vector3 pos, TObject queEs)
    {
        UIBreakSomething script = UIManager.GetCurrentPopup(false).transform.GetComponent<UIBreakSomething>();
        if (script == null)
        {
            GameObject m = Instantiate(instance.breakPanel) as GameObject;
            m.transform.SetParent(UIManager.GetCurrentPopup(false).transform, false);
            script = m.GetComponent<UIBreakSomething>();
            script.queEs = queEs;
            script.Init();
        }
        
        return script;
    }

    /// <summary>
    /// Builds a circular menu under "canvasUI" and registers it as active. The item array is copied
    /// into a new list, so the caller may reuse its own array. queEs must not be null, because its
    /// name and the canvas scaler are handed to the menu.
    /// </summary>
    public static UICircularMenu CreateMenu(Vector3 pos, UICircularMenu.MenuData[] items,  UICircularMenu.OnItemClicked itemDelegate, TObject queEs, Sprite centerIcon = null, string centerText = null, bool showLabels = false)
    {
        GameObject m = Instantiate(instance.circularMenu) as GameObject;
        CanvasScaler c = GameObject.Find("canvasUI").GetComponent<CanvasScaler>();
        // Assigning parent keeps the world transform, so the local scale is reset to one straight
        // after.
        m.transform.parent = GameObject.Find("canvasUI").transform;
        m.transform.localScale = Vector3.one;

        UICircularMenu menuScript = m.GetComponent<UICircularMenu>();

        // The center button is shown only when it gets an icon or a text.
        menuScript.centerButton.gameObject.SetActive(centerIcon != null || !string.IsNullOrEmpty(centerText));
        if (centerIcon != null)
            menuScript.centerButton.image.sprite = centerIcon;
        if (!string.IsNullOrEmpty(centerText))
        {
            UILocalizedText localizedText = menuScript.centerButton.GetComponentInChildren<UILocalizedText>();
            Text text = menuScript.centerButton.GetComponentInChildren<Text>();
            // The localizer is turned off first so it cannot overwrite the literal center text.
            if (text != null && localizedText != null) {
                localizedText.enabled = false;
                text.text = centerText;
            }
        }

        instance.activeMenus.Add(menuScript);
        List<UICircularMenu.MenuData> _items = new List<UICircularMenu.MenuData>();
        for (int i = 0; i < items.Length; i++)
        {
            _items.Add(items[i]);
        }

        menuScript.ShowLabels(showLabels);

        menuScript.onItemClicked = itemDelegate;
        menuScript.name = queEs.name;
        menuScript.items = _items;
        menuScript.Evaluate(queEs, c);
        return menuScript;
    }

    /// <summary>
    /// Removes only the first entry that matches. An unknown menu is ignored. Break stops the loop
    /// right after Remove, so no entry is skipped.
    /// </summary>
    public static void DismissMenu(UICircularMenu menu)
    {
        for (int x = 0; x < instance.activeMenus.Count; x++)
        {
            if (instance.activeMenus[x] == menu)
            {
                instance.activeMenus[x].DestroyTutorialTips();
                Destroy(instance.activeMenus[x].gameObject);
                instance.activeMenus.Remove(instance.activeMenus[x]);
                break;
            }
        }
    }

    /// <summary>
    /// -1 means the order at the head of player 0's queue. If that queue is empty the id stays -1.
    /// Only menus whose queEs is exactly a TPlayer are matched, and only the first match is
    /// removed.
    /// </summary>
    public static void RemoveMenu(int orderId)
    {
        if (orderId == -1 && Game.instance.player[0].actionQueue.Count > 0)
            orderId = Game.instance.player[0].actionQueue[0].id;

        for (int x = 0; x < instance.activeMenus.Count; x++){
            if (instance.activeMenus[x].queEs != null){
                if (instance.activeMenus[x].queEs.GetType() == typeof(TPlayer) && ((TPlayer)instance.activeMenus[x].queEs).orderOwner == orderId)
                {
                    instance.activeMenus[x].DestroyTutorialTips();
                    Destroy(instance.activeMenus[x].gameObject);
                    instance.activeMenus.Remove(instance.activeMenus[x]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the newest menu, or null when none is open.
    /// </summary>
    public static UICircularMenu GetActiveMenu() {
        if (instance.activeMenus.Count > 0)
        {
            return instance.activeMenus[instance.activeMenus.Count-1];
        } else {
            return null;
        }
    }

    /// <summary>
    /// Each pass removes by the orderOwner of the current activeTyCircular, not by entry i. The
    /// loop just repeats that lookup once per open menu.
    /// </summary>
    public static void RemoveAllMenus()
    {
        for (int i = instance.activeMenus.Count - 1; i >= 0; i--)
        {
            instance.activeMenus[i].DestroyTutorialTips();
            UISpawner.RemoveMenu(ObjectSpawner.instance.activeTyCircular.gameObject.GetComponent<TPlayer>().orderOwner);
        }
    }
}
