/*
 * Tracks one-off intruder visits and timed visits by the spouse and the companion, measured in
 * game days from current_day. Each Make...Appearence call records which intruder is wanted, marks
 * setup in progress and asks Game to build it asynchronously. The one-time flags block repeats
 * until the matching Reset call. Update runs only in the house and when not loading, and schedules
 * the spouse and companion.
 */
using System;
using UnityEngine;

public class UnexpectedIntruders
{
	/// <summary>
	/// Members after XAXA take the next values, so MOM, TECHNICIAN and ARROW are 201, 202 and 203,
	/// the numbers stored in currentIntruder.
	/// </summary>
	public enum INTRUDER_ID
	{
		XAXA = 200,
		MOM,
		TECHNICIAN,
		ARROW
	}

	public int currentIntruder;

	public bool isThereIntruder;

	public bool willShow;

	public bool isGeneratingIntruder;

	public bool oneTimeMom;

	public bool oneTimeTechnician;

	public bool oneTimeArrow;

	public AI_Mom.WhatToDo momBehaviour;

	public TObject tObject;

	private float lastCompanionEntrance;

	private float nextCompanionentrance;

	private bool companionInit;

	private bool loveInit;

	private float lastLoverEntrance;

	private float nextLoverentrance;

	private DAO.Friend_data lover;

	private float nextDayMomAppearClean;

	public UnexpectedIntruders()
	{
		oneTimeMom = false;
		oneTimeTechnician = false;
		oneTimeArrow = false;
		isGeneratingIntruder = false;
		currentIntruder = -1;
		isThereIntruder = false;
		willShow = false;
		companionInit = false;
		loveInit = false;
		// The first spouse visit comes once current_day exceeds this, since lastLoverEntrance
		// starts at 0.
		nextLoverentrance = UnityEngine.Random.Range(0.1f, 1.2f);
	}

	public void Init()
	{
		loveInit = false;
		// Schedules a day 0.2 to 1 day after the current one.
		nextDayMomAppearClean = Engine.Get().current_day + UnityEngine.Random.Range(0.2f, 1f);
	}

	public void Update()
	{
		if (Game.instance.loading)
		{
			return;
		}
		
		if (!Loader.IsInHouse())
		{
			return;
		}
		// The married friend is looked up once after each Init, which clears loveInit.
		if (!loveInit)
		{
			lover = FriendData.GetAll().Find((DAO.Friend_data obj) => obj.Relation == (int)FriendData.EFriendRelation.Married);
			lastCompanionEntrance = Engine.Get().current_day;
			loveInit = true;
		}
		if (loveInit && lover != null && Loader.IsInHouse())
		{
			// Example: a last entrance at day 3.0 and a gap of 2.5 make the spouse appear once
			// current_day passes 5.5. The next gap is 0.5 to 6 days.
			if (Game.instance.loverReference == null && lover.Relation == (int)FriendData.EFriendRelation.Married && Engine.Get().current_day - lastLoverEntrance > nextLoverentrance)
			{
				Game.instance.AppearLover((int)lover.Youtuber);
				lastLoverEntrance = Engine.Get().current_day;
				nextLoverentrance = UnityEngine.Random.Range(0.5f, 6f);
			}
		}
		if (Game.instance.companionReference == null && Game.instance.num_house == 1 && Loader.ActualScene == Loader.Escenario.Casa2)
		{
			// The first pass only arms a timer of 2 to 3 days; the companion appears on a later
			// pass once it runs out, and only in the first house's Casa2 scene.
			if (!companionInit)
			{
				companionInit = true;
				nextCompanionentrance = UnityEngine.Random.Range(2f, 3f);
				lastCompanionEntrance = Engine.Get().current_day;
			}
			else if (Engine.Get().current_day - lastCompanionEntrance > nextCompanionentrance)
			{
				Game.instance.AppearCompanion();
				lastCompanionEntrance = Engine.Get().current_day;
				nextCompanionentrance = UnityEngine.Random.Range(2f, 3f);
			}
		}
	}

	public void MakeXaxaAppearence()
	{
	}
	public void MakeAppearence(int index)
	{
		// Unlike the other entry points, this one has no one-time guard but is refused during the
		// tutorial.
		if (Game.instance.loading || Engine.Get().tutorial.istutorialActive)
		{
			return;
		}
		isGeneratingIntruder = true;
		willShow = false;
		currentIntruder = index;
		Game.instance.SetUpIntruderAsync();
	}

	public bool MakeMomAppearence(AI_Mom.WhatToDo todo)
	{
		if (Game.instance.loading)
		{
			return false;
		}
		if (oneTimeMom)
		{
			return false;
		}
		momBehaviour = todo;
		oneTimeMom = true;
		isGeneratingIntruder = true;
		willShow = false;
		currentIntruder = 201;
		Game.instance.SetUpIntruderAsync();
		return true;
	}

	public bool MakeTechnicianAppearence(TObject objToRepair)
	{
		if (Game.instance.loading)
		{
			return false;
		}
		if (oneTimeTechnician)
		{
			return false;
		}
		oneTimeTechnician = true;
		isGeneratingIntruder = true;
		willShow = false;
		tObject = objToRepair;
		currentIntruder = 202;
		Game.instance.SetUpIntruderAsync();
		return true;
	}

	public bool MakeArrowAppearence()
	{
		if (Game.instance.loading)
		{
			return false;
		}
		if (oneTimeArrow)
		{
			return false;
		}
		oneTimeArrow = true;
		isGeneratingIntruder = true;
		willShow = false;
		currentIntruder = 203;
		Game.instance.SetUpIntruderAsync();
		// The arrow also cancels the first player's orders and unlocks its achievement.
		Game.instance.player[0].CancelAllOrders();
		Logros.Unlock(Logros.LogroID.ACH_ARROW);
		return true;
	}

	public void ResetMom()
	{
		oneTimeMom = false;
		currentIntruder = -1;
	}

	public void ResetTechnician()
	{
		oneTimeTechnician = false;
		currentIntruder = -1;
	}

	public void ResetArrow()
	{
		// Only this reset also clears isThereIntruder.
		isThereIntruder = false;
		oneTimeArrow = false;
		currentIntruder = -1;
	}

	public bool IsThereIntruder()
	{
		// True while an intruder is being set up, or once one is marked present with a valid id.
		return (isThereIntruder && currentIntruder != -1) || isGeneratingIntruder;
	}
}
