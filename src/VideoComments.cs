/*
 * Generates and tallies viewer comments for one video. generateComments queues comments from the
 * external factor, score shares, editing puzzle result, virality and energy, then one hater
 * comment, then random comments until five are queued. It saves at most five of them with the
 * video id and returns how many of the saved ones are positive. saveComment draws and removes an
 * author from the users list and updates comment_likes, comment_dislikes and the video's view
 * count. LoadComments recounts likes and dislikes from stored comments instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VideoComments
{
    public enum CommentExtraInfoType
    {
        None,
        InstrumentGenreAdecuation,
        Utensilio1GastronomiaAdecuation,
        Utensilio2GastronomiaAdecuation,
        VideoTypeAdecuationGameplayNum,
        VideoTypeAdecuationFirstImpressionsGameLife,
        VideoTypeAdecuationFirstImpressionsNum,
        VideoTypeAdecuationFirstImpressionsNumVideos,
        VideoTypeAdecuationReviewNumGameplays,
        VideoTypeAdecuationReviewNumVideos,
        VideoTypeAdecuationReviewNum,
        VideoTypeAdecuationTutorialNumGameplays,
        VideoTypeAdecuationTutorialNum,
        VideoTypeAdecuationLiveGamingWFriendsNum,
        VideoTypeAdecuationProezaGameLife,
        VideoTypeAdecuationProezaNumTutorials,
        VideoTypeAdecuationProezaNumGameplays,
        VideoTypeAdecuationProezaNum,
        VideoTypeAdecuationGameUnboxingTrending,
        VideoTypeAdecuationCoverNum,
        VideoTypeAdecuationOriginalSongNum,
        VideoTypeAdecuationVideoclipNum,
        VideoTypeAdecuationDuetNum,
        VideoTypeAdecuationConsejoCulinarioNum,
        VideoTypeAdecuationConsejoCulinarioNumRecetas,
        VideoTypeAdecuationRecetaNum,
        VideoTypeAdecuationRecetaNumVideos,
        VideoTypeAdecuationKyarabenNum,
        VideoTypeAdecuationKyarabenNumVideos,
        VideoTypeAdecuationSpeedCookNum,
        VideoTypeAdecuationSpeedCookNumVideos,
        VideoTypeAdecuationMenuDegustacionNum,
        VideoTypeAdecuationMenuDegustacionNumVideos,
        VideoTypeAdecuationMenuDegustacionNumCulinarios,
        VideoTypeAdecuationMenuDegustacionNumRecetas,
        VideoTypeAdecuationCocinandoConNum,
    }

    /// <summary>
    /// Comments queued in memory. Only generateComments saves them, and only the first five after
    /// reordering.
    /// </summary>
    List<DAO.Video_comment> generated_comments;
    /// <summary>
    /// Pool of candidate authors. It shrinks as authors are drawn, and once it is empty saveComment
    /// drops every comment that would need a random author.
    /// </summary>
    List<DAO.Youtuber> users;
    DAO.Video data;
    DAO.Channel channel;
    /// <summary>
    /// Counts every queued comment, including ones beyond the five that get saved. LoadComments
    /// resets the counts and recounts them from stored data.
    /// </summary>
    public int comment_likes;
    public int comment_dislikes;

    public VideoComments(DAO.Video _data)
    {
        generated_comments = new List<DAO.Video_comment>();
        users = YoutuberDAO.GetOtherYoutubers();
        data = _data;
        channel = ChannelDAO.getChannel(data.Id_channel);
    }

    public void LoadComments()
    {
        comment_likes = 0;
        comment_dislikes = 0;
        DAO.Video_comments results = new DAO.Video_comments();
        // Filters by video and current savegame, whereas GetVideoComments filters only by video
        // id.
        results.FillData(o => (o.Id_video == data.Id && o.Id_savegame == Engine.GetSavegame()), null, -1, false);

        foreach (DAO.Video_comment comment in results)
        {
            // Comments with zero karma count as neither a like nor a dislike.
            if (comment.Karma > 0)
            {
                comment_likes++;
            }
            else if (comment.Karma < 0)
            {
                comment_dislikes++;
            }
        }
    }

    public static DAO.Video_comments GetVideoComments(long id_video)
    {
        DAO.Video_comments results = new DAO.Video_comments();
        results.FillData(o => o.Id_video == id_video, null, -1, false);
        return results;
    }

    public int generateComments()
    {

        // Values between 0.5 and 1.4 produce no external-factor comment.
        if (data.Like_ratio_external_factor <= 0.5f)
        {
            saveComment("comment_bad_external_factor",
                0,
                0, string.Empty, string.Empty, string.Empty,
                karma: -1);
        }
        else if (data.Like_ratio_external_factor >= 1.4f)
        {
            saveComment("comment_good_external_factor",
                0,
                0, string.Empty, string.Empty, string.Empty,
                karma: 1);
        }

        // When the summed score is zero or less, a single bad-video comment replaces every
        // share-based check.
        float video_final_score = (data.Total_score_contents + data.Total_score_quality + data.Total_score_edition);

        if (video_final_score > 0)
        {

            // Example: contents 50, quality 30 and edition 20 give shares 0.5 and 0.3, which
            // yields a good-creativity comment and no recording comment.
            float percent_contents = data.Total_score_contents / video_final_score;
            float percent_quality = data.Total_score_quality / video_final_score;
            float percent_edition = data.Score_edition / video_final_score;

            Debug.Log("video percents C=" + percent_contents + " Q=" + percent_quality + " E=" + percent_edition);

            if (percent_contents >= 0.4f)
            {
                // contents
                saveComment("comment_good_creativity_",
                    1, 3, string.Empty, string.Empty, string.Empty,
                    karma: 1);
            }
            else if (percent_contents <= 0.15f)
            {
                // contents
                saveComment("comment_bad_creativity_",
                    1, 3, string.Empty, string.Empty, string.Empty,
                    karma: -1);
            }

            if (percent_quality >= 0.4f)
            {
                // quality
                saveComment("comment_good_recording_",
                    1, 3, string.Empty, string.Empty, string.Empty,
                    karma: 1);
            }
            else if (percent_quality <= 0.15f)
            {
                // quality
                saveComment("comment_bad_recording_",
                    1, 3, string.Empty, string.Empty, string.Empty,
                    karma: -1);
            }

            // The editing maximum is 6 + 5 * clamp(clips - 1, 0, 2) + 7 * max(clips - 3, 0). One
            // clip gives 6, three clips give 16 and five clips give 30. Both terms are at least
            // zero, so the maximum is at least 6.
            int min_num_clips_adjusted = Mathf.Clamp((int)data.Num_clips - 1, 0, 2);
            int min_num_clips_adjusted2 = Mathf.Clamp((int)data.Num_clips - 3, 0, 9999);

            float video_editor_score_max = 6f + (float)(min_num_clips_adjusted * 5f) + (float)(min_num_clips_adjusted2 * 7f);
            float video_editor_score_current = data.Puntos_puzzle_edicion;

            if (video_editor_score_max > 0)
            {
                // percent_edition is replaced by the puzzle points over that maximum. Example: 20
                // of 30 gives 0.67, which earns a good-edition comment.
                percent_edition = video_editor_score_current / video_editor_score_max;
                Debug.Log("percent = " + percent_edition + " score=" + video_editor_score_current + " max=" + video_editor_score_max);
                if (percent_edition >= 0.6f)
                {
                    saveComment("comment_good_edition_",
                        1, 3, string.Empty, string.Empty, string.Empty,
                        karma: 1);
                }
                else if (percent_edition <= 0.3f)
                {
                    saveComment("comment_bad_edition_",
                        1, 3, string.Empty, string.Empty, string.Empty,
                        karma: -1);
                }
            }
        }
        else
        {
            saveComment("comment_bad_video_",
                1, 10, string.Empty, string.Empty, string.Empty,
                karma: -1);
        }

        if (data.Virality > 0.25f)
        {
            saveComment("comment_video_viral",
                0,
                0, string.Empty, string.Empty, string.Empty,
                karma: 1);
        }

        if (data.Energy_points < 60)
        {
            saveComment("comment_bad_energy_",
                1, 3, string.Empty, string.Empty, string.Empty,
                karma: -1);
        }

        // The hater comment is queued before the random fill, so it counts toward the five.
        GenerateHaterComments();
        GenerateRandomComments();

        // The queue is reordered before the cap, so which five get saved depends on this call.
        generated_comments.Shuffle();

        int positiveCount = 0;
        int total = generated_comments.Count;
        if (total > 5)
            total = 5;

        for (int i = 0; i < total; i++)
        {
            generated_comments[i].Id_video = data.Id;
            generated_comments[i].Save();

            if (generated_comments[i].Karma > 0)
            {
                positiveCount++;
            }
        }

        // The arrow appears only when no saved comment is positive, current_house is at most 1,
        // the player is in the house and not exiting it, more than two videos are done and the
        // Reparar post-tutorial is finished.
        if (positiveCount == 0 && Engine.Get().current_house <= 1)
        {
            if (Loader.IsInHouse())
            {
                if (Game.instance.GetSelectedPlayerStateManager().currentStateEnum != EPlayerStates.PS_ExitHouse)
                {
                    if (ChannelDAO.GetTotalVideosDone() > 2)
                    {

                        if (Engine.Get().tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Reparar))
                        {
                            Game.instance.GetEngine().unexpectedIntruders.MakeArrowAppearence();
                        }
                    }
                }
            }
        }

        return positiveCount;
    }
    /// <summary>
    /// Queues at most one comment, from the first hater in the reordered list who is still in
    /// users. The hater is then removed from users, so the random fill cannot pick them again.
    /// </summary>
    public void GenerateHaterComments()
    {
        List<DAO.Friend_data> haters = FriendData.FindFriends(FriendData.EFriendRelation.Hater);
        haters.Shuffle();
        foreach (DAO.Friend_data hater in haters)
        {
            DAO.Youtuber user = users.Find(o => o.Id == hater.Youtuber);
            if (user != null)
            {
                saveComment("comment_hater_",
                        1, 5, string.Empty, string.Empty, string.Empty,
                        karma: -1,
                        custom_id_user: user.Id);
                users.Remove(user);
                break;
            }
        }
    }
    public void GenerateRandomComments()
    {
        // Example: three queued comments leave two random ones to add. If five or more are queued,
        // nothing is added.
        int expected_comments = 5 - generated_comments.Count;
        if (expected_comments <= 0)
            return;

        int score_percent = (int)Mathf.Round(data.Percent_score * 100);

        // Example: a 70% score gives thresholds 54 and 86. Rolls 0 to 54 produce good comments, 86
        // to 99 bad ones and 55 to 85 medium ones.
        int score_top = Mathf.Clamp(score_percent - 16, 0, 100);
        int score_bot = Mathf.Clamp(score_percent + 16, 0, 100);

        for (int i = 0; i < expected_comments; i++)
        {
            int roll = UnityEngine.Random.Range(0, 100);
            if (roll <= score_top)
            {
                saveComment("comment_good_video_",
                    1, 10, string.Empty, string.Empty, string.Empty,
                    karma: 1);
            }
            else if (roll >= score_bot)
            {
                saveComment("comment_bad_video_",
                    1, 10, string.Empty, string.Empty, string.Empty,
                    karma: -1);
            }
            else
            {
                saveComment("comment_medium_video_",
                    1, 10, string.Empty, string.Empty, string.Empty,
                    0);
            }
        }
    }
    /// <summary>
    /// A positive random_min appends a number from random_min to random_max inclusive to the text
    /// key. Without an author, the call returns before any counter or view changes. A
    /// custom_id_user of -1 still draws a random author but sets Is_interest to 1.
    /// </summary>
    public void saveComment(string text,
        int random_min,
        int random_max,
        string param1,
        string param2,
        string param3,
        int karma,
        long custom_id_user = 0,
        CommentExtraInfoType extraInfo = CommentExtraInfoType.None)
    {
        long id_user = 0;
        if (custom_id_user <= 0)
        {
            id_user = GetOneRandom(users);
        }
        else
        {
            id_user = custom_id_user;
        }

        if (id_user == 0)
            return;

        DAO.Video_comment comment = new DAO.Video_comment();
        if (random_min > 0)
        {
            comment.Comment = text + UnityEngine.Random.Range(random_min, random_max + 1);
        }
        else
        {
            comment.Comment = text;
        }
        comment.Param1 = param1;
        comment.Param2 = param2;
        comment.Param3 = param3;
        comment.Id_user = id_user;
        comment.Id_savegame = Game.instance.GetEngine().savegameData.Id;
        comment.Karma = karma;
        comment.Is_interest = (custom_id_user == -1 ? 1 : 0);
        comment.Extra_info = extraInfo.ToString();
        generated_comments.Add(comment);

        if (karma > 0)
        {
            comment_likes++;
        }
        else if (karma < 0)
        {
            comment_dislikes++;
        }

        // Every queued comment adds one view to the video object passed in, including comments
        // that are later left unsaved.
        data.Views++;
    }

    /// <summary>
    /// Returns 0 for an empty list. Otherwise it removes the chosen youtuber from the list it was
    /// given, so repeated calls never return the same entry twice.
    /// </summary>
    public long GetOneRandom(List<DAO.Youtuber> youtubers)
    {
        if (youtubers.Count < 1)
            return 0;

        int id = UnityEngine.Random.Range(0, youtubers.Count);
        if (id >= youtubers.Count)
            id = youtubers.Count - 3;

        long result = youtubers[id].Id;
        youtubers.RemoveAt(id);
        return result;
    }
}
