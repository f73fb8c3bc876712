/*
 * Tracks the current savegame's exams in three static slots: the next exam (Mark -1, Done 0), a
 * done exam awaiting its mark, and the latest marked exam not yet followed by the mom's after-exam
 * visit. Init and the Sync methods reload these slots only in the Casa1 scene. Study code adds to
 * the next exam's counters in memory, and Save writes them. Update brings the mom before the exam,
 * sends the player once the exam is due, grades the pending exam and schedules the next month's
 * exam.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using DAO;

public static class ExamDAO
{
	private const int kTimeBetweenExams = 5; // In Game days
	private const float kTimeExamCorrect = 0.05f;
	static DAO.Exam nextExam;
	static DAO.Exam examPendingToCorrect;
	static DAO.Exam lastExamDone = null;


	public static void Init()
	{
		if (Loader.ActualScene != Loader.Escenario.Casa1)
			return;
		SyncNextExam();

		Exams PendingToCorrect = new Exams();
		PendingToCorrect.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Mark == -1 && o.Done == 1);
		if (PendingToCorrect.Count > 0)
		{
			examPendingToCorrect = PendingToCorrect[0];
		}

		SyncLastExamDone();
	}

	public static Exam GetLastExam()
	{
		Exams exams = new Exams ();
		// Sorted by Day descending, so the first row is the newest exam for this savegame, graded
		// or not.
		exams.FillData (o => o.Id_savegame == Engine.GetSavegame(), (x, y) => {
			return y.Day.CompareTo(x.Day);
		}, 1);
		if (exams.Count > 0)
		{
			return exams.ToArray()[0];
		}
		return null;
	}

	public static Exam GetLastExamDone()
	{
		Exams exams = new Exams ();
		// Matches only graded, done exams whose after-exam visit has not happened. Update uses a
		// non-null result to request that visit.
		exams.FillData (o => o.Id_savegame == Engine.GetSavegame() && o.Mark != -1 && o.Mom_appeared_after == 0 && o.Done == 1, (x, y) => {
			return y.Day.CompareTo(x.Day);
		}, 1);
		if (exams.Count > 0)
		{
			return exams.ToArray()[0];
		}
		return null;
	}

	public static void SyncLastExamDone()
	{
		lastExamDone = GetLastExamDone();
	}

	public static void SyncNextExam()
	{
		if (Loader.ActualScene != Loader.Escenario.Casa1)
			return;
		Exams examsPending = new Exams ();
		examsPending.Clear ();
		examsPending.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Mark == -1 && o.Done == 0);
		if (examsPending.Count > 0)
		{
			// Takes the last of the returned pending rows. With no pending rows the slot is null,
			// so the study counters do nothing and CanStudy returns false.
			nextExam = examsPending[examsPending.Count - 1];
		}
		else
		{
			nextExam = null;
		}
	}

	public static void ScheduleNewExam(Engine eng, float currentDay)
	{
		if (Loader.ActualScene != Loader.Escenario.Casa1)
			return;
		// With no previous exam the target is month 1 of year 0. Otherwise it is the month after
		// the last exam's month, and month 13 wraps to January of the next year.
		int month = 1;
		int year = 0;
		Exam lastExam = GetLastExam();
		if (lastExam != null)
		{
			month = Game.instance.GetEngine().agendaDAO.GetMonthFromDate(lastExam.Day);
			year = Game.instance.GetEngine().agendaDAO.GetYearFromDate(lastExam.Day);
			month++;
		}
		if (month > 12)
		{
			month = 1;
			year++;
		}

		// Uses the day before the date that formatDate returns for the following month, plus half
		// a day. For a last exam in month 4, the target is month 5, so the date from formatDate(6,
		// year) is stepped back one day.
		DateTime date = LocaleManager.formatDate(month + 1, year);
		date = date.Subtract(new TimeSpan(1, 0, 0, 0));
		float day = LocaleManager.DeFormatDate(date);

		float day16 = day + 0.5f;
		Debug.Log("Scheduling exam to " + date.ToShortDateString() + " | DAY: " + day16);

		DAO.Exam ex = new DAO.Exam ();
		ex.Day = day16;
		ex.Hours_study_week = 0;
		ex.Times_study_week = 0;
		ex.Id_savegame = Engine.GetSavegame();
		ex.Times_study_month = 0;
		ex.Mark = -1;
		ex.Done = 0;
		ex.Mom_appeared = 0;
		ex.Mom_appeared_after = 0;
		ex.Save();

		eng.agendaDAO.InsertNewRow(day16, (int)currentDay, "progress_study_month", YoutubersEnums.AgendaDAORowType.exam, ex.Id.ToString());

		SyncNextExam();
	}

	/// <summary>
	/// The exam becomes the one awaiting a mark whether or not the player went. If they did not go,
	/// Done stays 0, so GetMark returns -99, and the clamp turns that into 0.
	/// </summary>
	public static void ExamFinished(bool didGo)
	{
		if(didGo)
		{
			GetNext().Done = 1;
		}
		Save();
		examPendingToCorrect = GetNext();
	}


	public static bool IsExamNextWeek(float currentDay)
	{
		// Reads GetNext() without a null check, and Update calls it only after confirming a next
		// exam. It also returns true on and after the exam day.
		int examDay = Mathf.FloorToInt(GetNext().Day);
		return (examDay - Mathf.FloorToInt(currentDay) <= 7);
	}

	public static bool IsExamIn7Days(float currentDay)
	{
		int examDay = Mathf.FloorToInt(GetNext().Day);
		// True only on the whole day seven days before the exam, and only after midday. For an
		// exam on day 30.5 and a current day of 23.6, 30 - 7 == 23 and the fraction is 0.6.
		return (examDay - 7 == Mathf.FloorToInt(currentDay) && currentDay - Mathf.FloorToInt(currentDay) > 0.5f);
	}

	public static bool CanStudy(float currentDay)
	{
		if(GetNext() == null)
			return false;
		if (GetNext().Done == 1 || currentDay >= GetNext().Day)
			return false;
		return true;
	}

	public static void Update(float currentDay)
	{
		// Nothing happens outside Casa1, or while the youtuber is editing, responding to comments
		// or recording.
		if(Loader.ActualScene != Loader.Escenario.Casa1 || Game.instance.GetEngine().youtuber.action == YoutuberController.YoutuberAction.Editing ||  Game.instance.GetEngine().youtuber.action == YoutuberController.YoutuberAction.RespondingComments || Game.instance.GetEngine().youtuber.action == YoutuberController.YoutuberAction.Recording)
		{
			return;
		}

		bool podemosIr = false;
		if(GetNext() != null)
		{
			// PREVIO
			if(Loader.ActualScene == Loader.Escenario.Casa1 && GetNext().Mom_appeared == 0 && (IsExamIn7Days(currentDay) || IsExamNextWeek(currentDay)))
			{
				Game.instance.GetEngine().unexpectedIntruders.MakeMomAppearence(AI_Mom.WhatToDo.BEFORE_EXAM);
			}
			// FIN EXAMEN
			if (currentDay >= GetNext().Day - 0.1f &&  GetNext().Done == 0)
			{
				podemosIr = !Engine.Get().tutorial.istutorialActive;
				podemosIr &= !Game.instance.isPartyOutside;
				podemosIr &= UIController.instance.activePopup == null || !(UIController.instance.activePopup is UITime);
				if(podemosIr && !Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_GoExam))
				{
					PlayerStateManager player = Game.instance.player[0];
					// With three or more queued actions, every action other than video creation or
					// a party is cancelled before the exam order to the first TDoor is queued.
					if(player.actionQueue != null &&  player.actionQueue.Count >= 3)
					{
						for (int i = 0; i < player.actionQueue.Count; i++)
						{
							if(player.actionQueue[i].order != EOrderActions.OA_CreateVideo && player.actionQueue[i].order != EOrderActions.OA_GoParty)
								player.CancelCurrentAction(player.actionQueue[i].id);
						}
					}

					Debug.Log("GOTO EXAM");
					OrderQueue orders = new OrderQueue(EOrderActions.OA_GoExam, Game.instance.player[0], Game.instance.tObjects.Find(o => o is TDoor));
					Game.instance.player[0].EnqueueAction (orders);
				}
			}
		}
		// Written on every call, so it falls back to false once no exam is due.
		Game.instance.player[0].canGoToExam = podemosIr;

		bool generateMark = false;
		// The range test is a float check for Mark == -1. Grading also waits while the youtuber is
		// in the exam, thinking, editing, answering comments or recording.
		if (examPendingToCorrect != null && Engine.Get().youtuber.action != YoutuberController.YoutuberAction.Exam && examPendingToCorrect.Mark > -1.1f && examPendingToCorrect.Mark < -0.9f && Game.instance.GetEngine().youtuber.action != YoutuberController.YoutuberAction.Thinking && Game.instance.GetEngine().youtuber.action != YoutuberController.YoutuberAction.Editing && Game.instance.GetEngine().youtuber.action != YoutuberController.YoutuberAction.RespondingComments && Game.instance.GetEngine().youtuber.action != YoutuberController.YoutuberAction.Recording)
		{
			Debug.Log("Mark!!");
			Debug.Log("mark EXAM " + examPendingToCorrect.Id);
			examPendingToCorrect.Mark = GetMark(examPendingToCorrect, false);
			generateMark = true;

			examPendingToCorrect.Save();
			// Reloads lastExamDone. If it picks up this exam, the after-exam visit below fires in
			// this same call.
			SyncLastExamDone();

			if(examPendingToCorrect.Mark >= 10)
				Logros.Unlock(Logros.LogroID.ACH_EXAM_10);
			else if(examPendingToCorrect.Mark <= 0)
				Logros.Unlock(Logros.LogroID.ACH_EXAM_0);

			UIController.instance.ShowPopupMark((int)examPendingToCorrect.Mark, null);

			int monthsSinceGameStarted = 1;
            monthsSinceGameStarted = Engine.Get().agendaDAO.GetMonthFromDate(Engine.Get().current_day);
			AnalyticsTracker.TrackEvent( "FeatureUsage", "Exams", "Month_" + monthsSinceGameStarted, (int)examPendingToCorrect.Mark);
		}
		if (generateMark)
		{
			Debug.Log("schedule new EXAM");
			ScheduleNewExam(Game.instance.GetEngine(), Game.instance.GetEngine().current_day);
			examPendingToCorrect = null;
		}
		if (lastExamDone != null)
		{
			if(Loader.ActualScene == Loader.Escenario.Casa1)
				Game.instance.GetEngine().unexpectedIntruders.MakeMomAppearence(AI_Mom.WhatToDo.AFTER_EXAM);
			lastExamDone = null;
		}
	}

	public static Exams GetLastExams(int limit)
	{
		Exams exams = new Exams ();
		exams.FillData (o => o.Mark != -1 && o.Id_savegame == Engine.GetSavegame(), (x, y) => {
			return y.Day.CompareTo(x.Day);
		}, limit);
		if (exams.Count == 0)
		{
			return null;
		}
		return exams;
	}

	public static float GetMark(DAO.Exam exam, bool isPreview)
	{
		if(!isPreview)
			Debug.Log("Calculating exam mark, time study month = " + exam.Times_study_month);
		float mark;
		// The month's study count sets a base mark: 0 gives 0, 1 gives 1, 2 gives 2, 3 to 4 give
		// 3, 5 gives 4, 6 to 7 give 5, 8 gives 6, 9 to 10 give 7, 11 to 12 give 8, 13 gives 9, and
		// more give 10.
		if (exam.Done == 0 && !isPreview)
		{
			mark = -99;
		}
		else if (exam.Times_study_month == 0)
		{
			mark = 0.0f;
		}
		else if (exam.Times_study_month == 1)
		{
			mark = 1.0f;
		}
		else if (exam.Times_study_month <= 2)
		{
			mark = 2.0f;
		}
		else if (exam.Times_study_month <= 4)
		{
			mark = 3.0f;
		}
		else if (exam.Times_study_month <= 5)
		{
			mark = 4.0f;
		}
		else if (exam.Times_study_month <= 7)
		{
			mark = 5.0f;
		}
		else if (exam.Times_study_month <= 8)
		{
			mark = 6.0f;
		}
		else if (exam.Times_study_month <= 10)
		{
			mark = 7.0f;
		}
		else if (exam.Times_study_month <= 12)
		{
			mark = 8.0f;
		}
		else if (exam.Times_study_month == 13)
		{
			mark = 9.0f;
		}
		else
		{
			mark = 10.0f;
		}

		if (isPreview)
		{
			mark = Mathf.Clamp(Mathf.Round (mark * 10.0f / 10.0f), 0, 10);
		}
		else
		{
			// A real mark gets a random shift between -1 and 1 before rounding and clamping to
			// 0..10, so a base of 7 with +0.6 becomes 8. Previews skip the shift.
			mark = Mathf.Clamp(Mathf.Round ((mark + Random.Range(-1f, 1f)) * 10.0f / 10.0f), 0, 10);
		}
		return mark;
	}

	public static void AddWeekHours(float add)
	{
	    // Changes only the in-memory next exam, which Save writes later. Does nothing when there
	    // is no next exam.
	    if (nextExam != null)
	    {
	        nextExam.Hours_study_week += add;
	    }
	}

    public static void AddTimesMonth(int add)
	{
	    if (nextExam != null)
	    {
	        nextExam.Times_study_month += add;
	    }
	}

	public static void ResetWeekHours()
	{
		if (nextExam != null)
		{
			nextExam.Hours_study_week = 0;
			nextExam.Times_study_week = 0;
		}
	}

	public static void ResetTimesMonth()
	{
		if (nextExam != null)
		{
			nextExam.Times_study_month = 0;
		}
	}

	public static DAO.Exam GetNext()
	{
		return nextExam;
	}

	public static void Save()
	{
		if (nextExam != null)
		{
			nextExam.Save();
		}
	}
}
