/*
 * Computer monitor that shows the shop or the video editor inside the world. MyUpdate turns the
 * screen's emission off while its computer's tech health is below 3, and on otherwise. ActivateUI
 * refuses a screen that is already open or an automatic video. It then hides both screens,
 * switches to the monitor camera and UI, moves the requested screen under uiScaler, registers it
 * in a popup slot and shows it. DisableUI undoes this and restores the main camera.
 */
using UnityEngine;

public class TMonitor : TComputerPart
{
    [HideInInspector]
    public UIWebShopScreen shopScreen;
    [HideInInspector]
    public UIVideoEditor editorScreen;

    [Header("UI Monitor")]
    public Camera worldCam;
    public Camera uiCam;
    public GameObject ui;
    public GameObject uiScaler;
    private Renderer myRenderer;
    /// <summary>
    /// Opaque white, used as the emission colour while the monitor is healthy.
    /// </summary>
    private Color colorOn = new Color(1f, 1f, 1f, 1f);

    public enum UIType
    {
        Shop = 0,
        Editor,
    }


    public override void Start()
    {
        base.Start();
        // Turns on MyUpdate calls for the emission check.
        hasUpdate = true;
        myRenderer = GetComponentInChildren<Renderer>();
    }

    public override void MyUpdate()
    {
        base.MyUpdate();
        // Nothing changes while the game is loading, so the materials keep their last state.
        if (Game.instance.loading)
        {
            return;
        }

        // The check looks for a Renderer on this object, but the edits below use myRenderer, found
        // among the children.
        if (GetComponent<Renderer>() != null)
        {
            // Only computers listed in the tech health table are updated; others keep their
            // current emission.
            if (Engine.Get().techHealth != null && Engine.Get().techHealth.objects.ContainsKey(computer.GetUniqueID()))
            {
                if (myRenderer == null)
                {
                    myRenderer = GetComponentInChildren<Renderer>();
                }
                // Health below 3 (for example 2) gives a dark screen; 3 and up lights it at
                // emission scale 1.5.
                if (Game.instance.GetEngine().techHealth.objects[computer.GetUniqueID()] < 3)
                {
                    // Material slot 1 is treated as the screen surface.
                    myRenderer.materials[1].SetFloat("_EmissionScaleUI", 0f);
                    myRenderer.materials[1].SetColor("_EmissionColorUI", Color.black);
                    myRenderer.materials[1].SetColor("_EmissionColor", Color.black);
                    myRenderer.materials[1].DisableKeyword("_EMISSION");
                }
                else
                {
                    myRenderer.materials[1].SetFloat("_EmissionScaleUI", 1.5f);
                    myRenderer.materials[1].SetColor("_EmissionColorUI", colorOn);
                    myRenderer.materials[1].SetColor("_EmissionColor", colorOn);
                    myRenderer.materials[1].EnableKeyword("_EMISSION");
                }
            }
        }
    }


    public void ActivateUI(UIType _type, VideoMaker videoMaker)
    {
        if (_type == UIType.Editor && editorScreen != null && editorScreen.gameObject.activeSelf)
        {
            Debug.LogError("ERROR!!!! TRYING TO OPEN EDITOR WHEN ALREADY OPENED!!!!");
            return;
        }

        if (_type == UIType.Shop && shopScreen != null && shopScreen.gameObject.activeSelf)
        {
            Debug.LogError("ERROR!!!! TRYING TO OPEN SHOP WHEN ALREADY OPENED!!!!");
            return;
        }

        // Automatic videos never open a monitor screen.
        if (videoMaker != null && videoMaker.data.Automatic == 1)
        {
            Debug.LogError("ERROR!!!! TU NO HAS D'OBRIR PANTALLA PAQUET!!!!");
            return;
        }

        // Both screens are hidden first, so only the requested one ends up active.
        if (editorScreen != null)
        {
            editorScreen.gameObject.SetActive(false);
        }

        if (shopScreen != null)
        {
            shopScreen.gameObject.SetActive(false);
        }

        Game.instance.cameras.SetCamera(worldCam);
        ui.SetActive(true);

        uiCam.gameObject.SetActive(true);

        if (_type == UIType.Editor)
        {
            Game.instance.SetCurrentFloor(Game.instance.player[0].currentFloor);
            Engine.Get().SelectYoutuberAt(0);
            // Gamepad GUI navigation is switched off while the editor is open.
            if (GamepadGUIController.instance != null)
            {
                GamepadGUIController.instance.enabled = false;
            }

            Engine.Get().currentWorkingVideoMaker = videoMaker;

            if (editorScreen == null)
            {
                // The editor screen is taken from the UI controller on first use and kept in the
                // field after that.
                editorScreen = (UIVideoEditor)UIController.instance.GetScreen(UIController.EPopup.CreateVideo);
            }
            editorScreen.transform.SetParent(uiScaler.transform, false);
            // Popup slot 1 now points at the moved editor; the shop uses slot 4 below.
            UIController.instance.popups[1] = editorScreen;
            editorScreen.gameObject.SetActive(true);
           editorScreen.CustomFillData();
            UIController.instance.ShowScreen(UIController.EPopup.CreateVideo);
           
        }
        if (_type == UIType.Shop)
        {
            Game.instance.SetCurrentFloor(Game.instance.player[0].currentFloor);
            Engine.Get().SelectYoutuberAt(0);
            if (shopScreen == null)
            {
                shopScreen = (UIWebShopScreen)UIController.instance.GetScreen(UIController.EPopup.Shop);
            }
            shopScreen.transform.SetParent(uiScaler.transform, false);
            UIController.instance.popups[4] = shopScreen;
            shopScreen.gameObject.SetActive(true);
            shopScreen.CustomFillData();

            // OnMonitorShopOpen runs as the show callback and completes the open-shop tutorial
            // objective if it is active.
            UIController.instance.ShowScreen(UIController.EPopup.Shop, OnMonitorShopOpen);

        }


    }

    public void DisableUI()
    {
        if (editorScreen != null)
        {
            // The editor is sent out and drops any drag in progress, while the shop is only
            // deactivated.
            editorScreen.Out();
            editorScreen.ReleaseAllDraggingStuff();
        }
        if (shopScreen != null)
        {
            shopScreen.gameObject.SetActive(false);
        }
        UIController.instance.HideAllScreens();
        uiCam.gameObject.SetActive(false);
        ui.SetActive(false);
        Game.instance.cameras.SetMainCamera();
    }

    private void OnMonitorShopOpen()
    {
        if (Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreTienda))
        {
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreTienda);
        }
    }
}
