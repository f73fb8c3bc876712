/*
 * Drives the world-space UI spawned under this canvas: a pool of two radial menus opened at the
 * cursor, comment and tweet boxes, experience particle effects and the mission-completed banner.
 * Start copies the inspector references into static fields, so the static methods work only after
 * Start has run. A mission result is stored by ShowMissionComplete or ShowMissionFailed and then
 * carried out by Update in two steps: it waits for the player to be idle, then for the celebration
 * animation state. Opening a menu locks camera movement, and RemoveMenu unlocks it only when it
 * actually closed an active menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class UISpawner : MonoBehaviour
{
    /// <summary>
    /// Template panel for the radial menu; Start uses it as pool slot 0 and clones it for the
    /// remaining slots.
    /// </summary>
    public GameObject originalCircularPanel;
    public Canvas canvas;
    public UIExpParticlesFX uiExpParticles;
    public UIBoxRelacioStatus uiBoxRelacioStatus;
    /// <summary>
    /// Static copies of the inspector fields, set in Start, so that static callers anywhere can
    /// reach these components without holding a UISpawner reference.
    /// </summary>
    static UIExpParticlesFX static_ui_expparticles;
    static UIBoxRelacioStatus static_ui_BoxRelacioStatus;
    public UIBoxComments uiBoxComments;
    static UIBoxComments static_ui_BoxComments;
    public GameObject go_misison_complete;
    public Text labelMissionName;
    public static Text static_labelMissionName;
    public Text labelComplete;
    public static Text static_labelComplete;
    /// <summary>
    /// Root of the mission banner; Update and ForceCelebrationAnimation look for its Animator and
    /// UIFollowWorld child.
    /// </summary>
    static GameObject static_go_mission_complete = null;
    static Canvas static_Canvas;
    public static Camera myCamera;
    /// <summary>
    /// Fixed pool of menus; a slot counts as free while its GameObject is inactive, and the slot
    /// index is the handle that CreateMenu returns and RemoveMenu takes.
    /// </summary>
    static UICircularMenu[] instances = null;
    /// <summary>
    /// Root searched by Reset for comment boxes, including boxes cloned by ShowCommentsBox and
    /// showTweetBox.
    /// </summary>
    static Transform meAsParent;
    public delegate void OnAnimationMisisonEnd();
    /// <summary>
    /// Start callback runs once, when the banner animation begins; end callback runs only when
    /// MissionCompleteAnimation is called.
    /// </summary>
    static OnAnimationMisisonEnd callback_mission_end = null;
    static OnAnimationMisisonEnd callback_mission_start = null;
    /// <summary>
    /// First stage of the banner sequence: set by a successful result and cleared once the player
    /// is idle and the celebration has been triggered.
    /// </summary>
    static bool showMissionCompleteWhenPossible = false;
    /// <summary>
    /// Second stage: set once the celebration has been triggered, and cleared when the animator
    /// reaches the done state and the banner plays.
    /// </summary>
    static bool waitingForCelebation = false;

    void Start()
    {
        meAsParent = transform;
        static_go_mission_complete = go_misison_complete;
        static_labelMissionName = labelMissionName;
        static_labelComplete = labelComplete;
        static_ui_expparticles = uiExpParticles;
        static_ui_BoxRelacioStatus = uiBoxRelacioStatus;
        static_ui_BoxComments = uiBoxComments;

        static_Canvas = canvas;
        static_Canvas = GetComponent<Canvas>();

        // The canvas's world camera is also used to convert the cursor point to canvas space in
        // CreateMenu.
        myCamera = static_Canvas.worldCamera;

        // The size of two caps how many menus can be open at once; a third CreateMenu call gets no
        // free slot and returns -1.
        instances = new UICircularMenu[2];
        instances[0] = originalCircularPanel.GetComponent<UICircularMenu>(); //lets put the original deactivated, althought we always have 2 currents, the idea is to have the original as default to save some changes
        originalCircularPanel.SetActive(false);

        for (int i = 1; i < instances.Length; i++)
        {
            // Each clone sits at the canvas origin with the template's scale, and starts inactive
            // so that GetAvailableUIWorld sees it as free.
            GameObject go = Instantiate(originalCircularPanel);
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = originalCircularPanel.transform.localScale;
            go.transform.localRotation = Quaternion.identity;
            instances[i] = go.GetComponent<UICircularMenu>();
            go.SetActive(false);
        }
    }

    private void Update()
    {
        // Nothing advances while loading or paused, so a pending banner waits until play resumes.
        if (Game.instance == null || Engine.Get() == null || Game.instance.loading || Engine.Get().game_paused)
            return;
        PlayerStateManager _pm = Game.instance.player[0];
        if (_pm == null)
            return;

        if (showMissionCompleteWhenPossible)
        {
            if (_pm != null)
            {
                // The celebration is triggered only from the idle state, so a result shown during
                // another action is held until the player becomes idle.
                if (_pm.currentStateEnum == EPlayerStates.PS_Idle)
                {
                    _pm.TriggerCelebrateDone();
                    showMissionCompleteWhenPossible = false;
                    waitingForCelebation = true;
                }
            }
        }

        if (_pm.root_animator_player == null)
            return;
        // Layer 0 of the player's root animator is polled each frame for the celebration's end
        // state.
        var curState = _pm.root_animator_player.GetCurrentAnimatorStateInfo(0);

        if (waitingForCelebation && curState.IsName("anim_stand_target_done"))
        {
            if (static_go_mission_complete != null)
            {
                UIFollowWorld followWorld = static_go_mission_complete.GetComponentInChildren<UIFollowWorld>(true);
                Animator anim = static_go_mission_complete.GetComponent<Animator>();
                if (followWorld != null)
                {
                    // Pins the banner to the player so it follows them in world space.
                    followWorld.target = _pm.transform;
                }
                if (anim != null)
                {
                    // Restarts the clip from time 0 on layer 0, even if it was already playing.
                    anim.Play("AC_HUD_Mission_Completed", 0, 0);
                }
                if (callback_mission_start != null)
                    callback_mission_start();
                // Cleared after being called so the start callback fires at most once per result.
                callback_mission_start = null;
            }
            waitingForCelebation = false;
        }
    }

    /// <summary>
    /// Hides every UIBoxComments under this spawner, inactive ones included; does nothing if Start
    /// has not run yet.
    /// </summary>
    public static void Reset()
    {
        if (meAsParent == null)
            return;

        var srch = meAsParent.GetComponentsInChildren<UIBoxComments>(true);
        for (int i = 0; i < srch.Length; i++)
        {
            srch[i].Hide();
        }
    }


    /// <summary>
    /// The menu is placed at the cursor pad position, not at pos; returns the pool slot to pass to
    /// RemoveMenu, or -1 if both slots are busy.
    /// </summary>
    public static int CreateMenu(Vector3 pos, string[] items, UICircularMenu.OnItemClicked callback, TObject queEs, bool[] clickable = null)
    {
        int availableIndex = -1;
        UICircularMenu uicm = GetAvailableUIWorld(ref availableIndex);
        if (uicm == null)
        {
            Debug.LogError("Menu null"  );
            return -1;
        }

        Vector3 cursorpos = UIBoxCursorPad.instance.ScreenPosition();
        // Keeps the menu away from screen edges with a margin of 10% of the width on both axes; at
        // 1920x1080, x is clamped to 192..1728 and y to 192..888.
        cursorpos = new Vector3(Mathf.Clamp(cursorpos.x, Screen.width * 0.1f, Screen.width - Screen.width * 0.1f), Mathf.Clamp(cursorpos.y, Screen.width * 0.1f, Screen.height - Screen.width * 0.1f), 0);
        // Activated before Create so the slot is already marked busy; this also means a later
        // GetAvailableUIWorld call skips it.
        uicm.gameObject.SetActive(true);
        Vector2 pivot;
        // Converts the clamped screen point to the canvas rect's local space through the canvas
        // camera, then TransformPoint turns it back into a world position for the panel.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(static_Canvas.transform as RectTransform, cursorpos, static_Canvas.worldCamera, out pivot);
        uicm.transform.position = static_Canvas.transform.TransformPoint(pivot);
        uicm.Create(items, true, callback, queEs, clickable);
        Game.instance.cameras.mainCamera.gameObject.GetComponent<CameraMove>().CanMoveCamera(false);
        return availableIndex;
    }

    public static int CreateMenu(Vector3 pos, UICircularMenu.MenuData[] items, UICircularMenu.OnItemClicked callback, TObject queEs, Sprite _force_sprite = null, string _force_label = null, bool isHudPos = false)
    {
        // An empty item list opens nothing and returns -1, the same value as when the pool is
        // full.
        if (items.Length == 0)
            return -1;//no hace falta ni abrir un menu si no hay opciones que mostrar
        int availableIndex = -1;
        UICircularMenu uicm = GetAvailableUIWorld(ref availableIndex);
        if (uicm == null)
        {
            Debug.LogError("Menu null");
            return -1;
        }

        Vector3 cursorpos;
        if (isHudPos)
        {
            // In HUD mode the anchor is the gamepad cursor's first world corner, projected through
            // the HUD canvas camera instead of the cursor pad.
            RectTransform rt = GamepadGUIController.instance.cursor;
            Vector3[] v = new Vector3[4];
            rt.GetWorldCorners(v);
            cursorpos = UIController.instance.canvasHUD.worldCamera.WorldToScreenPoint(v[0]);
        }
        else
            cursorpos = UIBoxCursorPad.instance.ScreenPosition();
        
        cursorpos = new Vector3(Mathf.Clamp(cursorpos.x, Screen.width * 0.1f, Screen.width - Screen.width * 0.1f), Mathf.Clamp(cursorpos.y, Screen.width * 0.1f, Screen.height - Screen.width * 0.1f), 0);
        uicm.gameObject.SetActive(true);
        Vector2 pivot;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(static_Canvas.transform as RectTransform, cursorpos, static_Canvas.worldCamera, out pivot);
        uicm.transform.position = static_Canvas.transform.TransformPoint(pivot);
        uicm.Create(items, true, callback, queEs, _force_sprite, _force_label);
        
        Game.instance.cameras.mainCamera.gameObject.GetComponent<CameraMove>().CanMoveCamera(false);
        return availableIndex;
    }

    /// <summary>
    /// Pass -1 to close every open menu, or a slot index from CreateMenu; any other value is
    /// outside the pool.
    /// </summary>
    public static void RemoveMenu(int i)
    {
        bool uploadCamera = false;
        if (i == -1)
        {
            for(int j = 0; j < instances.Length; j++)
            {
                if (instances[j] == null)
                    continue;
                // Records whether any menu was really open, so closing already-closed menus does
                // not unlock the camera.
                uploadCamera |= instances[j].gameObject.activeSelf;
                instances[j].gameObject.SetActive(false);
            }
        }
        else
        {
            uploadCamera = instances[i].gameObject.activeSelf;
            instances[i].gameObject.SetActive(false);
        }

        if (uploadCamera && Game.instance.cameras != null && Game.instance.cameras.mainCamera != null && Game.instance.cameras.mainCamera.GetComponent<CameraMove>() != null)
            Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveCamera(true);
    }


    /// <summary>
    /// Returns the first inactive slot and writes its index; the index is left unchanged when no
    /// slot is free.
    /// </summary>
    static UICircularMenu GetAvailableUIWorld(ref int index)
    {
        for (int i = 0; i < instances.Length; i++)
        {
            if (!instances[i].gameObject.activeSelf)
            {
                index = i;
                return instances[i];
            }
        }
        return null;
    }

    public static bool IsMenuOpen()
    {
        for (int i = 0; i < instances.Length; i++)
        {
            if (instances[i].gameObject.activeSelf)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the lowest-index open menu, or null if none is open.
    /// </summary>
    public static UICircularMenu GetActiveMenu()
    {
        for (int i = 0; i < instances.Length; i++)
        {
            if (instances[i] == null)
                continue;
            if (instances[i].gameObject.activeSelf)
                return instances[i];
        }
        return null;
    }

    /// <summary>
    /// Bounds-checked variant; an out-of-range index reports false instead of failing.
    /// </summary>
    public static bool IsMenuOpen(int index)
    {
        if (index >= 0 && index < instances.Length && instances[index] != null)
            return instances[index].gameObject.activeSelf;
        return false;
    }

    //BOX STATUS
    public static void HideRelationBox()
    {
        if (static_ui_BoxRelacioStatus != null)
            static_ui_BoxRelacioStatus.Dismiss();
    }

    public static void ShowRelationBox()
    {
        if (static_ui_BoxRelacioStatus == null)
            return;
        // CheckData runs before activation so the box shows current values when it appears.
        static_ui_BoxRelacioStatus.CheckData();
        static_ui_BoxRelacioStatus.gameObject.SetActive(true);
    }

    public static void ShowCommentsBox(VideoMaker v)
    {

        Debug.Log("show commnets Box");
        if (static_ui_BoxComments == null) return;

        // Each call clones the template under the same parent, so several boxes can be on screen
        // at once; Reset hides them all.
        GameObject m = GameObject.Instantiate(static_ui_BoxComments.gameObject, static_ui_BoxComments.transform.parent);
        UIBoxComments box = m.GetComponent<UIBoxComments>();
        if (box != null)
        {
            // Marks the clone so UIBoxComments can tell it apart from the template.
            box.spawned = true;
            box.Show(v);
           
        }
        m.SetActive(true);
    }

    /// <summary>
    /// Same cloning as ShowCommentsBox; time is not passed on to the box.
    /// </summary>
    public static void showTweetBox(string literal, PlayerStateManager player, float time)
    {
        if (static_ui_BoxComments == null) return;

        GameObject m = GameObject.Instantiate(static_ui_BoxComments.gameObject, static_ui_BoxComments.transform.parent);
        UIBoxComments box = m.GetComponent<UIBoxComments>();
        if (box != null)
        {
            box.spawned = true;
            box.ShowTweet( literal, player);
           
        }
        m.SetActive(true);
    }

    //PARTICLES FX

    public static void StartExpFX(Vector3 worldPosition, ParticleFX.OnAnimFinish _callback, YoutubersEnums.FXType type, GameObject destination, bool down = false)
    {
        if (static_ui_expparticles != null)
        {
            // Publish, exposure and content particles are added only while the matching slider is
            // active; otherwise nothing is added and _callback is not called.
            switch (type)
            {
                case YoutubersEnums.FXType.publish:
                    if (UIController.instance.uiGame.publicationslider.IsActive()) 
                        static_ui_expparticles.Add(type, worldPosition, destination, _callback, down);
                    break;
                case YoutubersEnums.FXType.exposure:
                    if (UIController.instance.uiGame.eventslider.IsActive())
                        static_ui_expparticles.Add(type, worldPosition, destination, _callback, down);
                    break;
                case YoutubersEnums.FXType.content:
                    if (UIController.instance.uiGame.contentslider.IsActive())
                        static_ui_expparticles.Add(type, worldPosition, destination, _callback, down);
                    break;
                default:
                    static_ui_expparticles.Add(type, worldPosition, destination, _callback, down);
                    break;
            }
       
        }
        else
        {
            // With no particle system the callback is invoked at once, so the caller's follow-up
            // still happens.
            if (_callback != null)
                _callback();
        }
    }

    public static void StartGUIExpFX(GameObject Origin, GameObject destination, YoutubersEnums.FXType type, ParticleFX.OnAnimFinish _callback)
    {
        // The canvas is enabled first so the particles are visible.
        static_Canvas.enabled = true;
        if (static_ui_expparticles != null)
        {
            static_ui_expparticles.Add(Origin, destination, type, _callback);
        }
        else
        {
            if (_callback != null)
                _callback();
        }
    }

    //GO FOR MISSION COMPLETE

    public static void ShowMissionComplete(string localizedText = "_mission_completed" ,OnAnimationMisisonEnd _callback = null, bool isSuccess = true, OnAnimationMisisonEnd _callback_start = null, string localizedTitle="_mission_completed")
    {
        // A result that is still waiting for the player idle stage is replaced here; its start
        // callback runs now so it is not lost.
        if(showMissionCompleteWhenPossible && callback_mission_start != null)
        {
            callback_mission_start();
            callback_mission_start = null;
        }

        if (static_labelComplete != null)
        {
            // The title uses localizedTitle on success and the failed key otherwise; the mission
            // name is uppercased.
            static_labelComplete.text = LocaleManager.getLiteral(isSuccess ? localizedTitle : "_mission_failed");
        }
        if (static_labelMissionName != null)
        {
            static_labelMissionName.text = LocaleManager.getLiteral(localizedText).ToUpper();
        }

        

        callback_mission_end = _callback;
        callback_mission_start = _callback_start;
        waitingForCelebation = false;
        // Only a success starts the idle-then-celebrate sequence in Update; a failure updates the
        // labels and stores callbacks but plays no banner here.
        showMissionCompleteWhenPossible = isSuccess;
    }

    /// <summary>
    /// Same as ShowMissionComplete, except that isSuccess defaults to false, so by default no
    /// celebration is queued.
    /// </summary>
    public static void ShowMissionFailed(string localizedText = "_mission_not_complete", OnAnimationMisisonEnd _callback = null, bool isSuccess = false, OnAnimationMisisonEnd _callback_start = null, string localizedTitle = "_mission_not_complete")
    {
        if (showMissionCompleteWhenPossible && callback_mission_start != null)
        {
            callback_mission_start();
            callback_mission_start = null;
        }

        if (static_labelComplete != null)
        {
            static_labelComplete.text = LocaleManager.getLiteral(isSuccess ? localizedTitle : "_mission_failed");
        }
        if (static_labelMissionName != null)
        {
            static_labelMissionName.text = LocaleManager.getLiteral(localizedText).ToUpper();
        }

        callback_mission_end = _callback;
        callback_mission_start = _callback_start;
        waitingForCelebation = false;
        showMissionCompleteWhenPossible = isSuccess;
    }

    public static void MissionCompleteAnimation()
    {
        if (callback_mission_end != null)
        {
            callback_mission_end();
        }
    }

    /// <summary>
    /// Skips the idle wait: labels are set, the celebration is triggered and the banner plays
    /// immediately on the given player, with no callbacks; with a null player it falls back to the
    /// queued ShowMissionComplete path using only the text.
    /// </summary>
    public static void ForceCelebrationAnimation(PlayerStateManager managerToCelebrate, string localizedText = "_mission_completed", bool isSuccess = true, string localizedTitle = "_mission_completed")
    {
        if (managerToCelebrate != null)
        {
            if (static_labelComplete != null)
            {
                static_labelComplete.text = LocaleManager.getLiteral(isSuccess ? localizedTitle : "_mission_failed");
            }
            if (static_labelMissionName != null)
            {
                static_labelMissionName.text = LocaleManager.getLiteral(localizedText).ToUpper();
            }
            managerToCelebrate.TriggerCelebrateDone();
            if (static_go_mission_complete != null)
            {
                static_go_mission_complete.GetComponentInChildren<UIFollowWorld>(true).target = managerToCelebrate.transform;
                static_go_mission_complete.GetComponent<Animator>().Play("AC_HUD_Mission_Completed", 0, 0);
            }
        }
        else
        {
            ShowMissionComplete(localizedText);
        }
    }

}
