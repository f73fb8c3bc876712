/*
 * Shows the network's pending stories in two tabs of clickable boxes, with a side panel that
 * describes whichever story is selected. FillData asks the story factory for pending network
 * stories, splits them by Type id into the events and encargos lists, and clones baseEncargoBox
 * once per story through CreateStoryBox; each box then calls back into SelectEncargo and
 * GetStoryInfo. In runs FillData and then hooks the input events that switch tabs, accept the
 * selected story or assign it. Out and OnDisable unhook those events, and OnDisable also destroys
 * the cloned boxes. selectedStory is the state that OnOk and AssignStory read.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;
using System.Collections.Generic;
using System.Collections;

public class UIEncargos : UIGenericScreen
{
    /// <summary>
    /// Inspector references for the right-hand detail panel, all written by SelectEncargo; the root
    /// object needs a CanvasGroup because its alpha is set through GetComponent.
    /// </summary>
    [System.Serializable]
    public struct RightInfoPanel
    {
        public GameObject gameObject;
        [Space(5)]
        public Text title;
        public Text description;
        public Image descImage;
        [Space(5)]
        public Text durationTime;
        [Space(5)]
        public GameObject rewardExperiencePanel;
        public Text rewardExperienceText;
        [Space(5)]
        public GameObject rewardMoneyPanel;
        public Text rewardMoneyText;
    }

    [Header("Tabs")]
    //Tabs 
    public GameObject tabsPanel;
    public Button leftButtonTab;
    public Button rightButtonTab;
    public Animator animPanelTabs;


    [Header("UI Encargos")]
    //Panel with Disclaimer text
    public GameObject disclaimerPanel;

    //Main Global Panel
    public GameObject globalActivePanel;

    [Space(5)]
    //Panel for "Eventos"
    public GameObject eventosPanel;
    public Transform eventosParentAnchor;

    [Space(5)]
    //Panel for "Encargos"
    public GameObject encargosPanel;
    public Transform encargosParentAnchor;

    [Space(5)]
    //base prefab used to populate 
    public UIEncargosBox baseEncargoBox;



    //Panel for show selected Encargo info
    [Header("Right info panel")]
    public RightInfoPanel infoPanel;
    public GameObject infoContent;


    //Local vars
    GameObject selectedParent; //last panel selected [eventosPanel, encargosPanel]
    /// <summary>
    /// Story shown in the detail panel; null means nothing is selected, so OnOk does nothing and
    /// AssignStory only logs.
    /// </summary>
    DAO.Story selectedStory = null;
    List<DAO.Story> allNetworkStories = null;

    /// <summary>
    /// Boxes cloned for each tab by CreateStoryBox; FillData replaces both lists on each run, the
    /// tab switch reads index 0 to pick the gamepad focus, and DestroyTheLists removes their game
    /// objects.
    /// </summary>
    List<UIEncargosBox> eventosBoxes = null;
    List<UIEncargosBox> encargosBoxes = null;

    /// <summary>
    /// Placeholder objects shown when the matching tab has no boxes.
    /// </summary>
    public GameObject eventosTextGo, ecargosTextGo;

    protected override void FillData()
    {
        //Check first if any Network is assigned to the Youtuber
        Channel chn = ChannelDAO.getChannel();
        // A null network means the channel has none assigned; that case shows only the disclaimer
        // and returns before any list is built.
        Network net = NetworkDAO.GetNetwork(chn);

        //Div switch panel in activation
        leftButtonTab.interactable = false;
        rightButtonTab.interactable = true;

        //First, activate or not Disclaimer panel
        if (disclaimerPanel != null || disclaimerPanel != null)
        {
            if (net == null)
            {
                disclaimerPanel.SetActive(true);

                globalActivePanel.SetActive(false);
                //div tabs not interactable nothing to do
                tabsPanel.SetActive(false);


                // Returning here leaves the box lists untouched, so no boxes are created and no
                // story is selected.
                return;
            }
            else
            {
                //Hide disclaimer panel 
                if (disclaimerPanel.activeSelf)
                    disclaimerPanel.SetActive(false);

                //show global panel
                if (!globalActivePanel.activeSelf)
                    globalActivePanel.SetActive(true);

                //show div switch panel 
                tabsPanel.SetActive(true);

            }

        }
        else
        {
            Debug.LogError("Missing main panel references!!!");
        }


        //now, divide and segmentate by active panels (Events and Encargos)
        //Check if Events panel should be active
        if (net == null || net.Events == 0)
        {
            if (eventosPanel != null)
                eventosPanel.SetActive(false);
        }
        else
        {
            if (eventosPanel != null)
                eventosPanel.SetActive(true);
        }

        //Check if ecargos panel should be activate
        if (net == null || net.Encargos == 0)
        {
            if (encargosPanel != null)
                encargosPanel.SetActive(false);
        }


        //START FILLING THE PANELS
        eventosBoxes = new List<UIEncargosBox>(); //Reset and prepare data
        encargosBoxes = new List<UIEncargosBox>();

        if (baseEncargoBox != null)
        {
            // The template stays hidden so only its clones appear; Init activates each clone.
            baseEncargoBox.gameObject.SetActive(false);
        }

        allNetworkStories = Engine.Get().storyFactory.GetPendingNetworkStories();
        // Stories go to the events tab for Type ids 2 to 9, 13, 14 and 17, and to the encargos tab
        // for ids 1, 11, 12, 15 and 16; a type in neither set gets no box. For example, a story of
        // Type 14 lands in the events list.
        List<DAO.Story> stories_eventos = allNetworkStories.FindAll(s => (s.Type >= 2 && s.Type <= 9) || (s.Type >= 13 && s.Type <= 14) || (s.Type == 17));

        for (int i = 0; i < stories_eventos.Count; ++i)
        {
            CreateStoryBox(eventosParentAnchor, UIEncargosBox.StoryBoxType.Event, stories_eventos[i]);
        }


        List<DAO.Story> stories_encargos = allNetworkStories.FindAll(s => (s.Type == 1) || (s.Type == 11) || (s.Type == 12) || (s.Type == 15) || (s.Type == 16));
        for (int i = 0; i < stories_encargos.Count; ++i)
        {
            CreateStoryBox(encargosParentAnchor, UIEncargosBox.StoryBoxType.Encargo, stories_encargos[i]);
        }


        selectedParent = eventosPanel;

        //Activate Events Panel by default
        eventosPanel.SetActive(true);
        // The events tab is made visible and the encargos tab hidden regardless of the network
        // counters checked above, so whenever the lists are built the screen opens on events.
        encargosPanel.SetActive(false);


        // The detail panel starts on the first event, or is emptied when there are none; encargos
        // never feed the initial selection.
        SelectEncargo(stories_eventos.Count > 0 ? stories_eventos[0] : null);

        if (eventosBoxes.Count > 0 || encargosBoxes.Count > 0)
        {
            // The gamepad controller is reset only when at least one box exists.
            GamepadGUIController.instance.ResetPanel();
        }

        // An empty tab shows its placeholder text instead of boxes.
        if(eventosBoxes.Count <= 0)
        {
            eventosTextGo.SetActive(true);
        }
        else
        {
            eventosTextGo.SetActive(false);
        }
        if (encargosBoxes.Count <= 0)
        {
            ecargosTextGo.SetActive(true);
        }
        else
        {
            ecargosTextGo.SetActive(false);
        }
    }

    /// <summary>
    /// The base In receives null, so the callback given here is invoked once, by this method, after
    /// FillData; input handlers are attached only after that.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In(null);
        FillData();
        if (callback != null)
        {
            callback();
        }

        InputEventManager.OnCancel += OnButtonClose;
        InputEventManager.OnTabRight += RBClick;
        InputEventManager.OnTabLeft += LBClick;

        InputEventManager.OnOK += OnOk;
        InputEventManager.OnAlt2 += AssignStory;
    }

    /// <summary>
    /// Handlers are detached before the base Out runs; the callback is neither forwarded nor
    /// invoked.
    /// </summary>
    public override void Out(delegate_OutFinished callback = null)
    {
        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;
        InputEventManager.OnCancel -= OnButtonClose;

        InputEventManager.OnOK -= OnOk;
        InputEventManager.OnAlt2 -= AssignStory;

        base.Out(null);
    }

    public void OnButtonClose()
    {
		// While the gamepad controller reports it is inside an item of this screen, cancel is
		// consumed there instead of closing the screen.
		if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
		{
			return;
		}
        UIController.instance.HideScreen(UIController.EPopup.EncargosNetwork);
    }

    public override void OnDisable()
    {
        // Boxes are destroyed on disable, so reopening rebuilds them in FillData. Removing
        // handlers again does nothing harmful, since removing a delegate that is not attached
        // leaves a C# event unchanged.
        DestroyTheLists();

        base.OnDisable();

        InputEventManager.OnCancel -= OnButtonClose;
        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;

        InputEventManager.OnOK -= OnOk;
        InputEventManager.OnAlt2 -= AssignStory;
    }

    //do the same in RBClick, dispatch from here
    public void LBClick()
    {

        // LB acts only while the encargos tab is showing; from the events tab it is ignored.
        if (tabsPanel.activeSelf && encargosPanel.gameObject.activeSelf)
        {
            // The tab animation starts before DelaySwitchTabData swaps the panels.
            animPanelTabs.SetTrigger("Left");

            StartCoroutine(DelaySwitchTabData());

        }
        //else  we are in other screen, LB ignore
    }

    /// <summary>
    /// Both shoulder buttons use this coroutine. After 0.08 seconds it switches to whichever tab is
    /// not active and makes that tab's first box the gamepad focus; an empty tab clears the detail
    /// panel through SelectEncargo(null).
    /// </summary>
    IEnumerator DelaySwitchTabData()
    {
        yield return new WaitForSeconds(0.08f);
        if (!eventosPanel.gameObject.activeSelf)
        {
            encargosPanel.SetActive(false);
            eventosPanel.SetActive(true);
            leftButtonTab.interactable = false;
            rightButtonTab.interactable = true;

            if (eventosBoxes.Count > 0)
            {
                GamepadGUIController.instance.SetFirstItem(eventosBoxes[0].mainButton);

            }
            else
            {
                SelectEncargo(null);
            }
        }
        else
        {
            eventosPanel.SetActive(false);
            encargosPanel.SetActive(true);
            leftButtonTab.interactable = true;
            rightButtonTab.interactable = false;
            if (encargosBoxes != null && encargosBoxes.Count > 0)
            {
                GamepadGUIController.instance.SetFirstItem(encargosBoxes[0].mainButton);
            }
            else
            {
                SelectEncargo(null);
            }

        }
    }

    //do the same in LBClick, dispatch from the event
    public void RBClick()
    {
        // RB acts only from the events tab, mirroring LBClick.
        if (tabsPanel.activeSelf && eventosPanel.gameObject.activeSelf)
        {
            animPanelTabs.SetTrigger("Right");

            StartCoroutine(DelaySwitchTabData());

        }
        // else  we are in other screen, RB ignore
    }

    /// <summary>
    /// Accept path: a new network story is built from the selection and accepted at once, then the
    /// screen closes; with no selection nothing happens and the screen stays open.
    /// </summary>
    public void OnOk()
    {
        if (selectedStory == null)
        {
            return;
        }

        Story newNetworkStory = Engine.Get().storyFactory.createNetworkStory(selectedStory, -1.0f);
        newNetworkStory.AcceptStory();
        Out();
    }

    /// <summary>
    /// Assign path: the new story goes to the assignEncargo screen instead of being accepted, and
    /// the selection is cleared. Out runs in both branches, so the screen closes even when nothing
    /// is selected.
    /// </summary>
    public void AssignStory()
    {
        if (selectedStory != null)
        {
            Story newNetworkStory = Engine.Get().storyFactory.createNetworkStory(selectedStory, -1.0f);
            UIController.instance.assignEncargo.Fill(newNetworkStory);
            selectedStory = null;
        }
        else
        {
            Debug.Log("No tenemos encargo que asignar!");
        }


        Out();
    }

    /// <summary>
    /// Null lists, which exist before the first FillData, are skipped; otherwise every cloned box
    /// is destroyed and both lists are emptied.
    /// </summary>
    public void DestroyTheLists()
    {
        if (eventosBoxes != null)
        {
            for (int i = 0; i < eventosBoxes.Count; ++i)
            {
                Destroy(eventosBoxes[i].gameObject);
            }
            eventosBoxes.Clear();
        }

        if (encargosBoxes != null)
        {
            for (int i = 0; i < encargosBoxes.Count; ++i)
            {
                Destroy(encargosBoxes[i].gameObject);
            }
            encargosBoxes.Clear();
        }

    }

    /// <summary>
    /// Clones the hidden template under the given anchor, lets Init fill and activate it, and files
    /// it in the list matching boxType so that tab switching and cleanup can find it.
    /// </summary>
    private void CreateStoryBox(Transform parent, UIEncargosBox.StoryBoxType boxType, DAO.Story story)
    {
        GameObject goBox = Instantiate(baseEncargoBox.gameObject, parent);
        UIEncargosBox script = goBox.GetComponent<UIEncargosBox>();

        script.Init(this, boxType, story);

        if (boxType == UIEncargosBox.StoryBoxType.Event)
        {
            eventosBoxes.Add(script);
        }
        else if (boxType == UIEncargosBox.StoryBoxType.Encargo)
        {
            encargosBoxes.Add(script);
        }
    }

    private void OnAcceptEncargo()
    {
    }

    private void OnCloseButton()
    {
    }


    public void SelectEncargo(DAO.Story _story)
    {
        selectedStory = _story; //null, handled below here

        if (selectedStory == null)
        {
            // The content is hidden and dimmed to 0.5 alpha only when it is visible, so repeated
            // null selections change nothing; the branch below restores alpha 1 in the same way.
            if (infoContent.gameObject.activeSelf)
            {
                infoContent.gameObject.SetActive(false);
                //substitude for empty text
                infoPanel.gameObject.GetComponent<CanvasGroup>().alpha = 0.5f;
            }
           
        } else                                    
        {
            string title, desc;
            GetStoryInfo(selectedStory, out title, out desc);

            if(!infoContent.gameObject.activeSelf)
            {
                infoContent.gameObject.SetActive(true);
                infoPanel.gameObject.GetComponent<CanvasGroup>().alpha = 1;
            }

            infoPanel.title.text = title;
            infoPanel.description.text = desc;
            infoPanel.descImage.enabled = true;
            // Every story gets the same image.
            infoPanel.descImage.sprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
            infoPanel.durationTime.text = string.Empty;

            // Reward rows appear only for positive values. For example, Experience 0 hides the
            // experience row, while Money 250 shows the money row as a plus sign before the
            // formatted amount; Money is cast to int first, dropping any fraction.
            if (selectedStory.Experience > 0)
            {
                infoPanel.rewardExperiencePanel.SetActive(true);
                infoPanel.rewardExperienceText.text = "+" + LocaleManager.formatNumberShort(selectedStory.Experience);
            }
            else
            {
                infoPanel.rewardExperiencePanel.SetActive(false);
            }

            if (selectedStory.Money > 0)
            {
                infoPanel.rewardMoneyPanel.SetActive(true);
                infoPanel.rewardMoneyText.text = "+" + LocaleManager.formatMoney((int)selectedStory.Money);
            }
            else
            {
                infoPanel.rewardMoneyPanel.SetActive(false);
            }
        }
    }

    //Look objective from story_data/or english translation, and return a string with the description
    public void GetStoryInfo(DAO.Story storyDB, out string titletext, out string desc)
    {

        // Finds the Story_data row for the story's Type id, compares that row's Name with the
        // EStoryType enum names, and lets the factory fill title and description for the kind that
        // matches.
        Story_data storyData = DAO.DAOExcel.Story_data.getByid(storyDB.Type);


        // Both outputs start empty, so a Name that matches no branch returns an empty title and
        // description.
        titletext = string.Empty;
        desc = string.Empty;

        if (storyData.Name == StoryDAO.EStoryType.MakeVideoGaming.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoGaming(storyDB, out titletext, out desc);
        }
        else if (storyData.Name == StoryDAO.EStoryType.EventPresentation.ToString())
        {
            Engine.Get().storyFactory.FillStoryEventPresentation(storyDB, storyData, out titletext, out desc);
        }
        else if (storyData.Name == StoryDAO.EStoryType.MakeVideoOutside.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoOutside(out titletext, out desc);
        }
        else if (storyData.Name == StoryDAO.EStoryType.ConcertTelonero.ToString())
        {
            Engine.Get().storyFactory.FillStoryConcertTelonero(out titletext, out desc);
        }
        else if(storyData.Name == StoryDAO.EStoryType.ConcertPublico.ToString())
        {
            Engine.Get().storyFactory.FillStoryConcertPublico(storyDB,storyData, out titletext, out desc);
        }
        else if (storyData.Name == StoryDAO.EStoryType.MakeVideoMusic.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoMusic(storyDB, out titletext, out desc);
        }
        else if(storyData.Name == StoryDAO.EStoryType.MakeVideoCocina.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoCocina(storyDB, out titletext, out desc);
        }
        else if (storyData.Name == StoryDAO.EStoryType.MakeVideoCocinaOutside.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoCocinaOutside(out titletext, out desc);
        }
        else if (storyData.Name == StoryDAO.EStoryType.DesafioCocina.ToString())
        {
            Engine.Get().storyFactory.FillStoryDesafioCocina(storyDB, out titletext, out desc);
        }
    }
}
