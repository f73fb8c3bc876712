/*
 * Builds a whole video without player input, entirely inside the constructor. Each round draws a
 * situation card for the current section, deals up to three owned cards plus one friend card when
 * collaborating, scores the affordable ones and passes the best to CardItemSelected, which spends
 * energy, adds a ClipData to the VideoMaker and shifts its audience targets. Rounds stop when
 * energy, affordable cards or the clip limit run out. The clips are then trimmed, chained greedily
 * by how their in and out slot strings match, given the editor effects the render budget covers,
 * and scored by calculateEditionScore before the status becomes Pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutomaticVideoCreator
{
    VideoMaker videoMaker;
    /// <summary>
    /// Energy left to spend on cards. It starts at the video's Energy_points and only
    /// CardItemSelected lowers it.
    /// </summary>
    long energy_points;
    /// <summary>
    /// Index of the round being filled. getCurrentSection reads it, so it has to advance at the end
    /// of each round, after the draws.
    /// </summary>
    int current_clip;
    /// <summary>
    /// Number of leading rounds dealt Start cards and trailing rounds dealt EndVideo cards. Both
    /// are set from max_clips in the constructor.
    /// </summary>
    int num_intro_clips;
    int num_end_clips;
    /// <summary>
    /// The initial 2 is overwritten by GetMaxClips in the constructor.
    /// </summary>
    int max_clips = 2;

    /// <summary>
    /// Ids of the cards already turned into clips, passed to every card draw along with the ids in
    /// the current hand.
    /// </summary>
    List<long> cards_used;
    /// <summary>
    /// The hand dealt this round. It is rebuilt each round and can hold fewer cards than requested,
    /// because failed draws are skipped.
    /// </summary>
    List<DAO.Action_card> cards_current;
    /// <summary>
    /// Situation card of the current round. CreateClip reads it, so it must be drawn before
    /// CardItemSelected runs.
    /// </summary>
    DAO.Situation_card sitcard;

    public AutomaticVideoCreator(VideoMaker _vm)
    {
        videoMaker = _vm;
        videoMaker.data.Automatic = 1;
        energy_points = videoMaker.data.Energy_points;
        max_clips = videoMaker.GetMaxClips();
        current_clip = 0;

        // With max_clips 5, round 0 is Start, round 4 is EndVideo and rounds 1 to 3 alternate.
        // With 3 or 4 there is only an intro round. Below 3, every round is a middle round.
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

        DAO.Action_card selected_card = null;
        // Situation card ids already drawn, handed to each draw alongside the clip's section.
        List<long> cards_used_sit_card = new List<long>();

        cards_used = new List<long>();
        // The body runs once before the condition is checked, so at least one round is attempted.
        do
        {
            selected_card = null;
            // This value and the getCurrentSection() calls below both read current_clip, so the
            // situation card and the dealt cards share one section.
            CardsDAO.CardSection section = getCurrentSection(current_clip);
            sitcard = CardsDAO.ChooseSituationCard((int)videoMaker.videoType,
                videoMaker.getYoutuberChannelLevel(), videoMaker.channelType, section, videoMaker.getChannelSpecificFilter(), true, cards_used_sit_card);
            cards_used_sit_card.Add(sitcard.Id);

            cards_current = new List<DAO.Action_card>();
            LoadNewCard(getCurrentSection(), false, 0);
            LoadNewCard(getCurrentSection(), false, 1);
            LoadNewCard(getCurrentSection(), false, 2);
            if (videoMaker.IsWithFriend())
            {
                LoadNewCard(getCurrentSection(), true, 3);
            }

            // Entries start at 0 and stay 0 for cards the remaining energy cannot pay for.
            List<int> card_score = new List<int>();
            for (int i = 0; i < cards_current.Count; i++)
            {
                card_score.Add(0);
            }

            for (int i = 0; i < cards_current.Count; i++)
            {
                DAO.Action_card sc = cards_current[i];
                if (sc.Energy_cost <= energy_points)
                {
                    int sc_sc = 0;
                    // Only one skill earns the doubled bonus. Skill is checked before Skill2, so a
                    // card whose two skills both match is boosted by Skill_points.
                    if (sitcard.Skill1_improve == sc.Skill && sc.Skill > 0)
                    {
                        sc_sc += ((int)sc.Skill_points) * 2;
                    }
                    else if (sitcard.Skill1_improve == sc.Skill2 && sc.Skill2 > 0)
                    {
                        sc_sc += ((int)sc.Skill2_points) * 2;
                    }

                    if (sc.Skill > 0)
                    {
                        sc_sc += (int)sc.Skill_points;
                    }
                    if (sc.Skill2 > 0)
                    {
                        sc_sc += (int)sc.Skill2_points;
                    }

                    sc_sc -= (int)sc.Energy_cost;
                    sc_sc -= ((int)sc.Copyright) * 2;
                    card_score[i] = sc_sc;
                }
            }

            // The -1 sentinel makes the first affordable card the starting choice whatever its
            // score, so a hand of only negative scores still yields a pick. Ties keep the earlier
            // card, because the comparison is strict.
            int the_best_option = -1;
            int the_best_option_score = 0;
            for (int i = 0; i < card_score.Count; i++)
            {
                if (cards_current[i].Energy_cost <= energy_points)
                {
                    if (the_best_option == -1 || card_score[i] > the_best_option_score)
                    {
                        the_best_option = i;
                        the_best_option_score = card_score[i];
                    }
                }
            }

            // An empty hand, or one with no affordable card, leaves the selection null, and that
            // ends the loop.
            if (the_best_option != -1)
            {
                // The chosen card passed the energy check above, so CardItemSelected takes its
                // spending branch.
                CardItemSelected(cards_current[the_best_option]);
                selected_card = cards_current[the_best_option];
            }
            else
            {
                selected_card = null;
            }
            current_clip++;
        } while (energy_points > 0 && selected_card != null && current_clip < max_clips);

        // Orders clips by combined skill points, lowest first: x with 3 and y with 8 gives -5, so
        // x goes first. Pairs involving a null count as equal.
        videoMaker.clips.Sort(delegate (ClipData x, ClipData y)
        {
            if (x == null || y == null)
            {
                return 0;
            }
            int result = (int)(x.Skill_points + x.Skill2_points - (y.Skill_points + y.Skill2_points));
            return result;
        });
        // Keeps at most the first seven clips of that ascending order.
        List<ClipData> efective_clips = new List<ClipData>();
        for (int i = 0; i < videoMaker.clips.Count; i++)
        {
            if (efective_clips.Count < 7)
            {
                efective_clips.Add(videoMaker.clips[i]);
            }
        }

        // Greedy chain: the first pick maximises getStartingClipPoints, and each later pick
        // maximises getCombinationPoints from the previous pick. The outer loop runs once per
        // clip, so every clip is placed exactly once, with ties going to the lower index.
        List<ClipData> sorted_clips = new List<ClipData>();
        ClipData cliselad = null;
        for (int i = 0; i < efective_clips.Count; i++)
        {
            int best_option = -1;
            int best_option_score = 0;
            int the_option_score = 0;
            for (int j = 0; j < efective_clips.Count; j++)
            {
                ClipData cd = efective_clips[j];
                if (cd != null)
                {
                    if (cliselad == null)
                    {
                        the_option_score = cd.getStartingClipPoints();
                    }
                    else
                    {
                        // cliselad is the previous pick, so this scores the transition into cd.
                        the_option_score = cliselad.getCombinationPoints(cd);
                    }

                    if (best_option == -1 || the_option_score > best_option_score)
                    {
                        best_option = j;
                        best_option_score = the_option_score;
                    }
                }
            }

            if (best_option != -1)
            {
                sorted_clips.Add(efective_clips[best_option]);
                cliselad = efective_clips[best_option];
                // Nulling the slot instead of removing it keeps indexes stable while the inner
                // loop skips clips already placed.
                efective_clips[best_option] = null;
            }

        }

        videoMaker.clips = sorted_clips;

        // Without an owned video editor, only effects of software version 1 or lower qualify.
        // Otherwise the limit is the editor's Model_level + 1.
        int numVersion = 1;
        DAO.Technology_item technology_item = TechnologyDAO.GetItemTypeOwned(videoMaker.data.Id_group_pc, TechonolgyItem.TYPE.SOFTWARE_VIDEO_EDITOR);
        if (technology_item != null)
            numVersion = (int)technology_item.Model_level + 1;

        DAO.Video_editor_effectss render_item_list = new DAO.Video_editor_effectss();
        // Keeps effects up to numVersion and orders them by version, highest first, because p2 is
        // compared to p1.
        render_item_list.FillData(
            o =>
            {
                return o.Software_version <= numVersion;
            }
            ,
            delegate (DAO.Video_editor_effects p1, DAO.Video_editor_effects p2)
            { int retorno = p2.Software_version.CompareTo(p1.Software_version); return retorno; }
            , -1, false);

        List<DAO.Video_editor_effects> render_items = new List<DAO.Video_editor_effects>();
        long available_render_points = videoMaker.data.Render_points;
        // Takes each effect that still fits the budget. Example: with 10 render points and costs
        // 6, 5 and 3, it takes 6 and 3 and skips 5, because only 4 points remain at that point.
        foreach (DAO.Video_editor_effects s_data in render_item_list)
        {
            if (available_render_points >= s_data.Render_points)
            {
                render_items.Add(s_data);
                available_render_points -= s_data.Render_points;
            }
        }

        videoMaker.calculateEditionScore(sorted_clips, render_items);
        videoMaker.status = VideoMaker.EState.Pending;
        Debug.Log("cambiando status:" + videoMaker.status);
    }

    /// <summary>
    /// Shifts v by (p - 0.5) * 0.05 and clamps the result to 0..1. Example: v 0.5 with p 0.9 gives
    /// 0.52, and p 0 gives 0.475. Callers pass card targets divided by 100.
    /// </summary>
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
        // Integer Random.Range excludes its maximum, so num_clips is 1 to 3 and access_point is 1
        // to 2. The bump makes the two differ: for example, num_clips 2 with access_point 2
        // becomes 3. The two modifiers are therefore built from different values.
        int num_clips = UnityEngine.Random.Range(1, 4);
        int access_point = UnityEngine.Random.Range(1, 3);
        if (access_point >= num_clips) access_point++;

        CardsDAO.SituationModifier m1 = new CardsDAO.SituationModifier();
        CardsDAO.SituationModifier m2 = new CardsDAO.SituationModifier();
        m1.setSituationModifierValues(sitcard, num_clips);
        m2.setSituationModifierValues(sitcard, access_point);

        ClipData my_clip = new ClipData(card, null, 0, m1, m2);
        // Skill points are raised here, once, before the clip reaches the VideoMaker.
        my_clip.ApplyBonus();
        return my_clip;
    }

    /// <summary>
    /// Returns false and changes nothing when the card costs more than the remaining energy.
    /// Otherwise it records the id, pays the cost, adds the clip and nudges the four audience
    /// targets.
    /// </summary>
    bool CardItemSelected(DAO.Action_card card)
    {

        if (energy_points >= card.Energy_cost)
        {
            cards_used.Add(card.Id);
            energy_points -= card.Energy_cost;
            videoMaker.addClip(CreateClip(card));
            videoMaker.data.Target_age = addGamePerc(videoMaker.data.Target_age, card.Target_age / 100f);
            videoMaker.data.Target_sex = addGamePerc(videoMaker.data.Target_sex, card.Target_gender / 100f);
            videoMaker.data.Target_serious_humour = addGamePerc(videoMaker.data.Target_serious_humour, card.Target_tone / 100f);
            videoMaker.data.Target_knowledge_entertainment = addGamePerc(videoMaker.data.Target_knowledge_entertainment, card.Target_style / 100f);
            return true;
        }
        else
        {
            return false;
        }
    }

    List<long> ListCurrentCards()
    {
        List<long> current_cards_ids = new List<long>();
        foreach (DAO.Action_card c in cards_current)
        {
            current_cards_ids.Add(c.Id);
        }
        return current_cards_ids;
    }

    /// <summary>
    /// The friend branch uses the collaborator's level for this channel type, floored at 1. A null
    /// draw adds nothing to the hand.
    /// </summary>
    void LoadNewCard(CardsDAO.CardSection section, bool fromFriend, int position)
    {
        long level_youtuber = videoMaker.getYoutuberChannelLevel();
        DAO.Action_card new_card;
        if (fromFriend)
        {
            level_youtuber = videoMaker.collaborator.getChannelLevel(videoMaker.channelType);
            level_youtuber = (int)Mathf.Max(1, level_youtuber);

            new_card = CardsDAO.getRandomFriendCard(section, Engine.GetSavegame(), videoMaker.channelType, level_youtuber, ListCurrentCards(), cards_used);
        }
        else
        {
            new_card = CardsDAO.getRandomOwnedCard(section, Engine.GetSavegame(), videoMaker.channelType, level_youtuber, ListCurrentCards(), cards_used);
        }

        if (new_card != null)
        {
            cards_current.Add(new_card);
        }
    }

    CardsDAO.CardSection getCurrentSection()
    {
        return getCurrentSection(current_clip);
    }
    /// <summary>
    /// Intro rounds come first and end rounds come last. The middle rounds alternate by index
    /// parity, so even indexes are MidVideo and odd indexes are Transition.
    /// </summary>
    CardsDAO.CardSection getCurrentSection(int num)
    {
        if (num < num_intro_clips) return CardsDAO.CardSection.Start;
        if (num >= (max_clips - num_end_clips)) return CardsDAO.CardSection.EndVideo;
        if (num % 2 == 0) return CardsDAO.CardSection.MidVideo;
        return CardsDAO.CardSection.Transition;
    }
}
/// <summary>
/// One clip built from an action card. It holds the card's skill points, possibly raised by
/// situation modifiers, and the three-character in and out slot strings whose matches decide how
/// clips are chained.
/// </summary>
public class ClipData
{
    public DAO.Action_card card;
    /// <summary>
    /// Strings of '0' and '1', one character per slot. getCombinationPoints compares one clip's
    /// out_val with the next clip's in_val, position by position.
    /// </summary>
    public string in_val;
    public string out_val;
    public Texture texture;
    public int cost;

    /// <summary>
    /// One letter per slot, rewritten as a side effect of the scoring methods below.
    /// </summary>
    public string in_col;
    public string out_col;

    public long Skill_points;
    public long Skill2_points;

    CardsDAO.SituationModifier modifier1;
    CardsDAO.SituationModifier modifier2;

    /// <summary>
    /// Stops ApplyBonus from applying the modifiers a second time.
    /// </summary>
    private bool bonus_applied = false;

    /// <summary>
    /// Points for each out/in slot pair: out 1 with in 0 scores -1, both 1 scores 3, both 0 scores
    /// 1, and out 0 with in 1 scores 0.
    /// </summary>
    public const int points_rojo_10 = -1;
    public const int points_verde_11 = 3;
    public const int points_plano_00 = 1;
    public const int points_mala_01 = 0;

    public ClipData(DAO.Action_card _card,
        Texture _texture,
        int _cost, CardsDAO.SituationModifier _modifier1, CardsDAO.SituationModifier _modifier2)
    {
        card = _card;
        Skill_points = card.Skill_points;
        Skill2_points = card.Skill2_points;

        cost = _cost;
        texture = _texture;
        modifier1 = _modifier1;
        modifier2 = _modifier2;

        // Tutorial cards fix one side to a single edge slot and give the other side a random
        // two-slot pattern, with even odds for which side is fixed.
        if (_card.Section == (int)CardsDAO.CardSection.Tutorial)
        {
            int ran = UnityEngine.Random.Range(0, 2);
            if (ran == 0)
            {
                in_val = "100";
                out_val = getConfigString2Slots();
            }
            else
            {
                in_val = getConfigString2Slots();
                out_val = "001";
            }
        }
        else
        {
            // Result by section: Start gives in "000" and out "100", EndVideo gives in "001" and
            // out "000", and the other sections get random two-slot patterns on both sides.
            if (_card.Section == (int)CardsDAO.CardSection.EndVideo)
            {
                out_val = "000";
            }
            else
            {
                out_val = getConfigString((CardsDAO.CardSection)card.Section, false);
            }

            if (_card.Section == (int)CardsDAO.CardSection.Start)
            {
                in_val = "000";
            }
            else
            {
                in_val = getConfigString((CardsDAO.CardSection)card.Section, true);
            }
        }
    }

    /// <summary>
    /// True when either modifier's skill equals one of the card's positive skill ids.
    /// </summary>
    public bool HasMatch()
    {
        return HasMatchModifier(modifier1) || HasMatchModifier(modifier2);
    }

    public void ApplyBonus()
    {
        if (bonus_applied)
        {
            return;
        }
        ApplyModifier(modifier1);
        ApplyModifier(modifier2);

        bonus_applied = true;
    }

    bool HasMatchModifier(CardsDAO.SituationModifier mod)
    {
        if (mod.skill == this.card.Skill && this.card.Skill > 0)
        {
            return true;
        }

        if (mod.skill == this.card.Skill2 && this.card.Skill2 > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// At most one skill is changed per modifier, and Skill is checked before Skill2.
    /// </summary>
    void ApplyModifier(CardsDAO.SituationModifier mod)
    {

        if (mod.skill == this.card.Skill && this.card.Skill > 0)
        {
            this.Skill_points = mod.CalculateSkillModified(Skill_points);
        }
        else if (mod.skill == this.card.Skill2 && this.card.Skill2 > 0)
        {
            this.Skill2_points = mod.CalculateSkillModified(Skill2_points);
        }
    }

    /// <summary>
    /// Start returns "100", EndVideo returns "001", and every other section returns a random
    /// two-slot pattern.
    /// </summary>
    string getConfigString(CardsDAO.CardSection section, bool is_in)
    {
        if (section == CardsDAO.CardSection.Start)
        {
            return "100";
        }
        else if (section == CardsDAO.CardSection.MidVideo)
        {
            return getConfigString2Slots();
        }
        else if (section == CardsDAO.CardSection.EndVideo)
        {
            return "001";
        }
        else if (section == CardsDAO.CardSection.Transition)
        {
            return getConfigString2Slots();
        }

        return getConfigString2Slots();
    }

    /// <summary>
    /// Picks one of three patterns with equal odds. Each pattern has exactly two '1' slots.
    /// </summary>
    string getConfigString2Slots()
    {
        string letters = string.Empty;
        int pos = UnityEngine.Random.Range(0, 3);
        if (pos == 0)
        {
            letters = "110";
        }
        else if (pos == 1)
        {
            letters = "011";
        }
        else
        {
            letters = "101";
        }

        return letters;
    }

    /// <summary>
    /// Index 0 gives "001", indexes 1 and 2 give "010", and any other index gives "100".
    /// </summary>
    string getTutorialString(int index)
    {
        if (index == 0)
        {
            return "001";
        }
        else if (index == 1)
        {
            return "010";
        }
        else if (index == 2)
        {
            return "010";
        }
        else if (index == 3)
        {
            return "100";
        }
        else
        {
            return "100";
        }
    }

    /// <summary>
    /// Loops over this clip's out_val and indexes next_clip.in_val, so both strings need the same
    /// length. Example: out "110" into in "011" scores -1 + 3 + 0 = 2. A character other than '0'
    /// or '1' adds no points and no colour letter.
    /// </summary>
    public int getCombinationPoints(ClipData next_clip)
    {
        int retorno = 0;
        out_col = string.Empty;
        next_clip.in_col = string.Empty;
        for (int i = 0; i < this.out_val.Length; i++)
        {
            if (this.out_val[i] == '1' && next_clip.in_val[i] == '1')
            {
                retorno += points_verde_11;
                out_col += "n";
                next_clip.in_col += "v";
            }
            else if (this.out_val[i] == '1' && next_clip.in_val[i] == '0')
            {
                retorno += points_rojo_10;
                out_col += "r";
                next_clip.in_col += "n";
            }
            else if (this.out_val[i] == '0' && next_clip.in_val[i] == '0')
            {
                retorno += points_plano_00;
                out_col += "n";
                next_clip.in_col += "n";
            }
            else if (this.out_val[i] == '0' && next_clip.in_val[i] == '1')
            {
                retorno += points_mala_01;
                out_col += "n";
                next_clip.in_col += "n";
            }
        }
        return retorno;
    }

    /// <summary>
    /// Each closed slot scores 1 and each open slot scores 0, so "000" scores 3, "100" scores 2 and
    /// "110" scores 1. The first greedy pick therefore favours clips with fewer open entry slots.
    /// </summary>
    public int getStartingClipPoints()
    {
        int retorno = 0;
        in_col = string.Empty;
        for (int i = 0; i < this.in_val.Length; i++)
        {
            if (this.in_val[i] == '1')
            {
                retorno += points_mala_01;
                in_col += "a";
            }
            else
            {
                retorno += points_plano_00;
                in_col += "n";
            }
        }
        return retorno;
    }
    /// <summary>
    /// Each open exit slot scores -1 and each closed one scores 1, so "000" scores 3 and "001"
    /// scores 1.
    /// </summary>
    public int getEndingClipPoints()
    {
        int retorno = 0;
        out_col = string.Empty;
        for (int i = 0; i < this.out_val.Length; i++)
        {
            if (this.out_val[i] == '1')
            {
                retorno += points_rojo_10;
                out_col += "r";
            }
            else
            {
                retorno += points_plano_00;
                out_col += "n";
            }
        }
        return retorno;
    }
}
