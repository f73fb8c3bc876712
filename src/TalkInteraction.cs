/*
 * Builds the short list of conversation topics offered when talking to another youtuber.
 * GetPossibleTalkSubjects resets the shared static lists and scores the channel-type subjects from
 * the youtuber's channel. It then scores the table subjects by the youtuber's perk, adding only
 * those allowed by the scene, the relationship and whether a channel exists. AddSubject sorts each
 * subject into the positive or negative list and records its value, which a dress-code penalty at
 * outside parties may lower. The result takes one positive, one negative and one other subject,
 * then shuffles them, and subjectValues stays readable afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class TalkInteraction
{
    /// <summary>
    /// Each array holds one value per perk index 0 to 5, in the E to S order of its comments.
    /// Positive values make a subject favourable and negative values unfavourable.
    /// </summary>
    static Dictionary<PlayerTalkState.ETalkSubject, int[]> talk_data = new Dictionary<PlayerTalkState.ETalkSubject, int[]>()
    {
        { PlayerTalkState.ETalkSubject.Courses, 
            new int[]
            {
                -1, //E
                -1, //D
                -1, //C
                2, //B
                -1, //A
                -1 //S
            }
        },

        { PlayerTalkState.ETalkSubject.Fame, 
            new int[]
            {
                2, //E
                1, //D
                -1, //C
                -1, //B
                -1, //A
                -1 //S
            }
        },

        { PlayerTalkState.ETalkSubject.Party, 
            new int[]
            {
                1, //E
                1, //D
                1, //C
                -1, //B
                2, //A
                -1 //S
            }
        },
        
        { PlayerTalkState.ETalkSubject.People, 
            new int[]
            {
                -1, //E
                -1, //D
                2, //C
                1, //B
                -1, //A
                1 //S
            }
        },

        { PlayerTalkState.ETalkSubject.Dating, 
            new int[]
            {
                -1, //E
                -1, //D
                -1, //C
                -1, //B
                1, //A
                2 //S
            }
        },

        { PlayerTalkState.ETalkSubject.Money, 
            new int[]
            {
                1, //E
                2, //D
                -1, //C
                1, //B
                -1, //A
                -1 //S
            }
        },
        
        { PlayerTalkState.ETalkSubject.Movies, 
            new int[]
            {
                -1, //E
                -1, //D
                1, //C
                -1, //B
                1, //A
                1 //S
            }
        },

        {   PlayerTalkState.ETalkSubject.Arrou,
            new int[]
            {
                1, //E
                1, //D
                1, //C
                1, //B
                1,  //A
                1    //S
            }
        },

        {   PlayerTalkState.ETalkSubject.Yatch, 
            new int[]
            {
                1, //E
                1, //D
                1, //C
                1, //B
                1,  //A
                1    //S
            }
        },

    };

    /// <summary>
    /// These are rebuilt on every GetPossibleTalkSubjects call and filled only through AddSubject,
    /// which needs them allocated first.
    /// </summary>
    static List<PlayerTalkState.ETalkSubject> positiveSubjects;
    static List<PlayerTalkState.ETalkSubject> negativeSubjects;
    static List<PlayerTalkState.ETalkSubject> allSubjects;
    /// <summary>
    /// Final value per subject, including any -2 dress-code override. Channel subjects and table
    /// keys do not overlap, so each subject is added once per call and Dictionary.Add never sees a
    /// duplicate.
    /// </summary>
    public static Dictionary<PlayerTalkState.ETalkSubject, int> subjectValues;

    /// <summary>
    /// Retrieve up to three talk subjects for the other youtuber, shuffled. This changes depending on the special perk the youtuber has.
    /// </summary>
    /// <param name="the_other_youtuber"></param>
    public static List<PlayerTalkState.ETalkSubject> GetPossibleTalkSubjects(YoutuberController the_other_youtuber)
    {
        // Perk is one-based. Subtracting one and clamping keeps the index inside the six-entry
        // arrays, so Perk 0 maps to 0 and Perk 9 maps to 5.
        long perk_index = the_other_youtuber.data.Perk - 1;
        perk_index = Mathf.Clamp((int)perk_index, 0, 5);
        PlayerTalkState.ETalkSubject the_other_youtuber_channel_subject = PlayerTalkState.ETalkSubject.None;
        DAO.Channel channel = ChannelDAO.getYoutuberChannel(the_other_youtuber.GetID());
        if (channel != null) {
            ChannelDAO.ChannelType type = (ChannelDAO.ChannelType) channel.Type;
            if (type == ChannelDAO.ChannelType.Gaming) {
                the_other_youtuber_channel_subject = PlayerTalkState.ETalkSubject.GamingChannel;
            } else if (type == ChannelDAO.ChannelType.Music) {
                the_other_youtuber_channel_subject = PlayerTalkState.ETalkSubject.MusicChannel;
            } else if (type == ChannelDAO.ChannelType.Cocina) {
                the_other_youtuber_channel_subject = PlayerTalkState.ETalkSubject.CookingChannel;
            } else if (type == ChannelDAO.ChannelType.Life || type == ChannelDAO.ChannelType.Fashion) {
                the_other_youtuber_channel_subject = PlayerTalkState.ETalkSubject.FashionChannel;
            }
        }

        positiveSubjects = new List<PlayerTalkState.ETalkSubject>();
        negativeSubjects = new List<PlayerTalkState.ETalkSubject>();
        allSubjects = new List<PlayerTalkState.ETalkSubject>();
        subjectValues = new Dictionary<PlayerTalkState.ETalkSubject, int>();

        //first add something regarding the other youtuber
        AddSubject(PlayerTalkState.ETalkSubject.GamingChannel, (the_other_youtuber_channel_subject == PlayerTalkState.ETalkSubject.GamingChannel) ? 1 : -1);
        AddSubject(PlayerTalkState.ETalkSubject.MusicChannel, (the_other_youtuber_channel_subject == PlayerTalkState.ETalkSubject.MusicChannel) ? 1 : -1);
        AddSubject(PlayerTalkState.ETalkSubject.CookingChannel, (the_other_youtuber_channel_subject == PlayerTalkState.ETalkSubject.CookingChannel) ? 1 : -1);
        AddSubject(PlayerTalkState.ETalkSubject.FashionChannel, (the_other_youtuber_channel_subject == PlayerTalkState.ETalkSubject.FashionChannel) ? 1 : -1);
        // Channel is positive whenever a channel type was mapped. With no mapping, it and the four
        // channel subjects above all score -1, so the negative list is never empty.
        AddSubject(PlayerTalkState.ETalkSubject.Channel, (the_other_youtuber_channel_subject == PlayerTalkState.ETalkSubject.None) ? -1 : 1);

        foreach (PlayerTalkState.ETalkSubject talk in talk_data.Keys)
        {
            int value = talk_data[talk][perk_index];
            // The friend record is read again for each table subject. isDating is true for a
            // Dating, Engaged or Married relation.
            DAO.Friend_data fd = FriendData.GetByYoutuber(the_other_youtuber.GetID());
            bool isDating = false;
            if (fd != null)
            {
                if (fd.Relation == (int)FriendData.EFriendRelation.Dating || fd.Relation == (int)FriendData.EFriendRelation.Married || fd.Relation == (int)FriendData.EFriendRelation.Engaged)
                {
                    isDating = true;
                }
            }
            // Movies is added only in cinema scenes, Party only in the disco, People only outside
            // the house, Dating only with a dating relation, Yatch only on the boat, and Fame only
            // when the youtuber has a channel. Every other subject is always added.
            if (talk == PlayerTalkState.ETalkSubject.Movies && (Loader.ActualScene == Loader.Escenario.cine || Loader.ActualScene == Loader.Escenario.Photocall_Cine) ||
                (talk == PlayerTalkState.ETalkSubject.Party && Loader.ActualScene == Loader.Escenario.Disco) ||
                (talk == PlayerTalkState.ETalkSubject.People && !Loader.IsInHouse()) ||
                (talk == PlayerTalkState.ETalkSubject.Dating && !isDating) ||
                (talk == PlayerTalkState.ETalkSubject.Yatch && Loader.ActualScene != Loader.Escenario.Barco) ||
                (talk == PlayerTalkState.ETalkSubject.Fame && (channel != null)) ||
                (talk != PlayerTalkState.ETalkSubject.Movies && talk != PlayerTalkState.ETalkSubject.Party && talk != PlayerTalkState.ETalkSubject.People && talk != PlayerTalkState.ETalkSubject.Dating && talk != PlayerTalkState.ETalkSubject.Yatch && talk != PlayerTalkState.ETalkSubject.Fame))
            {
                AddSubject(talk, value);
            }
        }


        List<PlayerTalkState.ETalkSubject> result = new List<PlayerTalkState.ETalkSubject>();

        // The first pick is removed from allSubjects so the final pick cannot repeat it, and the
        // same is done for the negative pick.
        if(positiveSubjects.Count > 0)
        {
            PlayerTalkState.ETalkSubject ts = positiveSubjects[Random.Range(0, positiveSubjects.Count)];
            result.Add(ts);
            allSubjects.Remove(ts);
        }
        else
        {
            PlayerTalkState.ETalkSubject ts = negativeSubjects[Random.Range(0, negativeSubjects.Count)];
            result.Add(ts);
            allSubjects.Remove(ts);
        }

        if (negativeSubjects.Count > 0)
        {
            PlayerTalkState.ETalkSubject ts = negativeSubjects[Random.Range(0, negativeSubjects.Count)];
            result.Add(ts);
            allSubjects.Remove(ts);
        }

        if(allSubjects.Count > 0)
        {
            result.Add(allSubjects[Random.Range(0, allSubjects.Count)]);
        }

        result.Shuffle();

        return result;
    }

    static void AddSubject(PlayerTalkState.ETalkSubject subject, int value)
    {
        // Classification uses the value as passed, so a later -2 override changes only
        // subjectValues and the subject stays in the positive list. A value of 0 joins neither
        // list but still counts in allSubjects.
        if (value > 0)
        {
            positiveSubjects.Add(subject);
        }else if(value < 0)
        {
            negativeSubjects.Add(subject);
        }

        if (Game.instance.isPartyOutside && Engine.Get()!=null && Engine.Get().eventController != null && Engine.Get().eventController.currentEventData != null)
        {
            // The penalty applies only when the current event sets a dress code or colour other
            // than 0 or -1.
            if ((Engine.Get().eventController.currentEventData.Dresscode != 0 && Engine.Get().eventController.currentEventData.Dresscode != -1) || ((Engine.Get().eventController.currentEventData.Dresscode_color != 0) && (Engine.Get().eventController.currentEventData.Dresscode_color != -1)))
            {
                Debug.Log("Code = " + Engine.Get().eventController.currentEventData.Dresscode + " color=" + Engine.Get().eventController.currentEventData.Dresscode_color);
                int score = Engine.Get().eventController.score_desscode;
                int hset = Engine.Get().current_house;

                //High set
                int bigProb = 100 - score;
                // The chance of the -2 override is 100 minus the dress-code score, halved for
                // house 1 and quartered for house 0 with integer division. A score of 40 gives
                // 60%, or 30% in house 1 and 15% in house 0, and a score of 100 or more never
                // triggers it.
                if (hset == 1)
                    bigProb /= 2;
                else if (hset == 0)
                    bigProb /= 4;

                // Random.Range on ints excludes the upper bound and returns 0 to 99, so bigProb
                // acts as a percentage.
                int ns_rand = Random.Range(0, 100);
                if (ns_rand < bigProb)
                {
                    value = -2;
                }
            }
        }

        allSubjects.Add(subject);
        subjectValues.Add(subject, value);
    }
}
