/*
 * Runs the video editing screen for the current working video. CustomFillData reads Engine's
 * currentWorkingVideoMaker, clears old cards, builds one draggable card per clip and one per
 * effect allowed by the owned editing software, then has the VideoEditManager recompute points.
 * VideoEditManager calls back into UpdatePublishButton and the RefreshCanBuy methods whenever
 * clips or effects move. Closing or publishing ends in Out, which restores the HUD and top step
 * panel and clears currentWorkingVideoMaker.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIVideoEditor : UIGenericScreen
{
	public Text windowTitle;
	public GameObject effectsContainer;
	public GameObject effectsItemsPrefab;
	public GameObject defaultClip;
	public Transform clipsContainer;
	public VideoEditManager editor;
	public Button publishButton;
	public RawImage video_preview;
	/// <summary>
	/// Built in CustomFillData and null until then, which RefreshCanBuyEffects checks for.
	/// </summary>
	List<UIVideoEditorEffectsItem> editorEffectItems;
	List<GameObject> clipsObjList;

	public VideoMaker videoMaker;

	public bool generate = true;

	/// <summary>
	/// Ignored while the tutorial is active. Close runs first. If the video belongs to a youtuber
	/// other than the main one, that player's current action is then cancelled. The main player's
	/// create-video or wait-video order, if one is queued, is paused rather than removed.
	/// </summary>
	public void closeButton()
	{
		if (Engine.Get().tutorial.istutorialActive)
		{
			return;
		}
		Close();
		if (videoMaker != null)
		{
			PlayerStateManager playerStateManager = Game.instance.GetPlayerFromId(videoMaker.data.Id_youtuber, true);
			if (playerStateManager != null)
			{
				if (playerStateManager.youtuber.GetID() != Engine.Get().youtuber.GetID())
				{
					playerStateManager.CancelCurrentAction(-1);
				}
			}
		}
		OrderQueue orderQueue = Game.instance.player[0].actionQueue.Find((OrderQueue o) => o.order == EOrderActions.OA_CreateVideo || o.order == EOrderActions.OA_WaitVideo);
		if (orderQueue != null)
		{
			Game.instance.player[0].PauseCurrentAction(orderQueue.id);
		}
	}

	private void Close()
	{
		if (videoMaker != null)
		{
			Game.instance.GetEngine().OnVideoStateChanged((int)videoMaker.data.Id_youtuber);
		}
		Out(null);
	}

	void OnEnable()
	{
		UIController.instance.uiGame.EnableHUD(false);
	}

	public override void OnDisable()
	{
		base.OnDisable();
	}

	/// <summary>
	/// Publishing needs at least one clip on the timeline; GetClipCount counts the timeline
	/// children other than the separator.
	/// </summary>
	public void UpdatePublishButton()
	{
		if (editor.GetClipCount() <= 0)
		{
			publishButton.interactable = false;
		}
		else
		{
			publishButton.interactable = true;
		}
	}

	public void OnPublishButton()
	{
		UIController.instance.ShowConfirmPopup(LocaleManager.getLiteral("_publish_video"), 
		                                       LocaleManager.getLiteral("_aceptar"),
		                                       LocaleManager.getLiteral("_cancelar"),
		                                       delegate(bool ok)
		{

			if(ok)
			{
				// The clip count is checked again inside the confirmation callback, so an empty
				// timeline at confirm time publishes nothing.
				if (editor.GetClipCount() <= 0)
				{
					Debug.Log("No hacer Nada! No hay clips");
					return;
				}
				videoMaker.readyToPublish();

				// The owning player's state is reset, so an idle youtuber is not left in a current
				// action and a collaborator drops its queued order.
				PlayerStateManager PlayerManager = Game.instance.GetPlayerFromId(videoMaker.data.Id_youtuber,true);

				//si el player tenia accion en idle
				if(PlayerManager.youtuber.nextAction == YoutuberController.YoutuberAction.Idle)
				{
					//actualizo el currentAction del PlayerStateManager
					PlayerManager.currentAction = EPlayerActions.PA_None;
				}

				if(PlayerManager.isCollaborator)
				{
					//nullifico
					PlayerManager.currentOrderQueue = null;
				}

				generate = true;
				UIController.instance.ShowVideoResult(videoMaker);

				Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Editar);

				Engine.Get().pendingWorkingVideoMaker = null;
			}
		});
	}
	/// <summary>
	/// Must run after currentWorkingVideoMaker is set, since videoMaker comes from it and its clips
	/// are read right away. The editor gets this screen before EmptyEditor runs, because
	/// EmptyEditor ends by calling UpdatePublishButton through that reference.
	/// </summary>
	public void CustomFillData()
	{
		videoMaker = Engine.Get().currentWorkingVideoMaker;


		editor.setUIEditor(this);

		clipsObjList = new List<UnityEngine.GameObject>();

		DeleteChildren(clipsContainer);


		editor.EmptyEditor();
		
		DeleteChildren(effectsContainer.transform);

		// Each card is reset to identity rotation, unit scale and zero local position after
		// reparenting. resetOriginalParent then records clipsContainer as the card's home parent
		// in its DragHandler.
		foreach (ClipData clip in videoMaker.clips)
		{
			GameObject newClip = GameObject.Instantiate(defaultClip, Vector3.zero, Quaternion.identity) as GameObject;
			ClipMaker clipmaker = newClip.GetComponent<ClipMaker>();
			clipmaker.Init(clip);
			clipmaker.ShowLabels();
			clipmaker.setVideoManager(editor);
			newClip.GetComponent<DragHandler>().floatingParent = this.transform;
			newClip.transform.SetParent(clipsContainer);
			newClip.gameObject.SetActive(true);
			newClip.transform.localRotation = Quaternion.identity;
			newClip.transform.localScale = Vector3.one;
			newClip.transform.localPosition = Vector3.zero;
			newClip.GetComponent<DragHandler>().resetOriginalParent();
			newClip.GetComponent<DragHandler>().video_preview = video_preview;
			clipsObjList.Add(newClip);
		}


		// On the first fill editorEffectItems is still null, so the effects refresh returns at
		// once. recalculatePoints at the end refreshes both lists again after the effect cards
		// exist.
		RefreshCanBuyEffects();
		RefreshCanBuyClips();

		UpdatePublishButton();


		// numVersion is 1 without editing software; otherwise it is Model_level plus one. For
		// example, level 2 gives version 3, which picks the title key ending in _name_3 and admits
		// effects with Software_version 1 to 3.
		int numVersion = 1;
		var SoftwareItem = TechnologyDAO.GetItemTypeOwned(videoMaker.data.Id_group_pc, TechonolgyItem.TYPE.SOFTWARE_VIDEO_EDITOR);
		if (SoftwareItem != null)
		{
			string pcDatabaseName = ((TechonolgyItem.TYPE)(int)SoftwareItem.Model).ToString().ToLower();
			this.windowTitle.text = LocaleManager.getLiteral("pc_" + pcDatabaseName + "_name_" + (SoftwareItem.Model_level+1).ToString());

		}
		else
		{
			this.windowTitle.text = LocaleManager.getLiteral("pc_software_name_1");
		}

		if(SoftwareItem != null)
		{
			numVersion = (int)(SoftwareItem.Model_level + 1);
		}



		DAO.Video_editor_effectss ef = new DAO.Video_editor_effectss ();
		ef.FillData (o => o.Software_version <= numVersion); 

		editorEffectItems = new List<UIVideoEditorEffectsItem>();

		foreach (DAO.Video_editor_effects data in ef)
		{
			GameObject newEff = GameObject.Instantiate(effectsItemsPrefab) as GameObject;
			UIVideoEditorEffectsItem effectsitem = newEff.GetComponent<UIVideoEditorEffectsItem>();
			effectsitem.FillData(data, editor);
			newEff.GetComponent<DragHandler>().floatingParent = this.transform;
			newEff.transform.SetParent(effectsContainer.transform);
			newEff.gameObject.SetActive(true);
			newEff.transform.localRotation = Quaternion.identity;
			newEff.transform.localScale = Vector3.one;
			newEff.transform.localPosition = Vector3.zero;
			editorEffectItems.Add (effectsitem);
		}

		// Points are recomputed only after both card lists exist, so scores, render points and buy
		// states match the new video; gamepad focus then goes to the first clip card.
		editor.recalculatePoints();
		generate = false;

		MoveCursorToFirstClipAvailable();
	}

	/// <summary>
	/// Any clip card still being dragged is made to end its drag and snaps back into clipsContainer
	/// with its transform reset and its home parent re-recorded.
	/// </summary>
	public void CheckCardsPositions()
	{
		foreach (GameObject clipObject in clipsObjList) {

			DragHandler h = clipObject.GetComponent<DragHandler>();

			if (h != null && h.dragging) {

				h.OnEndDrag(null);
				h.floatingParent = this.transform;
				clipObject.transform.SetParent(clipsContainer);
				clipObject.transform.localRotation = Quaternion.identity;
				clipObject.transform.localScale = Vector3.one;
				clipObject.transform.localPosition = Vector3.zero;
				h.resetOriginalParent();
			}
		}
	}

	public void CheckEffectsPositions()
	{
		foreach (UIVideoEditorEffectsItem effectItem in editorEffectItems) {
			
			DragHandler h = effectItem.GetComponent<DragHandler>();
			
			if (h != null && h.dragging) {
				
				// Effects are returned to effectsContainer before their home parent is reset.
				h.OnEndDrag(null);
				h.floatingParent = this.transform;
				effectItem.transform.SetParent(effectsContainer.transform);
				effectItem.transform.localRotation = Quaternion.identity;
				effectItem.transform.localScale = Vector3.one;
				effectItem.transform.localPosition = Vector3.zero;
				effectItem.GetComponent<DragHandler>().resetOriginalParent();
			}
		}
	}

	/// <summary>
	/// Children without a UIVideoEditorEffectsItem component are skipped.
	/// </summary>
	public void RefreshCanBuyEffects()
	{
		if (editorEffectItems == null)
			return;

		for (int i = 0; i < effectsContainer.transform.childCount; i++) {
			UIVideoEditorEffectsItem item = effectsContainer.transform.GetChild(i).GetComponent<UIVideoEditorEffectsItem>();
			if (item) {
				item.CheckCanBuy ();
			}
		}
	}


	/// <summary>
	/// Returns early when the video has no clip list; otherwise every child of clipsContainer with
	/// a ClipMaker reruns CheckCanBuy.
	/// </summary>
	public void RefreshCanBuyClips()
	{
		if (videoMaker.clips == null)
			return;

		foreach (Transform clip in clipsContainer.transform) {
			ClipMaker item = clip.GetComponent<ClipMaker>();
			if (item) {
				item.CheckCanBuy ();
			}
		}
	}


	void Start(){
	
		Engine.Get().tutorial.UpdateReferencesState();

	}
	
	/// <summary>
	/// Children are collected first and destroyed afterwards, so the Transform enumeration is not
	/// changed mid-loop. Inactive children are kept. Destroyed ones are detached at once, so
	/// childCount drops before Destroy takes effect at the end of the frame.
	/// </summary>
	private void DeleteChildren(Transform t)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in t) {
			children.Add (child.gameObject);

		}

		children.ForEach(child => CheckIfThenDestroy (child));		
	}

	private void CheckIfThenDestroy(GameObject child)
	{
		if (child.activeSelf)
		{
			child.transform.SetParent(null, false);
			Destroy(child);
		}
	}

	public override void In(UIGenericScreen.delegate_InFinished callback = null)
	{
		base.In();
		UIPanelTopPasosVideo.instance.panel.SetActive(false);
		UIPanelTopPasosVideo.instance.Background.SetActive(false);
		if (callback != null)
			callback.Invoke();
	}


	/// <summary>
	/// Clears Engine's currentWorkingVideoMaker, so a new one must be set before the screen is
	/// filled again. The callback runs only after the HUD and panel are restored.
	/// </summary>
	public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
	{
		base.Out(null);
		Engine.Get().currentWorkingVideoMaker = null;
		UIController.instance.uiGame.EnableHUD(true);
		UIPanelTopPasosVideo.instance.panel.SetActive(true);
		UIPanelTopPasosVideo.instance.Background.SetActive(true);
		if (callback != null)
			callback.Invoke();


		GameCursor.instance.SetCursorGUI(GameCursor.CursorType.NORMAL);
	}
	
	/// <summary>
	/// Ends every drag on clips and effects, then recomputes points so the totals match where the
	/// cards ended up.
	/// </summary>
	public void ReleaseAllDraggingStuff()
	{
		this.CheckCardsPositions();
		this.CheckEffectsPositions();

		editor.recalculatePoints ();
	}

	/// <summary>
	/// Returns false when there is no gamepad controller or no clip card, leaving the caller to
	/// pick another focus.
	/// </summary>
	public bool MoveCursorToFirstClipAvailable()
	{
		if(GamepadGUIController.instance != null && clipsContainer.childCount != 0)
		{
			GamepadGUIController.instance.SetFirstItem(clipsContainer.GetChild(0).GetComponent<Selectable>());
			return true;
		}

		return false;
	}

	/// <summary>
	/// Focuses the first effect card whose isAvailable is true. When none is, it returns false, and
	/// ButtonClick then falls back to the publish button.
	/// </summary>
	public bool MoveCursorToFirstEffectAvailable()
	{
		if(GamepadGUIController.instance != null && effectsContainer.transform.childCount != 0)
		{
			for (int i = 0; i < effectsContainer.transform.childCount; i++) {
				UIVideoEditorEffectsItem item = effectsContainer.transform.GetChild(i).GetComponent<UIVideoEditorEffectsItem>();
				if (item && item.isAvailable()) {
					GamepadGUIController.instance.SetFirstItem(item.GetComponent<Selectable>());
					return true;
				}
			}
		}
		
		return false;
	}

	public void MoveCursorToPublishVideo()
	{
		if(GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.SetFirstItem(publishButton.GetComponent<Selectable>());
		}
	}
}
