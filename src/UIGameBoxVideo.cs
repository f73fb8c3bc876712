/*
 * Drives one on-screen box for a single VideoMaker as it moves through the rendering, uploading,
 * comments, published and ended stages. SetData binds the video and the parent list and hides
 * every panel. Update then polls video.status each frame: when the stage differs from lastPhase,
 * or a strike was just resolved, it switches which panels are shown, and it keeps the progress
 * bars, view count and like/dislike particles current. The comments and ended stages each start a
 * 10-second timer that advances the video with NextStep, and the ended timer then removes the box
 * through Disable and the parent's RemoveVideoBox. OnClickButton opens a circular menu whose
 * option ids 10, 20, 30 and 40 route to comment replies, promotion, result viewing and strike
 * resolution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIGameBoxVideo : TObject
{
	public Text textNViews;

	public Image slideRender;

	public Image subSlideRender;

	public Image currentVideoStepIcon;

	public Image videoTypeIcon;

	public Sprite iconUploading;

	public Sprite iconRendering;

	public Sprite iconComments;

	public Sprite iconPublished;

	public Sprite iconEnded;

	public GameObject renderingGo;

	public GameObject uploadingGo;

	public GameObject onlineGo;

	public GameObject commentsGo;

	public GameObject finishedGo;

	public GameObject panelStrikedVideoGo;

	public Text finishedViews;

	public Text finishedSubs;

	public Text finishedMoney;

	public Text finishedLikes;

	public Text finishedDisikes;

	public GameObject backgroundInfoGo;

	public ParticleSystem particlesLikes;

	public ParticleSystem particlesDislikes;

	public Image[] comments;

	public Sprite positiveComment;

	public Sprite negativeComment;

	public Image owner;

	public GameObject boxYoutuber;

	/// <summary>
	/// Set once the ended summary has been built, so the ended branch of Update runs its work a
	/// single time.
	/// </summary>
	private bool end;

	/// <summary>
	/// Set after a strike-resolution attempt. Update treats it as a forced layout rebuild for the
	/// current stage and then clears it.
	/// </summary>
	private bool resolved;

	private UIGameBoxVideosControl parent;

	public VideoMaker video;

	/// <summary>
	/// Holds the video's data Id cast to int, which is what GetDayAdded returns.
	/// </summary>
	private int timeAdded;

	/// <summary>
	/// Ensures the mission objective for this video's type is reported at most once per box, on the
	/// first Fill.
	/// </summary>
	private bool boolCompletedMission;

	/// <summary>
	/// Stage seen on the previous Update. None means no layout has been built yet, which forces the
	/// first rebuild.
	/// </summary>
	private VideoMaker.EState lastPhase = VideoMaker.EState.None;

	private bool hasPlayedSound;

	/// <summary>
	/// Baselines for the like and dislike counts. Fill emits particles only for the difference
	/// since the last frame.
	/// </summary>
	private long lastLikes;

	private long lastDislikes;

	private Coroutine coroutine_hideCommentsPanel;

	private Coroutine coroutine_hidePublishPanel;

	private int menuid;

	public override void Awake()
	{
		base.Awake();
		boolCompletedMission = false;
	}

	/// <summary>
	/// Must run before Update does any work, since Update returns while video is null. Resetting
	/// end and resolved lets the first Update build the layout for the current stage from scratch.
	/// </summary>
	public void SetData(VideoMaker v, UIGameBoxVideosControl _parent)
	{
		parent = _parent;
		end = false;
		resolved = false;
		timeAdded = (int)v.data.Id;
		video = v;
		// A stored youtuber id of 0 falls back to the player's own youtuber, so the owner photo is
		// never looked up with id 0.
		long id_youtuber = ((int)video.data.Id_youtuber != 0) ? video.data.Id_youtuber : Engine.Get().youtuber.GetID();
		YoutuberController youtuberController = YoutuberDAO.GetYoutuberController(id_youtuber);
		// The photo arrives through a callback. The null check on owner keeps a late callback from
		// writing to a destroyed image.
		Game.instance.youtubeGen.GetPhoto(youtuberController, delegate(Sprite s, Object data)
		{
			if (owner != null)
			{
				owner.sprite = s;
			}
		}, null);
		videoTypeIcon.sprite = VideoMaker.GetVideoTypeIcon((int)v.videoType);
		YoutuberController videoYoutuber = YoutuberDAO.GetYoutuberController((int)v.data.Id_youtuber);
		YoutuberController coverYoutuber = YoutuberDAO.GetYoutuberController((int)v.data.Id_youtuber);
		// The type icon set just above is a placeholder. When the cover texture is ready, this
		// callback replaces it with a sprite built from the whole texture, pivoted at its centre.
		VideoCaratulaGenerator.Instance.GetCaratulaForVideo(coverYoutuber, v.data, this, delegate(Texture tex, object data)
		{
			Sprite sprite = Sprite.Create(tex as Texture2D, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			videoTypeIcon.sprite = sprite;
		});
		// Seeding the baselines here means a video bound with existing likes does not burst
		// particles on its first Fill.
		lastLikes = video.data.Likes;
		lastDislikes = video.data.Dislikes;
		// Every panel starts hidden. The first Update, with lastPhase still None, shows only the
		// panels for the video's current stage.
		boxYoutuber.SetActive(value: false);
		textNViews.gameObject.SetActive(value: false);
		slideRender.gameObject.SetActive(value: false);
		subSlideRender.gameObject.SetActive(value: false);
		backgroundInfoGo.SetActive(value: false);
		commentsGo.SetActive(value: false);
		renderingGo.SetActive(value: false);
		uploadingGo.SetActive(value: false);
		onlineGo.SetActive(value: false);
		panelStrikedVideoGo.SetActive(value: false);
		finishedGo.SetActive(value: false);
	}

	public int GetDayAdded()
	{
		return timeAdded;
	}

	public VideoMaker GetVideoInUse()
	{
		return video;
	}

	/// <summary>
	/// Clears video first so any later Update returns early, then leaves the parent list. The
	/// (bool)this check uses Unity's alive test, so an already-destroyed box is not destroyed
	/// twice.
	/// </summary>
	public void Disable()
	{
		video = null;
		parent.RemoveVideoBox(this);
		if ((bool)this)
		{
			Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Ends the comments stage. It stops a pending auto-advance timer, in case this was reached
	/// from the menu before the timer fired. It then stamps the phase start with the current game
	/// day and saves, so the next stage measures its time from now, before NextStep moves the video
	/// on.
	/// </summary>
	private void hideCommentsPanel()
	{
		if (!(base.gameObject == null))
		{
			if (coroutine_hideCommentsPanel != null)
			{
				Game.instance.StopCoroutine(coroutine_hideCommentsPanel);
			}
			coroutine_hideCommentsPanel = null;
			video.data.Start_phase_time = Engine.Get().current_day;
			video.data.Save();
			Debug.Log("nextstate");
			video.NextStep();
		}
	}

	private void Update()
	{
		// Nothing updates while the game is loading or paused, so timers and progress bars hold
		// still.
		if (Game.instance.loading || Engine.Get().game_paused)
		{
			return;
		}
		// Once a video reaches Reward after a layout has been built, the box stops updating
		// entirely.
		if (video == null || (video.status == VideoMaker.EState.Reward && lastPhase != VideoMaker.EState.None))
		{
			return;
		}
		bool layoutChanged = lastPhase != video.status || resolved || lastPhase == VideoMaker.EState.None;
		lastPhase = video.status;
		resolved = false;
		if (video.status == VideoMaker.EState.Rendering || video.status == VideoMaker.EState.Uploading)
		{
			if (layoutChanged)
			{
				textNViews.gameObject.SetActive(value: false);
				slideRender.gameObject.SetActive(value: true);
				subSlideRender.gameObject.SetActive(value: true);
				if (video.status == VideoMaker.EState.Rendering)
				{
					currentVideoStepIcon.sprite = iconRendering;
					renderingGo.SetActive(value: true);
					uploadingGo.SetActive(value: false);
					onlineGo.SetActive(value: false);
					commentsGo.SetActive(value: false);
					backgroundInfoGo.SetActive(value: false);
					finishedGo.SetActive(value: false);
				}
				else
				{
					currentVideoStepIcon.sprite = iconUploading;
					renderingGo.SetActive(value: false);
					uploadingGo.SetActive(value: true);
					onlineGo.SetActive(value: false);
					commentsGo.SetActive(value: false);
					backgroundInfoGo.SetActive(value: false);
					finishedGo.SetActive(value: false);
				}
				checkShowStrikePanel();
			}
			if (video.status == VideoMaker.EState.Rendering)
			{
				// Each frame the bars grow by delta_time / Render_time toward the video's real
				// progress. For example, with Render_time 2 and delta_time 0.1, a bar gains 0.05
				// per frame. A bar ahead of the real progress is snapped back, and at completion
				// it is snapped to 1.
				float delta_time = Engine.Get().delta_time / video.data.Render_time;
				float renderProgress = video.getRenderProgress(Engine.Get().current_day);
				if (renderProgress >= 1f && slideRender.fillAmount < 1f)
				{
					slideRender.fillAmount = 1f;
				}
				else if (slideRender.fillAmount < renderProgress)
				{
					slideRender.fillAmount += delta_time;
				}
				else if (slideRender.fillAmount > renderProgress)
				{
					slideRender.fillAmount = renderProgress;
				}
				if (renderProgress >= 1f && subSlideRender.fillAmount < 1f)
				{
					subSlideRender.fillAmount = 1f;
				}
				else if (subSlideRender.fillAmount < renderProgress)
				{
					subSlideRender.fillAmount += delta_time;
				}
				else if (subSlideRender.fillAmount > renderProgress)
				{
					subSlideRender.fillAmount = renderProgress;
				}
			}
			else if (video.status == VideoMaker.EState.Uploading)
			{
				// Because the main bar is first set to 1, whenever the upload is incomplete the
				// branch below drops it straight to uploadingProgress. Only subSlideRender then
				// grows gradually by upload_delta_time.
				if (slideRender.fillAmount < 1f)
				{
					slideRender.fillAmount = 1f;
				}
				float upload_delta_time = Engine.Get().delta_time / video.data.Upload_time;
				float uploadingProgress = video.getUploadingProgress(Engine.Get().current_day);
				if (uploadingProgress >= 1f && slideRender.fillAmount < 1f)
				{
					slideRender.fillAmount = 1f;
				}
				if (slideRender.fillAmount < uploadingProgress)
				{
					slideRender.fillAmount += upload_delta_time;
				}
				else if (slideRender.fillAmount > uploadingProgress)
				{
					slideRender.fillAmount = uploadingProgress;
				}
				if (uploadingProgress >= 1f && subSlideRender.fillAmount < 1f)
				{
					subSlideRender.fillAmount = 1f;
				}
				if (subSlideRender.fillAmount < uploadingProgress)
				{
					subSlideRender.fillAmount += upload_delta_time;
				}
				else if (subSlideRender.fillAmount > uploadingProgress)
				{
					subSlideRender.fillAmount = uploadingProgress;
				}
			}
		}
		else if (video.status == VideoMaker.EState.Comments)
		{
			if (layoutChanged)
			{
				textNViews.gameObject.SetActive(value: false);
				slideRender.gameObject.SetActive(value: false);
				backgroundInfoGo.SetActive(value: true);
				commentsGo.SetActive(value: true);
				renderingGo.SetActive(value: false);
				uploadingGo.SetActive(value: false);
				onlineGo.SetActive(value: false);
				finishedGo.SetActive(value: false);
				checkShowStrikePanel();
				currentVideoStepIcon.sprite = iconComments;
				// All comment slots are hidden first, then one slot per stored comment is shown,
				// in stored order and up to comments.Length. Karma of 0 or less shows the negative
				// sprite.
				for (int i = 0; i < comments.Length; i++)
				{
					comments[i].gameObject.SetActive(value: false);
				}
				DAO.Video_comments videoComments = VideoComments.GetVideoComments(video.data.Id);
				int commentIndex = 0;
				foreach (DAO.Video_comment videoComment in videoComments)
				{
					if (commentIndex >= comments.Length)
					{
						break;
					}
					comments[commentIndex].sprite = ((videoComment.Karma <= 0) ? negativeComment : positiveComment);
					comments[commentIndex].gameObject.SetActive(value: true);
					commentIndex++;
				}
				// The timer runs on Game.instance, not on this box. After 10 seconds of unpaused
				// time, hideCommentsPanel advances the video to its next stage.
				coroutine_hideCommentsPanel = Game.instance.StartCoroutine(WaitAndExecute(10f, hideCommentsPanel));
			}
		}
		else if (video.status == VideoMaker.EState.Published)
		{
			if (layoutChanged)
			{
				textNViews.gameObject.SetActive(value: true);
				slideRender.gameObject.SetActive(value: false);
				subSlideRender.gameObject.SetActive(value: false);
				currentVideoStepIcon.sprite = iconPublished;
				particlesLikes.gameObject.SetActive(value: true);
				particlesDislikes.gameObject.SetActive(value: true);
				particlesLikes.Play();
				particlesDislikes.Play();
				backgroundInfoGo.SetActive(value: true);
				renderingGo.SetActive(value: false);
				uploadingGo.SetActive(value: false);
				onlineGo.SetActive(value: true);
				commentsGo.SetActive(value: false);
				finishedGo.SetActive(value: false);
				checkShowStrikePanel();
			}
			// Runs every frame while published, so the view count and particles track live data.
			Fill();
		}
		else
		{
			// Any stage not handled above, and Ended after its first pass, leaves the box
			// untouched.
			if (video.status != VideoMaker.EState.Ended || end)
			{
				return;
			}
			end = true;
			Fill();
			// Fill runs once either way. The summary texts and the auto-dismiss timer are set up
			// only when the stage has just changed.
			if (!layoutChanged)
			{
				return;
			}
			finishedSubs.text = LocaleManager.formatNumberShortDigits(video.data.Subscribers, 0, 5);
			finishedViews.text = LocaleManager.formatNumberShortDigits(video.data.Views, 0, 5);
			finishedLikes.text = LocaleManager.formatNumberShortDigits(video.data.Likes, 0, 4);
			finishedDisikes.text = LocaleManager.formatNumberShortDigits(video.data.Dislikes, 0, 4);
			finishedMoney.text = LocaleManager.formatMoneyShortDigits(video.data.Money, 0, 4);
			backgroundInfoGo.SetActive(value: false);
			textNViews.gameObject.SetActive(value: false);
			onlineGo.SetActive(value: false);
			slideRender.gameObject.SetActive(value: false);
			subSlideRender.gameObject.SetActive(value: false);
			finishedGo.SetActive(value: true);
			checkShowStrikePanel();
			currentVideoStepIcon.sprite = iconEnded;
			// After 10 seconds, hidePublishPanel advances the video past Ended and removes this
			// box.
			coroutine_hidePublishPanel = Game.instance.StartCoroutine(WaitAndExecute(10f, hidePublishPanel));
		}
	}

	private void checkShowStrikePanel()
	{
		panelStrikedVideoGo.SetActive(value: false);
		// The strike panel is shown only in the uploading, comments, published and ended stages,
		// and only while Strike is positive and Strike_fixed is 0.
		if (video.status == VideoMaker.EState.Uploading || video.status == VideoMaker.EState.Published || video.status == VideoMaker.EState.Comments || video.status == VideoMaker.EState.Ended)
		{
			if (video.data.Strike > 0 && video.data.Strike_fixed == 0)
			{
				panelStrikedVideoGo.SetActive(value: true);
			}
		}
	}

	public void OnClickButton()
	{
		// Clicks are ignored while a tutorial is active.
		if (!Engine.Get().tutorial.istutorialActive)
		{
			bool hasUnfixedStrike = video.data.Strike > 0 && video.data.Strike_fixed == 0;
			List<UICircularMenu.MenuData> menuOptions = new List<UICircularMenu.MenuData>();
			// For an ended video, the comments option is always disabled and the result option
			// always enabled. Resolve is enabled only when there is an unfixed strike.
			if (video.status == VideoMaker.EState.Ended)
			{
				menuOptions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_ver_comentarios"), 10, _interactable: false));
				menuOptions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_resolver_button"), 40, hasUnfixedStrike));
				menuOptions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_ver_resultado"), 30, _interactable: true));
			}
			else
			{
				// Replying is offered only while comments are visible or the video is published,
				// and only if no reply has been made yet.
				bool canComment = (video.status == VideoMaker.EState.Comments || video.status == VideoMaker.EState.Published || video.status == VideoMaker.EState.Ended) && video.data.Reply_comments == 0;
				menuOptions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_ver_comentarios"), 10, canComment));
				// Promotion needs any one of three progress elements unlocked, plus isPromobable,
				// plus the published stage.
				bool promotionUnlocked = Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadAmistades) || Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Hashtag) || Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadReferralMarketing);
				bool canPromote = promotionUnlocked && video.isPromobable;
				menuOptions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("video_promote"), 20, video.status == VideoMaker.EState.Published && canPromote));
				bool canResolve = (video.status == VideoMaker.EState.Uploading || video.status == VideoMaker.EState.Comments || video.status == VideoMaker.EState.Published || video.status == VideoMaker.EState.Ended) && hasUnfixedStrike;
				menuOptions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_resolver_button"), 40, canResolve));
			}
			// Removes any open menu first, so only one circular menu exists at a time.
			UISpawner.RemoveMenu(-1);
			menuid = UISpawner.CreateMenu(base.transform.position, menuOptions.ToArray(), delegate(int index)
			{
				if (index == 10)
				{
					// In the comments stage, replying first ends that stage. The reply order goes
					// to the player whose youtuberID matches the video's youtuber, or to player[0]
					// when none matches.
					if (video.data.Reply_comments == 0)
					{
						if (video.status == VideoMaker.EState.Comments)
						{
							hideCommentsPanel();
						}
						bool playerFound = false;
						for (int j = 0; j < Game.instance.player.Length; j++)
						{
							Debug.Log("buscando collaborador que ha hecho el video:" + Game.instance.player[j].youtuberID + " == " + video.data.Id_youtuber);
							if (Game.instance.player[j].youtuberID == video.data.Id_youtuber)
							{
								Debug.Log("Te encontra malandrin!!! vete a currarr y contesta el video indice: " + j + "!!!!:" + video.data.Id_youtuber);
								Game.instance.player[j].EnqueueAction(new OrderQueue(EOrderActions.OA_ResponseComents, Game.instance.player[j], this));
								playerFound = true;
								break;
							}
						}
						if (!playerFound)
						{
							Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_ResponseComents, Game.instance.player[0], this));
						}
					}
				}
				else if (index == 20)
				{
					OnPromote();
				}
				else if (index == 30)
				{
					OnButtonViewResult();
				}
				else if (index == 40)
				{
					OnButtonResolveStrike();
				}
			}, this, currentVideoStepIcon.sprite, LocaleManager.getLiteral("_video_state_" + video.status.ToString().ToLower()), GamepadGUIController.instance.IsPanelActive(UIController.instance.uiGame.uiVideosPanel));
		}
	}

	/// <summary>
	/// Opens the resolve popup only for a strike not yet fixed. Otherwise it just flags resolved,
	/// so the next Update rebuilds the layout.
	/// </summary>
	private void OnButtonResolveStrike()
	{
		if (video != null && video.data != null && video.data.Strike_fixed <= 0)
		{
			UIController.instance.popup_resolve.Fill(video.data.Id, 0, delegate(bool is_fixed)
			{
				try
				{
					if (video != null && video.data != null)
					{
						// Reloads the video record, because the popup may have changed its strike
						// fields. Money is recalculated only once the channel has no strikes left.
						video.data = DAO.DAOExcel.Video.getByid(video.data.Id);
						resolved = true;
						checkShowStrikePanel();
						if (ChannelDAO.num_strikes == 0)
						{
							video.CalculateVideoMoney();
						}
					}
				}
				catch (System.Exception ex)
				{
					// If the reload fails, the box is removed rather than left showing stale data.
					Debug.LogWarning(ex.Message);
					Disable();
				}
			});
		}
		else
		{
			resolved = true;
		}
	}

	private void OnButtonViewResult()
	{
		if (video != null)
		{
			UIController.instance.ShowVideoDetail(video.data);
		}
		// hidePublishPanel calls NextStep if the video is still set, and it also calls
		// Disable. Disable clears video, so the trailing Disable runs a second removal on an
		// already cleared box.
		hidePublishPanel();
		Disable();
	}

	/// <summary>
	/// Reached from the ended timer and from the result button. It advances the video only while it
	/// is still bound, stops the timer so it cannot fire again, and then removes the box.
	/// </summary>
	private void hidePublishPanel()
	{
		if (video != null)
		{
			Debug.Log("nextstate");
			video.NextStep();
			VideoMaker.CheckEngineStuff_EndVideo();
		}
		if (coroutine_hidePublishPanel != null)
		{
			Game.instance.StopCoroutine(coroutine_hidePublishPanel);
		}
		coroutine_hidePublishPanel = null;
		Disable();
	}

	private void Fill()
	{
		// Clears resolved before the guards, so a forced rebuild is consumed even when Fill
		// returns early.
		resolved = false;
		if (Game.instanceLight == null || this == null || video == null || video.data == null)
		{
			return;
		}
		if (!hasPlayedSound)
		{
			SoundManager.playSound("render_subida");
			hasPlayedSound = true;
		}
		if (!boolCompletedMission)
		{
			// Each video type maps to one mission objective, which gains 1 progress. Types not
			// listed report nothing, but the flag is still set.
			if (video.videoType == VideoMaker.VideoType.Gameplay)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_gameplay", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.FirstImpressions)
			{
				Engine.Get().missions.SetProgressByObjective("mis_1st_impression", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Tutorial)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_tutorial", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Vlog)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_vlog", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Game_Unboxing)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_unboxing", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Live_GamingWFriends)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_live_gaming_friends", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.TAG)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_tags", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Interview)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_interview", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Cover)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_cover", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.OriginalSong)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_original_song", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Music_Lessons)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_lesson", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.VideoClip)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_videoclip", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Concert)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_concert_live", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.ConsejoCulinario)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_advice", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Receta)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_recipe", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.Kyaraben)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_kyaraben", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.SpeedCook)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_speed_cook", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.MenuDegustacion)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_tasting_menu", 1);
			}
			else if (video.videoType == VideoMaker.VideoType.RepasandoTecnica)
			{
				Engine.Get().missions.SetProgressByObjective("mis_upload_culinary_technique", 1);
			}
			boolCompletedMission = true;
		}
		textNViews.text = LocaleManager.formatNumberShortDigits(video.data.Views, 0, 5);
		// Particles are capped at 10 per frame. For example, likes going from 100 to 135 emit 10
		// particles, not 35. A drop emits nothing, but the baseline still moves to the new value.
		long increase = video.data.Likes - lastLikes;
		if (increase > 0)
		{
			if (increase > 10)
			{
				increase = 10L;
			}
			particlesLikes.Emit((int)increase);
		}
		lastLikes = video.data.Likes;
		increase = video.data.Dislikes - lastDislikes;
		if (increase > 0)
		{
			if (increase > 10)
			{
				increase = 10L;
			}
			particlesDislikes.Emit((int)increase);
		}
		lastDislikes = video.data.Dislikes;
	}

	private void OnPromote()
	{
		if (!Engine.Get().tutorial.istutorialActive)
		{
			UIPromocionar.promoted_video = video;
			UIController.instance.ShowScreen(UIController.EPopup.Promocionar);
		}
	}

	/// <summary>
	/// The youtuber box is shown only when the current house index is 2 or higher.
	/// </summary>
	public void AnimationEndEvent()
	{
		if (Engine.Get().current_house >= 2)
		{
			boxYoutuber.SetActive(value: true);
		}
		else
		{
			boxYoutuber.SetActive(value: false);
		}
	}

	/// <summary>
	/// Counts down only on frames where Time.deltaTime is positive, so a zero time scale holds the
	/// timer. A null callback is skipped.
	/// </summary>
	private System.Collections.IEnumerator WaitAndExecute(float seconds, UnityAction callback)
	{
		float timeLeft = seconds;
		while (timeLeft > 0f)
		{
			if (Time.deltaTime > 0f)
			{
				timeLeft -= Time.deltaTime;
			}
			yield return null;
		}
		if (callback != null)
		{
			callback.Invoke();
		}
	}
}
