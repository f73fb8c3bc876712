/*
 * Adds clips one at a time as a running score rises, rather than building the video in one go. The
 * constructor fixes the clip limit, the intro and end split and a score step of 1/max_clips. Each
 * addNewRandomClip call draws one owned card for the current section and adds its clip only when
 * the scaled score has passed the next step and the remaining energy covers the card's cost.
 */
using System;
using UnityEngine;


public class RandomVideoCreator
{
    VideoMaker videoMaker;
    long Energy_points;
    int current_clip;
    int num_intro_clips;
    int num_end_clips;
    int max_clips = 2;
    float score_clips_interval;
    float score_last_clip;

    public RandomVideoCreator(VideoMaker _vm)
    {
        videoMaker = _vm;
        Energy_points = videoMaker.data.Energy_points;
        max_clips = videoMaker.GetMaxClips();
        current_clip = 0;

        if (max_clips >= 5)
        {
            num_intro_clips = 1;
            num_end_clips = 1;
        }
        else if (max_clips >= 3)
        {
            num_intro_clips = 1;
            num_end_clips = 0;
        }
        else
        {
            num_intro_clips = 0;
            num_end_clips = 0;
        }

        // Example: max_clips 4 gives steps of 0.25, so the n-th clip needs a scaled score of at
        // least n * 0.25.
        score_clips_interval = 1f / max_clips;
        score_last_clip = 0;
    }

    CardsDAO.CardSection getCurrentSection(int num)
    {
        if (num < num_intro_clips) return CardsDAO.CardSection.Start;
        if (num >= (max_clips - num_end_clips)) return CardsDAO.CardSection.EndVideo;
        if (num % 2 == 0) return CardsDAO.CardSection.MidVideo;
        return CardsDAO.CardSection.Transition;
    }

    DAO.Action_card LoadNewCard(CardsDAO.CardSection section, bool fromFriend)
    {
        long level_youtuber = videoMaker.getYoutuberChannelLevel();
        DAO.Action_card new_card;
        if (fromFriend)
        {
            level_youtuber = videoMaker.collaborator.getChannelLevel(videoMaker.channelType);
            level_youtuber = (int)Mathf.Max(1, level_youtuber);

            // Both id lists are passed as null, so no earlier draws are handed to the card query.
            new_card = CardsDAO.getRandomFriendCard(section, Engine.GetSavegame(), videoMaker.channelType, level_youtuber, null, null);
        }
        else
        {
            new_card = CardsDAO.getRandomOwnedCard(section, Engine.GetSavegame(), videoMaker.channelType, level_youtuber, null, null);
        }


        return new_card;
    }

    public ClipData addNewRandomClip(float score_current)
    {
        if (Energy_points == 0) return null;
        if (current_clip >= max_clips) return null;
        // The 0.35 power lifts low scores. For example, 0.25 becomes about 0.62, which passes the
        // first two steps when max_clips is 4, yet each call still adds at most one clip.
        score_current = Mathf.Pow(score_current, 0.35f);

        if (score_current < (score_last_clip + score_clips_interval)) return null;

        CardsDAO.CardSection section = getCurrentSection(current_clip);
        DAO.Action_card card = LoadNewCard(section, false);

        if (card == null) return null;

        // An unaffordable card returns null without spending energy or advancing current_clip.
        if (Energy_points >= card.Energy_cost)
        {
            Energy_points -= card.Energy_cost;
            ClipData my_clip = CreateClip(card);
            videoMaker.addClip(my_clip);

            videoMaker.data.Target_age = addGamePerc(videoMaker.data.Target_age, card.Target_age / 100f);
            videoMaker.data.Target_sex = addGamePerc(videoMaker.data.Target_sex, card.Target_gender / 100f);
            videoMaker.data.Target_serious_humour = addGamePerc(videoMaker.data.Target_serious_humour, card.Target_tone / 100f);
            videoMaker.data.Target_knowledge_entertainment = addGamePerc(videoMaker.data.Target_knowledge_entertainment, card.Target_style / 100f);

            current_clip++;
            score_last_clip += score_clips_interval;
            return my_clip;
        }
        else
        {
            return null;
        }
    }

    float addGamePerc(float v, float p)
    {
        float factor = 0.05f;
        float bon = p - 0.5f;
        bon *= factor;
        v += bon;
        v = Mathf.Clamp01(v);
        return v;
    }

    ClipData CreateClip(DAO.Action_card card)
    {
        string name = string.Empty;

        if (videoMaker.videoType == VideoMaker.VideoType.Concert)
        {
            name = "ClipsScreenshots/Musica/" + UnityEngine.Random.Range(86, 144);
        }

        // A single modifier with skill 1, value 1 and operation "x" is used for both slots.
        // CreateClip itself never calls ApplyBonus.
        CardsDAO.SituationModifier m1 = new CardsDAO.SituationModifier(); ;
        m1.skill = 1;
        m1.value = 1;
        m1.operation = "x";

        ClipData my_clip = new ClipData(card, null, 0, m1, m1);
        return my_clip;
    }
}
