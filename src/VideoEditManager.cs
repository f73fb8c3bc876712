/*
 * Manages the video editor timeline. Clip cards are children of this transform next to a separator
 * placeholder, and effect cards are children of effectsSlot. Every drop or removal ends in
 * recalculatePoints, which rebuilds the clip and effect lists from those children and passes them
 * to the VideoMaker for scoring. It then writes the remaining render points and per-attribute
 * scores, raises an EventVideoScoreUpdate and refreshes the buy state of all cards. The static
 * flags let other code ask for a recount or a transition reset.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;


public class VideoEditManager : MonoBehaviour
{
	
	public Text skill_points_script;
	public Text skill_points_acting;
	public Text skill_points_video;
	public Text skill_points_audio;
	public Text skill_points_edition;

	long max_points_attributes;

	public Text render_points;
	public Image render_points_bar;
	public Text render_time;
	public Text upload_time;

	public GameObject separator;
	public Button publish_button;

	public float clipWidth;

	/// <summary>
	/// For force recalculate points to ui, when change video_maker
	/// </summary>
	public static bool force_recalculate = false;


	public UIVideoEditor ui_video_editor;
	/// <summary>
	/// Index of a clip just removed from the timeline; the next recalculatePoints resets the
	/// transitions around it and sets it back to -1.
	/// </summary>
	public static int removed_index = -1;
	public Transform effectsSlot;
	
	/// <summary>
	/// Changed by EffectDrop and RemoveEffect, but recounted from the effectsSlot children on each
	/// recalculatePoints.
	/// </summary>
	public int EffectSlotsCount;

	long resting_render_points;
	[HideInInspector]
	public Slot slotParentContentDrop;

	void Start()
	{
		separator.SetActive(false);
		slotParentContentDrop = transform.parent.GetComponent<Slot>();
	}

	public void setUIEditor(UIVideoEditor uiv)
	{
		ui_video_editor = uiv;
	}

	/// <summary>
	/// Makes Update recompute points once on the next frame. The flag is static, so any enabled
	/// instance's Update can consume it.
	/// </summary>
	void OnEnable()
	{
		this.EffectSlotsCount = 0;
		force_recalculate = true;
	}
	
	void Update()
	{
		if (force_recalculate)
		{
			force_recalculate = false;
			recalculatePoints();
		}
	}
	
	/// <summary>
	/// Maps the drop's x to a slot by width: with clipWidth 100, x = 250 gives index 2. The index
	/// is clamped to 0..GetClipCount, which already counts the dropped clip since it is reparented
	/// first. Gamepad drops go to index GetClipCount. Otherwise the separator is then moved last
	/// and hidden.
	/// </summary>
	public void SlotDrop(ClipMaker clip, Vector2 position_drop)
	{

		// Reparent clip
		clip.transform.SetParent(transform, false);

		// Calculate index put
		int index = 0;
		if(InputEventManager.IsGamePadControlled)
		{
			index = GetClipCount();
			clip.transform.SetSiblingIndex(index);
		}
		else
		{
			index = (int)(position_drop.x / clipWidth);
			
			if (index > GetClipCount())
			{
				index = GetClipCount();
			}
			
			if (index < 0)
			{
				index = 0;
			}
			
			clip.transform.SetSiblingIndex(index);
			
			separator.transform.SetSiblingIndex(GetClipCount());
			separator.SetActive(false);
		}


		recalculatePoints();
		ui_video_editor.UpdatePublishButton();
	}

	/// <summary>
	/// Moves a clip already on the timeline with the same index mapping as SlotDrop, but without
	/// reparenting, moving the separator or recounting points.
	/// </summary>
	public void EmuleSlotDrop(ClipMaker clip, Vector2 position_drop)
	{
		int index = (int)(position_drop.x / clipWidth);
		
		if (index > GetClipCount())
		{
			index = GetClipCount();
		}
		
		if (index < 0)
		{
			index = 0;
		}
		
		clip.transform.SetSiblingIndex(index);
	}
	
	/// <summary>
	/// The card returns to the parent its DragHandler recorded as original. Without a DragHandler
	/// nothing moves or recounts, but the publish button is still updated.
	/// </summary>
	public void RemoveEffect(UIVideoEditorEffectsItem effects)
	{
		DragHandler effectsToTransform = effects.transform.GetComponent<DragHandler>();
		if (effectsToTransform != null)
		{
			effects.transform.SetParent(effectsToTransform.originalParent, false);
			effects.active = false;
			// Play sound
			SoundManager.playSound("efecto_clip_video");
			this.EffectSlotsCount--;
			recalculatePoints();

		}

		ui_video_editor.UpdatePublishButton();
	}

	public void EffectDrop(UIVideoEditorEffectsItem effects)
	{
		
		// Reparent clip
		effects.transform.SetParent(effectsSlot);
		effects.active = true;
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.GastaBombillas);
		// Play sound
		SoundManager.playSound("efecto_clip_video");
		this.EffectSlotsCount++;
		recalculatePoints();		
		ui_video_editor.UpdatePublishButton();
	}

	/// <summary>
	/// Destroys active clip children but keeps the separator, matched by name or reference, and any
	/// inactive children; then clears every effect from effectsSlot.
	/// </summary>
	public void EmptyEditor()
	{
		
		List<GameObject> children = new List<GameObject>();

		foreach (Transform child in transform) {
			
			children.Add (child.gameObject);
			
		}

		children.ForEach(child =>{
            if (child.name != "Separator" && child != separator.transform && child.gameObject.activeSelf)
				Destroy (child);
			});		

		EmptyTransform (effectsSlot.transform);

	}

	void EmptyTransform(Transform t)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in t) {
			children.Add (child.gameObject);			
		}
		
		children.ForEach(child => Destroy (child));


		ui_video_editor.UpdatePublishButton();
		}

	/// <summary>
	/// No placeholder is shown once 7 or more clips are on the timeline; otherwise the separator
	/// marks the slot a drop at this position would take.
	/// </summary>
	public void onEnter(Transform slot, ClipMaker clip, int offset, Vector2 position_drop)
	{
		if (GetClipCount () >= 7)
						return;

		int index = (int)(position_drop.x / clipWidth);

		if (index > GetClipCount())
		{
			index = GetClipCount();
		}

		if (index < 0)
		{
			index = 0;
		}
		
		separator.transform.SetSiblingIndex(index);

		separator.SetActive(true);
	}

	public void onExit()
	{
		separator.transform.SetSiblingIndex(GetClipCount());

		separator.SetActive(false);
	}

	/// <summary>
	/// Assumes the separator is the only non-clip child, so 4 clips plus the separator gives 4.
	/// </summary>
	public int GetClipCount()
	{
		return transform.childCount - 1;
	}
	List<ClipMaker> listaClipsrecalculate;

	/// <summary>
	/// The clip list is reused between calls instead of being reallocated.
	/// </summary>
	public void recalculatePoints()
	{
		if(listaClipsrecalculate == null)
		{
			listaClipsrecalculate = new List<ClipMaker>(10);
		}
		else
		{
			listaClipsrecalculate.Clear();
		}

		// Reset render point
		int render_point_wasted = 0;

		// For each
		foreach (Transform slot in transform)
		{
			// Children without a ClipMaker, such as the separator, are skipped. Costs are summed
			// in timeline order, the same order used for scoring and the transition resets.
			ClipMaker clip_data = slot.GetComponent<ClipMaker>();
			
			if (clip_data != null)
			{
				render_point_wasted += clip_data.renderPointsCost;
				listaClipsrecalculate.Add(clip_data);
			}
		}

		this.EffectSlotsCount = 0;
		List<DAO.Video_editor_effects> effects = new List<DAO.Video_editor_effects>();
		foreach (Transform effect in effectsSlot)
		{
			UIVideoEditorEffectsItem effect_item = effect.GetComponent<UIVideoEditorEffectsItem>();
			if (effect_item != null)
			{
				effects.Add(effect_item.effectData);
				this.EffectSlotsCount++;
			}
		}

		// With removed_index 2, the clip now at 1 loses its right transitions and the clip now at
		// 2, which followed the removed one, loses its left transitions; either step is skipped
		// when out of range.
		if(removed_index != -1)
		{
			//transitionTo Other
			if(removed_index > 0 && (removed_index - 1) >= 0 && (removed_index - 1) < listaClipsrecalculate.Count)
			{
				listaClipsrecalculate[removed_index - 1].resetRightTransitions();
			}

			//trasitionFrom Other
			if(removed_index < listaClipsrecalculate.Count && removed_index >= 0)
			{
				listaClipsrecalculate[removed_index].resetLeftTransitions();
			}

			removed_index = -1;
		}

		VideoMaker playerCurrentVideo = ui_video_editor.videoMaker;

		if (playerCurrentVideo != null)
		{
			max_points_attributes = playerCurrentVideo.getMaxPoints();
			
			playerCurrentVideo.setEditionScore(listaClipsrecalculate, effects);
			
			render_time.text = LocaleManager.formatTime(playerCurrentVideo.data.Render_time);
			upload_time.text = LocaleManager.formatTime(playerCurrentVideo.data.Upload_time);
			// Remaining points are the video's total minus points already used minus the clip
			// costs. For example, 100 total, 20 used and clips costing 30 and 15 leave 35, filling
			// the bar to 0.35.
			this.resting_render_points = playerCurrentVideo.data.Render_points - playerCurrentVideo.render_points_used - render_point_wasted; 
			render_points.text = "" + resting_render_points;
			
			render_points_bar.fillAmount = (float)resting_render_points / (float)playerCurrentVideo.data.Render_points;
			
			// One builder serves all five labels by resetting Length to 0; each label reads
			// score/attribute maximum.
			StringBuilder sb = new StringBuilder();


			sb.Append(LocaleManager.formatNumber(playerCurrentVideo.data.Score_script, 0)).Append("/").Append(playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Script));
			skill_points_script.text = sb.ToString();

			sb.Length = 0;
			sb.Append(LocaleManager.formatNumber(playerCurrentVideo.data.Score_acting, 0)).Append("/").Append(playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Acting));
			skill_points_acting.text = sb.ToString();

			sb.Length = 0;
			sb.Append(LocaleManager.formatNumber(playerCurrentVideo.data.Score_video, 0)).Append("/").Append(playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Video));
			skill_points_video.text = sb.ToString();

			sb.Length = 0;
			sb.Append(LocaleManager.formatNumber(playerCurrentVideo.data.Score_audio, 0)).Append("/").Append(playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Audio));
			skill_points_audio.text = sb.ToString();
			
			sb.Length = 0;
			sb.Append(LocaleManager.formatNumber(playerCurrentVideo.data.Score_edition, 0)).Append("/").Append(playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Edition));
			skill_points_edition.text = sb.ToString();

			// The event carries the same scores and maxima as the labels, plus the absolute score
			// and the render point totals.
			EventVideoScoreUpdate evt = new EventVideoScoreUpdate();

			evt.script = (long)playerCurrentVideo.data.Score_script;
			evt.script_target = playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Script);
			
			evt.acting = (long)playerCurrentVideo.data.Score_acting;
			evt.acting_target = playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Acting);
			
			evt.recording = (long)playerCurrentVideo.data.Score_video;
			evt.recording_target = playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Video);
			
			evt.audio = (long)playerCurrentVideo.data.Score_audio;
			evt.audio_target = playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Audio);
			
			evt.edit = (long)playerCurrentVideo.data.Score_edition;

			evt.edit_target = playerCurrentVideo.getMaxPointsAttribute(max_points_attributes, VideoMaker.VideoAttribute.Edition);
			
			evt.absolute_score = VideoMaker.getAbsoluteScore(evt.script, evt.acting, evt.recording, evt.audio, evt.edit, playerCurrentVideo.PlayerManager.youtuber);
			
			evt.render_points = this.resting_render_points;
			evt.render_points_total = playerCurrentVideo.data.Render_points;

			EventMessagingManager.TriggerEvent(evt);
		}
		
		// Runs even without a VideoMaker, so cards recheck availability against the last stored
		// remaining points.
		ui_video_editor.RefreshCanBuyEffects();
		ui_video_editor.RefreshCanBuyClips();

	}
	public long GetRestingRenderPoints() {
		return resting_render_points;
	}
}
