/*
 * Builds a channel-specific catalogue of jobs and hands out up to three of them per in-game day.
 * Init fills the catalogue, and it must run before GetDailyJobs, which reads it. GetDailyJobs
 * keeps only jobs whose scenary is no higher than the engine's current_house, shuffles them, and
 * picks three from a day-dependent offset. A full pick is cached with its day, so repeated queries
 * on the same day return the same array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class WorkData
{
    /// <summary>
    /// Catalogue filled by Init: 15 entries when the channel is one of the three handled types, and
    /// left unassigned otherwise.
    /// </summary>
    public Work[] jobs;
    /// <summary>
    /// Upper bound on the number of jobs GetDailyJobs returns.
    /// </summary>
    public const int MaxJobsPerDay = 3;
    /// <summary>
    /// Cached result for the day stored in last_work_shuffle; it is returned as-is, so callers
    /// share the same array.
    /// </summary>
    private Work[] lastWorkList;
    //security to not recalculate every time it is queried
    private int last_work_shuffle = -1;

    public WorkData()
    {
    }

    /// <summary>
    /// Each branch builds its own 15-entry table. Arguments follow the Work constructor order:
    /// literal, money, energy, time, scenary, texture. Energy is negative in every entry.
    /// </summary>
    public void Init()
    {
		// Only Gaming, Music and Cocina are matched; any other channel type leaves jobs unchanged.
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
		{
			jobs= new Work[15];
			jobs [0] = new Work ("work_title_1", 10f, -100f, 2, 0, "1");
			jobs [1] = new Work ("work_title_2", 10f, -100f, 2, 0, "2");
			jobs [2] = new Work ("work_title_3", 20f, -200f, 4, 0, "3");
			jobs [3] = new Work ("work_title_4", 20f, -200f, 4, 0, "4");
			jobs [4] = new Work ("work_title_5", 35f, -400f, 6, 0, "5");
			jobs [5] = new Work ("work_title_6", 48f, -500f, 8, 1, "6");
			jobs [6] = new Work ("work_title_7", 40f, -500f, 8, 1, "7");
			jobs [7] = new Work ("work_title_9", 50f, -600f, 10, 1, "8");
			jobs [8] = new Work ("work_title_10", 60f, -700f, 12, 1, "9");
			jobs [9] = new Work ("work_title_11", 70f, -600f, 8, 2, "10");
			jobs [10] = new Work ("work_title_12", 100f, -700f, 10, 2, "11");
			jobs [11] = new Work ("work_title_13", 120f, -700f, 10, 3, "12");
			jobs [12] = new Work ("work_title_14", 160f, -800f, 12, 3, "13");
			jobs [13] = new Work ("work_title_15", 200f, -900f, 10, 4, "14");
			jobs [14] = new Work ("work_title_16", 400f, -800f, 8, 5, "15");
		}
		else if(Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
		{
			jobs= new Work[15];
			jobs [0] = new Work ("work_title_1", 10f, -100f, 2, 0, "1");
			jobs [1] = new Work ("work_title_2", 10f, -100f, 2, 0, "2");
			jobs [2] = new Work ("work_title_3", 20f, -200f, 4, 0, "3");
			jobs [3] = new Work ("work_title_4", 20f, -200f, 4, 0, "4");
			jobs [4] = new Work ("work_title_5", 35f, -400f, 6, 0, "5");
			jobs [5] = new Work ("work_title_6", 48f, -500f, 8, 1, "6");

			jobs [6] = new Work ("work_title_17", 48f, -500f, 8, 1, "16");
			jobs [7] = new Work ("work_title_18", 60f, -600f, 10, 1, "17");
			jobs [8] = new Work ("work_title_19", 75f, -700f, 12, 1, "18");
			jobs [9] = new Work ("work_title_11", 70f, -600f, 8, 2, "10");
			jobs [10] = new Work ("work_title_20", 100f, -700f, 10, 2, "19");
			jobs [11] = new Work ("work_title_21", 120f, -700f, 10, 3, "20");
			jobs [12] = new Work ("work_title_22", 160f, -800f, 12, 3, "21");
			jobs [13] = new Work ("work_title_23", 200f, -900f, 10, 4, "22");
			jobs [14] = new Work ("work_title_24", 400f, -800f, 8, 5, "23"); 
		}
		else if(Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
		{
			jobs= new Work[15];
			jobs [0] = new Work ("work_title_1", 10f, -100f, 2, 0, "1");
			jobs [1] = new Work ("work_title_2", 10f, -100f, 2, 0, "2");
			jobs [2] = new Work ("work_title_3", 20f, -200f, 4, 0, "3");
			jobs [3] = new Work ("work_title_4", 20f, -200f, 4, 0, "4");
			jobs [4] = new Work ("work_title_5", 35f, -400f, 6, 0, "5");
			jobs [5] = new Work ("work_title_6", 48f, -500f, 8, 1, "6");

			jobs [6] = new Work ("work_title_11", 70f, -600f, 8, 2, "10");
			jobs [7] = new Work ("work_title_25", 48f, -500f, 8, 2, "24");
			jobs [8] = new Work ("work_title_26", 60f, -600f, 10, 2, "25");
			jobs [9] = new Work ("work_title_27", 75f, -700f, 12, 2, "26");
			jobs [10] = new Work ("work_title_28", 100f, -700f, 10, 3, "27");
			jobs [11] = new Work ("work_title_29", 120f, -700f, 10, 4, "28");
			jobs [12] = new Work ("work_title_30", 160f, -800f, 12, 4, "29");
			jobs [13] = new Work ("work_title_31", 200f, -900f, 10, 5, "30");
			jobs [14] = new Work ("work_title_32", 400f, -800f, 8, 6, "31"); 
		}
    }

    public Work[] GetDailyJobs()
    {
        int today = (int)Game.instance.GetEngine().current_day;
        // The list is rebuilt when the day changes or nothing is cached yet.
        if (last_work_shuffle != today || lastWorkList == null)
        {
            List<Work> aux = new List<Work>();
            foreach (Work w in jobs)
                if (w.scenary <= Game.instance.GetEngine().current_house)
                    aux.Add(w);

            // The order is randomised before the cyclic pick, so the same day value can give
            // different jobs across rebuilds.
            aux.Shuffle();
            // With fewer than three eligible jobs, the shuffled list is returned without being
            // cached, so every call shuffles it again.
            if (aux.Count < MaxJobsPerDay) return aux.ToArray();
            Work[] works = new Work[MaxJobsPerDay];
			// Offset in 0..6. For example, on day 10 with 5 eligible jobs, dayCyclic is 3, and the
			// indices become 3, 4 and 0.
			int dayCyclic = (int)Game.instance.GetEngine().current_day % 7;
			for (int i = 0; i < MaxJobsPerDay; i++)
			{
				// Wrapping with the modulo keeps the index inside the list. With three or more
				// eligible jobs, the three picks are distinct.
				int index = (dayCyclic + i) % aux.Count;
				works[i] = aux[index];
			}

            last_work_shuffle = today;
            lastWorkList = works;
            return works;
        }
        return lastWorkList;
    }

    /// <summary>
    /// Plain data for one job, with values fixed at construction.
    /// </summary>
    public class Work
    {
        public float awardMoney;
        public float awardEnergy;
        public float time;
        public string literal;
        /// <summary>
        /// Compared against current_house; a job is offered only when this is at or below it.
        /// </summary>
        public int scenary;
        public string texture;

        public Work(string _literal, float _awardMoney, float _awardEnergy, float _time, int _scenary, string _texture)
        {
            literal = _literal;
            awardMoney = _awardMoney;
            awardEnergy = _awardEnergy;
            time = _time;
            scenary = _scenary;
            texture = _texture;
        }
    }
}
