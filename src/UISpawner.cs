/*
 * Scene-wide singleton that spawns and tracks UI pieces. Prefabs assigned as fields are
 * instantiated on demand, and the friend and place info components are looked up lazily and
 * cached. Open circular menus are kept in activeMenus so they can be dismissed one at a time. The
 * static members go through instance, so Awake must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public partial class UISpawner : MonoBehaviour {

	public static UISpawner instance;

    public delegate void ClosedMenu();
    public ClosedMenu closedMenu;

    private UIFriendInfoMenu _friendMenu;
    /// <summary>
    /// Resolved from friendInfo on first use and cached. Unity's null comparison treats a destroyed
    /// component as null, so it is looked up again in that case.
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

    private List<UICircularMenu> activeMenus = new List<UICircularMenu>();

    private GameObject _youtuberInfoClone;
    public static GameObject youtuberInfoClone { get { return instance._youtuberInfoClone; } }

    public static UISpawner Get(){
		return instance;
	}

	void Awake(){
		instance = this;
	}

    /// <summary>
    /// Reuses a UIBreakSomething already on the current popup. Only a new panel gets queEs set and
    /// Init called, so a reused one keeps its earlier target.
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
    /// Acts only on a tracked menu: its tips and GameObject are destroyed and its list entry
    /// removed, stopping at the first match.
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

    public static void RemoveAllMenus()
    {
        for (int i = instance.activeMenus.Count - 1; i >= 0; i--)
        {
            instance.activeMenus[i].DestroyTutorialTips();
            UISpawner.RemoveMenu(ObjectSpawner.instance.activeTyCircular.gameObject.GetComponent<TPlayer>().orderOwner);
        }
    }
}
