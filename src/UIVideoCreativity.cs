/*
 * Drives the screen where a video's recording equipment is chosen before it starts: the PC group,
 * camera resolution, microphone filter and orientation, and chroma on music channels. In flies the
 * selected PC's creativity camera from the main camera pose to a fixed transform, and DelayedIn
 * runs base.In and FillData when that move ends. FillData sets the buttons and calls setPCGroup,
 * which rebuilds every dropdown from owned technology and restores the last saved choices. The
 * Changed handlers copy bonus numbers into text fields, and UpdateRenderPoints parses those texts
 * back into a score event, so the texts are shared state. ButtonNext suggests a title, and
 * StartVideoButton saves the choices, creates the video and advances it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// The camera, HUD and cancel-input hooks are attached in In and Out, not on enable; OnDisable only
/// removes the cancel handler.
/// </summary>
public class UIVideoCreativity : UIGenericScreen
{
	public Button buttonStart;
	public GameObject goPopupName;
	public InputField inputNameVideo;
	public GameObject buttonAuto;
	
	public Text pc_name;
	public Text cam_name;
	public Text mic_name;
	public Text croma_name;

	public Image pc_image;
	public Image cam_image;
	public Image mic_image;
	public Image croma_image;

	public Text textDropResEnergy;
	public Text textDropPCEnergy;
	public Text textDRopResFX;
	public Text textDropFilterAudio;
	public Text textDropOrientAudio;
	public Text textDropCromaScript;
	public Text textDropCromaActing;
	public DropDownImproved dropPCGroups;
	public DropDownImproved dropResolution;
	public DropDownImproved dropMicFilter;
	public DropDownImproved dropMicRecording;
	public DropDownImproved dropCroma;
	public Button buttonNext;

	public Color unselectedColor;

	/// <summary>
	/// The video being configured, read from Engine in FillData; the handlers dereference it
	/// without checks, so they rely on FillData having found one.
	/// </summary>
	VideoMaker videMaker;

	/// <summary>
	/// The selected PC's creativity camera; Out hides it and restores the main camera only when it
	/// has been set.
	/// </summary>
	private Camera movingCamera;

	public Text continuarButton;
	public Text alertText;

	/// <summary>
	/// Recomputed on every checkSelects from the selected group; it stays null when no computer has
	/// that group.
	/// </summary>
	TComputer compAssociated;

	/// <summary>
	/// Owned-technology records whose Last_config_selected remembers the last chosen option;
	/// StartVideoButton writes and saves them, and setPCGroup reads them to restore the dropdowns.
	/// </summary>
	DAO.Technology_owned cam_owned;
	DAO.Technology_owned mic_owned;
	/// <summary>
	/// Stays null unless a chroma item is owned, which StartVideoButton checks before saving.
	/// </summary>
	DAO.Technology_owned croma_owned;

	/// <summary>
	/// Render points of the selected PC group; the remaining budget is this value minus the
	/// resolution cost.
	/// </summary>
	long base_render_points;

	public Button mejorarButton;

    public Text textoCroma;

    public GameObject sinCroma;

    public GameObject noVideoclip;

	/// <summary>
	/// Set by ButtonNext and stored as data.Automatic, 1 or 0, when the video starts.
	/// </summary>
	bool was_auto;

	public override void OnDisable ()
	{
		base.OnDisable ();
		// Balances the subscription made in In, so a disabled screen no longer reacts to the
		// cancel input.
		InputEventManager.OnCancel -= ButtonClose;
	}
	void Update()
	{
		// Checked every frame, so the start button is enabled only while the title field is
		// non-empty.
		if (string.IsNullOrEmpty(inputNameVideo.text) ) {
			buttonStart.interactable = false;
		} else {
            buttonStart.interactable =  true;
        }
    }

	protected override void FillData()
	{
		videMaker = Engine.Get().currentWorkingVideoMaker;
		// With no working video nothing is filled, and every widget keeps its previous state.
		if(videMaker == null)
		{
			return;
		}

		// For the player's own youtuber the next button shows, and the auto button needs the Lazy
		// talent and a type other than the three collaborative types. For another youtuber's video
		// only the auto button is offered.
		if (videMaker.data.Id_youtuber == Engine.Get ().youtuber.GetID ()) {
			buttonNext.gameObject.SetActive (true);
			if (Engine.Get ().talentController.talentTree.GetUnlockedValue (TalentTree.TalentType.Lazy) &&
			    videMaker.videoType != VideoMaker.VideoType.Duet && videMaker.videoType != VideoMaker.VideoType.Live_GamingWFriends
			    && videMaker.videoType != VideoMaker.VideoType.CocinandoCon) {
				buttonAuto.SetActive (true);
				buttonAuto.GetComponent<Button> ().interactable = true;
				if (GamepadGUIController.instance != null) {
					GamepadGUIController.instance.SetFirstItem (buttonAuto.GetComponent<Button> ());	
				}
			} else {
				buttonAuto.SetActive (false);
				buttonAuto.GetComponent<Button> ().interactable = false;
			}
		} else {
			buttonAuto.SetActive (true);
			buttonAuto.GetComponent<Button> ().interactable = true;
			if (GamepadGUIController.instance != null) {
				GamepadGUIController.instance.SetFirstItem (buttonAuto.GetComponent<Button> ());	
			}
			buttonNext.interactable = false;
			buttonNext.gameObject.SetActive (false);
		}
		goPopupName.SetActive(false);

		// Setup drop PC grups
		setPCGroup(UIController.instance.pc_group_selected);
		dropPCGroups.value = UIController.instance.pc_group_selected;
		// During the tutorial the upgrade button is locked; otherwise it takes gamepad focus,
		// overriding the auto button chosen above.
		if(Engine.Get().tutorial.istutorialActive == true){
            mejorarButton.interactable = false;
        }else{
            mejorarButton.interactable = true;
		if (GamepadGUIController.instance != null) {
			GamepadGUIController.instance.SetFirstItem (mejorarButton.GetComponent<Button> ());
		}
          
        }
		// checkSelects also calls UpdateRenderPoints, so the score event fires once more here.
		checkSelects();
	}

	public void UpdatePCButton()
	{
		// Open Pop-Up de Techonologia con parámetros especificos
		Out(null);

		UIInfoPC ui = (UIInfoPC)UIController.instance.GetScreen (UIController.EPopup.InfoPC);
		ui.groupPC = UIController.instance.pc_group_selected;
		// The origin screen tells the popup where to return; for a channel type not listed here
		// OriginScreen keeps its previous value.
		if (Engine.GetChannelType () == ChannelDAO.ChannelType.Gaming) {
			ui.OriginScreen = UIController.EPopup.Creativity;	
		} else if (Engine.GetChannelType () == ChannelDAO.ChannelType.Music) {
			ui.OriginScreen = UIController.EPopup.CreativityMusic;
		} 
		else if(Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {
			ui.OriginScreen = UIController.EPopup.Creativity;
		}
		ui.fromOtherscreen = true;
		ui.videMaker = videMaker;
		UIController.instance.ShowScreen(UIController.EPopup.InfoPC);
	}

	public void ChangedResolution()
	{
		// Index 0 is the "--" placeholder, so both numbers reset to "0". Otherwise they are copied
		// from the item labels that setPCGroup filled from listData. UpdateRenderPoints parses
		// these texts, so they must stay integer strings.
		if(dropResolution.value == 0)
		{
			textDropResEnergy.text = "0";
			textDRopResFX.text = "0";
		}
		else{
			DropDownItemImproved item = dropResolution.GetItemAt (dropResolution.value);
			if(item != null)
				textDRopResFX.text = item.labelFXNum.text;
			
			if(item != null)
				textDropResEnergy.text = item.labelEnergyNum.text;
		}

		checkSelects();
		UpdateRenderPoints ();
	}

	public void ChangedFilter()
	{
		// Same pattern as ChangedResolution, for the microphone filter's audio bonus.
		if(dropMicFilter.value == 0)
		{
			textDropFilterAudio.text = "0";
		}
		else{
			DropDownItemImproved item = dropMicFilter.GetItemAt (dropMicFilter.value);
			if(item != null)
				textDropFilterAudio.text = item.labelAudioNum.text;
		}

		checkSelects();
		UpdateRenderPoints ();
	}

	public void ChangedOrient()
	{
		// Same pattern for the microphone orientation's audio bonus.
		if(dropMicRecording.value == 0)
		{
			textDropOrientAudio.text = "0";
		}
		else{
			DropDownItemImproved item = dropMicRecording.GetItemAt (dropMicRecording.value);
			if(item != null)
				textDropOrientAudio.text = item.labelAudioNum.text;
		}

		checkSelects();
		UpdateRenderPoints ();
	}

	public void ChangedCroma()
	{
		// Chroma carries two numbers, script and acting, both reset to "0" for the placeholder.
		if(dropCroma.value == 0)
		{
			textDropCromaScript.text = "0";
			textDropCromaActing.text = "0";
		}
		else{
			DropDownItemImproved item = dropCroma.GetItemAt (dropCroma.value);
			if(item != null)
				textDropCromaScript.text = item.labelScriptNum.text;

			if(item != null)
				textDropCromaActing.text = item.labelActingNum.text;
		}

		checkSelects();
		UpdateRenderPoints ();
	}

	public void changedPCGroup()
	{
		setPCGroup(dropPCGroups.value);
	}

	public void setPCGroup(int pc_group)
	{
		// Looks for the TComputer of the requested group and falls back to the first TComputer in
		// tObjects, whose group then becomes the effective one.
		TComputer pcSel = (TComputer)Game.instance.tObjects.Find(pco => pco is TComputer && pc_group == pco.GetGroup());

		if (pcSel == null) {
			pcSel = (TComputer)Game.instance.tObjects.Find(pco => pco is TComputer);
		}

		pc_group = pcSel.GetGroup ();
		// The camera is only snapped to the end pose when the group really changes, unlike the
		// animated move in In.
		if (UIController.instance.pc_group_selected != pc_group && pcSel != null) {
			//Ha cambiado el pc
			movingCamera = pcSel.creativityCamera;
			movingCamera.transform.position = pcSel.endCameraCreativityTransform.position;
			movingCamera.transform.rotation = pcSel.endCameraCreativityTransform.rotation;
			Game.instance.cameras.SetCamera(movingCamera);
		}

		// Setup Drop webcam
		DAO.Technology_item itemPc = TechnologyDAO.GetItemTypeOwned(pc_group, TechonolgyItem.TYPE.CASE);
		DAO.Technology_item itemCam = TechnologyDAO.GetItemTypeOwned(pc_group, TechonolgyItem.TYPE.WEBCAM) ;
        DAO.Technology_item itemMic = TechnologyDAO.GetItemTypeOwned(pc_group, TechonolgyItem.TYPE.MICRO);
		// The case, webcam and microphone are looked up per PC group, while the chroma always
		// comes from group 0.
		DAO.Technology_item itemCroma = TechnologyDAO.GetItemTypeOwned(0, TechonolgyItem.TYPE.CROMA);

		// Without a webcam or microphone in the group, the method returns before any dropdown or
		// the stored group changes.
		if (itemCam == null || itemMic == null)
        {
            return;
        }

		cam_owned = TechnologyDAO.GetTechOwned (itemCam.Id);
		mic_owned = TechnologyDAO.GetTechOwned (itemMic.Id);
		if (itemCroma != null) {
			croma_owned = TechnologyDAO.GetTechOwned (itemCroma.Id);
		}

		pc_name.text = TechnologyDAO.GetItemName(itemPc);
		pc_image.sprite = TechnologyDAO.GetItemSprite(itemPc);

		// Stored before the PC dropdown is built, because its caption indexes the options with
		// this value.
		UIController.instance.pc_group_selected = pc_group;

		long base_render_points_pc = TechnologyDAO.GetPCGroupOwned(UIController.instance.pc_group_selected);
		base_render_points = base_render_points_pc;

		// The webcam's Special_feature_1 is the number of resolution options.
		long numResolution = 1;
		if (itemCam != null)
			numResolution = itemCam.Special_feature_1 ;
		
		// Setup Drop PCs
		long numPCGroups = TechnologyDAO.GetNumIdGroups();

		List<Dictionary<string,object>> listData = new List<Dictionary<string,object>>(); 
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		// Labels are 1-based while the points lookup uses group i-1, so option index equals group
		// number. The energy column shows each group's render points.
		for(long i = 1; i <= numPCGroups; i++)
		{
			long pc_data_drop = TechnologyDAO.GetPCGroupOwned(i-1);

			options.Add (new Dropdown.OptionData(LocaleManager.getLiteral("_puesto_trabajo_num", "n", "" + i)));
			listData.Add(new Dictionary<string,object>() { {"energy_visible",true}, {"numenergy",pc_data_drop} , {"bg",1}});

			TComputer pcEle = (TComputer)Game.instance.tObjects.Find(pc2 => pc2 is TComputer && pc_data_drop == pc2.GetGroup());
		}
		dropPCGroups.ClearAndAddOptions(options.ToArray(), listData);
		// The caption is indexed by group number, so the selected group must be below numPCGroups.
		dropPCGroups.captionText.text = dropPCGroups.options[UIController.instance.pc_group_selected].text;

		textDropPCEnergy.text = base_render_points.ToString ();

		// Setup Drop Resolution
		dropResolution.captionText.text = "--";

		cam_name.text = TechnologyDAO.GetItemName(itemCam);
		cam_image.sprite = TechnologyDAO.GetItemSprite(itemCam);

		listData = new List<Dictionary<string,object>>() ;
		options = new List<Dropdown.OptionData>();
		// Entry 0 of each option list and data list is the "--" placeholder with an empty
		// dictionary. This lets option index i match the tier i passed to the VideoMaker getters.
		options.Add (new Dropdown.OptionData("--"));
		listData.Add( new Dictionary<string, object> ());

		for(long i = 1; i <= numResolution; i++)
		{
			options.Add (new Dropdown.OptionData(LocaleManager.getLiteral("_video_resolution_" + i)));
			// Resolution cost is stored negated, so the energy column reads as a spend.
			listData.Add(new Dictionary<string,object>() { {"energy_visible",true }, {"numenergy",-videMaker.GetResolutionCost((int)i)} , 
				{"fx_visible", true}, {"numfx", videMaker.GetResolutionBonus((int)i)} , {"bg",1}});
		}
		dropResolution.ClearAndAddOptions(options.ToArray(), listData);
		// Restores the resolution saved by the last StartVideoButton.
		dropResolution.value = (int)cam_owned.Last_config_selected;
		dropResolution.captionText.text = dropResolution.options [(int)cam_owned.Last_config_selected].text;

		// The texts are filled straight from listData here rather than through ChangedResolution.
		if (dropResolution.value == 0) {
			textDropResEnergy.text = "0";
			textDRopResFX.text = "0";
		} else {
			textDropResEnergy.text = Convert.ToInt32 (listData [dropResolution.value] ["numenergy"]).ToString ();
			textDRopResFX.text = Convert.ToInt32 (listData [dropResolution.value] ["numfx"]).ToString ();
		}
		// Setup Drop Filters'

		mic_name.text = TechnologyDAO.GetItemName(itemMic);
		mic_image.sprite = TechnologyDAO.GetItemSprite(itemMic);

		// The microphone's Special_feature_1 and Special_feature_2 give the numbers of filters and
		// directions.
		long numFilters = 1;
		long numDirections = 1;
		if (itemMic != null) {
			numFilters = itemMic.Special_feature_1;
			numDirections = itemMic.Special_feature_2;
		}

		int idMicroFilter = 0;
		int idMicroOrient = 0;

		VideoMaker.VideoType type = videMaker.videoType;
		string tipoVideo = LocaleManager.getLiteral (VideoMaker.GetVideoTypeName (type));
		bool firstTime = true;
		// The first time a video type is made, keyed on its localized name, the saved microphone
		// config resets to 0 so both mic dropdowns start at "--". The flag is written at once, so
		// later visits keep the saved choice.
		if (PlayerPrefsCustom.GetInt ("type_done_" + tipoVideo, 0) == 1) {//Ya han hecho este tipo de video
			firstTime = false;
		} else {
			//El jugador lo realiza por primera vez
			PlayerPrefsCustom.SetInt ("type_done_" + tipoVideo, 1);
		}
		if (firstTime) {
			mic_owned.Last_config_selected = 0;
		}
		// One number packs two indices: filter in the units below 100, orientation in the
		// hundreds. For example 302 gives filter 2 and orientation 3; StartVideoButton builds it
		// as filter + orientation * 100.
		if (mic_owned.Last_config_selected > 0) {
			idMicroFilter = (int)mic_owned.Last_config_selected % 100;
			idMicroOrient = (int)mic_owned.Last_config_selected / 100;
		}

		listData = new List<Dictionary<string,object>>(); 
		options = new List<Dropdown.OptionData>();
		options.Add (new Dropdown.OptionData("--"));
		listData.Add( new Dictionary<string, object> ());
		for(long i = 1; i <= numFilters; i++)
		{
			options.Add (new Dropdown.OptionData(LocaleManager.getLiteral("_mic_filter_" + i)));
			listData.Add(new Dictionary<string,object>() { {"audio_visible",true }, {"numaudio",videMaker.GetMicFilterBonus((int)i)} , {"bg",1}});
		}
		dropMicFilter.ClearAndAddOptions(options.ToArray(), listData);
		dropMicFilter.value = idMicroFilter;	
		dropMicFilter.captionText.text = dropMicFilter.options [idMicroFilter].text;

		if (dropMicFilter.value == 0) {
			textDropFilterAudio.text = "0";
		} else {
			textDropFilterAudio.text = Convert.ToInt32 (listData [dropMicFilter.value] ["numaudio"]).ToString ();
		}

		// Setup Drop Orientations
		listData = new List<Dictionary<string,object>>() ;
		options = new List<Dropdown.OptionData>();
		options.Add (new Dropdown.OptionData("--"));
		listData.Add( new Dictionary<string, object> ());
		for(long i = 1; i <= numDirections; i++)
		{
			options.Add (new Dropdown.OptionData(LocaleManager.getLiteral("_mic_recording_" + i)));
			listData.Add(new Dictionary<string,object>() { {"audio_visible",true}, {"numaudio",videMaker.GetMicDirectionBonus((int)i)} , {"bg",1}});
		}
		dropMicRecording.ClearAndAddOptions(options.ToArray(), listData);
		dropMicRecording.captionText.text = dropMicRecording.options [idMicroOrient].text;
		dropMicRecording.value = idMicroOrient;

		if (dropMicRecording.value == 0) {
			textDropOrientAudio.text = "0";
		} else {
			textDropOrientAudio.text = Convert.ToInt32 (listData [dropMicRecording.value] ["numaudio"]).ToString ();
		}


        //Setup Drop Croma
		if (Engine.GetChannelType () == ChannelDAO.ChannelType.Music) {
			long numChroma = 0;
            // sinCroma marks that no chroma is owned and is hidden again below once one is found.
            sinCroma.SetActive(true);
			if (itemCroma != null) {
				croma_name.text = TechnologyDAO.GetItemName (itemCroma);
				croma_image.sprite = TechnologyDAO.GetItemSprite (itemCroma);
				croma_owned = TechnologyDAO.GetTechOwned (itemCroma.Id);

				// Option count grows with model level and is capped at 5: level 0 gives 2, level 1
				// gives 4, level 2 gives 6, capped to 5.
				numChroma = itemCroma.Model_level * 2 + 2;
				if (numChroma > 5) {
					numChroma = 5;
				}

                sinCroma.SetActive(false);
            }

			// Only videoclips get chroma options; every other type keeps just "--".
			if (type != VideoMaker.VideoType.VideoClip) {
				numChroma = 0;
			}
			listData = new List<Dictionary<string,object>>(); 
			options = new List<Dropdown.OptionData>();
			options.Add (new Dropdown.OptionData("--"));
			listData.Add( new Dictionary<string, object> ());

			for(long i = 1; i <= numChroma; i++)
			{
				options.Add (new Dropdown.OptionData(LocaleManager.getLiteral("_chroma_value_" + i) ));
				listData.Add(new Dictionary<string,object>() { {"acting_visible",true}, {"numacting",videMaker.GetCromaActingBonus((int)i)} , 
					{"script_visible", true}, {"numscript", videMaker.GetCromaScriptBonus((int)i)} , {"bg",1}});
			}
            // The dropdown is enabled only when a chroma is owned and the type is VideoClip; an
            // owned chroma on another type shows the noVideoclip notice instead.
            textoCroma.text = LocaleManager.getLiteral("_selecciona_modelo");
            dropCroma.interactable = false;
            noVideoclip.SetActive(false);
            if (!sinCroma.activeInHierarchy)
            {
                if (type != VideoMaker.VideoType.VideoClip)
                {
                    noVideoclip.SetActive(true);
                }else
                {
                    dropCroma.interactable = true;
                }
            }
			dropCroma.ClearAndAddOptions(options.ToArray(), listData);
            // The saved index is restored only when it fits the rebuilt list. For example, a saved
            // 3 on a non-videoclip type, which has only "--", falls back to 0.
            if (croma_owned != null && croma_owned.Last_config_selected < dropCroma.options.Count){
                dropCroma.value = (int)croma_owned.Last_config_selected;
                dropCroma.captionText.text = dropCroma.options [(int)croma_owned.Last_config_selected].text;
			} else
			{
				dropCroma.value = 0;
				dropCroma.captionText.text = dropCroma.options [0].text;
			}


			if (dropCroma.value == 0) {
				textDropCromaActing.text = "0";
				textDropCromaScript.text = "0";
			} else {
				textDropCromaActing.text = Convert.ToInt32 (listData [dropCroma.value] ["numacting"]).ToString ();
				textDropCromaScript.text = Convert.ToInt32 (listData [dropCroma.value] ["numscript"]).ToString ();
			}
		} 

		UpdateRenderPoints ();
		checkSelects();
	}

	void UpdateRenderPoints()
	{
		// Builds the score preview from the displayed texts rather than the dropdowns, so the
		// Changed handlers must run first. Convert.ToInt32 throws on any text that is not an
		// integer.
		long diff = base_render_points;

		int index = dropResolution.value;

		// For example, base 100 and a resolution cost of 30 send render_points 70 with
		// render_points_total 100.
		diff -= videMaker.GetResolutionCost (index);

		// Each target is videMaker's share of its max points for one attribute; edit has no
		// equipment here, so its score is 0.
		long maxPoints = videMaker.getMaxPoints ();

		EventVideoScoreUpdate _event = new EventVideoScoreUpdate ();

		int filtro_score = Convert.ToInt32 (textDropOrientAudio.text);
		int orient_score = Convert.ToInt32 (textDropFilterAudio.text);

		int script_score = 0;
		int acting_score = 0;
		// The chroma fields may be unassigned; their scores then stay 0.
		if (textDropCromaScript != null) {
			script_score = Convert.ToInt32 (textDropCromaScript.text);
		}
		if (textDropCromaActing != null) {
			acting_score = Convert.ToInt32 (textDropCromaActing.text);
		}

		_event.script = script_score;

		_event.script_target = videMaker.getMaxPointsAttribute (maxPoints, VideoMaker.VideoAttribute.Script);

		_event.acting = acting_score;

		_event.acting_target = videMaker.getMaxPointsAttribute (maxPoints, VideoMaker.VideoAttribute.Acting);

		_event.recording = Convert.ToInt32 (textDRopResFX.text);

		_event.recording_target = videMaker.getMaxPointsAttribute (maxPoints, VideoMaker.VideoAttribute.Video);


		// Audio is the sum of the filter and orientation bonuses.
		_event.audio = orient_score + filtro_score;
		_event.audio_target = videMaker.getMaxPointsAttribute (maxPoints, VideoMaker.VideoAttribute.Audio);
		_event.edit = 0;
		_event.edit_target = videMaker.getMaxPointsAttribute (maxPoints, VideoMaker.VideoAttribute.Edition);
		_event.absolute_score = VideoMaker.getAbsoluteScore(_event.script, _event.acting, _event.recording,_event.audio, _event.edit, videMaker.PlayerManager.youtuber);
		_event.render_points = diff;
		_event.render_points_total = base_render_points;
		EventMessagingManager.TriggerEvent (_event);
	}
	
	public override void In(delegate_InFinished callback)
	{
		// Nothing happens while the game is loading, including no cancel subscription.
		if (Game.instance.loading) {
			return;
		}

		// The camera starts at the main camera pose and moves over 2 seconds to the PC's end
		// transform. DelayedIn is the move's completion callback, so the UI is filled only after
		// the move; without a matching computer there is no move and no DelayedIn.
		TComputer pcSel = (TComputer)Game.instance.tObjects.Find(pc => pc is TComputer && UIController.instance.pc_group_selected == pc.GetGroup());
		if (pcSel != null) {
			movingCamera = pcSel.creativityCamera;
			
			Transform cameraPos = Game.instance.cameras.mainCamera.transform;
			movingCamera.transform.position = cameraPos.position;
			movingCamera.transform.rotation = cameraPos.rotation;
			Game.instance.cameras.SetCamera(movingCamera);
			Game.instance.cameras.MoveCameraTo(movingCamera, pcSel.endCameraCreativityTransform.position, pcSel.endCameraCreativityTransform.rotation.eulerAngles, 2f, DelayedIn);
			
			SoundManager.playSound("tutorial_zoom",0);
		}

		// The callback runs at once, not after the camera move.
		if (callback != null)
			callback();

		UIController.instance.uiGame.EnableHUDMobile(false);

		// Removed again in OnDisable.
		InputEventManager.OnCancel += ButtonClose;
	}

	public void DelayedIn(){
		// base.In runs before FillData so the screen is shown when the widgets are filled.
		base.In(null);
		FillData();
	}

	public override void Out(delegate_OutFinished callback)
	{
		base.Out(null);
		// Hides the creativity camera, returns to the main camera and shows the mobile HUD again
		// that In hid.
		if (movingCamera != null) {
			movingCamera.gameObject.SetActive(false);
			Game.instance.cameras.SetMainCamera();
		}
		
		if (callback != null)
			callback();

		UIController.instance.uiGame.EnableHUDMobile(true);
	}

	public void ButtonClose()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null; the
		// delegate can still call it, so it unsubscribes itself.
		if (this == null) {
			InputEventManager.OnCancel -= ButtonClose;
			return;
		}
		if (this != null && gameObject.activeInHierarchy == false) {
			return;
		}
		// Cancel is ignored while the screen is inactive or the tutorial runs.
		if (Engine.Get ().tutorial.istutorialActive) {
			return;
		}
		Debug.Log ("closing");
		// When the name popup is open or gamepad focus is inside this screen, cancel only closes
		// the popup. Otherwise it cancels the working video and the youtuber's current action,
		// then leaves.
		if ((GamepadGUIController.instance != null && GamepadGUIController.instance.InItem (this.gameObject)) || goPopupName.activeSelf) {
			goPopupName.SetActive (false);
		} else {
			Engine.Get ().CancelCurrentWorkingVideo (videMaker.data.Id_youtuber);
			Game.instance.GetPlayerFromId (videMaker.data.Id_youtuber).CancelCurrentAction(-1);
			Out (null);
		}
	}
 
	public void StartVideoButton()
	{

		// Saving first lets the next setPCGroup restore these choices. The mic value uses the same
		// packing that setPCGroup decodes.
		cam_owned.Last_config_selected = (long)dropResolution.value;
		cam_owned.Save ();

		mic_owned.Last_config_selected = (long)dropMicFilter.value + (long)dropMicRecording.value * 100;
		mic_owned.Save ();

		if (croma_owned != null) {
			croma_owned.Last_config_selected = (long)dropCroma.value;
			croma_owned.Save ();
		}

		// A reference assignment, so every change below also applies to videMaker.
		VideoMaker copyVideoMaker = videMaker ;

		copyVideoMaker.data.Title = inputNameVideo.text;
		copyVideoMaker.data.Automatic = was_auto ? 1 : 0;
		// Chroma index -1 is passed when there is no chroma dropdown.
		copyVideoMaker.CreateVideo(1, UIController.instance.pc_group_selected, dropResolution.value, dropMicFilter.value, dropMicRecording.value, dropCroma==null?-1:dropCroma.value );
		long diff = base_render_points;
		
		int index = dropResolution.value;
		// Stored render points use the same formula as UpdateRenderPoints: base minus the chosen
		// resolution's cost.
		copyVideoMaker.data.Render_points = diff - videMaker.GetResolutionCost (index);
		// The screen closes before NextStep advances the video and the engine is told its state
		// changed.
		Out (null);

		Engine.Get ().tutorial.CompleteObjective (TutorialState.EObjective.Creatividad);
		copyVideoMaker.NextStep ();

		Game.instance.GetEngine().OnVideoStateChanged((int)copyVideoMaker.data.Id_youtuber);

		//GAM - 36 It doesn't work well with automatic
		if (copyVideoMaker.data.Automatic == 1) {

		} else if (Engine.Get ().youtuber.GetID () != copyVideoMaker.data.Id_youtuber) {
			// For a non-automatic video of another youtuber, player 0 drops its orders and queues
			// a wait on that video.
			Game.instance.player [0].CancelAllOrders ();
			Game.instance.player [0].EnqueueAction (new OrderQueue (EOrderActions.OA_WaitVideo, Game.instance.player [0], (int)copyVideoMaker.data.Id_youtuber));
		}
	}	

	public void ButtonNext(bool is_auto)
	{
		// Records the auto flag for StartVideoButton and opens the naming popup with a suggested
		// title.
		was_auto = is_auto;
		goPopupName.SetActive (true);

		string layout = string.Empty;

		VideoMaker.VideoType type = videMaker.videoType;
		string tipoVideo = LocaleManager.getLiteral (VideoMaker.GetVideoTypeName (type));
		// Each channel fills a localized template with the item name, the type and the next
		// number, which is videos done plus one: after 4 videos n is "5". Music lessons use the
		// instrument instead of a song, and cooking uses the utensil for RepasandoTecnica and its
		// own template key. Channel_type -1 or other channels get just the type name.
		if (videMaker.channelType == ChannelDAO.ChannelType.Gaming && videMaker.vTypeDAO.Channel_type != -1) {
			
			DAO.Gaming_game game = ((VideoMakerGaming)videMaker).game;
			
			Dictionary<string,string> dicc = new Dictionary<string, string>();
			dicc.Add ("juego",game.Name);
			dicc.Add ("tipo",tipoVideo);
			dicc.Add ("n" , "" + (ChannelDAO.GetNumberVideosDone (videMaker.data.Id_channel, (int)game.Id , type) + 1) );
			
			if(videMaker.IsWithFriend())
				dicc.Add ("featuring", LocaleManager.getLiteral("_video_name_featuring", "friend", videMaker.collaborator.name));
			else
				dicc.Add ("featuring", string.Empty );
			
			layout = LocaleManager.getLiteral("_my_video_name" , dicc );


        }else if (videMaker.channelType == ChannelDAO.ChannelType.Music && videMaker.vTypeDAO.Channel_type != -1) {

			layout = string.Empty;
			Dictionary<string,string> dicc = new Dictionary<string, string>();
			DAO.Instrument_data instrument = ((VideoMakerMusic)videMaker).instrument;
			


			if(videMaker.videoType != VideoMaker.VideoType.Music_Lessons)
			{
				DAO.Music_song song = ((VideoMakerMusic)videMaker).song;
				dicc.Add ("juego",song.Name);
				dicc.Add ("tipo",tipoVideo);
				dicc.Add ("n" , "" + (ChannelDAO.GetNumberVideosDone (videMaker.data.Id_channel, (int)song.Id , type) + 1) );
			}else
			{					
				dicc.Add ("tipo",LocaleManager.getLiteral(tipoVideo));
				dicc.Add ("juego",InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)(int)instrument.Id) );
				dicc.Add ("n" , "" + (ChannelDAO.GetNumberVideosDone (videMaker.data.Id_channel, (int)instrument.Id , type) + 1) );
			}
				
			if(videMaker.IsWithFriend())
				dicc.Add ("featuring", LocaleManager.getLiteral("_video_name_featuring", "friend", videMaker.collaborator.name));
			else
				dicc.Add ("featuring", string.Empty );

			layout = LocaleManager.getLiteral("_my_video_name" , dicc );
        }else if (videMaker.channelType == ChannelDAO.ChannelType.Cocina && videMaker.vTypeDAO.Channel_type != -1)
        {

			layout = string.Empty;
			Dictionary<string, string> dicc = new Dictionary<string, string>();
			DAO.Cocina_utensilio_data utensilio = ((VideoMakerCocina)videMaker).utensilio1;

			if (videMaker.videoType != VideoMaker.VideoType.RepasandoTecnica)
			{
				DAO.Cocina_receta receta = ((VideoMakerCocina)videMaker).receta;
				dicc.Add("receta", receta.Name);
				dicc.Add("tipo", tipoVideo);
				dicc.Add("n", "" + (ChannelDAO.GetNumberVideosDone(videMaker.data.Id_channel, (int)receta.Id, type) + 1));
			}
			else
			{
				dicc.Add("tipo", LocaleManager.getLiteral(tipoVideo));
				dicc.Add("receta", UtensilioDAO.GetUtensilioName(utensilio.Id));
				dicc.Add("n", "" + (ChannelDAO.GetNumberVideosDone(videMaker.data.Id_channel, (int)utensilio.Id, type) + 1));
			}

			if (videMaker.IsWithFriend())
				dicc.Add("featuring", LocaleManager.getLiteral("_video_name_featuring", "friend", videMaker.collaborator.name));
			else
				dicc.Add("featuring", string.Empty);

			layout = LocaleManager.getLiteral("cook_my_video_name", dicc);
        }else{
            Debug.Log("ENTRA A ELSE = " + type);
            layout = LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(type));
		}
		
		// A non-empty title here lets Update enable the start button on the next frame.
		inputNameVideo.text = layout;
	}

	public void ButtonChange()
	{
		// Leaves without cancelling the video, unlike ButtonClose.
		Out(null);
	}

	public void checkSelects()
	{
		UpdateRenderPoints ();

		continuarButton.text = LocaleManager.getLiteral("_start_recording").ToUpper();
		alertText.text = string.Empty;

		compAssociated = Game.instance.tObjects.Find(o => o is TComputer && o.GetGroup() == UIController.instance.pc_group_selected) as TComputer;
		// Resolution, filter and orientation must all be set, with chroma optional. A computer
		// must exist in the selected group, and no other main player may be using it or about to
		// use it. A busy PC shows the busy alert; any other failure shows the configuration error.
		if (dropResolution.value > 0 && dropMicFilter.value > 0 && dropMicRecording.value > 0 
			&& compAssociated != null && !Game.instance.MainPlayersAnyIsWillBeUsing(compAssociated, Game.instance.GetPlayerFromId(videMaker.data.Id_youtuber) ))
		{
			bool wasInteractable = buttonNext.interactable;
			continuarButton.text = LocaleManager.getLiteral("_start_recording").ToUpper();
			buttonNext.interactable = true;
			buttonAuto.GetComponent<Button> ().interactable = true;
			// Gamepad focus moves to the next button only when it turns from disabled to enabled,
			// so repeated calls do not steal focus.
			if (GamepadGUIController.instance != null && !wasInteractable) {
				GamepadGUIController.instance.SetFirstItem (buttonNext);
			}
		}else if (Game.instance.MainPlayersAnyIsWillBeUsing(compAssociated, Game.instance.GetPlayerFromId(videMaker.data.Id_youtuber))) {
			alertText.text = LocaleManager.getLiteral("_pc_ocupado").ToUpper();
			buttonNext.interactable = false;
			buttonAuto.GetComponent<Button> ().interactable = false;
		} else
		{
			alertText.text = LocaleManager.getLiteral("_error_config").ToUpper();
			buttonNext.interactable = false;
			buttonAuto.GetComponent<Button> ().interactable = false;
		}

		// Unset dropdowns are tinted with unselectedColor as a hint; the chroma dropdown gets no
		// tint.
		ColorBlock cb = dropResolution.colors;
		if (dropResolution.value == 0) {
			cb.normalColor = unselectedColor;
		} else {
			cb.normalColor = Color.white;
		}
		dropResolution.colors = cb;

		cb = dropMicFilter.colors;
		if (dropMicFilter.value == 0) {
			cb.normalColor = unselectedColor;
		} else {
			cb.normalColor = Color.white;
		}
		dropMicFilter.colors = cb;

		cb = dropMicRecording.colors;
		if (dropMicRecording.value == 0) {
			cb.normalColor = unselectedColor;
		} else {
			cb.normalColor = Color.white;
		}
		dropMicRecording.colors = cb;
	}
}
