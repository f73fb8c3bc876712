/*
 * Creates, reads and updates youtuber skill records for the two channel kinds: music uses eight
 * instrument skills and cooking uses six kitchen skills. Generators build records in a list and
 * hand them to insertMultipleSkills, which saves them one by one. The expert, versatile and basic
 * generators each set a cap and a starting amount per skill. Update raises the stored amounts of
 * every other youtuber over time, while getCocinaSkillIncrement computes a cooking gain for one
 * record. That gain is limited by both the record's cap and a cap tied to the engine's current
 * house.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DAO;

public class YoutuberSkillDAO
{
    /// <summary>
    /// Music skills take values 0 to 7 and cooking skills 8 to 13, with Hervir through Gelificacion
    /// numbered implicitly after Cortar. The integer stored in Skill_type is this value.
    /// </summary>
    public enum SkillType{
        Cortar = 8,
        Hervir,
        Asar,
        Freir,
        Ligazon,
        Gelificacion,
        Micros = 0,
        Guitars =1,
        Basses = 2,
        Drums = 3,
        Keyboards = 4,
        Groovebox = 5,
        Horns = 6,
        Strings = 7
    }
    private static SkillType[] musicSkills={
        SkillType.Micros, SkillType.Guitars, SkillType.Basses,
        SkillType.Drums, SkillType.Keyboards, SkillType.Groovebox,
        SkillType.Horns, SkillType.Strings
    };
    private static SkillType[] cocinaSkills={
        SkillType.Cortar, SkillType.Hervir, SkillType.Asar,
        SkillType.Freir, SkillType.Ligazon, SkillType.Gelificacion,
    };
    /// <summary>
    /// Cap per house level, read by getSkillHouseCap with the house index clamped into 0..5.
    /// </summary>
    public static int[] house_cap_skill = new int[] { 7, 15, 27, 42, 62, 100 };

    /// <summary>
    /// Experts get a cap in the expert range for their own skill and a non-expert cap for every
    /// other skill.
    /// </summary>
    public static int ExpertMinValue= 60;
    public static int ExpertMaxValue = 100;
    public static int NonExpertMin = 1;
    public static int NonExpertMax = 30;
    /// <summary>
    /// Versatile caps start from these bases, and each base is lowered by its penalty times the
    /// number of skills the youtuber is picked for.
    /// </summary>
    public static int VersatileMinBase = 40;
    public static int VersatileMaxBase = 85;
    public static int VersatileMinPenalty = 5;
    public static int VersatileMaxPenalty = 5;
    /// <summary>
    /// Counted as extra skill slots when splitting youtubers, so that roughly this many groups'
    /// worth of youtubers ends up versatile.
    /// </summary>
    public static int VersatileInstrumentAmount = 2;
    /// <summary>
    /// Starting amount as a fraction of the cap, truncated: a cap of 80 gives (long)(26.4) = 26.
    /// </summary>
    public static float initialSkillAmount= 0.33f;
    /// <summary>
    /// Daily growth per skill, averaged over the rotation that Update performs.
    /// </summary>
    public static float skillPerDay= 0.2f;

    /// <summary>
    /// Maps a position to a skill value through the channel's array: music expects 0..7, and
    /// cooking expects 8..13, which is shifted down by 8. Other channel types search for value 0.
    /// If no record matches, the full set is loaded (and created if absent) and searched, so the
    /// result is null when that set lacks the type.
    /// </summary>
    public static DAO.Youtuber_skill getYoutuberSkill(int youtuberid,int _skillType)
    {
        Youtuber_skills list = new Youtuber_skills();

        int skillType = 0;
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            skillType = (int)musicSkills[_skillType];
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            skillType = (int)cocinaSkills[_skillType-8];
        }
        list.FillData(o => o.Id_youtuber == youtuberid && o.Skill_type == skillType);

        if (list.Count == 0)
        {
            Youtuber_skills new_list = getAllYoutuberSkills(youtuberid);
            return new_list.Find(s=>s.Skill_type==skillType);
        }
        return  list[0];
    }
    /// <summary>
    /// Returns the youtuber's records sorted by ascending Skill_type. If there are none, basic
    /// records for the current channel type are generated and the query is repeated, and an error
    /// is logged if it still finds nothing.
    /// </summary>
    public static Youtuber_skills getAllYoutuberSkills(int youtuberid)
    {
        Youtuber_skills list = new Youtuber_skills(); 
        list.FillData(o => o.Id_youtuber == youtuberid, (p1, p2) => {
            int c = p1.Skill_type.CompareTo(p2.Skill_type);
            return c;
        });

        if (list.Count == 0)
        {
            Debug.LogWarning("NO EXISTE EL YOUTUBER SKILL DEL YOUTUBER = "+youtuberid+"  vamos a crearlos =)");
            List<Youtuber> youtubersList = new List<Youtuber>();
            youtubersList.Add(YoutuberDAO.GetYoutuber(youtuberid));
            generateYoutubersBasicSkills(Engine.GetChannelType(), youtubersList);
            list.FillData(o => o.Id_youtuber == youtuberid, (p1, p2) => {
                int c = p1.Skill_type.CompareTo(p2.Skill_type);
                return c;
            });
            if (list.Count == 0)
            {
                Debug.LogError("ALERTA ROJA, AHORA SI QUE DEBERIAN EXISTIR LAS SKILLS DEL YOUTUBER = " + youtuberid + "  por si acaso quema tu PC");
            }
        }
        return list;
    }

    public static Youtuber_skill[] getOtherYoutuberSkills(int skillType)
    {
        Youtuber_skills list = new Youtuber_skills();
        list.FillData(o => o.Id_youtuber != Engine.Get().youtuber.GetID() && o.Skill_type == skillType);
        return list.ToArray();
    }
    /// <summary>
    /// Player records start at amount 1 with the full cap of 100, in contrast to the basic records'
    /// cap of 1.
    /// </summary>
    public static void generatePlayerInitialSkills(Youtuber youtuber,ChannelDAO.ChannelType type)
    {
        SkillType[] skills = musicSkills;
        if(type == ChannelDAO.ChannelType.Cocina)
        {
            skills = cocinaSkills;
        }
        generatePlayerSkills(youtuber, skills);
    }
    private static void generatePlayerSkills(Youtuber youtuber, SkillType[] skills)
    {
        for (int i = 0; i < skills.Length; i++)
        {
            var skillData = new Youtuber_skill();
            skillData.Id_youtuber = youtuber.Id;
            skillData.Skill_type = (int)skills[i];
            skillData.Skill_amount = 1;
            skillData.Skill_cap = 100;
            skillData.Save();
        }
    }
    public static void generateYoutubersSkills(ChannelDAO.ChannelType type,List<Youtuber> youtubersList)
    {
        SkillType[] skills = musicSkills;
        if (type == ChannelDAO.ChannelType.Cocina)
        {
            skills = cocinaSkills;
        }
        generateYoutubersSkills(youtubersList, skills);
    }

    /// <summary>
    /// Basic records have both cap and amount set to 1, for every skill of the channel type.
    /// </summary>
    public static void generateYoutubersBasicSkills(ChannelDAO.ChannelType type, List<Youtuber> youtubersList)
    {
        SkillType[] skills = musicSkills;
        if (type == ChannelDAO.ChannelType.Cocina)
        {
            skills = cocinaSkills;
        }
        generateBasicSkills(skills, youtubersList);
    }

    /// <summary>
    /// Splits youtubers into one expert group per skill, followed by a versatile remainder. With 50
    /// youtubers and 8 music skills, 50 / 10 = 5 per expert group, covering 40, and the last 10
    /// become versatile. With 6 cooking skills, 50 / 8 = 6, so 36 are experts and 14 versatile.
    /// Integer division means a list shorter than skills.Length + 2 gives empty expert groups and
    /// leaves everyone versatile.
    /// </summary>
    private static void generateYoutubersSkills(List<Youtuber> youtubers, SkillType[] skills)
    {
        int instrumentAmount = youtubers.Count / (skills.Length + VersatileInstrumentAmount);
        for (int i = 0; i < skills.Length; i++)
        {
            generateExperts(skills, skills[i], youtubers.GetRange(instrumentAmount * i, instrumentAmount));
        }
        generateVersatiles(skills, youtubers.GetRange(instrumentAmount * skills.Length, youtubers.Count - instrumentAmount * skills.Length));
    }
    private static void generateBasicSkills(SkillType[] skills,List<Youtuber> youtubers)
    {
        List<Youtuber_skill> youtuberSkills = new List<Youtuber_skill>();
        for (int i = 0; i < youtubers.Count; i++)
        {
            for (int j = 0; j < skills.Length; j++)
            {
                Youtuber_skill newSkill = new Youtuber_skill();
                newSkill.Id_youtuber = youtubers[i].Id;
                newSkill.Skill_type = (int)skills[j];
                newSkill.Skill_cap = 1;
                newSkill.Skill_amount = 1;
                youtuberSkills.Add(newSkill);
            }
        }
        insertMultipleSkills(youtuberSkills);
    }
    /// <summary>
    /// Every youtuber in the group gets one record per skill, with a high cap only for skillExpert.
    /// </summary>
    private static void generateExperts(SkillType[] skills, SkillType skillExpert, List<Youtuber> youtubers)
    {
        List<Youtuber_skill> youtuberSkills = new List<Youtuber_skill>();
        for (int i = 0; i < youtubers.Count; i++)
        {
            for (int j = 0; j < skills.Length; j++)
            {
                Youtuber_skill newSkill = new Youtuber_skill();
                newSkill.Id_youtuber = youtubers[i].Id;
                newSkill.Skill_type = (int)skills[j];
                int skillCap;
                if (skills[j] == skillExpert)
                {
                    skillCap = MathFuncs.RandomRange(ExpertMinValue, ExpertMaxValue);
                }
                else
                {
                    skillCap= MathFuncs.RandomRange(NonExpertMin, NonExpertMax);
                }
                newSkill.Skill_cap = skillCap;
                newSkill.Skill_amount = (long)(skillCap*initialSkillAmount);
                youtuberSkills.Add(newSkill);
            }
        }
        insertMultipleSkills(youtuberSkills);
    }
    /// <summary>
    /// Shared at class level so that repeated shuffles draw from one sequence.
    /// </summary>
    static readonly System.Random shuffleRand = new System.Random();
    /// <summary>
    /// In-place Fisher-Yates shuffle; each k is drawn from 0..n inclusive so every permutation is
    /// possible. One shared Random is used, so shuffles in a loop do not repeat the same order.
    /// </summary>
    public static void ShuffleSkills(SkillType[] list)
    {
        System.Random rand = shuffleRand;
        int n = list.Length;
        while (n > 1)
        {
            n--;
            SkillType value;
            int k = rand.Next(n + 1);
            value = list[k];
            list[k] = list[n];
            list[n] = value;   
        }
    }
    /// <summary>
    /// skillArray is a copy, so shuffling it leaves the static skill arrays untouched.
    /// </summary>
    private static void generateVersatiles(SkillType[] skills, List<Youtuber> youtubers)
    {
        SkillType[] skillArray = new SkillType[skills.Length];
        for(int i = 0; i < skillArray.Length; i++)
        {
            SkillType skillType = SkillType.Micros;
            skillType = skills[i];
            skillArray[i]=skillType;
        }

        List<Youtuber_skill> youtuberSkills = new List<Youtuber_skill>();
        for (int i = 0; i < youtubers.Count; i++)
        {
            // Number of skills this youtuber is good at. After the shuffle, the first that many
            // entries of skillArray get the versatile range and the rest get the non-expert range.
            // For example, with 3 selected, the range is 40 - 15 = 25 to 85 - 15 = 70, so
            // spreading over more skills lowers each cap.
            int cantidadIntrumentosSelectedos = MathFuncs.RandomRange(2, skills.Length);
            ShuffleSkills(skillArray);

            for (int j = 0; j < skills.Length; j++)
            {
                Youtuber_skill newSkill = new Youtuber_skill();
                newSkill.Id_youtuber = youtubers[i].Id;
                newSkill.Skill_type = (int)skillArray[j];
                int skillCap;
                if (j < cantidadIntrumentosSelectedos)
                {
                    int minCap = VersatileMinBase - cantidadIntrumentosSelectedos* VersatileMinPenalty;
                    int maxCap = VersatileMaxBase - cantidadIntrumentosSelectedos * VersatileMaxPenalty;
                    skillCap = MathFuncs.RandomRange(minCap, maxCap);
                }
                else
                {
                    skillCap= MathFuncs.RandomRange(NonExpertMin, NonExpertMax);
                }
                newSkill.Skill_cap = skillCap;
                newSkill.Skill_amount = (long)(skillCap*initialSkillAmount);
                youtuberSkills.Add(newSkill);
            }
        }
        insertMultipleSkills(youtuberSkills);
    }

    /// <summary>
    /// Saves each entry through a fresh record with Id 0 that copies only the owner, type, amount
    /// and cap.
    /// </summary>
    private static void insertMultipleSkills(List<Youtuber_skill> youtuberSkills)
    {
        foreach (var newSkill in youtuberSkills)
        {
            var data = new Youtuber_skill();
            data.Id = 0;
            data.Id_youtuber = newSkill.Id_youtuber;
            data.Skill_type = newSkill.Skill_type;
            data.Skill_amount = newSkill.Skill_amount;
            data.Skill_cap = newSkill.Skill_cap;
            data.Save();
        }
    }

    /// <summary>
    /// Coroutine that advances one skill type per call, for every youtuber except the engine's own.
    /// The type is picked by the integer part of current_date modulo the skill count, so
    /// consecutive dates rotate through all skills. The step is skillPerDay times the skill count,
    /// 1.6 for music or 1.2 for cooking, so each skill averages 0.2 per date over a full cycle. The
    /// other parameters are unused. Channel types other than music and cooking change nothing.
    /// </summary>
    public static IEnumerator Update(float current_date, int day, int savegame, float delta_time)
	{
        SkillType[] skills = musicSkills;
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            skills = cocinaSkills;
        }
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina || Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            int index = (int)current_date;
            DAO.Youtuber_skill[] oList_skill = YoutuberSkillDAO.getOtherYoutuberSkills((int)skills[index % skills.Length]);

            foreach (DAO.Youtuber_skill s in oList_skill)
            {
                // Only records below their cap are raised, clamped to the cap and saved, so
                // records already at the cap are not written.
                if (s.Skill_amount < s.Skill_cap)
                {
                    s.Skill_amount = s.Skill_amount + (skillPerDay* skills.Length);
                    if (s.Skill_amount > s.Skill_cap)
                    {
                        s.Skill_amount = s.Skill_cap;
                    }
                    s.Save();
                }
            }
        }
        yield return null;
	}

    /// <summary>
    /// Returns the first record with the highest amount; the strict comparison keeps the earlier
    /// record on ties. Null or empty input gives null.
    /// </summary>
    public static Youtuber_skill getBestSkill(List<Youtuber_skill> skills)
    {
        if (skills == null || skills.Count == 0)
        {
            return null;
        }
        Youtuber_skill bestSkill = skills[0];
        for (int i = 0; i < skills.Count; i++)
        {
            if (bestSkill.Skill_amount < skills[i].Skill_amount)
            {
                bestSkill = skills[i];
            }
        }
        return bestSkill;
    }

    /// <summary>
    /// Without an engine instance the lowest house cap, 7, is returned.
    /// </summary>
    public static float getSkillHouseCap()
    {
        if (Engine.Get() != null)
        {
            int house = Engine.Get().current_house;
            house = Mathf.Clamp(house, 0, house_cap_skill.Length - 1);
            return house_cap_skill[house];
        }
        return house_cap_skill[0];
    }

    /// <summary>
    /// Gain for one cooking action: (1 + adec) times the utensil's amount gives a base, which is
    /// scaled by the current-value factor, by 2 * sqrt(base / 6) and by the talent modifier. For
    /// example, adec 0, utensil amount 6 and current value 50 give 0.8875 * 2 * 1 = 1.775 before
    /// talents. The result is cut so the value never passes the lower of the record cap and the
    /// house cap, and it is 0 once the value is at or above that limit. A null record also gives 0.
    /// </summary>
    public static float getCocinaSkillIncrement(Cocina_utensilio_skill utensilioSkill, Youtuber_skill skill_data, float adec)
    {
        if (skill_data != null)
        {
            float amount = 1 + adec;
            float cur_value = skill_data.Skill_amount;
            float individualCap = getSkillHouseCap();
            // Keeps the effective limit at least 1 if a house cap reads as zero.
            if (individualCap == 0)
            {
                individualCap = 1;
            }
            float maxCap = skill_data.Skill_cap;
            if (individualCap < maxCap)
            {
                maxCap = individualCap;
            }

            amount = amount * utensilioSkill.Skill_amount;
            float skillFactor = getSkillIncrementFactor(cur_value) * 2 * Mathf.Sqrt(amount / 6);
            skillFactor*=getCocinaTalentModifier((int)utensilioSkill.Id_skill);
            if (skillFactor + cur_value > maxCap)
            {
                if (cur_value >= maxCap)
                {
                    skillFactor = 0;
                }
                else
                {
                    skillFactor = maxCap - cur_value;
                }
            }
            return skillFactor;
        }
        return 0;
    }
    /// <summary>
    /// Skill values 9, 10 and 11 (Hervir, Asar, Freir) add the Gourmet talent value, and 8, 12 and
    /// 13 (Cortar, Ligazon, Gelificacion) add Meticuloso. The sum is read as a percentage: a talent
    /// value of 20 returns 1.2. Music skills match neither list and return 1.
    /// </summary>
    private static float getCocinaTalentModifier(int idSkill)
    {
        float multiplier = 0;
        List<int> gourmet = new List<int> { 9, 10, 11 };
        List<int> danny = new List<int> { 8,13,12};
        if (gourmet.Contains(idSkill))
        {
            multiplier += Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Gourmet);
        }
        if (danny.Contains(idSkill))
        {
            multiplier += Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.Meticuloso);
        }
        Debug.Log("Talento Cocina Skill multiplier 1." + multiplier);
        return 1 + (multiplier / 100);
    }
    /// <summary>
    /// Diminishing returns as the value grows: 100 - 0.00009 * skill³, clamped to 10..100 and
    /// divided by 100. A value of 0 gives 1, 50 gives 100 - 11.25 = 88.75, so 0.8875, and 100 gives
    /// 100 - 90 = 10, so 0.1, which is the floor.
    /// </summary>
    private static float getSkillIncrementFactor(float skill)
    {
        float factor= 100 - 0.00009f * Mathf.Pow(skill, 3);
        factor=Mathf.Clamp(factor, 10, 100)/ 100;
        Debug.Log("FACT = "+ factor);
        return factor;
    }
}
