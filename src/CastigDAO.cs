/*
 * Keeps the punishment records of the current savegame and turns them into game effects. AddCastig
 * creates or updates one record per type in the data store, then reloads the cached list;
 * RemoveCastig only queues an id, and Update deletes the queued ids after its loop and reloads
 * again. Update checks each punishment against the current day. While a NO_INVITAR punishment
 * lasts, it forces the waiting-for-PC timelapse; once it ends, the mother brings the monitor back
 * in Casa1, or GiveMonitorUrgent restores it directly. Init must run before Update, because the
 * cached list starts null.
 */
using DAO;
using System.Collections.Generic;
using UnityEngine;

public static class CastigDAO
{
	/// <summary>
	/// Cached records of the current savegame only; Update iterates it, so it is refreshed only
	/// through SyncCastigs.
	/// </summary>
	private static Castigs activeCastigs;
	/// <summary>
	/// Ids waiting for deletion; Update empties it after its loop so activeCastigs does not change
	/// while being iterated.
	/// </summary>
	private static List<int> queueCastigsToRemove = new List<int>();

    /// <summary>
    /// Set to the record Id when the mother branch in Update is taken; that record is not removed
    /// there.
    /// </summary>
    public static int idCastigMonitorActive;
    // Punishment types (Castig.Enum_type): the mother's punishment 1 also forbids party invitations.
    public enum ECastig { NO_INVITAR = 1 }


    public static void Init()
	{
		SyncCastigs();
	}

	public static void SyncCastigs()
	{
		// Get castigs of the current savegame
		activeCastigs = new Castigs();
		activeCastigs.FillData(delegate(DAO.Castig o)
		{
			return o.Id_savegame == Engine.GetSavegame();
		});
	}



	public static void AddCastig(int type_castig, float time_release)
	{
		Debug.Log ("Adding castig " + type_castig + " end date = " + time_release);
		// Queries the store directly rather than the cache, so it sees records not yet synced.
		Castigs castigPreExist = new Castigs();
        castigPreExist.FillData(delegate (DAO.Castig o)
        {
            return o.Id_savegame == Engine.GetSavegame() && o.Enum_type == type_castig;
        });
        // Keeps one record per type and savegame: if several already exist, only the first gets
        // the new end date.
        if (castigPreExist.Count == 0)
        {
            Debug.Log("Added castig, new! date " + time_release);
            DAO.Castig castig = new DAO.Castig();
            castig.Id_savegame = Engine.GetSavegame();
            castig.Enum_type = type_castig;
            castig.End_date = time_release;
            castig.Save();
        }
        else
        {
            Debug.Log("Added castig, replaced date " + time_release);
            castigPreExist[0].End_date = time_release;
            castigPreExist[0].Save();
        }

        SyncCastigs ();
    }
	
	public static void RemoveCastig(int id)
	{
		queueCastigsToRemove.Add (id);
	}
	
	private static void TimelapseWaitingForPC()
	{
		Game.instance.GetEngine().youtuber.SetFutureAction(YoutuberController.YoutuberAction.WaitingForPC);
		Game.instance.GetEngine().youtuber.JumpState(YoutuberController.YoutuberAction.WaitingForPC, null);
		
		SoundManager.playSound ("tiempo_rapido", 0);
		
		UIController.instance.ShowScreen(UIController.EPopup.TimeWait, delegate
		{
			// Whenever the ShowScreen callback runs, it puts SpeedFactor back to 1 if it differs.
			if (Engine.Get().SpeedFactor != 1f)
			{
				Engine.Get().SetSpeedFactor(1f);
			}
		});
		Game.instance.player[0].PauseAllOrders_CancelOthers();
	}

	public static void Update(float currentDay)
	{
		for (int i = 0; i < activeCastigs.Count; i++) {

			// Runs only while the punishment lasts, and only if the youtuber is not already
			// waiting and popBi exists but is hidden, so the timelapse is not restarted on every
			// call.
			if (currentDay < activeCastigs [i].End_date) {
				if (activeCastigs [i].Enum_type == (int)ECastig.NO_INVITAR && Game.instance.GetEngine ().youtuber.action != YoutuberController.YoutuberAction.WaitingForPC && UIController.instance.popBi != null && !UIController.instance.popBi.isVisible) {
					TimelapseWaitingForPC ();
				}
			}

			if (currentDay >= activeCastigs [i].End_date) {

				if (activeCastigs [i].Enum_type == (int)ECastig.NO_INVITAR) {
					// The mother only comes in scene Casa1, and only if MakeMomAppearence accepts.
					// If she cannot come yet, the punishment stays and this check repeats every
					// update, until 15 days after the end date.
					if ((Loader.ActualScene == Loader.Escenario.Casa1) && Game.instance.GetEngine ().unexpectedIntruders.MakeMomAppearence (AI_Mom.WhatToDo.GIVE_MONITOR)) {
						// Example: End_date 20, currentDay 22 in Casa1 with the mother accepted;
						// the monitor is hidden here and the record stays active.
						idCastigMonitorActive = (int)activeCastigs [i].Id;
                        Game.instance.GetEngine().youtuber.setAction(YoutuberController.YoutuberAction.Idle);
						UIController.instance.HideScreen (UIController.EPopup.TimeWait);
						HideMonitor ();
                        Debug.Log("<color=green>return Monitor: id castig = " + idCastigMonitorActive + "</color>");
                    } else if ((Loader.ActualScene != Loader.Escenario.Casa1) && Loader.IsInHouse()) {
						RemoveCastig ((int)activeCastigs [i].Id);
						GiveMonitorUrgent();
						Debug.Log("<color=red>return monitor urgent [house]</color>");
                    } else if (currentDay >= activeCastigs [i].End_date + 15) {
						//El castigo acabo hace mas de 15 dias y en ese tiempo no ha aparecido la madre. Le damos el monitor pues perdimos demasiado dinero
						RemoveCastig ((int)activeCastigs [i].Id);
						GiveMonitorUrgent();
						UIController.instance.HideScreen(UIController.EPopup.TimeWait);
						Debug.Log("<color=red>return monitor urgent [15 days]</color>");
					}
				} else {
					RemoveCastig ((int)activeCastigs [i].Id);
					// Stops this pass after queueing one removal; any later entries are checked on
					// the next Update.
					break;
				}
			}
		}

		if(queueCastigsToRemove.Count > 0)
		{
			for (int i = 0; i < queueCastigsToRemove.Count; i++) 
			{
				int castigToRemove = queueCastigsToRemove[i];
				Debug.Log ("Removing castig " + castigToRemove);
				// Deletion goes through DAOExcel.Castig, matching both savegame and Id.
				DAOExcel.Castig.DeleteData(delegate(DAO.Castig o)
				{
					return o.Id_savegame == Engine.GetSavegame() && o.Id == castigToRemove;
					
				});
			}

			queueCastigsToRemove.Clear();
			SyncCastigs();
		}
	}

	/// <summary>
	/// Returns true when any record of the given Enum_type exists for this savegame, whatever its
	/// End_date.
	/// </summary>
	public static bool GetIsCastigActive(int id)
	{
		Castigs castigPreExist = new Castigs();
		castigPreExist.FillData(delegate (DAO.Castig o)
			                        {
				return o.Id_savegame == Engine.GetSavegame() && o.Enum_type == id;
			});
		
		if (castigPreExist.Count > 0)
						return true;

		return false;
	}

    //recuperas el tech si ya has vuelto del castigo
    private static void GiveMonitorUrgent()
    {
        // Both monitor methods find the owned technology marked with the mother, then the scene
        // object with the same id and group.
        DAO.Technology_owned tech = TechnologyDAO.GetTechHasMom();
        if (tech != null)
        {
            TObject techObject = Game.instance.tObjects.Find((TObject o) => { return o.id == tech.Id_technology && o.GetGroup() == tech.Id_group; });
            if (techObject != null)
            {

                
                     TComputerPart comp = techObject as TComputerPart;
                    if (comp != null)
                    {
                        TMonitor monitor = comp.GetComponent<TMonitor>();

                        if (monitor != null)
                        {
                            monitor.gameObject.SetActive(true);

                            // FindAll keeps only TComputer objects, so the cast in the foreach
                            // holds for every item.
                            List<TObject> computers = Game.instance.tObjects.FindAll(to => to is TComputer);
                            foreach (TComputer computer in computers)
                            {
                                computer.recoverSmokeState();
                            }


                            //pones el monitor en la tabla tech_desbloquedos como que no tienes mama aqui para siempre
                            TechnologyDAO.SetHasMom(0, monitor.id, monitor.GetGroup());
                        }
                    }
                


            }

        }



    }


	private static void HideMonitor()
	{
		DAO.Technology_owned tech = TechnologyDAO.GetTechHasMom();
		if (tech != null)
		{
			TObject techObject = Game.instance.tObjects.Find ((TObject o) => {
				return o.id == tech.Id_technology && o.GetGroup() == tech.Id_group;
            });
			if (techObject != null)
			{
				
					TComputerPart comp = techObject as TComputerPart;
					if (comp != null)
					{
						TMonitor monitor = comp.GetComponent<TMonitor>();
						
						if (monitor != null)
						{
							monitor.gameObject.SetActive(false);
						}
					}
				

			}
			
		}
	}





}
