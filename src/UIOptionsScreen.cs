/*
 * Pause and options menu with three panels: main, game options and exit confirmation. In saves and
 * zeroes the time scale, subscribes the cancel input (and the Start input under gamepad control)
 * and locks the camera. Out restores the scale, writes pending settings and unlocks the camera,
 * and OnDisable removes the input handlers. The exit paths save, then close the menu and load the
 * "main" scene.
 */
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIOptionsScreen : UIGenericScreen
{
    public GameObject mainPanel;
    public UIMainGameOptions gameOptions;

    [Header("Exit confirm")]
    public GameObject exitConfirmPanel;
    public Text exitConfirmText;
    public Text exitConfirmAcceptText;
    public Text exitConfirmCancelText;

    /// <summary>
    /// Captured by In and restored by Out, so each In must be matched by an Out. A second In would
    /// capture the already-zero scale.
    /// </summary>
    private float startingtimeScale;
    private bool MouseShowBool = true;

    Vector2 mousepos = new Vector2(0f, 0f);

    // --------------------------------------------------
    public override void In(UIGenericScreen.delegate_InFinished callback = null)
    {
        // During loading it returns before the callback, so the callback never runs.
        if (Game.instance.loading == true)
            return;

        startingtimeScale = Time.timeScale;
        Time.timeScale = 0.0f;

        // base.In is called without the callback, which runs only after setup here.
        base.In();
        FillData();
        InputEventManager.OnCancel += OnButtonContinue;
        // Start is subscribed only under gamepad control, mirroring the check in OnDisable.
        if (InputEventManager.IsGamePadControlled)
        {
            InputEventManager.OnStart += OnButtonContinue;
        }
        Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveCamera(false);

        if (callback != null)
            callback();
    }

    // --------------------------------------------------
    public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {
        base.Out();

        Time.timeScale = startingtimeScale;

        GameSettings.SavePlayerPrefsPendingChanges();
        Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveCamera(true);

        if (callback != null)
            callback();
    }

    // --------------------------------------------------
    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= OnButtonContinue;
        if (InputEventManager.IsGamePadControlled)
        {
            InputEventManager.OnStart -= OnButtonContinue;
        }
    }

    // --------------------------------------------------
    protected override void FillData()
    {
        if (Game.instance.loading == true)
            return;

        mainPanel.SetActive(true);
        gameOptions.gameObject.SetActive(false);
        exitConfirmPanel.SetActive(false);

        // Init runs while the options panel is still inactive.
        gameOptions.Init();
    }

    // --------------------------------------------------
    public void OnButtonBack()
    {
        gameOptions.gameObject.SetActive(false);
        exitConfirmPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void OnButtonContinue()
    {
        // Does nothing when GamepadGUIController.InItem reports true for this screen.
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
            return;

        Debug.Log("ONCANCEL de UIOptions!");
        // Cancel is a two-level back. From an open sub-panel it returns to the main panel, and
        // from the main panel it hides the pause menu.
        if (!gameOptions.gameObject.activeSelf && !exitConfirmPanel.activeSelf)
        {
            UIController.instance.uiGame.uiRec.HidePause();
        }
        else
        {
            OnButtonBack();
        }
    }

    public void OnButtonSave()
    {
        // The menu steps back or closes before the success notification or the failure alert is
        // shown.
        GameSaver.SaveGame((bool saved_ok) => {
            OnButtonContinue();

            if (saved_ok)
            {
                Debug.Log("Save Game Ok");
                UINotification.Data data = new UINotification.Data(UINotification.EType.SYSTEM_ALERT);
                data.des = LocaleManager.getLiteral("_game_saved_alert_popup");
                UIController.instance.uiNotificationsManager.EnqueueNotification(data);
            }
            else
            {
                Debug.Log("Save Game failed --> No Disk Space?");
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_game_saved_error_alert_popup"));
            }
        });
    }

    public void OnButtonOptions()
    {
        mainPanel.SetActive(false);
        gameOptions.gameObject.SetActive(true);
    }

    public void OnButtonSaveExit()
    {
        ShowConfirmPopup("_ui_quieres_guardar", "_ui_guardar_partida", "_ui_salir_sin_guardar");
    }

    /// <summary>
    /// Exit always goes through the save confirmation first.
    /// </summary>
    public void OnButtonExit()
    {
        OnButtonSaveExit();
    }

    /// <summary>
    /// All three arguments are locale keys, not display text.
    /// </summary>
    private void ShowConfirmPopup(string textLiteral, string textAccept, string textCancel)
    {
        mainPanel.SetActive(false);
        exitConfirmText.text = LocaleManager.getLiteral(textLiteral);
        exitConfirmAcceptText.text = LocaleManager.getLiteral(textAccept);
        exitConfirmCancelText.text = LocaleManager.getLiteral(textCancel);
        exitConfirmPanel.SetActive(true);
    }

    /// <summary>
    /// Saves first. On success it leaves through OnCancelExitButton. On failure it steps back and
    /// shows the disk-full advice instead of exiting.
    /// </summary>
    public void OnAcceptExitButton()
    {
            GameSaver.SaveGame((bool saved_ok) =>
            {
                if (saved_ok)
                {
                    OnCancelExitButton();
                }
                else
                {
                    Debug.Log("Save Game failed --> No Disk Space?");
                    OnButtonContinue();
                    UIController.instance.ShowDiskFullAdvise();
                }
            });
    }

    /// <summary>
    /// Leaves without saving. It resets the panels, runs Out (which restores time and writes
    /// settings), closes any minigame, then loads "main".
    /// </summary>
    public void OnCancelExitButton()
    {
        OnButtonBack();
        Out();

        MiniGameController.CloseCurrentMinigame();
        Loader.LoadScene("main");
    }

    /// <summary>
    /// Retries the auto-save with no limit until it succeeds, then exits the same way as
    /// OnCancelExitButton.
    /// </summary>
    void SaveExitPS4()
    {
        GameSaver.SaveGameAuto((bool saved_ok) =>
        {
            if (saved_ok)
            {
                OnCancelExitButton();
            }
            else
            {
                Debug.Log("Save Game failed --> No Disk Space?");
                SaveExitPS4();
            }
        });
    }
}
