/*
 * Shows one entry of the missions list, which can stand for a mission, a life objective, a story,
 * a narrative objective or a network, and reports its selection to the owning UIMissions. Each box
 * is set up through one of the Init methods. It stores the source object and the controller, sets
 * type, fills the title, icon and colour, and wires OnSelect to a button click, or to pointer
 * enter when a gamepad is in use or no button is assigned. Story boxes for the make-video orders
 * also show a collaborator slot. OnAddColab and OnRemoveColab keep that slot in step with the
 * controller's collaborator panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DAO;

public class UIMissionsBox : MonoBehaviour {
	/// <summary>
	/// Both ids stay at -1 unless Init for a mission sets them.
	/// </summary>
	public long missionId = -1;
	public long dataId = -1;

	public Button thisButton;
	public Image missionImage;
	public Text  missionText;
    public GameObject collabEmptyGo;
    public GameObject collabFilledGo;
    public GameObject selectedGo;
    public Image collabImage;

	public KeyValuePair<string, Life_objective> obj; //lifeObjective
	public Mission      mission;
    Mission_data        mData;

	public Story story;

	public Narrativa.EObjetivo narrativa;

	public DAO.Network net;
	public Network_user member;

	/// <summary>
	/// Tells which source field this box was filled from. Each Init sets only its own fields, so
	/// the others keep their defaults or earlier values.
	/// </summary>
	public UIHUDMissions.BoxType type;

	// Icon's changed for each type
	public Sprite	objectiveIcon;
	public Sprite   historyIcon;
    public Sprite   missionIcon;

	//Icon color changed for each type
	public Color32	objectiveColor;
	public Color32	historyColor;
    public Color32	missionColor;

	UIMissions controller;

	public void Init(Mission _mission, Mission_data _mData, UIMissions parent, bool _complete)
	{
		mission 	= _mission;
        mData       = _mData;

		missionId	= mission.Id;
        dataId      = mData.Id;

		type      	= UIHUDMissions.BoxType.Mission;

		controller = parent;

		// The title key is the mission data's Objective plus _title. For example, an Objective of
		// mission_a looks up mission_a_title.
		missionText.text = LocaleManager.getLiteral(mData.Objective + "_title");

        // With a mouse, selection happens on click. Under gamepad control, or when no button is
        // assigned, it follows pointer enter instead. RemoveAllListeners keeps a re-initialised
        // box from firing OnSelect twice.
        if (thisButton != null && !InputEventManager.IsGamePadControlled)
        {
            //Register Button Event
            thisButton.onClick.RemoveAllListeners();
            thisButton.onClick.AddListener (() => OnSelect ());
        }
        else
        {
            //Register TriggerEvent Event
            EventTrigger trigger = GetComponent<EventTrigger> ();
            // The entry is added only when this call creates the EventTrigger, so repeated Init
            // calls do not stack entries. An EventTrigger already on the object is left as it is.
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger> ();
                EventTrigger.Entry entry = new EventTrigger.Entry ();
                entry.eventID = EventTriggerType.PointerEnter;
                entry.callback.AddListener ((data) => { OnSelect (); });
                trigger.triggers.Add (entry);
            }
        }

        missionImage.sprite = missionIcon;
        missionImage.color = missionColor;

        collabEmptyGo.SetActive(false);
        collabFilledGo.SetActive(false);
        // Mission boxes start unselected, with both collaborator indicators hidden.
        selectedGo.SetActive(false);
    }
    public void InitLifeObjective(KeyValuePair<string, Life_objective> _obj, UIMissions parent, bool _complete)
    {
        type = UIHUDMissions.BoxType.LifeObjective;
        obj = _obj;

        controller = parent;

        // The locale key is the life objective's Objetivo plus _title.
        missionText.text = LocaleManager.getLiteral(obj.Value.Objetivo + "_title");

        if (thisButton != null && !InputEventManager.IsGamePadControlled)
        {
            //Register Button Event
            thisButton.onClick.RemoveAllListeners();
            thisButton.onClick.AddListener (() => OnSelect ());
        }
        else
        {
            //Register TriggerEvent Event
            EventTrigger trigger = GetComponent<EventTrigger> ();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger> ();
                EventTrigger.Entry entry = new EventTrigger.Entry ();
                entry.eventID = EventTriggerType.PointerEnter;
                entry.callback.AddListener ((data) => { OnSelect (); });
                trigger.triggers.Add (entry);
            }
        }

        // Life objectives share the mission icon and colour, not the objective ones.
        missionImage.sprite = missionIcon;
        missionImage.color = missionColor;

        collabEmptyGo.SetActive(false);
        collabFilledGo.SetActive(false);
    }

	public void InitStory(Story _s, UIMissions parent, bool _complete)
	{
        story = _s;
 
        controller 	= parent;

        string mission_title = string.Empty;
        string mission_description = string.Empty;
        bool need_collaborator = false;

        collabImage.sprite = null;

        // Collects the story data whose Id equals the story's Type. Element 0 is then used as the
        // story's kind, so the lookup must match at least one entry.
        DAO.Story_datas sdatas = new Story_datas();
        sdatas.FillData((Story_data o) => {
            return o.Id == story.data.Type ;
        });

        //Check if is one of the history videos to change HUD difference from orders
        if(sdatas[0].Name == StoryDAO.EStoryType.MakeVideoGaming.ToString())
        {
            // Each kind is matched by comparing the data's Name with the enum name, and the
            // factory fills the title and description for that kind. The gaming, music and cooking
            // video kinds also fetch the collaborator photo and mark the box as needing a
            // collaborator.
            Engine.Get().storyFactory.FillStoryMakeVideoGaming(this.story.data, out mission_title, out mission_description);
            this.collabImage.sprite = GetCollaboratorPhoto(this.story);
            need_collaborator = true;

        }
        else if(sdatas[0].Name == StoryDAO.EStoryType.EventPresentation.ToString())
        {
            Engine.Get().storyFactory.FillStoryEventPresentation(this.story.data, sdatas[0], out mission_title, out mission_description);
        }			
        else if(sdatas[0].Name == StoryDAO.EStoryType.MakeVideoOutside.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoOutside(out mission_title, out mission_description);
        }			
        else if(sdatas[0].Name == StoryDAO.EStoryType.ConcertTelonero.ToString())
        {
            Engine.Get().storyFactory.FillStoryConcertTelonero(out mission_title, out mission_description);
        }			
        else if(sdatas[0].Name == StoryDAO.EStoryType.ConcertPublico.ToString())
        {
            Engine.Get().storyFactory.FillStoryConcertPublico(this.story.data, sdatas[0], out mission_title, out mission_description);
        }
        else if(sdatas[0].Name == StoryDAO.EStoryType.MakeVideoMusic.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoMusic(this.story.data, out mission_title, out mission_description);
            this.collabImage.sprite = GetCollaboratorPhoto(this.story);
            need_collaborator = true;
        }
        else if(sdatas[0].Name == StoryDAO.EStoryType.MakeVideoCocina.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoCocina(this.story.data, out mission_title, out mission_description);
            this.collabImage.sprite = GetCollaboratorPhoto(this.story);
            need_collaborator = true;
        }
        else if(sdatas[0].Name == StoryDAO.EStoryType.MakeVideoCocinaOutside.ToString())
        {
            Engine.Get().storyFactory.FillStoryMakeVideoCocinaOutside(out mission_title, out mission_description);
        }			
        else if(sdatas[0].Name == StoryDAO.EStoryType.DesafioCocina.ToString())
        {
            Engine.Get().storyFactory.FillStoryDesafioCocina(this.story.data, out mission_title, out mission_description);
        }

        //This are the types for the new Order process
        List<long> orderTypes = new List<long>();

            // The same three make-video kinds form the order list, with their ids read from the
            // story data table.
            orderTypes.Add(StoryDAO.GetStoryData(StoryDAO.EStoryType.MakeVideoGaming).Id);
            orderTypes.Add(StoryDAO.GetStoryData(StoryDAO.EStoryType.MakeVideoMusic).Id);
            orderTypes.Add(StoryDAO.GetStoryData(StoryDAO.EStoryType.MakeVideoCocina).Id);

        //Difference the ORDER from HISTORY
        if(orderTypes.Contains(story.data.Type))
        {
            // Orders read as the localized coming title, a colon, then the video type name, with
            // Param2 taken as the video type; an order with Param2 3 names VideoType 3. Every
            // other story uses its brief plus _title.
            mission_title = LocaleManager.getLiteral("history_game_coming_title") + ": "+ VideoMaker.GetVideoTypeName((VideoMaker.VideoType)(int)story.data.Param2);
        }    
        else
        {
            mission_title = LocaleManager.getLiteral(this.story.GetBrief() + "_title");
        }    

		missionText.text = mission_title;

		type 		= UIHUDMissions.BoxType.Story;

        if (thisButton != null && !InputEventManager.IsGamePadControlled)
        {
            //Register Button Event
            thisButton.onClick.RemoveAllListeners();
            thisButton.onClick.AddListener (() => OnSelect ());
        }
        else
        {
            //Register TriggerEvent Event
            EventTrigger trigger = GetComponent<EventTrigger> ();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger> ();
                EventTrigger.Entry entry = new EventTrigger.Entry ();
                entry.eventID = EventTriggerType.PointerEnter;
                entry.callback.AddListener ((data) => { OnSelect (); });
                trigger.triggers.Add (entry);
            }
        }

        // Stories use the history icon and colour, unlike the other box types.
        missionImage.sprite = historyIcon;
        missionImage.color = historyColor;

        if (need_collaborator)
        {
            // The slot appears only from house index 2 upward and never for video type 16. Within
            // that, the filled indicator shows when a photo was found and the empty one otherwise;
            // at house 1 both stay hidden.
            int house = Game.instance.GetEngine().current_house;
            long videoType = story.data.Param2;
            collabEmptyGo.SetActive(collabImage.sprite == null && house >= 2 && videoType != 16);  // 16 -> outside video
            collabFilledGo.SetActive(collabImage.sprite != null && house >= 2 && videoType != 16);
        }
        else
        {
            collabEmptyGo.SetActive(false);
            collabFilledGo.SetActive(false);
        }
	}

	public void InitNarrative(Narrativa.EObjetivo o, UIMissions parent, bool _complete)
	{
        narrativa = o;

        controller = parent;

        // The title comes from the narrative system for objective o rather than from a locale key.
        missionText.text = Engine.Get().narrativa.GetObjectiveTitle(o);

        type = UIHUDMissions.BoxType.Narrativa;

        if (thisButton != null && !InputEventManager.IsGamePadControlled)
        {
            //Register Button Event
            thisButton.onClick.RemoveAllListeners();
            thisButton.onClick.AddListener (() => OnSelect ());
        }
        else
        {
            //Register TriggerEvent Event
            EventTrigger trigger = GetComponent<EventTrigger> ();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger> ();
                EventTrigger.Entry entry = new EventTrigger.Entry ();
                entry.eventID = EventTriggerType.PointerEnter;
                entry.callback.AddListener ((data) => { OnSelect (); });
                trigger.triggers.Add (entry);
            }
        }

        // Narrative and network boxes both use the objective icon and colour.
        missionImage.sprite = objectiveIcon;
        missionImage.color = objectiveColor;

        collabEmptyGo.SetActive(false);
        collabFilledGo.SetActive(false);
    }
    
	public void InitNetWork(DAO.Network _net, Network_user _member, UIMissions parent, bool _complete)
	{
        net = _net;
        member = _member;
		
		controller = parent;

		// The title comes from NetworkDAO for this network.
		missionText.text = NetworkDAO.getTitle(net);
		
		type = UIHUDMissions.BoxType.Network;

        if (thisButton != null && !InputEventManager.IsGamePadControlled)
        {
            //Register Button Event
            thisButton.onClick.RemoveAllListeners();
            thisButton.onClick.AddListener (() => OnSelect ());
        }
        else
        {
            //Register TriggerEvent Event
            EventTrigger trigger = GetComponent<EventTrigger> ();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger> ();
                EventTrigger.Entry entry = new EventTrigger.Entry ();
                entry.eventID = EventTriggerType.PointerEnter;
                entry.callback.AddListener ((data) => { OnSelect (); });
                trigger.triggers.Add (entry);
            }
        }

        missionImage.sprite = objectiveIcon;
        missionImage.color = objectiveColor;

        collabEmptyGo.SetActive(false);
        collabFilledGo.SetActive(false);
    }

    void OnSelect()
	{
        // Passes the box itself, so the controller has access to type and to whichever source
        // field the Init set.
        controller.selectMission(this);
    }

    private Sprite GetCollaboratorPhoto(Story s)
    {
        // Looks up the collaborator by the story's Id_colaborator. If no controller is found, the
        // method returns null, meaning no photo.
        YoutuberController yt = null; 
        yt = YoutuberDAO.GetYoutuberController(s.data.Id_colaborator);

        if(yt!=null) {
                Sprite outSprite = null;
				// The sprite is returned only if GetPhoto invokes the callback before it returns.
				// Otherwise outSprite is still null and callers show the empty collaborator
				// indicator.
				Game.instance.youtubeGen.GetPhoto(yt, delegate (Sprite sprite, UnityEngine.Object dat) 
				{
                    outSprite = sprite;
				}, null);
                return outSprite;
        }

        return null;
    }

    public void OnAddColab()
    {
        // Without a story, nothing opens and an error is logged.
        if (story != null)
        {
            // Opens the assignment panel for this story; the callback receives the chosen youtuber
            // id.
            UIController.instance.assignEncargo.Fill(story, delegate (long selected_yt)
            {
                if (selected_yt != 0 )  // 0 = no youtuber
                {
                    //Si le asigno. La Story tiene los datos actualizados, y los paso al box de abajo.
                    this.collabImage.sprite = GetCollaboratorPhoto(this.story);

                    // The box's indicators follow whether a photo was found. The controller's
                    // panel is switched to the filled state regardless and given the same sprite.
                    this.collabEmptyGo.SetActive(this.collabImage.sprite == null);
                    this.collabFilledGo.SetActive(this.collabImage.sprite != null);

                    this.controller.missionCollabGo.SetActive(true);
                    this.controller.missionCollabEmptyGo.SetActive(false);
                    this.controller.missionCollabFilledGo.SetActive(true);
                    this.controller.missionCollabImage.sprite = this.collabImage.sprite;

                    // The name comes from the collaborator's player state. When none exists, an
                    // error is logged and the name text keeps its previous value.
                    PlayerStateManager plmanager = Game.instance.GetPlayerFromId(this.story.data.Id_colaborator, false);
                    if (plmanager != null)
                    {
                        this.controller.missionCollabNameText.text = plmanager.youtuber.name;
                    }
                    else
                    {
                        Debug.LogError("PlayerStateManager collaborator NULL en story asignada");
                    }

                    // Under gamepad control the legend now offers removal; OnRemoveColab switches
                    // it back.
                    if (InputEventManager.IsGamePadControlled)
                    {
                        this.controller.addRemoveCollaboratorLegend.GetComponent<Text>().text = LocaleManager.getLiteral("_ui_button_remove_collaborator").ToUpper();
                    }
                }
            });
        }
        else
        {
            Debug.LogError("Encargo to assign NULL!");
        }
    }

    public void OnRemoveColab()
    {
        // Requires a story with a collaborator whose player state exists, since pl is used
        // directly. Id_colaborator is read here and by the cancellations before it is zeroed
        // below, so this order must stay.
        PlayerStateManager pl = Game.instance.GetPlayerFromId(story.data.Id_colaborator, false);

        Engine.Get().CancelCurrentWorkingVideo(story.data.Id_colaborator);

        // A queued action waiting for the order is cancelled first. A queued create-video action
        // is cancelled only when no such action is queued, so at most one queued action goes per
        // call.
        OrderQueue order = pl.actionQueue.Find(a => a.order == EOrderActions.OA_WaitingNeedsEncargo);
        if (order != null)
        {
            pl.CancelCurrentAction(order.id);
        }
        else
        {
            order = pl.actionQueue.Find(a => a.order == EOrderActions.OA_CreateVideo);
            if (order != null)
            {
                pl.CancelCurrentAction(order.id);
            }
        }

        if (pl.currentOrderQueue != null )
        {
            // If the current action is one of those two kinds, it is cancelled as well, passing -1
            // instead of a queue id.
            if( pl.currentOrderQueue.order == EOrderActions.OA_WaitingNeedsEncargo || pl.currentOrderQueue.order == EOrderActions.OA_CreateVideo )
                pl.CancelCurrentAction(-1);   // Pare salga del mapa
        }

        // The collaborator is zeroed before the refresh, so the photo lookup uses id 0. The
        // controller panel is then forced to its empty state whatever that lookup returns.
        story.data.Id_colaborator = 0;
        this.collabImage.sprite = GetCollaboratorPhoto(this.story);

        this.collabEmptyGo.SetActive(this.collabImage.sprite == null);
        this.collabFilledGo.SetActive(this.collabImage.sprite != null);

        this.controller.missionCollabGo.SetActive(true);
        this.controller.missionCollabEmptyGo.SetActive(true);
        this.controller.missionCollabFilledGo.SetActive(false);

        // Under gamepad control the legend switches back to the add action, mirroring OnAddColab.
        if (InputEventManager.IsGamePadControlled)
        {
            this.controller.addRemoveCollaboratorLegend.GetComponent<Text>().text = LocaleManager.getLiteral("_ui_button_add_collaborator").ToUpper();
        }
    }
}
