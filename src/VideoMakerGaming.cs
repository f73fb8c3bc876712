/*
 * Specializes VideoMaker for gaming channels by tying each video to a DAO.Gaming_game. It scores
 * how well the chosen video type suits that game, using how many videos of each type the channel
 * already made for it and the game's age or trending state, and records matching audience comments
 * through VideoComments. It also derives starting trend values, talent multipliers and company
 * rewards, and writes view-driven trending and rating changes back into the game record. The game
 * is set by the full constructor or restored by LoadSpecific from data.Extra_id, and it must be
 * present before loadTarget or any of the scoring and comment methods run. The static
 * getVideoComboAdequation repeats the thresholds of getInterestSpecific without recording
 * comments, returning the same signs those comments carry.
 */
using UnityEngine;

public sealed class VideoMakerGaming : VideoMaker
{
	/// <summary>
	/// The game the video covers; null until the four-argument constructor or LoadSpecific sets it,
	/// and reloaded from DAO.DAOExcel by loadBaseTrending and RetroAlimentarTrending.
	/// </summary>
	public DAO.Gaming_game game;

	/// <summary>
	/// Leaves game null; LoadSpecific is the only member here that fills it afterwards, from
	/// data.Extra_id.
	/// </summary>
	public VideoMakerGaming() { }
	
	/// <summary>
	/// Sets no game, so game stays null after this constructor.
	/// </summary>
	public VideoMakerGaming(VideoType vType, int id_chanel, long yt_id) : base(vType, id_chanel, yt_id)
	{
	}

	public VideoMakerGaming(VideoType vType, int id_chanel, long yt_id, DAO.Gaming_game _game) : this(vType, id_chanel, yt_id)
	{
		this.channelType = ChannelDAO.ChannelType.Gaming;
		this.game = _game;
		this.status = EState.None;
		Debug.Log("cambiando status:" + this.status);
		this.loadTarget();
		// Storing the game id in Extra_id is what lets LoadSpecific and RetroAlimentarTrending
		// fetch the game again later.
		this.data.Extra_id = this.game.Id;
		this.data.Id_youtuber = yt_id;
		this.youtuber = YoutuberDAO.GetYoutuber(this.data.Id_youtuber);
		// Built last, after Extra_id and Id_youtuber are written into data.
		this.videoComments = new VideoComments(this.data);
	}

	/// <summary>
	/// Nothing extra is written here; the game is identified only by data.Extra_id, which
	/// LoadSpecific reads back.
	/// </summary>
	public override void SaveSpecific()
	{
		
	}

	public override void LoadSpecific()
	{
		// An Extra_id of zero or less means no game, and game is left unchanged.
		if (this.data.Extra_id > 0L)
		{
			this.game = DAO.DAOExcel.Gaming_game.getByid(this.data.Extra_id);
		}
	}

	/// <summary>
	/// Returns the sign for a video type and game pair: 2 or 1 for a good match, -1 for a bad one
	/// and 0 for none. Each check returns only when ChannelDAO.existsHint reports a hint for its id
	/// and value pair; when the hint is missing, control falls through to the next check. It
	/// returns 0 for an unknown game, an unhandled type, or when no hinted check fires.
	/// </summary>
	public static int getVideoComboAdequation(VideoMaker.VideoType vType, long id_item)
	{
		// Per-type cap on videos per game, read from the video type's DAO entry.
		long max_videos_per_item = VideoMaker.GetVideoTypeDAO(vType).Max_videos_per_item;
		DAO.Gaming_game byid = DAO.DAOExcel.Gaming_game.getByid(id_item);
		if (byid == null)
		{
			return 0;
		}
		// The thresholds in each branch match those getInterestSpecific uses, and the returned
		// values equal the sign argument passed to saveComment there.
		if (vType == VideoMaker.VideoType.Gameplay)
		{
			// Counts the current channel's videos of this type for this game.
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
			if (numberVideosDone < max_videos_per_item)
			{
				if (ChannelDAO.existsHint(4L, 1L, UICommentBox.CommentHintType.Video))
				{
					return 1;
				}
			}
			else if (ChannelDAO.existsHint(4L, -1L, UICommentBox.CommentHintType.Video))
			{
				return -1;
			}
		}
		else if (vType == VideoMaker.VideoType.FirstImpressions)
		{
			int numberVideosDonePerEntity = ChannelDAO.GetNumberVideosDonePerEntity(ChannelDAO.getChannel().Id, id_item);
			int firstImpressionsDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoMaker.VideoType.FirstImpressions);
			// Game age in engine days, for example current_day 20 and launch day 10 give 10, which
			// falls in the 8 to 15 tier.
			float daysSinceLaunch = Game.instance.GetEngine().current_day - byid.Launch_date;
			if (daysSinceLaunch <= 8f)
			{
				if (ChannelDAO.existsHint(5L, 2L, UICommentBox.CommentHintType.Video))
				{
					return 2;
				}
			}
			else if (daysSinceLaunch <= 15f)
			{
				if (ChannelDAO.existsHint(5L, 1L, UICommentBox.CommentHintType.Video))
				{
					return 1;
				}
			}
			else if (daysSinceLaunch > 15f && ChannelDAO.existsHint(5L, -1L, UICommentBox.CommentHintType.Video))
			{
				return -1;
			}
			// Reached when the age tier had no hint, so prior videos can still yield -1.
			if (firstImpressionsDone > 0)
			{
				if (ChannelDAO.existsHint(6L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			if (numberVideosDonePerEntity > 0)
			{
				if (ChannelDAO.existsHint(7L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
		}
		else if (vType == VideoMaker.VideoType.Review)
		{
			int reviewsDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
			int gameplaysDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoMaker.VideoType.Gameplay);
			int extraVideos = ChannelDAO.GetNumberVideosDonePerEntity(ChannelDAO.getChannel().Id, id_item);
			int uncappedGameplays = gameplaysDone;
			extraVideos -= 2;
			if (extraVideos < 0)
			{
				extraVideos = 0;
			}
			// Gameplay count is capped at 2 for the "too few" test. uncappedGameplays keeps the uncapped count
			// for the ≥3 test.
			if (gameplaysDone > 2)
			{
				gameplaysDone = 2;
			}
			if (gameplaysDone < 2)
			{
				if (ChannelDAO.existsHint(8L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else if (uncappedGameplays >= 3 && ChannelDAO.existsHint(8L, 1L, UICommentBox.CommentHintType.Video))
			{
				return 1;
			}
			if (extraVideos >= 4)
			{
				if (ChannelDAO.existsHint(9L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			if (reviewsDone > 0)
			{
				if (ChannelDAO.existsHint(10L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
		}
		else if (vType == VideoMaker.VideoType.Tutorial)
		{
			// Each test on gameplays returns on a hint in either direction, so the tutorial-count
			// test below runs only when the hint for that direction is absent.
			int tutorialsDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
			int gameplaysDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoMaker.VideoType.Gameplay);
			if (gameplaysDone < 3)
			{
				if (ChannelDAO.existsHint(11L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else if (ChannelDAO.existsHint(11L, 1L, UICommentBox.CommentHintType.Video))
			{
				return 1;
			}
			if (tutorialsDone < max_videos_per_item)
			{
				if (ChannelDAO.existsHint(12L, 1L, UICommentBox.CommentHintType.Video))
				{
					return 1;
				}
			}
			else if (ChannelDAO.existsHint(12L, -1L, UICommentBox.CommentHintType.Video))
			{
				return -1;
			}
		}
		else if (vType == VideoMaker.VideoType.Live_GamingWFriends)
		{
			int liveVideosDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
			if (liveVideosDone < max_videos_per_item)
			{
				if (ChannelDAO.existsHint(13L, 1L, UICommentBox.CommentHintType.Video))
				{
					return 1;
				}
			}
			else if (ChannelDAO.existsHint(13L, -1L, UICommentBox.CommentHintType.Video))
			{
				return -1;
			}
		}
		else if (vType == VideoMaker.VideoType.Proeza)
		{
			int proezasDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
			int tutorialsDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoMaker.VideoType.Tutorial);
			int gameplaysDone = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoMaker.VideoType.Gameplay);
			float daysSinceLaunch = Game.instance.GetEngine().current_day - byid.Launch_date;
			// Fewer than 30 days since launch counts against this type.
			if (daysSinceLaunch < 30f)
			{
				if (ChannelDAO.existsHint(14L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			else if (ChannelDAO.existsHint(14L, 1L, UICommentBox.CommentHintType.Video))
			{
				return 1;
			}
			if (tutorialsDone < 1)
			{
				if (ChannelDAO.existsHint(15L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			if (gameplaysDone < 3)
			{
				if (ChannelDAO.existsHint(16L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
			// Strictly greater than the cap, so a count equal to the cap is not flagged, unlike
			// the Gameplay branch, where reaching the cap is already bad.
			if (max_videos_per_item < proezasDone)
			{
				if (ChannelDAO.existsHint(17L, -1L, UICommentBox.CommentHintType.Video))
				{
					return -1;
				}
			}
		}
		else if (vType == VideoMaker.VideoType.Game_Unboxing)
		{
			// Only trending values 1, 0 and -1 are handled; any other value falls through to the
			// final 0.
			int currentTrending = GamingGameLibraryDAO.GetCurrentTrending(byid, Engine.Get().current_day);
			if (currentTrending == 1)
			{
				if (ChannelDAO.existsHint(18L, 2L, UICommentBox.CommentHintType.Video))
				{
					return 2;
				}
			}
			else if (currentTrending == 0)
			{
				if (ChannelDAO.existsHint(18L, 1L, UICommentBox.CommentHintType.Video))
				{
					return 1;
				}
			}
			else if (currentTrending == -1 && ChannelDAO.existsHint(18L, -1L, UICommentBox.CommentHintType.Video))
			{
				return -1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Computes an interest score for the current video type and game, recording each good or bad
	/// reason through videoComments.saveComment with a sign and a CommentExtraInfoType category.
	/// Types without a branch keep 100. Mathf.Lerp clamps its factor to 0..1, so each interpolation
	/// stays within its two end values, but flat penalties in some branches can drive the score
	/// below zero.
	/// </summary>
	public override float getInterestSpecific()
	{
		float result = 100f;
		long max_videos_per_item = this.vTypeDAO.Max_videos_per_item;
		if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.Gameplay)
		{
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, this.videoType);
			if (numberVideosDone < max_videos_per_item)
			{
				this.videoComments.saveComment("comment_good_too_few_gameplays_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationGameplayNum);
				// Falls from 70 toward 50 as the count nears the cap, for example 2 done with a
				// cap of 4 gives factor 0.5 and 60.
				result = Mathf.Lerp(70f, 50f, (float)numberVideosDone / max_videos_per_item);
			}
			else
			{
				this.videoComments.saveComment("comment_bad_too_much_gameplays_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationGameplayNum);
				// At or past the cap, falls from 35 to 10 across two extra videos: 5 done with a
				// cap of 4 gives factor 0.5 and 22.5, and 6 or more give 10.
				result = Mathf.Lerp(35f, 10f, (numberVideosDone - max_videos_per_item) / 2f);
			}
		}
		else if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.FirstImpressions)
		{
			int numberVideosDonePerEntity = ChannelDAO.GetNumberVideosDonePerEntity(this.data.Id_channel, (int)this.game.Id);
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, VideoMaker.VideoType.FirstImpressions);
			float daysSinceLaunch = Game.instance.GetEngine().current_day - this.game.Launch_date;
			// 100 for games up to 7 days old, falling to 10 at 22 days or more; 14.5 days gives
			// factor 0.5 and 55. The comment tier below uses separate cut-offs at 8 and 15 days.
			result = Mathf.Lerp(100f, 10f, (daysSinceLaunch - 7f) / 15f);
			if (daysSinceLaunch <= 8f)
			{
				this.videoComments.saveComment("comment_good_juego_recien_lanzado_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 2, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationFirstImpressionsGameLife);
			}
			else if (daysSinceLaunch <= 15f)
			{
				this.videoComments.saveComment("comment_medium_juego_recien_lanzado_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationFirstImpressionsGameLife);
			}
			else
			{
				this.videoComments.saveComment("comment_bad_juego_recien_lanzado_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationFirstImpressionsGameLife);
			}
			if (numberVideosDone > 0)
			{
				this.videoComments.saveComment("comment_bad_primeras_imprs_mas_videos_hechos_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationFirstImpressionsNum);
				// Each of the two penalties below subtracts 50, so a 22-day-old game with both
				// conditions scores 10 - 100 = -90.
				result -= 50f;
			}
			if (numberVideosDonePerEntity > 0)
			{
				this.videoComments.saveComment("comment_bad_primeras_imprs_otros_videos_", 1, 2, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationFirstImpressionsNumVideos);
				result -= 50f;
			}
		}
		else if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.Review)
		{
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, this.videoType);
			int gameplaysDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, VideoMaker.VideoType.Gameplay);
			int extraVideos = ChannelDAO.GetNumberVideosDonePerEntity(this.data.Id_channel, (int)this.game.Id);
			int uncappedGameplays = gameplaysDone;
			extraVideos -= 2;
			if (extraVideos < 0)
			{
				extraVideos = 0;
			}
			if (gameplaysDone > 2)
			{
				gameplaysDone = 2;
			}
			// Scores 40, 70 or 100 for 0, 1 or 2+ gameplays, minus 5 per extra video; 2 gameplays
			// and 6 videos for the game give 100 - 20 = 80, and an existing review then takes off
			// 60 more, leaving 20.
			result = 40f + (gameplaysDone * 30) - (extraVideos * 5);
			if (gameplaysDone < 2)
			{
				this.videoComments.saveComment("comment_bad_review_too_few_gameplays_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationReviewNumGameplays);
			}
			else if (uncappedGameplays >= 3)
			{
				this.videoComments.saveComment("comment_good_review_too_many_gameplays_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationReviewNumGameplays);
			}
			if (extraVideos >= 4)
			{
				this.videoComments.saveComment("comment_bad_review_too_many_videos_done_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationReviewNumVideos);
			}
			if (numberVideosDone > 0)
			{
				this.videoComments.saveComment("comment_bad_review_del_juego_ya_hecha_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationReviewNum);
				result -= 60f;
			}
		}
		else if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.Tutorial)
		{
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, this.videoType);
			int gameplaysDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, VideoMaker.VideoType.Gameplay);
			if (gameplaysDone < 3)
			{
				this.videoComments.saveComment("comment_bad_tutorial_too_few_gameplays_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationTutorialNumGameplays);
			}
			else
			{
				this.videoComments.saveComment("comment_good_tutorial_too_many_gameplays_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationTutorialNumGameplays);
			}
			if (numberVideosDone < max_videos_per_item)
			{
				this.videoComments.saveComment("comment_good_too_few_tutorials_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationTutorialNum);
				// Starts at 20 plus 20 per gameplay, using the uncapped count, and falls to 20 at
				// the cap; 3 gameplays and 0 tutorials give 80.
				result = Mathf.Lerp((20 + gameplaysDone * 20), 20f, (float)numberVideosDone / max_videos_per_item);
			}
			else
			{
				this.videoComments.saveComment("comment_bad_too_many_tutorials_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationTutorialNum);
				// Past the cap, starts at 10 plus 5 per gameplay and reaches 10 after two extra
				// tutorials.
				result = Mathf.Lerp((10 + gameplaysDone * 5), 10f, (numberVideosDone - max_videos_per_item) / 2f);
			}
		}
		else if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.Live_GamingWFriends)
		{
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, this.videoType);
			if (numberVideosDone < max_videos_per_item)
			{
				this.videoComments.saveComment("comment_good_too_few_live_gaming_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationLiveGamingWFriendsNum);
				result = Mathf.Lerp(100f, 70f, (float)numberVideosDone / max_videos_per_item);
			}
			else
			{
				this.videoComments.saveComment("comment_bad_too_many_live_gaming_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationLiveGamingWFriendsNum);
				result = Mathf.Lerp(35f, 10f, (numberVideosDone - max_videos_per_item) / 2f);
			}
		}
		else if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.Proeza)
		{
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, this.videoType);
			int tutorialsDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, VideoMaker.VideoType.Tutorial);
			int gameplaysDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, VideoMaker.VideoType.Gameplay);
			float daysSinceLaunch = Game.instance.GetEngine().current_day - this.game.Launch_date;
			// 10 at 30 days or less, rising to 100 at 120 days; 75 days gives factor 0.5 and 55.
			result = Mathf.Lerp(10f, 100f, (daysSinceLaunch - 30f) / 90f);
			if (daysSinceLaunch < 30f)
			{
				this.videoComments.saveComment("comment_bad_proeza_game_life_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationProezaGameLife);
			}
			else
			{
				this.videoComments.saveComment("comment_good_proeza_game_life_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationProezaGameLife);
			}
			// Each unmet requirement subtracts flat points: 20 for no tutorial, 20 per gameplay
			// short of 3 and 20 per Proeza over the cap. At 75 days with no tutorial and 1
			// gameplay the result is 55 - 20 - 40 = -5.
			if (tutorialsDone < 1)
			{
				result -= 20f;
				this.videoComments.saveComment("comment_bad_proeza_no_tutorials_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationProezaNumTutorials);
			}
			if (gameplaysDone < 3)
			{
				result -= ((3 - gameplaysDone) * 20);
				this.videoComments.saveComment("comment_bad_proeza_no_gameplays_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationProezaNumGameplays);
			}
			if (max_videos_per_item < numberVideosDone)
			{
				result -= ((numberVideosDone - max_videos_per_item) * 20L);
				this.videoComments.saveComment("comment_bad_too_many_proeza_", 1, 1, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationProezaNum);
			}
		}
		else if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.Game_Unboxing)
		{
			// Rating / 10 is the interpolation factor within each trending band, so a trending
			// game rated 6 scores 75 + 0.6 × 25 = 90; neutral games span 50 to 75 and past ones 0
			// to 25.
			int currentTrending = GamingGameLibraryDAO.GetCurrentTrending(this.game, Engine.Get().current_day);
			if (currentTrending == 1)
			{
				result = Mathf.Lerp(75f, 100f, this.game.Rating / 10f);
				this.videoComments.saveComment("comment_good_unboxing_juego_trending_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 2, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationGameUnboxingTrending);
			}
			else if (currentTrending == 0)
			{
				result = Mathf.Lerp(50f, 75f, this.game.Rating / 10f);
				this.videoComments.saveComment("comment_medium_unboxing_juego_pse_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationGameUnboxingTrending);
			}
			else if (currentTrending == -1)
			{
				result = Mathf.Lerp(0f, 25f, this.game.Rating / 10f);
				this.videoComments.saveComment("comment_bad_unboxing_juego_pasado_", 1, 3, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.VideoTypeAdecuationGameUnboxingTrending);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the game's genre id as the filter when a game is set and the video type's
	/// Channel_type is not -1, otherwise 0.
	/// </summary>
	public override int getChannelSpecificFilter()
	{
		if (this.game != null && this.vTypeDAO.Channel_type != -1L)
		{
			return (int)this.game.Id_genre;
		}
		return 0;
	}

	protected override void setVideoCompanyRewards()
	{
		// Without a game, the error is logged and no company action is recorded.
		if (this.game == null)
		{
			Debug.LogError("ESTAMOS EN CANAL DE GAMING Y VIDEOMAKER NO TIENE GAME???");
			return;
		}
		// Credits the recording to the game's company.
		CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RecordVideo, (int)this.game.Id_company);
	}

	/// <summary>
	/// Copies the four audience targets of the game's genre into data; requires game to be set, and
	/// the genre lookup result is used without a null test.
	/// </summary>
	public override void loadTarget()
	{
		DAO.Gaming_genre byid = DAO.DAOExcel.Gaming_genre.getByid(this.game.Id_genre);
		this.data.Target_knowledge_entertainment = byid.Target_know_entertain;
		this.data.Target_serious_humour = byid.Target_serious_humor;
		this.data.Target_age = byid.Target_age;
		this.data.Target_sex = byid.Target_sex;
	}

	public override void loadBaseTrending(float current_time)
	{
		// Reloads the game by id so the trending, hype and rating read below are current.
		this.game = DAO.DAOExcel.Gaming_game.getByid(this.game.Id);
		DAO.Gaming_platform platformById = DAO.DAOExcel.Gaming_platform.getByid(this.game.Id_platform);
		float gameTrend = this.game.Trending_current;
		// Within 3 days of launch, the game trend is averaged with hype × 10, afterwards with
		// rating × 10; trending 60 and rating 8 give (60 + 80) / 2 = 70.
		if (current_time < this.game.Launch_date + 3f)
		{
			gameTrend += this.game.Hype * 10f;
			gameTrend /= 2f;
		}
		else
		{
			gameTrend += this.game.Rating * 10f;
			gameTrend /= 2f;
		}
		this.data.Starting_trending_1 = (long)gameTrend;
		// Console trending is scaled by 100 and truncated; generateTrendingComments compares it
		// with 90 and 50 and compares Starting_trending_1 with 75 and 25.
		this.data.Starting_trending_2 = (long)(GamingGameLibraryDAO.getConsoleTrending(platformById, current_time) * 100f);
	}

	/// <summary>
	/// Multiplies the game's trending by its platform's trending, then weights it by interest from
	/// 30% at 0 to 100% at 100; trending 80, console 0.9 and interest 50 give 72 × 0.65 = 46.8.
	/// Returns 50 when the game or its platform is missing.
	/// </summary>
	public override float loadSpecificTrending(float current_date)
	{
		if (this.game != null)
		{
			DAO.Gaming_platform platformById = GamingPlatformDAO.GetPlatformById(this.game.Id_platform);
			if (platformById != null)
			{
				float trendScore = 0f;
				trendScore = this.game.Trending_current * GamingGameLibraryDAO.getConsoleTrending(platformById, current_date);
				trendScore *= 0.3f + 0.7f * (this.data.Interest / 100f);
				return trendScore;
			}
		}
		return 50f;
	}

	/// <summary>
	/// With the Viciadillo talent unlocked, adds 5% per existing video of this type on this game,
	/// capped at 20%: 3 videos give 1.15 and 4 or more give 1.2. Otherwise 1.
	/// </summary>
	public override float GetModifyPercentTalent()
	{
		if (this.game != null && this.vTypeDAO.Channel_type != -1L && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Viciadillo))
		{
			int numberVideosDone = ChannelDAO.GetNumberVideosDone(this.data.Id_channel, (int)this.game.Id, this.videoType);
			int bonusPercent = Mathf.Min(numberVideosDone * 5, 20);
			return (bonusPercent + 100f) / 100f;
		}
		return 1f;
	}

	/// <summary>
	/// Reloads the game from Extra_id, adds views / 1,000,000 to its trending clamped to 0..100,
	/// and adds the same unclamped gain to Trending_date_change; 2.5 million views add 2.5.
	/// </summary>
	public override void RetroAlimentarTrending()
	{
		this.game = DAO.DAOExcel.Gaming_game.getByid(this.data.Extra_id);
		float trendGain = this.data.Views / 1000000f;
		this.game.Trending_current += trendGain;
		this.game.Trending_current = Mathf.Clamp(this.game.Trending_current, 0f, 100f);
		this.game.Trending_date_change += trendGain;
		if (this.vTypeDAO.Id == (long)VideoMaker.VideoType.Review)
		{
			// Reviews also move the rating by (PercentualScore - 0.5) × gain × 2, truncated toward
			// zero: score 0.9 with gain 2.5 adds 2, while any change smaller than 1 in size adds
			// nothing. The rating is then clamped to 0..10 before saving.
			float ratingChange = (this.PercentualScore - 0.5f) * trendGain * 2f;
			this.game.Rating += (long)ratingChange;
			this.game.Rating = (long)Mathf.Clamp((int)this.game.Rating, 0, 10);
		}
		this.game.Save();
	}

	/// <summary>
	/// Genre ids 7, 9, 5, 8, 12 and 11 scale by the Casual talent value and ids 2, 1, 4, 10, 6 and
	/// 3 by the Hardcore one, as (100 + value) / 100, so a value of 15 gives 1.15. Any other genre
	/// gives 1.
	/// </summary>
	public override float CalculeTalentLikeModifier()
	{
		float result = 1f;
		if (this.game.Id_genre == 7L || this.game.Id_genre == 9L || this.game.Id_genre == 5L || this.game.Id_genre == 8L || this.game.Id_genre == 12L || this.game.Id_genre == 11L)
		{
			result = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Casual)) / 100f;
		}
		else if ((long)this.game.Id_genre == 2L || (long)this.game.Id_genre == 1L || (long)this.game.Id_genre == 4L || (long)this.game.Id_genre == 10L || (long)this.game.Id_genre == 6L || (long)this.game.Id_genre == 3L)
		{
			result = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Hardcore)) / 100f;
		}
		return result;
	}

	/// <summary>
	/// The three comment generators below use the localized video type name and the game name, tag
	/// the comment with no extra-info category, and pass a sign of -1 or 1; each needs game to be
	/// set.
	/// </summary>
	public override void generateBadInterestComment()
	{
		this.videoComments.saveComment("comment_bad_interest_", 1, 8, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.None);
	}

	public override void generateGoodInterestComment()
	{
		this.videoComments.saveComment("comment_good_interest_", 1, 8, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, 1, -1L, VideoComments.CommentExtraInfoType.None);
	}

	public override void generateTooMuchVideosComment()
	{
		this.videoComments.saveComment("comment_bad_number_videos_music_", 1, 8, LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(this.videoType), LocaleManager.TERM.NULL), this.game.Name, string.Empty, -1, -1L, VideoComments.CommentExtraInfoType.None);
	}

	/// <summary>
	/// Comments only on values outside the middle bands: console trending above 90 or below 50, and
	/// game trending above 75 or below 25. The values are the ones loadBaseTrending stored.
	/// </summary>
	public override void generateTrendingComments()
	{
		// Falls back to "video" for the game comments when no game is set; the console comments
		// still read this.game.Id_platform.
		string artist_song = "video";
		if (this.game != null)
		{
			artist_song = this.game.Name;
		}
		if (this.data.Starting_trending_2 > 90L)
		{
			this.videoComments.saveComment("comment_gaming_console_trending", 0, 0, GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(this.game.Id_platform)), string.Empty, string.Empty, 1, 0L, VideoComments.CommentExtraInfoType.None);
		}
		else if (this.data.Starting_trending_2 < 50L)
		{
			this.videoComments.saveComment("comment_gaming_console_not_trending", 0, 0, GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(this.game.Id_platform)), string.Empty, string.Empty, -1, 0L, VideoComments.CommentExtraInfoType.None);
		}
		if (this.data.Starting_trending_1 > 75L)
		{
			this.videoComments.saveComment("comment_gaming_game_trending", 0, 0, artist_song, string.Empty, string.Empty, 1, 0L, VideoComments.CommentExtraInfoType.None);
		}
		else if (this.data.Starting_trending_1 < 25L)
		{
			this.videoComments.saveComment("comment_gaming_game_not_trending", 0, 0, artist_song, string.Empty, string.Empty, -1, 0L, VideoComments.CommentExtraInfoType.None);
		}
	}


	public override void generateSpecificComments()
	{
	}

	/// <summary>
	/// FirstImpressions, Review and Game_Unboxing scale by the Lavia talent, Gameplay, Tutorial and
	/// Proeza by EasterEgg, and Live_GamingWFriends by Patino, each as (100 + value) / 100; other
	/// types give 1.
	/// </summary>
	public override float CalculeTalentSubsModifier()
	{
		float result = 1f;
		if (this.videoType == VideoMaker.VideoType.FirstImpressions || this.videoType == VideoMaker.VideoType.Review || this.videoType == VideoMaker.VideoType.Game_Unboxing)
		{
			result = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Lavia)) / 100f;
		}
		else if (this.videoType == VideoMaker.VideoType.Gameplay || this.videoType == VideoMaker.VideoType.Tutorial || this.videoType == VideoMaker.VideoType.Proeza)
		{
			result = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.EasterEgg)) / 100f;
		}
		else if (this.videoType == VideoMaker.VideoType.Live_GamingWFriends)
		{
			result = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Patino)) / 100f;
		}
		return result;
	}

	/// <summary>
	/// Shows the game's genre sprite, or null when no game is set.
	/// </summary>
	public override Sprite getItemIconSpecific()
	{
		if (this.game != null)
		{
			return GamingGameLibraryDAO.GetGenereSprite(this.game.Id_genre);
		}
		return null;
	}
}
