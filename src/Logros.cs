/*
 * Unlocks achievements through GooglePlayGamesManager by mapping each LogroID to a service key.
 * Init must run first for unlocks to be remembered during the run. Unlock then skips any ID
 * already attempted and looks up its key. When the service reports success, it records an
 * analytics event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Logros
{
	/// <summary>
	/// NONE and every ID without an entry in LogrosKeys, such as ACH_HALLOWEEN or
	/// ACH_FULL_UTENSILIOS, have no key, so unlocking them only logs an error.
	/// </summary>
	public enum LogroID
	{
		NONE,
        ACH_WELCOME,
        ACH_VIDEO,
        ACH_HOUSE2,
        ACH_HOUSE3,
        ACH_HOUSE4,
        ACH_HOUSE5,
        ACH_HOUSE6,
        ACH_15M,
        ACH_CHISPITAS,
        ACH_EXAM_10,
        ACH_EXAM_0,
        ACH_MOROSO,
        ACH_AMOR,
        ACH_HATER,
        ACH_DESPEDIDO,
        ACH_COLAB,
        ACH_DISCO,
        ACH_CINE,
        ACH_CURSO,
        ACH_100K_VIEWS,
        ACH_YOU_COMPLETE,
        ACH_FERIA1,
        ACH_FERIA2,
        ACH_FERIA3,
        ACH_SMARTPHONE,
        ACH_PC_FULL,
        ACH_CONSOLES_FULL,
        ACH_ARROW,
        ACH_PC_MAMA,
        ACH_BODA,
        ACH_YO_FUTURO,
        ACH_PLAYSTUDIOS,
        ACH_10_PAN,
        ACH_RETRO,
        ACH_SUPERHEROE,
        ACH_HALLOWEEN,
        ACH_YOU_COMPLETE_MUSIC,
        ACH_EXPERT_MUSICIAN,
        ACH_CONCERT1,
        ACH_CONCERT2,
        ACH_COMPOSE,
        ACH_VIOLIN,
        ACH_YOU_COMPLETE_COOK,
        ACH_ALL_GASTRONOMIES,
        ACH_RESTAURANT1,
        ACH_RESTAURANT2,
        ACH_RECIPE,
        ACH_CHEFDESK,
        ACH_CRHISTMAS,
        ACH_FULL_CARDS,
        ACH_FULL_ROPA,
        ACH_FULL_DECO,
        ACH_FULL_INSTRUMENTOS,
        ACH_FULL_UTENSILIOS,
    }

	/// <summary>
	/// Each value is the identifier passed to UnlockAchievement and also used as the analytics
	/// label.
	/// </summary>
	public static readonly Dictionary<LogroID, string> LogrosKeys = new Dictionary<LogroID,string>() {
		{ LogroID.ACH_WELCOME, "YOUR_ACHIEVEMENT_ID_01" },
		{ LogroID.ACH_VIDEO, "YOUR_ACHIEVEMENT_ID_02" },
		{ LogroID.ACH_HOUSE2, "YOUR_ACHIEVEMENT_ID_03" },
		{ LogroID.ACH_HOUSE3, "YOUR_ACHIEVEMENT_ID_04" },
		{ LogroID.ACH_HOUSE4, "YOUR_ACHIEVEMENT_ID_05" },
		{ LogroID.ACH_HOUSE5, "YOUR_ACHIEVEMENT_ID_06" },
		{ LogroID.ACH_HOUSE6, "YOUR_ACHIEVEMENT_ID_07" },
		{ LogroID.ACH_15M, "YOUR_ACHIEVEMENT_ID_08" },
		{ LogroID.ACH_CHISPITAS, "YOUR_ACHIEVEMENT_ID_09" },
		{ LogroID.ACH_EXAM_10, "YOUR_ACHIEVEMENT_ID_10" },
		{ LogroID.ACH_EXAM_0, "YOUR_ACHIEVEMENT_ID_11" },
		{ LogroID.ACH_MOROSO, "YOUR_ACHIEVEMENT_ID_12" },
		{ LogroID.ACH_AMOR, "YOUR_ACHIEVEMENT_ID_13" },
		{ LogroID.ACH_HATER, "YOUR_ACHIEVEMENT_ID_14" },
		{ LogroID.ACH_DESPEDIDO, "YOUR_ACHIEVEMENT_ID_15" },
		{ LogroID.ACH_COLAB, "YOUR_ACHIEVEMENT_ID_16" },
		{ LogroID.ACH_DISCO, "YOUR_ACHIEVEMENT_ID_17" },
		{ LogroID.ACH_CINE, "YOUR_ACHIEVEMENT_ID_18" },
		{ LogroID.ACH_CURSO, "YOUR_ACHIEVEMENT_ID_19" },
		{ LogroID.ACH_100K_VIEWS, "YOUR_ACHIEVEMENT_ID_20" },
		{ LogroID.ACH_YOU_COMPLETE, "YOUR_ACHIEVEMENT_ID_21" },
		{ LogroID.ACH_FERIA1, "YOUR_ACHIEVEMENT_ID_22" },
		{ LogroID.ACH_FERIA2, "YOUR_ACHIEVEMENT_ID_23" },
		{ LogroID.ACH_FERIA3, "YOUR_ACHIEVEMENT_ID_24" },
		{ LogroID.ACH_SMARTPHONE, "YOUR_ACHIEVEMENT_ID_25" },
		{ LogroID.ACH_PC_FULL, "YOUR_ACHIEVEMENT_ID_26" },
		{ LogroID.ACH_CONSOLES_FULL, "YOUR_ACHIEVEMENT_ID_27" },
		{ LogroID.ACH_ARROW, "YOUR_ACHIEVEMENT_ID_28" },
		{ LogroID.ACH_PC_MAMA, "YOUR_ACHIEVEMENT_ID_29" },
		{ LogroID.ACH_BODA, "YOUR_ACHIEVEMENT_ID_30" },
		{ LogroID.ACH_YO_FUTURO, "YOUR_ACHIEVEMENT_ID_31" },
		{ LogroID.ACH_PLAYSTUDIOS, "YOUR_ACHIEVEMENT_ID_32" },
		{ LogroID.ACH_10_PAN, "YOUR_ACHIEVEMENT_ID_33" },
		{ LogroID.ACH_RETRO, "YOUR_ACHIEVEMENT_ID_34" },
		{ LogroID.ACH_SUPERHEROE, "YOUR_ACHIEVEMENT_ID_35" },
		{ LogroID.ACH_FULL_CARDS, "YOUR_ACHIEVEMENT_ID_36" },
		{ LogroID.ACH_FULL_ROPA, "YOUR_ACHIEVEMENT_ID_37" },
		{ LogroID.ACH_FULL_DECO, "YOUR_ACHIEVEMENT_ID_38" },
	};

	/// <summary>
	/// IDs already passed to Unlock in this run; while this is null, before Init, every Unlock goes
	/// to the service and nothing is recorded.
	/// </summary>
	private static List<LogroID> thisExecutionAchievements;
	
	public static void Init()
	{
		thisExecutionAchievements = new List<LogroID>();
	}

	public static void Unlock(LogroID lID)
	{
		// Example: after Init, unlocking ACH_VIDEO twice calls the service once, and the second
		// call returns here.
		if(thisExecutionAchievements != null)
			if(thisExecutionAchievements.Contains(lID))
				return;

		if(LogrosKeys.ContainsKey(lID))
        {		
            // The analytics event is sent only when UnlockAchievement returns true.
            if(GooglePlayGamesManager.Instance.UnlockAchievement(LogrosKeys[lID]))
				AnalyticsTracker.TrackEvent("Game", "Achievement", LogrosKeys[lID], 1L);
		}
		else
			Debug.LogError("NO LogroKey for ANDROID achievement: "+lID);

		// The ID is recorded even when its key is missing or the unlock returned false, so it is
		// not tried again until Init creates a new list.
		if(thisExecutionAchievements != null)
			thisExecutionAchievements.Add(lID);
	}
}
