/*
 * Models a music-channel video by tying a song, one or two instruments and a genre id to the
 * stored video record. It then scores the video's interest, starting trending and skill gain, and
 * saves audience comments along the way. The constructor fills the record's extra ids (song,
 * instrument, genre) and derives audience targets from the genre. LoadSpecific restores the song
 * and instruments from those ids, and SaveSpecific stores the second instrument as the
 * collaborator id. Interest depends on the video type and on how many videos of the same song,
 * genre or instrument the channel has already made. RetroAlimentarTrending spends the video's
 * views against the song licence and feeds the views back into the song's trending.
 */
using UnityEngine;
using DAO;
using System.Collections.Generic;
using System.Linq;

public sealed class VideoMakerMusic : VideoMaker {

	/// <summary>
	/// Song the video is built around. It may be null for music lessons, and the trending methods
	/// reload it from storage so that its current trending is used.
	/// </summary>
	public Music_song song;
	/// <summary>
	/// Main instrument. Its family selects the youtuber skill record and the lesson techniques, and
	/// its id is stored in data.Extra_id2.
	/// </summary>
	public Instrument_data instrument;
	/// <summary>
	/// Second instrument. SaveSpecific persists it through data.Collaborator_extra and LoadSpecific
	/// restores it from there.
	/// </summary>
	public Instrument_data instrument2;
	/// <summary>
	/// Lesson technique number set through setTacticNum. It is read when a music lesson is scored
	/// and is recorded as done in finishPublish.
	/// </summary>
	int tacticNum;

	/// <summary>
	/// Interest returned unchanged for Concert videos. This class only reads it, so it has to be
	/// assigned from outside before getInterestSpecific runs.
	/// </summary>
	public float LiveConcertInterest;
    public VideoMakerMusic() { }
    public VideoMakerMusic(VideoType vType, int id_chanel, long yt_id) : base(vType, id_chanel, yt_id)
    {
    }
    /// <summary>
    /// Fills the record for a new video: Extra_id holds the song id (only when a song is given),
    /// Extra_id2 the instrument id and Extra_id3 the genre as an int. loadTarget must run after
    /// Extra_id3 is set because it reads the genre from it. The comments helper is created last so
    /// it receives the filled record.
    /// </summary>
    public VideoMakerMusic(VideoType vType, int id_chanel, long yt_id, Music_song _song, Instrument_data _instrument, MusicLibraryDAO.MusicSongGenre _genre) : this(vType, id_chanel, yt_id)
    {

        channelType = ChannelDAO.ChannelType.Music;
        song = _song;
        if(song!=null)
            data.Extra_id = song.Id;
        instrument = _instrument;
		status = EState.None;
		
        data.Extra_id2 = instrument.Id;
		data.Extra_id3 = (int) _genre;
		loadTarget ();
		data.Id_youtuber = yt_id;
		youtuber = YoutuberDAO.GetYoutuber (data.Id_youtuber);
        
        videoComments = new VideoComments (data);
	}
	
	/// <summary>
	/// Must be called before interest scoring and publishing of a Music_Lessons video, since both
	/// read tacticNum.
	/// </summary>
	public void setTacticNum(int _tacticNum){
        tacticNum = _tacticNum;
	}

    /// <summary>
    /// Only the second instrument needs extra persisting; when it is null the collaborator field is
    /// left untouched.
    /// </summary>
    public override void SaveSpecific()
    {
        if (instrument2 != null)
            data.Collaborator_extra = instrument2.Id;
    }

    /// <summary>
    /// Chequeamos si ha acabado la licencia de la cancion, si ha acabado creamos un rápido y fácil strike
    /// </summary>
	public void checkLicenceEnded(){

        if (song != null && song.Composed == 0)
        {
            
            Music_song_owned songOwned = MusicSongsOwnedDAO.GetSongOwnedById((int)song.Id);
            if (songOwned != null && songOwned.Remaining_views <= 0)
            {
                data.Copyright = (long)CopyrightLevel.Third;
                if (ChannelDAO.num_strikes < 3 && data.Strike == 0)
                {
                    ChannelDAO.num_strikes++;
                    data.Strike = 1;
                    data.Strike_fixed = 0;
                }
            }
        }
	}

    public override void LoadSpecific()
    {
        // Ids of 0 or less mean the field was never filled, so the matching reference keeps its
        // current value.
        if (data.Extra_id > 0)
            song = Music_song.getByid(data.Extra_id);
        if (data.Extra_id2 > 0)
            instrument = Instrument_data.getByid(data.Extra_id2);
        if (data.Collaborator_extra > 0)
            instrument2 = Instrument_data.getByid(data.Collaborator_extra);
    }
    /// <summary>
    /// Returns a multiplier below 1 when the channel repeats itself with this video type. Genre
    /// repeats are checked first and take precedence over instrument repeats. For genre, 1 earlier
    /// video gives 0.3, 2 give Lerp(0.3,0.05,1/3)≈0.217, and 4 or more give 0.05 because Mathf.Lerp
    /// clamps t. Instrument repeats need at least 2 earlier videos: 2 give 0.3, 3 give 0.175, 4 or
    /// more give 0.05. Each penalty also saves a negative comment.
    /// </summary>
    float applyFactorRepeatInstrumentOrGenre()
    {
        long numVideosSameGenre = ChannelDAO.GetNumberVideosSameExtraID(song.Id, videoType, data.Extra_id3, "3");
        long numVideosSameInstrument = ChannelDAO.GetNumberVideosSameExtraID(song.Id, videoType, data.Extra_id2, "2");

        float multiplier = 1;

        if (numVideosSameGenre >= 1)
        {
            multiplier = Mathf.Lerp(.3f, .05f, (numVideosSameGenre - 1) / 3.0f);
            videoComments.saveComment("comment_music_bad_genre_repeat_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)data.Extra_id3), "", -1);
        }
        else if (numVideosSameInstrument >= 2)
        {
            multiplier = Mathf.Lerp(.3f, .05f, (numVideosSameInstrument - 2) / 2.0f);
            videoComments.saveComment("comment_music_bad_instrument_repeat_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id), "", -1);
        }
        return multiplier;
    }
    /// <summary>
    /// Returns 1 if adequate, -1 if not and 0 if in middle
    /// </summary>
    public static int getVideoComboAdequation( VideoType vType, long id_item)
    {
        // Rates a planned video type against an item by comparing the current channel's count of
        // such videos with the type's Max_videos_per_item. A non-zero rating is returned only when
        // the matching hint exists in ChannelDAO.existsHint. Lessons, concerts, unknown songs and
        // other types return 0.
        long max = GetVideoTypeDAO(vType).Max_videos_per_item;
        if (vType == VideoType.Cover)
        {
            int numVideosMade = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
            if (numVideosMade < max)
            {
                if (ChannelDAO.existsHint(19, 1, UICommentBox.CommentHintType.Video)) // Comment Cover not enough
                    return 1;
            }
            else if (ChannelDAO.existsHint(19, -1, UICommentBox.CommentHintType.Video)) // Comment Cover too much
                return -1;
        }
        else if (vType == VideoType.OriginalSong)
        {
            Music_song song = Music_song.getByid(id_item);
            if (song == null)
            {
                return 0;
            }
            int numVideosMade = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, VideoType.OriginalSong);
            if (max > numVideosMade)
            {
                // Below the cap, an original song is rated adequate only when its Trending_start
                // is at least 50.
                if (song.Trending_start >= 50.0f && ChannelDAO.existsHint(20, 1, UICommentBox.CommentHintType.Video))      // Comment Original Song not enough
                    return 1;
            }
            else if(ChannelDAO.existsHint(20, -1, UICommentBox.CommentHintType.Video))  // Comment Original Song too much
                return -1;
        }
        else if (vType == VideoType.Music_Lessons || vType == VideoType.Concert)
        {
        }
        else if (vType == VideoType.VideoClip)
        {
            int numVideosMade = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
            // Video clips can only be rated -1, once the cap is reached.
            if (max <= numVideosMade && ChannelDAO.existsHint(21, -1, UICommentBox.CommentHintType.Video))      //  Comment Video Clip too much
                return -1;
        }
        else if (vType == VideoType.Duet)
        {
            int numVideosMade = ChannelDAO.GetNumberVideosDone(ChannelDAO.getChannel().Id, id_item, vType);
            if (numVideosMade < max)
            {
                if (ChannelDAO.existsHint(22, 1, UICommentBox.CommentHintType.Video))//  Comment Duet not enough
                    return 1;
            }
            else if (ChannelDAO.existsHint(22, -1, UICommentBox.CommentHintType.Video))//  Comment Duet too much
                return -1;
        }
        return 0;
    }
    public override float getInterestSpecific()
    {
        // Returns an interest score per video type and saves explanatory comments as it goes. For
        // the counted types, the score falls as the channel's count of same-song videos rises.
        // Below the cap it interpolates between two high values; at or above the cap it drops from
        // a low value over the next two videos. The repeat multiplier is applied afterwards.
        float interest = 100;
        // Despite its name, this is the per-item cap of whatever type this video is, and every
        // counted branch uses it.
        long maxOriginalSongs = vTypeDAO.Max_videos_per_item;
       
        if (vTypeDAO.Id == (int)VideoType.Cover) // INTERES DE COVER
        {
            int covers = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)song.Id, videoType);
            if (covers < maxOriginalSongs)
            {
                videoComments.saveComment("comment_good_too_few_covers_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", 1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationCoverNum);
                // Example: with a cap of 4 and 2 earlier covers, the score is Lerp(70,50,0.5) =
                // 60.
                interest = Mathf.Lerp(70, 50, (float)covers / (float)maxOriginalSongs);
            }
            else
            {
                videoComments.saveComment("comment_bad_too_much_covers_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationCoverNum);
                // Past the cap, being equal to it gives 35, one more video gives 22.5, and two or
                // more give 10.
                interest = Mathf.Lerp(35, 10, ((float)covers - (float)maxOriginalSongs) / 2.0f);
            }
            interest *= applyFactorRepeatInstrumentOrGenre();
            // A cover played in the song's own genre gets +15, added after the repeat multiplier.
            if (song.Id_genre == data.Extra_id3)
                interest += 15;
        }
        else if (vTypeDAO.Id == (int)VideoType.OriginalSong) // INTERES DE ORIGINAL SONG
        {
            int originalSongs = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)song.Id, VideoType.OriginalSong);
            if(maxOriginalSongs > originalSongs)
            {
                if (song.Trending_start >= 50)
                    videoComments.saveComment("comment_good_interest_music_", 1, 8, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", 1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationOriginalSongNum);
                else
                    videoComments.saveComment("comment_unknown_original_song_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1);
                // Example: with a cap of 2 and 1 earlier video, the score is Lerp(80,65,0.5) =
                // 72.5, whatever comment was chosen above.
                interest = Mathf.Lerp(80, 65, (float)originalSongs / (float)maxOriginalSongs);
            }
            else
            {
                videoComments.saveComment("comment_bad_interest_music_", 1, 8, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationOriginalSongNum);
                interest = Mathf.Lerp(45, 10, ((float)originalSongs - (float)maxOriginalSongs) / 2.0f);
            }
            interest *= applyFactorRepeatInstrumentOrGenre();
        }
        else if (vTypeDAO.Id == (int)VideoType.Music_Lessons) // INTERES DE LECCION
        {
            // Lesson interest starts from a base of 0. A result under 60 selects the negative
            // advanced-technique comment unless this is the first technique.
            interest = calculateInterestMusicLesson(tacticNum, 0);
            string instrumentName = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id);
            string tacticNumber = LocaleManager.getLiteral(string.Format("tecnica_{0}_{1}", (InstrumentDAO.InstrumentFamilyType)instrument.Instrument_family, tacticNum));
            if (tacticNum == (int)InstrumentDAO.TacticNum.First)
                videoComments.saveComment("comment_music_lesson_principiante_", 1, 3, instrumentName, tacticNumber, "", 1);
            else if(interest < 60)
                videoComments.saveComment("comment_music_lesson_bad_avanzado_", 1, 3, instrumentName, tacticNumber, "", -1);
            else
                videoComments.saveComment("comment_music_lesson_good_avanzado_", 1, 3, instrumentName, tacticNumber, "", 1);
        }
        else if (vTypeDAO.Id == (int)VideoType.VideoClip) // INTERES DE VIDEOCLIP
        {
            int videoClips = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)song.Id, videoType);
            long croma = data.Croma;
            float[] scoreCroma = { 30, 70, 70, 80, 80, 90 };
            // Chroma is clamped to 0..5, the array length minus one. Below the cap, chroma 0
            // scores 30 and any other level scores 100; over the cap, a clip scores a flat 10.
            croma = (int)Mathf.Clamp((int)croma, 0, scoreCroma.Length-1);

            if (maxOriginalSongs > videoClips)
            {
                if(croma == 0)
                    videoComments.saveComment("comment_bad_videoclip_no_chroma_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1);
                else
                    videoComments.saveComment("comment_good_videoclip_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", 1);
                if (croma > 0)
                    interest = 100;
                else
                    interest = 30;
            }
            else
            {
                videoComments.saveComment("comment_bad_videoclip_repeated_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationVideoclipNum);
                interest = 10;
            }
        }
        else if (vTypeDAO.Id == (int)VideoType.Concert) // INTERES DE CONCIERTO
        {
            interest = LiveConcertInterest;
        }
        else if (vTypeDAO.Id == (int)VideoType.Duet) // INTERES DE DUET
        {
            // The collaborator's ranking comes from the in-progress video with the same id.
            // Without one, ranking 51 is assumed, which yields no bonus.
            VideoMaker videoInProgress = Engine.Get().GetVideoInProgressByID(data.Id);
            int ranking = 51;
            if (videoInProgress != null && videoInProgress.collaborator != null)
                ranking = YoutuberDAO.GetRanking(videoInProgress.collaborator.data);
            // Rank 1 adds 50, and rank 51 or worse adds nothing.
            float rankingBonus = (51f - ranking);
            if (rankingBonus < 0)
                rankingBonus = 0;
            float rankInterest;
            int duets = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)song.Id, videoType);
            if (duets < maxOriginalSongs)
            {
                videoComments.saveComment("comment_good_too_few_duets_", 1, 1, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", 1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationDuetNum);
                rankInterest = Mathf.Lerp(100, 70, (float)duets / (float)maxOriginalSongs);
            }
            else
            {
                videoComments.saveComment("comment_bad_too_much_dues_", 1, 1, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1, -1, VideoComments.CommentExtraInfoType.VideoTypeAdecuationDuetNum);
                rankInterest = Mathf.Lerp(35, 10, ((float)duets - (float)maxOriginalSongs) / 2.0f);
            }
            // Example: rank 11, no earlier duets and a cap of 2 give rankInterest 100, so interest
            // is 100/2 + 40 = 90 before the repeat multiplier.
            interest = (rankInterest / 2.0f) + rankingBonus;
            interest *= applyFactorRepeatInstrumentOrGenre();
        }
        return interest;
    }
    float calculateInterestMusicLesson(int tacticNumber, float interestRec)
    {
        // Recursive. Reaching TacticNum.First returns the accumulated value plus 60. Otherwise
        // every technique number from tacticNum-1 down to 1 must already be recorded for the
        // instrument family, or a value from MathFuncs.RandomRange(10, 20) is returned. If the
        // most recently recorded entry is tacticNum-1, the method recurses one technique lower and
        // adds 10; otherwise it returns 60. The loop and the last-entry check read the field
        // tacticNum, not the parameter.
        if (tacticNumber == (int)InstrumentDAO.TacticNum.First)
            return interestRec + 60;
        
        List<Video_instrument_tactic> itt = InstrumentDAO.getInstrumentTacticsRecorded((int)instrument.Instrument_family);
        for (int i = (tacticNum - 1); i > 0; i--)
        {
            var t = itt.Find(tac => tac.Tecnica_num == i);
            if (t == null)
                return MathFuncs.RandomRange(10, 20);
        }
        var lastTactic = itt.Last();
        if (lastTactic.Tecnica_num == tacticNum - 1)
            return calculateInterestMusicLesson(tacticNumber - 1, interestRec + 10);
        else
            return 60;
    }
    
    public override int getChannelSpecificFilter()
    {
        // The filter is the instrument family, and is non-zero only when an instrument is set and
        // the type's Channel_type is not -1.
        if (instrument != null && vTypeDAO.Channel_type != -1)
        {
            return (int)instrument.Instrument_family;
        }
        return 0;
    }

    protected override void setVideoCompanyRewards()
    {
        // Music lessons may lack a song and return without an error log.
        if (song == null)
        {
            if (vTypeDAO.Id != (int)VideoType.Music_Lessons)
                Debug.LogError("ESTAMOS EN CANAL DE MUSIC Y VIDEOMAKER NO TIENE SONG???");
            return;
        }

        // Only bought songs credit a recording action to the song's record company.
        if (song.Composed == 0)
        {
            CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RecordVideo,(int)song.Id_company_discografica);
        }
    }
    /// <summary>
    /// Calcula ganancia para la skill, para video de instrumento
    /// </summary>
    public float getSkillIncrementInstrument()
    {
        // Returns the skill gain for the main instrument's family, or 0 when the youtuber has no
        // skill record for it.
        Youtuber_skill yt_skill = YoutuberSkillDAO.getYoutuberSkill((int)data.Id_youtuber, (int)instrument.Instrument_family);
        if (yt_skill != null)
        {
            float adecuation = 1.0f;
            adecuation += InstrumentDAO.GetGenreAdecuation(instrument, data.Extra_id3);
            float startAmount = yt_skill.Skill_amount;
            float housecap = YoutuberSkillDAO.getSkillHouseCap();
            // A house cap of 0 is treated as 1. The effective cap is the lower of the house cap
            // and the skill's own cap.
            if (housecap == 0)
                housecap = 1;
            float skillCap = yt_skill.Skill_cap;
            if (housecap < skillCap)
                skillCap = housecap;
            // Genre adequacy plus 1, divided by 6 and doubled, scales the base factor. For
            // example, adequacy 2 gives 3/6*2 = 1, so the gain equals
            // getSkillIncrementFactor(startAmount).
            float increase = getSkillIncrementFactor(startAmount) * (adecuation / 6.0f) * 2;
            // The gain is trimmed so that amount plus gain never exceeds the cap, and it is 0 once
            // the amount reaches the cap. For example, amount 8, cap 10 and raw gain 5 give 2.
            if (increase + startAmount > skillCap)
            {
                if (startAmount >= skillCap)
                    increase = 0;
                else
                    increase = skillCap - startAmount;
            }
            return increase;
        }
        return 0;

    }

    public override void finishPublish(float current_time)
    {
        base.finishPublish(current_time);
        if(videoType == VideoType.Music_Lessons)
        {
            // Records the technique as done for the family; calculateInterestMusicLesson checks
            // these records for later lessons.
            InstrumentDAO.insertInstrumentTacticRecorded((int)instrument.Instrument_family, tacticNum);
        }
    }

    public override void loadTarget ()
	{
		// Audience targets come from the Gaming_genre row whose id equals the stored genre id
		// Extra_id3.
		Gaming_genre lg = Gaming_genre.getByid (data.Extra_id3);
		data.Target_knowledge_entertainment = lg.Target_know_entertain;
		data.Target_serious_humour = lg.Target_serious_humor;
		data.Target_age = lg.Target_age;
		data.Target_sex = lg.Target_sex;

	}
    public override void loadBaseTrending(float current_time = 0)
    {
        // Starting_trending_1 is driven by the song and Starting_trending_2 by the instrument. For
        // non-lessons the song is reloaded and the value is (current trending + 30 + rating*7)/2;
        // for example, trending 50 and rating 4 give (50+30+28)/2 = 54. Lessons keep 100.
        float start_trending = 100;
        if (videoType != VideoType.Music_Lessons)
        {
            song = Music_song.getByid(song.Id);
            start_trending = song.Trending_current;
            start_trending += 30 + song.Rating*10 * .7f;
			start_trending /= 2;
        }
        data.Starting_trending_1 = (long)start_trending;
        instrument = Instrument_data.getByid(instrument.Id);
        if (videoType == VideoType.Music_Lessons)
        {
            // Lessons use the raw skill amount of the current youtuber for the instrument family.
            var genreFactor = YoutuberSkillDAO.getYoutuberSkill(Engine.Get().youtuber.GetID(),(int)instrument.Instrument_family).Skill_amount;
            data.Starting_trending_2 = (long)genreFactor;
        }
        else
        {
            // Other types blend 70% of genre adequacy times 20 with 30% of skill as a percentage
            // of the house cap. For example, adequacy 3 gives 60 and skill at half the cap gives
            // 50, so the result is 42 + 15 = 57.
            var genreFactor = (long)(InstrumentDAO.GetGenreAdecuation(instrument, data.Extra_id3)*20);
            var yt_skill = YoutuberSkillDAO.getYoutuberSkill(Engine.Get().youtuber.GetID(), (int)instrument.Instrument_family).Skill_amount;
            float housecap = YoutuberSkillDAO.getSkillHouseCap();
            if (housecap == 0)
                housecap = 1;
            // Mathf.Clamp takes (value, min, max), so the skill as a percentage of the cap is
            // passed first as the value. Mind this order when editing.
            yt_skill = Mathf.Clamp((yt_skill / housecap) * 100, 0, 100);
            data.Starting_trending_2 = (long)(.7f * genreFactor + .3f * yt_skill);
        }
    }
    public override float loadSpecificTrending(float current_date)
    {
        // Scales the song's current trending by 0.3 + 0.7*Interest/100, so interest 0 keeps 30%
        // and interest 100 keeps all of it. For example, trending 60 at interest 50 gives 39.
        // Lessons and non-music channels start from 100.
        float start_trending = 100;
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music && videoType != VideoType.Music_Lessons)
        {
            song = Music_song.getByid(song.Id);
            start_trending = song.Trending_current;
        }
        start_trending *= .3f + .7f*(data.Interest/100f);
        return start_trending;
    }

    public override float GetModifyPercentTalent()
    {
        float modifier_mastro_instrumental = YoutuberSkillDAO.getYoutuberSkill(Engine.Get().youtuber.GetID(), (int)instrument.Instrument_family).Skill_amount;
        float housecap = YoutuberSkillDAO.getSkillHouseCap();

        if (housecap == 0)
            housecap = 1;
        // The talent bonus applies only when skill reaches the house cap, that is 100 after
        // clamping. It returns 1 plus the MastroInstrumental talent value divided by 100;
        // otherwise it returns 1.
        modifier_mastro_instrumental = Mathf.Clamp((modifier_mastro_instrumental / housecap) * 100, 0, 100);
        if (modifier_mastro_instrumental >= 100)
            return 1f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.MastroInstrumental) / 100;
        else
            return 1f;
    }

    public override void RetroAlimentarTrending()
    {
        // Licence views are charged before the song is reloaded and its trending is raised.
        CheckSongViews();

        if(song!=null)
		{
			song = MusicLibraryDAO.GetSongForID(song.Id);
			if(song!=null)
			{
				// Each million views adds 1 trending point, so 250,000 views add 0.25.
				// Trending_current is clamped to 0..100, but Trending_date_change receives the
				// same amount unclamped.
				float mod_trending = data.Views*1.0f/1000000.0f;
				song.Trending_current+=mod_trending;
				song.Trending_current = Mathf.Clamp(song.Trending_current,0,100);
				song.Trending_date_change+=mod_trending;	
				song.Save();
			}
		}
    }

    void CheckSongViews()
    {
        // Chequear licencia
        if (song != null && data != null)
        {
            // Subtracts this video's views from the owned song's remaining licence views and saves
            // the owned record.
            Music_song_owned songOwned = MusicSongsOwnedDAO.GetSongOwnedById((int)song.Id);
            if (songOwned == null)
            {
                if (vTypeDAO.Id != (int)VideoType.Music_Lessons)
                    Debug.LogError("HEMOS HECHO UN VIDEO DE UNA CANCION QUE NO TENEMOS");
            }
            else
            {
                songOwned.Remaining_views -= data.Views;
                if (songOwned.Remaining_views <= 0 && song.Composed == 0)
                {
                    int songsMonthOwned = (int)MusicLibraryDAO.getRoyaltyData((int)songOwned.Id_royalty).Views;    
                    float ratio_insta_strike = Mathf.Abs((float)songOwned.Remaining_views / (float)songsMonthOwned);
                    if (ChannelDAO.num_strikes < 3)
                    {
                        // The channel counter rises only for a video without a strike, but the
                        // strike data is refreshed and saved each time. The remaining views are
                        // then floored at 0.
                        if (data.Strike == 0)
                            ChannelDAO.num_strikes++;
                        data.Strike = 1;
                        data.Copyright = (long)Mathf.Clamp(ratio_insta_strike, (float)CopyrightLevel.Licence, (float)CopyrightLevel.Third);
                        data.Strike_fixed = 0;
                        data.Save();
                    }
                    songOwned.Remaining_views = 0;
                }
                songOwned.Save();
            }
        }
        else
        {
            if(song == null && vTypeDAO.Id != (int)VideoType.Music_Lessons)
                Debug.LogError("ALERT!!! Video ended and SONG is NULL");
            if(data == null)
                Debug.LogError("ALERT!!! Video ended and DATA is NULL");
        }
    }
    public override float CalculeTalentLikeModifier()
    {
        float modifier = 1f;
        // Concerts and video clips get the Performance talent as a percentage bonus on likes; for
        // example, a value of 20 gives 1.2.
        if (videoType == VideoType.Concert || videoType == VideoType.VideoClip)
            modifier = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Performance)) / 100f;
        return modifier;
    }
    public override void generateGoodInterestComment()
    {
        if (song == null)
            return;
        // Original songs are skipped because getInterestSpecific already saves their interest
        // comments.
        if (vTypeDAO.Id == (long)VideoType.OriginalSong)
            return;

        videoComments.saveComment("comment_good_interest_music_", 1, 8, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", 1);
    }
    public override void generateBadInterestComment()
    {
        if (song == null)
            return;

        if (vTypeDAO.Id == (long)VideoType.OriginalSong)
            return;
            
        videoComments.saveComment("comment_bad_interest_music_", 1, 8, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1);
    }
    public override void generateTooMuchVideosComment()
    {
        if (song == null)
            return;
        if (vTypeDAO.Id == (long)VideoType.OriginalSong)
            return;
        videoComments.saveComment("comment_bad_number_videos_music_", 1, 8, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1);
    }
    public override void generateTrendingComments()
    {
        string name = "video";
        if (song != null)
            name = song.Name;
        
        // An instrument comment is saved when Starting_trending_2 is above 90, or below 50 once
        // the channel has at least 5 finished videos. Lessons never get a song comment.
        if (data.Starting_trending_2 > 90)
        {
            videoComments.saveComment("comment_music_instrument_trending", 0, 0, InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id),"","",1, 0);     
        }
        else if (data.Starting_trending_2 < 50 && VideoMaker.GetVideosDone((int)Engine.GetChannelType()).Count >= 5)
        {
            videoComments.saveComment("comment_music_instrument_not_trending", 0, 0, InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id), "", "", -1, 0);
        }

        if (videoType != VideoType.Music_Lessons)
        {
            if (data.Starting_trending_1 > 75)
            {
                videoComments.saveComment("comment_music_song_trending", 0, 0, name, "", "", 1, 0);
            }
            else if (data.Starting_trending_1 < 25)
            {
                videoComments.saveComment("comment_music_song_not_trending", 0, 0, name, "", "", -1, 0);
            }
        }
    }

    public override void generateSpecificComments()
    {
        if (song != null && videoType == VideoType.OriginalSong)
        {
            if (song.Rating >= 5)
                videoComments.saveComment("comment_good_original_song_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", 1);
            else
                videoComments.saveComment("comment_bad_original_song_", 1, 3, LocaleManager.getLiteral(GetVideoTypeName(videoType)), song.Name, "", -1);
        }
        if (videoType != VideoType.Music_Lessons)
        {
            // Genre adequacy is multiplied by 15: under 10 is bad, under 50 medium, and anything
            // else good. For example, adequacy 3 gives 45, which is medium.
            long genreAdecuation = InstrumentDAO.GetGenreAdecuation(instrument, data.Extra_id3) * 15;
            if (genreAdecuation < 10)
                videoComments.saveComment("comment_music_bad_instrument_adeq_", 1, 3, InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id), MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)data.Extra_id3), "", -1, -1, VideoComments.CommentExtraInfoType.InstrumentGenreAdecuation);
            else if (genreAdecuation < 50)
                videoComments.saveComment("comment_music_medium_instrument_adeq_", 1, 3, InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id), MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)data.Extra_id3), "", -1, -1, VideoComments.CommentExtraInfoType.InstrumentGenreAdecuation);
            else
                videoComments.saveComment("comment_music_good_instrument_adeq_", 1, 3, InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id), MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)data.Extra_id3), "", 1, -1, VideoComments.CommentExtraInfoType.InstrumentGenreAdecuation);
        }
    }


    public override float CalculeTalentSubsModifier()
    {
        float modifier = 1f;
        // Covers and duets use the Cantante talent, while original songs and lessons use
        // Cantautor, as percentage multipliers on subscribers. Other types get 1.
        if (videoType == VideoType.Cover || videoType == VideoType.Duet)
            modifier = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Cantante)) / 100f;
        else if (videoType == VideoType.OriginalSong || videoType == VideoType.Music_Lessons)
            modifier = (100f + Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Cantautor)) / 100f;
        return modifier;
    }

    public override Sprite getItemIconSpecific()
    {
        // The icon is the song's genre sprite, or null without a song.
        if (song != null)
            return MusicLibraryDAO.GetGenereSprite(song.Id_genre);
        return null;
    }
}
