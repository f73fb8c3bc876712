/*
 * Drives the tutorial's on-screen UI: three tooltip slots with title, text and small avatars, a
 * popup that pauses the engine, per-slot objective checklists, hint boxes and a skip-tutorial
 * confirmation. toolTipIndex is shared state: ShowTooltip and InitObjectives set it, and
 * CompleteObjective, ShowHint and HideHint act on whichever slot it last named. Start must run
 * before InitObjectives or CompleteObjective because it builds the per-slot objective
 * dictionaries. A popup opens at once or after a coroutine delay, and ButtonPopupOK closes it,
 * resumes time if allowed and runs the stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UITutorial : MonoBehaviour
{

    /// <summary>
    /// Slot addressed by the slot-specific calls; ShowTooltip clamps it to 0..2, but InitObjectives
    /// stores its id unclamped.
    /// </summary>
    int toolTipIndex;

    [Header("Tooltip parts")]
    public GameObject[] tooltips;
    public GameObject[] tooltipstitleBox;
    public Text[] tooltipstitle;
    public Text[] tooltipstext;
    public GameObject[] boxObjects;
    public Transform[] boxObjectsContainer;
    public GameObject[] objectPrefab;
    /// <summary>
    /// One dictionary per boxObjects entry, keyed by the objective id cast to int, holding the
    /// instantiated checklist entries for that slot.
    /// </summary>
    Dictionary<int, GameObject>[] createdObjectives;

    public GameObject[] hintBoxes;
    public Text[] hintTexts;

    [Header("Tooltip extras")]    
    public GameObject basicControls;
    public GameObject eventControls;


    [Header("popup")]
    public GameObject popup;
    public GameObject popuptitleBox;
    public Text popuptitle;
    public Text popupText;
    /// <summary>
    /// Set by ShowPopup and run by ButtonPopupOK; a second ShowPopup before OK replaces the earlier
    /// callback.
    /// </summary>
    public TutorialStep.OnStepCompleted popupCallback;

    [Header("avatar")]
    public RawImage popupPerson;
    public RawImage tooltipPerson;
    public Image[] smallAvatars;

    [Header("marcos")]
    public GameObject marcoStats;
    public GameObject marcoVideo;
    public GameObject marcoTienda;
    public GameObject marcoEventos;
    public GameObject marcoMobil;
    public GameObject marcoHome;

    [Header("actions")]
    public GameObject boxSkiptutorial;
    public Button buttonAccept;


    private void OnEnable()
    {
        // Subscribes under the same condition OnDisable uses to unsubscribe.
        if (InputEventManager.IsGamePadControlled)
            InputEventManager.OnSkip += SkipTutorial;
    }
    private void OnDisable()
    {
        if (InputEventManager.IsGamePadControlled)
            InputEventManager.OnSkip -= SkipTutorial;
    }

    // Use this for initialization
    void Start()
	{
        // Sized by boxObjects, so any slot index used with objectives must be below
        // boxObjects.Length.
        createdObjectives = new Dictionary<int, GameObject>[boxObjects.Length];
        for (int i = 0; i < boxObjects.Length;++i)
        {
            createdObjectives[i] = new Dictionary<int, GameObject>();
        }

        HideAll();
        boxSkiptutorial.SetActive(false);
        HideEventControls();
    }

    public void Reset()
    {
        HideSkiptutorial();
    }

    public void ShowTooltip(int num, string title, string text)
    {
        //hide all
        if(string.IsNullOrEmpty(title) && string.IsNullOrEmpty(text))
        {
            HideAll();
            return;
        }
        // Out-of-range slots are pulled to the ends, e.g. 5 becomes 2 and -1 becomes 0.
        toolTipIndex = Mathf.Clamp(num,0,2);

        GameObject currentTooltip = tooltips[toolTipIndex];
        Text textBox = tooltipstext[toolTipIndex];
        Text textTitle = tooltipstitle[toolTipIndex];
        GameObject boxTitle = tooltipstitleBox[toolTipIndex];

        if(!string.IsNullOrEmpty(title))
        {
            boxTitle.gameObject.SetActive(true);
            textTitle.text = LocaleManager.getLiteral(title);           
        }
        else
        {
            boxTitle.gameObject.SetActive(false);
        }


        YoutuberController oldMe = Narrativa.GetOldMeController();

        // The localized text has its name_youtuber placeholder filled with the old-me controller's
        // name.
        textBox.text = LocaleManager.getLiteral(text, "name_youtuber", oldMe.name);

        // Slot 0 has no small avatar; slots 1 and 2 use smallAvatars[0] and [1]. The delegate
        // reads the toolTipIndex field when it runs, not when it is created.
        if (toolTipIndex > 0)
        {
            UIController.instance.GetOldMeFace(delegate(Sprite photo, UnityEngine.Object data)
            {
                smallAvatars[toolTipIndex - 1].sprite = photo;
            });
        }

        // Runs after the texts are filled so any earlier tooltip, hint or popup is hidden before
        // this slot appears.
        HideAll();
        currentTooltip.SetActive(true);
    }


    public void ShowPopup(string title, string text, TutorialStep.OnStepCompleted callback, float delay = 0f)
    {
        //title
        if(string.IsNullOrEmpty(title))
        {
            popuptitleBox.SetActive(false);
        }
        else
        {
            popuptitleBox.SetActive(true);
            popuptitle.text = LocaleManager.getLiteral(title);
        }

        YoutuberController oldMe = Narrativa.GetOldMeController();

        popupCallback = callback;
        popupText.text = LocaleManager.getLiteral(text, "name_youtuber", oldMe.name);
        HideAll();
        // A delay of zero or less shows the popup in the same call; otherwise the coroutine is
        // started by name with the delay as its argument.
        if (delay <= 0)
            ShowPopupDelay();
        else
            StartCoroutine("ShowPopupDelayReal", delay);
    }

    /// <summary>
    /// Adds each frame's deltaTime and opens the popup on the first frame where the total reaches
    /// the delay and the game is not paused; while paused it keeps waiting. With a 1.5 s delay at
    /// 60 fps that is about 90 frames.
    /// </summary>
    IEnumerator ShowPopupDelayReal(float secondsToWait)
    {
        float current = 0f;
        while(true)
        {
            current += Time.deltaTime;
            if ((current) >= secondsToWait && !Engine.Get().game_paused)
            {
                if (Engine.Get() != null)
                    Engine.Get().pause();

                if (GamepadGUIController.instance != null)
                    GamepadGUIController.instance.StartPanel(this.gameObject);
                else
                    Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);

                popup.SetActive(true);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Same opening steps as the coroutine, without waiting: pause, register the panel for gamepad
    /// navigation, show the popup.
    /// </summary>
    void ShowPopupDelay()
    {
        if (Engine.Get() != null)
            Engine.Get().pause();

        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.StartPanel(this.gameObject);
        else
            Debug.Log("GamepadGUIController NULL! en " + this.gameObject.name);

        popup.SetActive(true);
    }

    /// <summary>
    /// Hides every tooltip and hint box and the popup; objective boxes and the skip box are left as
    /// they are.
    /// </summary>
    public void HideAll()
    {
        foreach (GameObject go in tooltips)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in hintBoxes)
        {
            go.SetActive(false);
        }

        popup.SetActive(false);
    }

    /// <summary>
    /// Inits the objectives.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="objs">ID, TutorialObjective</param>
    public void InitObjectives(int id, Dictionary<TutorialState.EObjective, TutorialObjective> objs)
    {
        toolTipIndex = id;


        // The template is hidden so only its clones show; each clone is activated below.
        if(toolTipIndex < objectPrefab.Length)
            objectPrefab[toolTipIndex].SetActive(false);

        foreach (GameObject box in boxObjects)
        {
            box.SetActive(false);
        }

        // Previous entries for this slot are destroyed and the dictionary cleared so a re-init
        // does not stack old entries under the new ones.
        foreach (GameObject objectiveEntry in createdObjectives[toolTipIndex].Values)
        {
            GameObject.DestroyObject(objectiveEntry);
        }


        createdObjectives[toolTipIndex].Clear();

        foreach (TutorialObjective objective in objs.Values)
        {
            GameObject objectiveEntry = (GameObject)GameObject.Instantiate(objectPrefab[toolTipIndex], Vector3.zero, Quaternion.identity);//search for index
            objectiveEntry.SetActive(true);
            objectiveEntry.transform.SetParent(boxObjectsContainer[toolTipIndex], false);
            objectiveEntry.GetComponent<Text>().text = LocaleManager.getLiteral(objective.literal);

            // The clone must have a child named TextComplete with a Text, or Find returns null and
            // this line throws.
            objectiveEntry.transform.Find("TextComplete").GetComponent<Text>().text = LocaleManager.getLiteral(objective.literal);
                
            // Add throws if two objectives carry the same id.
            createdObjectives[toolTipIndex].Add((int)objective.id, objectiveEntry);
        }

        // The checklist box appears only with two or more objectives; a single objective leaves it
        // hidden.
        if (createdObjectives[toolTipIndex].Count > 1)
            boxObjects[toolTipIndex].SetActive(true);
        else
            boxObjects[toolTipIndex].SetActive(false);


    }


    public void CompleteObjective(TutorialState.EObjective objId)
    {
        // Ids not in the current slot's checklist are ignored with no sound.
        if (createdObjectives[toolTipIndex].ContainsKey((int)objId))
        {
            SoundManager.playSound("tutorial_complete_action");

            GameObject objectiveEntry = createdObjectives[toolTipIndex][(int)objId];

            Animator anim = objectiveEntry.GetComponent<Animator>();
            anim.Play("TextTutoComplete");
        }
    }
    

    /// <summary>
    /// Releases the gamepad panel, resumes time only if the UI allows it, then hides the popup
    /// before the callback so a popup opened from the callback stays visible.
    /// </summary>
    public void ButtonPopupOK()
    {

        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.EndPanel(this.gameObject);
        else
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);

        if (Engine.Get() != null && UIController.instance.canResumeTime())
            Engine.Get().resume();

        popup.SetActive(false);
        if (popupCallback != null)
            popupCallback();
    }

    #region hintbox

    public void ShowHint(string text)
    {
        // Acts on the slot last set by ShowTooltip or InitObjectives.
        hintTexts[toolTipIndex].text = LocaleManager.getLiteral(text);
        hintBoxes[toolTipIndex].SetActive(true);

        //show flecha
        RealtimeCharacterGenerator.Instance.SetTrigger(RealtimeCharacterGenerator.eAnimTrigger.Hint, Game.instance.GetEngine().tutorial.renderTextureId);
    }

    public void HideHint()
    {
        hintBoxes[toolTipIndex].SetActive(false);
    }

    #endregion


    #region controls
    public void ShowEventControls()
    {
    }

    public void HideEventControls()
    {
        eventControls.SetActive(false);
    }

    #endregion

    #region skiptutorial

    public void ShowSkiptutorial()
    {
        boxSkiptutorial.SetActive(true);
    }

    public void HideSkiptutorial()
    {
        boxSkiptutorial.SetActive(false);
    }

    public void SkipTutorial()
    {
        // Each guard returns without prompting: no active tutorial, skip box hidden, pause menu
        // open, camera moving or another screen visible.
        if (Engine.Get() == null || Engine.Get().tutorial == null || !Engine.Get().tutorial.istutorialActive)
            return;

        if (!boxSkiptutorial.activeSelf)
            return;

        if (UIController.instance.IsPauseActive())
            return;

        if (Game.instance.cameras.IsMovingCamera)
            return;

        if (UIController.instance.IsThereScreenVisible())
            return;

        // A skip within 0.5 s of the last pause toggle is ignored; toggle at 10.2 s makes a skip
        // at 10.5 s return but one at 10.8 s proceed.
        if (UIController.instance.uiGame.uiRec.LastPauseToggle + 0.5f > Time.realtimeSinceStartup)
            return;//added to avoid doble invoque on gamepad


        // Declining does nothing; accepting skips the tutorial, hides the skip box and mobile
        // icon, releases the panel and resumes time if allowed.
        UIController.instance.ShowConfirmPopup(LocaleManager.getLiteral("_ui_quieres_saltar_tutorial"), LocaleManager.getLiteral("_ui_saltar"), LocaleManager.getLiteral("_ui_nosaltar"), delegate(bool ok)
        {
            if (ok)
            {
                Engine.Get().tutorial.SkipTutorial();
                boxSkiptutorial.SetActive(false);
                UIController.instance.uiGame.HideIconTutorialMobile();


                if (GamepadGUIController.instance != null)
                    GamepadGUIController.instance.EndPanel(this.gameObject);
                else
                    Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);


                if (Engine.Get() != null && UIController.instance.canResumeTime())
                    Engine.Get().resume();
            }
        });
    }

    #endregion    

    #region mobil

    public void HideBoxTooltipTutorialMobile()
    {

    }

    public void ShowBoxTooltipTutorialMobile()
    {
    }

    public void HideBoxCenterTutorialMobile()
    {

    }

    public void ShowBoxCenterTutorialMobile()
    {
    }

    #endregion


    /// <summary>
    /// Image components left with no texture are disabled; ones with a texture are not re-enabled
    /// here.
    /// </summary>
    public void OnApplicationFocus()
    {
        //a veces el render se va a la chuza, asi que lo re-seteo

        if (popupPerson.texture == null)
        {
            popupPerson.enabled = false;
        }

        if (tooltipPerson.texture == null)
        {
            tooltipPerson.enabled = false;
        }
    }

}
