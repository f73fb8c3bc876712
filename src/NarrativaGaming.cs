/*
 * Runs the gaming-channel story as a chain of numbered steps across six houses. The game's hook
 * methods (new day, video end, money added, event skipped and so on) call CheckEmpezarPaso for the
 * steps each hook can affect. That method tests one step's prerequisites and hands it to InitPaso,
 * which applies the step's effects and shows chained popups. Steps are recorded through parent's
 * EmpezarPaso and CompletarPaso and read back through IsPasoStarted and IsPasoCompleted, so one
 * step's completion is what unlocks the next check. The Can*, IsVisualObjectiveActive and
 * Requisite* queries turn that same progress and the balance table in
 * DAOExcel.Game_balance_narrativa into UI access rules.
 */
using UnityEngine;
using System.Collections.Generic;
using DAO;
using Event = DAO.Event;

/// <summary>
/// Gaming-track NarrativaDefinition. Apart from the two fields below, it holds no progress of its
/// own and reads and writes everything through parent and the base class.
/// </summary>
public class NarrativaGaming : NarrativaDefinition
{
	public NarrativaGaming() : base()
	{
		// parent is taken from the engine singleton at construction, so Engine.Get().narrativa
		// must exist before this object is built. Every gate and effect in this class goes through
		// it.
		parent = Engine.Get().narrativa;
	}

	/// <summary>
	/// Does nothing: primerEncargoRef and blackBerryBuyShown keep whatever values they already had.
	/// </summary>
	public override void Reset()
	{
	}

	/// <summary>
	/// This wrapper and the three below cast the enum to int and forward it, so call sites can pass
	/// EPaso or EObjetivo while the base class works on plain step numbers.
	/// </summary>
	private bool IsPasoStarted(EPaso paso)
	{
		return base.IsPasoStarted((int)paso);
	}
	
	private bool IsPasoCompleted(EPaso paso)
	{
		return base.IsPasoCompleted((int)paso);
	}

	private void CheckEmpezarPaso(EPaso paso, bool extraSuccess = true, long extraNum = 0)
	{
		CheckEmpezarPaso((int)paso, extraSuccess, extraNum);
	}

	private bool IsVisualObjectiveActive(Narrativa.EObjetivo o)
	{
		return IsVisualObjectiveActive((int)o);
	}

	/// <summary>
	/// The numeric values are what get passed to parent and compared, so changing one changes which
	/// stored step it matches. Declaration order is not story order: 17 is skipped and 32 to 34
	/// belong to houses 2 and 4.
	/// </summary>
	public enum EPaso
	{
		None = 0,
		Casa1_Inicio = 1,
		Casa1_Trabajar = 2,
		Casa1_Encargo = 3,
		Casa1_EncargoFin = 4,
		Casa1_Congreso = 5,
		Casa1_Examen = 6,
		Casa1_CongresoFin = 7,
		Casa1_Cambiar = 8,

		Casa2_Inicio = 9,
		Casa2_EventoblackBerry = 10,
		Casa2_EventoblackBerryFin = 11,
		Casa2_EventoblackBerryBuy = 12,
		Casa2_Cambiar = 13,
		/// <summary>
		/// Has no explicit value, so it takes 14, one past Casa2_Cambiar. Adding a member above it
		/// would shift its number.
		/// </summary>
		Casa2_MasEspacio,
		
		Casa3_ContrataColaborador = 15,
		Casa3_ColaboradorContratado = 16,
		Casa3_NuevoPC = 18,
		Casa3_NuevoPCComprado = 19,
		Casa3_Cambiar = 20,

		Casa4_Inicio = 21,
		Casa4_Presentacion = 22,
		Casa4_PresentacionFin = 23,
		Casa4_IPhoneBuy = 24,
		Casa4_Cambiar = 25,
		
		Casa5_Inicio = 26,
		Casa5_Presentacion = 27,
		Casa5_PresentacionFin = 28,
		Casa5_NumeroUno = 29,
		Casa5_Cambiar = 30,
		Casa6_Inicio = 31,

		/// <summary>
		/// Declared after Casa6_Inicio but checked inside the house 2 and house 4 chains, between
		/// Casa2_EventoblackBerryBuy and Casa2_MasEspacio and between Casa4_Inicio and
		/// Casa4_Presentacion.
		/// </summary>
		Casa2_BlackberryPublicaciones = 32,
		Casa4_AlgunaNetwork = 33,
		Casa4_IPhoneSelfies = 34
	};

	/// <summary>
	/// The first commission story, set only in the Casa1_Encargo branch of InitPaso and used by
	/// that branch's popup callback to accept it. It is null after construction until that branch
	/// runs.
	/// </summary>
	private Story primerEncargoRef = null;

	/// <summary>
	/// In-memory flag that is false after each construction. It lets Casa2_EventoblackBerryBuy
	/// re-run once per instance even after the step was started, and blocks further re-runs while
	/// the step stays incomplete.
	/// </summary>
	private bool blackBerryBuyShown = false;
	
	/// <summary>
	/// Gate for one step. It returns without effect while loading, outside a house, or when the
	/// step is already completed. Otherwise the step's own branch tests its prerequisites and calls
	/// InitPaso, forwarding extraSuccess and extraNum, except for Casa2_EventoblackBerryFin, which
	/// substitutes the event's Assisted value. A number with no branch does nothing.
	/// </summary>
	public override void CheckEmpezarPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0)
	{
		if (Game.instance.loading)
		{
			return;
		}
		
		if (!Loader.IsInHouse())
		{
			return;
		}
		
		// This early return is what makes a step fire only once. InitPaso does not re-check
		// completion itself, so every route into it should come through here.
		if (IsPasoCompleted(pasoNum))
		{
			return;
		}
		
		EPaso paso = (EPaso)pasoNum;
		// Read once up front and used only by the Casa5_Presentacion delay check.
		float dt = parent.GetTimeLastPaso();
		
		// Casa1_Inicio, Casa1_Trabajar and Casa1_Examen have no prerequisites beyond the early
		// returns above.
		if (paso == EPaso.Casa1_Inicio)
		{
			InitPaso(pasoNum, extraSuccess, extraNum);
		}
		else if (paso == EPaso.Casa1_Trabajar)
		{
			InitPaso(pasoNum, extraSuccess, extraNum);
		}
		else if (paso == EPaso.Casa1_Encargo)
		{
			// Needs the intro done and a subscriber count above the configured threshold. The
			// threshold is cast to int, so a table value of 1000.7 becomes 1000.
			if (IsPasoCompleted(EPaso.Casa1_Inicio) &&
			    parent.HaveMoreSubscribersThan((int)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_PrimerEncargo.Value))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa1_Congreso)
		{
			if (IsPasoCompleted(EPaso.Casa1_Encargo))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa1_Examen)
		{
			InitPaso(pasoNum, extraSuccess, extraNum);
		}
		else if (paso == EPaso.Casa1_EncargoFin)
		{
			if (IsPasoCompleted(EPaso.Casa1_Encargo))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa1_CongresoFin)
		{
			if (IsPasoCompleted(EPaso.Casa1_Congreso) && parent.ImInHouse(Loader.Escenario.Casa1))
			{
				// Only the first past event for the configured fair id is checked, and its Day
				// must be strictly before today. For example, a fair on day 12 lets this fire on
				// day 13 or later, but not on day 12.
				DAO.Events events = parent.GetPastEvents((int)DAOExcel.Game_balance_narrativa.Casa1_FeriaId.Value);
					
				if (events.Count > 0 &&  events[0].Day < parent.GetCurrentDay())
				{
					InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (paso == EPaso.Casa1_Cambiar)
		{
			// HaveMoneyToMoveFrom takes the house index, with 0 here matching the index
			// CanAccessChangeHouse uses for the first house. OnAddMoneyEvent re-runs this check
			// whenever money changes.
			if (IsPasoCompleted(EPaso.Casa1_CongresoFin) &&
			    parent.HaveMoneyToMoveFrom(0))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa2_Inicio)
		{
			if (parent.ImInHouse(Loader.Escenario.Casa2))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa2_EventoblackBerry)
		{
			if (IsPasoCompleted(EPaso.Casa2_Inicio))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa2_EventoblackBerryFin)
		{
			if (IsPasoCompleted(EPaso.Casa2_EventoblackBerry) && parent.ImInHouse(Loader.Escenario.Casa2))
			{
				// The latest release event must have Is_game equal to 2, be for the Blackberry,
				// and have a Day strictly between ten days ago and today. On day 20 that means
				// days 11 to 19 qualify, while day 10 and day 20 do not.
				Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
				
				if (ev != null && ev.Is_game == 2 &&
				    ev.Param1 == TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry).Id &&
				    ev.Day > parent.GetCurrentDay() - 10 &&
				    ev.Day < parent.GetCurrentDay())
				{
					// ev.Assisted replaces extraNum here. InitPaso stores it as text, and
					// CanDiscountBlackBerry later compares that text to "1".
					InitPaso(pasoNum, extraSuccess, ev.Assisted);
				}
			}
		}
		else if (paso == EPaso.Casa2_EventoblackBerryBuy)
		{
			// True when the step was never started, or once per instance through
			// blackBerryBuyShown. The flag is set before InitPaso, so a second Blackberry
			// configure in the same session cannot replay the dialogue of a started but unfinished
			// step.
			if (!IsPasoStarted(EPaso.Casa2_EventoblackBerryBuy) || !blackBerryBuyShown)
			{
				blackBerryBuyShown = true;
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa2_BlackberryPublicaciones)
		{
			if (IsPasoCompleted(EPaso.Casa2_EventoblackBerryBuy) &&
			    parent.SocialMediaPublishCount() >= DAOExcel.Game_balance_narrativa.Casa2_MinblackberryPublications.Value)
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa2_MasEspacio)
		{
			if (IsPasoCompleted(EPaso.Casa2_BlackberryPublicaciones) &&
			    parent.HaveMoreSubscribersThan((int)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa2_Cambiar)
		{
			if (IsPasoCompleted(EPaso.Casa2_MasEspacio))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa3_ContrataColaborador)
		{
			if (parent.ImInHouse(Loader.Escenario.Casa3))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa3_ColaboradorContratado)
		{
			// GetNumberCollaborators must exceed 1, so at least 2 are needed.
			if (IsPasoCompleted(EPaso.Casa3_ContrataColaborador) && parent.GetNumberCollaborators() > 1)
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa3_NuevoPC)
		{
			// This is an OR, so having two or more collaborators reaches Casa3_NuevoPC even if
			// Casa3_ColaboradorContratado was never completed.
			if (IsPasoCompleted(EPaso.Casa3_ColaboradorContratado) || parent.GetNumberCollaborators() > 1)
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa3_NuevoPCComprado)
		{
			// Requires the previous step, being in house 3, and at least two active computers.
			if (IsPasoCompleted(EPaso.Casa3_NuevoPC) && parent.ImInHouse(Loader.Escenario.Casa3) && parent.GetNumberComputersActive() > 1)
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa3_Cambiar)
		{
			if (IsPasoCompleted(EPaso.Casa3_NuevoPCComprado))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa4_Inicio)
		{
			// The house check comes first, and Casa3_Cambiar must also be completed, so entering
			// house 4 by any other route does not start house 4's story.
			if (parent.ImInHouse(Loader.Escenario.Casa4))
			{
				if (IsPasoCompleted(EPaso.Casa3_Cambiar))
				{
					InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (paso == EPaso.Casa4_AlgunaNetwork)
		{
			if (IsPasoCompleted(EPaso.Casa4_Inicio))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa4_Presentacion)
		{
			// Besides Casa4_AlgunaNetwork being completed, the player must currently be in a
			// network. OnNewDayEvent re-runs this while in house 4.
			if (IsPasoCompleted(EPaso.Casa4_AlgunaNetwork) && parent.ImInAnyNetwork())
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa4_PresentacionFin)
		{
			if (IsPasoCompleted(EPaso.Casa4_Presentacion) && parent.ImInHouse(Loader.Escenario.Casa4))
			{
				// Uses the same ten-day release window as the Blackberry case, but for the iPhone.
				// Unlike that case, extraNum is passed through unchanged.
				Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
				
				if (ev != null && ev.Is_game == 2 &&
				    ev.Param1 == TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Iphone).Id &&
				    ev.Day > parent.GetCurrentDay() - 10 &&
				    ev.Day < parent.GetCurrentDay())
				{
					InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (paso == EPaso.Casa4_IPhoneBuy)
		{
			if (IsPasoCompleted(EPaso.Casa4_PresentacionFin))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa4_IPhoneSelfies)
		{
			if (IsPasoCompleted(EPaso.Casa4_IPhoneBuy) && parent.NumSelfiesMade() >= DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value)
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa4_Cambiar)
		{
			// Gated on Casa4_Inicio rather than the selfie step, plus the subscriber threshold and
			// being in the best network. Checked on stats updates, video ends and network joins.
			if (IsPasoCompleted(EPaso.Casa4_Inicio) &&
			    parent.HaveMoreSubscribersThan((int)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa5.Value) &&
			    parent.ImIntheBestNetwork())
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa5_Inicio)
		{
			if (parent.ImInHouse(Loader.Escenario.Casa5))
			{
				if (IsPasoCompleted(EPaso.Casa4_Cambiar))
				{
					InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (paso == EPaso.Casa5_Presentacion)
		{
			// dt is the day of the last step. With dt = 40, dt + 5 = 45, so day 45 fails the
			// strict comparison and day 46 passes.
			if (dt + 5 < parent.GetCurrentDay())
			{
				if (IsPasoCompleted(EPaso.Casa5_Inicio))
				{
					InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}		
		}
		else if (paso == EPaso.Casa5_PresentacionFin)
		{
			if (IsPasoCompleted(EPaso.Casa5_Presentacion) && parent.ImInHouse(Loader.Escenario.Casa5))
			{
				Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
				
				if (ev != null && ev.Is_game == 2 &&
				    ev.Param1 == TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung).Id &&
				    ev.Day > parent.GetCurrentDay() - 10 &&
				    ev.Day < parent.GetCurrentDay())
				{
					InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (paso == EPaso.Casa5_NumeroUno)
		{
			if (parent.ImInHouse(Loader.Escenario.Casa5))
			{
				if (IsPasoCompleted(EPaso.Casa5_Inicio))
				{
					// Rank 1 (or any lower value GetRanking returns) counts as first place.
					bool hasOne =  parent.GetRanking() <= 1;
					
					if (hasOne)
					{
						InitPaso(pasoNum, extraSuccess, extraNum);
					}
				}
			}
		}
		else if (paso == EPaso.Casa5_Cambiar)
		{
			// House index 4, matching the index CanAccessChangeHouse gives the fifth house.
			if (IsPasoCompleted(EPaso.Casa5_NumeroUno) &&
			    parent.HaveMoneyToMoveFrom(4))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (paso == EPaso.Casa6_Inicio)
		{
			if (parent.ImInHouse(Loader.Escenario.Casa6))
			{
				InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
	}
	
	/// <summary>
	/// Applies a step's effects. Steps with dialogue usually call EmpezarPaso only when not yet
	/// started, which keeps one-shot effects such as creating stories or events or paying money
	/// from repeating. They then show popups and call CompletarPaso in the last callback. If the
	/// chain is not finished, the step stays started but incomplete, and the next CheckEmpezarPaso
	/// replays only the dialogue.
	/// </summary>
	public override void InitPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0)
	{
		EPaso paso = (EPaso)pasoNum;
		
		// A standalone if, separate from the else-if chain that follows. Casa1_Inicio completes
		// here and matches nothing else.
		if (paso == EPaso.Casa1_Inicio)
		{
			parent.CompletarPaso(pasoNum);
		}
		
		if (paso == EPaso.Casa1_Trabajar)
		{
			parent.CompletarPaso(pasoNum);
		}
		else if (paso == EPaso.Casa1_Encargo)
		{
			// The story is created with the configured id and length in days only on the first
			// run, and the step is marked started so later runs skip creation.
			if (!IsPasoStarted(pasoNum))
			{
				primerEncargoRef = parent.Createstory(
					(int)DAOExcel.Game_balance_narrativa.Casa1_EngargoId_Gaming.Value,
					(int)DAOExcel.Game_balance_narrativa.Casa1_EngargoDias.Value);

				parent.EmpezarPaso(pasoNum);
			}

			// primerEncargoRef is not restored after a new instance is built, so on a replay the
			// current story with the same id and days is looked up instead.
			if (primerEncargoRef==null){
				primerEncargoRef = parent.GetCurrentStory(
					(int)DAOExcel.Game_balance_narrativa.Casa1_EngargoId_Gaming.Value,
					(int)DAOExcel.Game_balance_narrativa.Casa1_EngargoDias.Value);
			}

			// The friend walks in first. Only after the popup is closed is the story accepted, the
			// AI conversation cancelled, the step completed and the last spawned step reset.
			parent.StartFriendComeHome(pasoNum, delegate()
			{
				parent.ShowPopupHomo(
					LocaleManager.getLiteral("narrativa_encargo_1_title"),
					LocaleManager.getLiteral("narrativa_encargo_1_1", "name", parent.GetYoutuberName()),
					delegate(bool ok)
					{
						// Runs on close whatever ok is.
						primerEncargoRef.AcceptStory();

					AI_Talk aitalk2 = parent.GetAITalk();
					
					if (aitalk2 != null)
					{
						aitalk2.CancelTalk();
					}
					
					parent.CompletarPaso(pasoNum);
					parent.ResetLastPasoSpawned();
				});
			});
		}
		else if (paso == EPaso.Casa1_EncargoFin)
		{
			if (!IsPasoStarted(pasoNum))
			{
				YoutuberController YTEcenarioEncargos = Narrativa.GetYoutuberController();

				// extraSuccess comes from OnFinEncargoEvent. Success pays 20, and failure lowers
				// the relation with the youtuber's controller by 0.5. Because of the started
				// guard, either effect happens once.
				if (extraSuccess)
				{
					parent.AddMoney(20);
				}
				else
				{
					parent.DecrementRelationLevel(YTEcenarioEncargos.GetID(), 0.5f);
				}
		
				parent.EmpezarPaso(pasoNum);
			}

				parent.StartFriendComeHome(pasoNum, delegate()
				                           {
				parent.ShowPopupHomo(
					LocaleManager.getLiteral("narrativa_encargo_1_title"),
					LocaleManager.getLiteral(extraSuccess ? "narrativa_encargo_good_1" : "narrativa_encargo_bad_1",
				               				 "name", parent.GetYoutuberName()),
					delegate(bool ok)
				    {
					parent.CompletarPaso(pasoNum);
					// Tries Casa1_Congreso right away. Its only prerequisite, Casa1_Encargo
					// completed, already holds at this point.
					CheckEmpezarPaso(EPaso.Casa1_Congreso);
					parent.ResetLastPasoSpawned();

					AI_Talk aitalk2 = parent.GetAITalk();
					
					if (aitalk2 != null)
					{
						aitalk2.CancelTalk();
					}
				});
			});
		}
		else if (paso == EPaso.Casa1_Congreso)
		{
			// Default localisation key for the fair name. It is replaced by the created event's
			// name only when the event is created.
			string innderlname = "_presentacion";
			if (!IsPasoStarted(pasoNum))
			{
				YoutuberController youtuber = Narrativa.GetYoutuberController();
				// The fair day is the later of today + 7 and the configured day. With a configured
				// 14, day 3 gives 14 and day 10 gives 17, so the fair is never less than a week
				// away.
				int day = (int)Mathf.Max(parent.GetCurrentDay() + 7, (int)DAOExcel.Game_balance_narrativa.Casa1_FeriaDiaMaximo.Value);
				Event ev = parent.CreateEvent((int)DAOExcel.Game_balance_narrativa.Casa1_FeriaId.Value,
				                   (int)DAOExcel.Game_balance_narrativa.Casa1_CostFeria.Value,
				                   day,
				                   youtuber.GetID()+"_X_X");
				innderlname = ev.Name;
				// The step completes here, before the popup, so CheckEmpezarPaso's early return
				// keeps the fair from being created twice.
				parent.CompletarPaso(pasoNum);
				parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Congreso, true);
			}
			
			string money = LocaleManager.formatMoney((float)DAOExcel.Game_balance_narrativa.Casa1_CostFeria.Value, 0);
			parent.ShowPopupHomo(
				LocaleManager.getLiteral("narrativa_encargo_1_title"),
				LocaleManager.getLiteral("narrativa_encargo_2", "feria_name", LocaleManager.getLiteral(innderlname), "money",  money),
				delegate(bool ok)
				{
				// Closing the popup starts the Evento post-tutorial whatever ok is.
				Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Evento);
			});
		}
		else if (paso == EPaso.Casa1_Examen)
		{
			// Completes whatever the exam result in extraSuccess and extraNum, then gives
			// Casa1_Congreso another chance if it is still pending.
			parent.CompletarPaso(pasoNum);

			if (!IsPasoCompleted(EPaso.Casa1_Congreso))
			{
				CheckEmpezarPaso(EPaso.Casa1_Congreso);
			}
		}		
		else if (paso == EPaso.Casa1_CongresoFin)
		{
			// No started guard here, so every replay marks the step started again before the two
			// popups.
			parent.EmpezarPaso(pasoNum);

				parent.StartFriendComeHome(pasoNum, delegate()
                                           {
					parent.ShowPopupHomo(
						LocaleManager.getLiteral("narrativa_comp_piso_titulo"),
						LocaleManager.getLiteral(extraSuccess ? "narrativa_congreso_good" : "narrativa_congreso_bad",
					                         "name", parent.GetYoutuberName()),
						delegate(bool ok)
					{
						// Shows the money requirement for the next house, formatted with no
						// decimals.
						string money = LocaleManager.formatMoney((float)HouseData.moneyReq[1], 0);
						string txt = LocaleManager.getLiteral("narrativa_comp_piso",
				                              				  "player_name", parent.GetYoutuberName(),
					                               			  "money", money);
						parent.ShowPopupHomo(
							LocaleManager.getLiteral("narrativa_comp_piso_titulo"),
							txt,
							delegate(bool ok2)
							{
							AI_Talk aitalk2 = parent.GetAITalk();
							
							if (aitalk2 != null)
							{
								aitalk2.CancelTalk();
							}
							
							parent.CompletarPaso(pasoNum);
							parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Congreso, true);

							// Tries the move step at once. If money is short, OnAddMoneyEvent
							// retries it later.
							CheckEmpezarPaso(EPaso.Casa1_Cambiar);
							parent.ResetLastPasoSpawned();
						});
					});
				});
		}
		else if (paso == EPaso.Casa1_Cambiar)
		{
			// Completing this is what makes CanAccessChangeHouse(0) return true.
			parent.CompletarPaso(pasoNum);
			Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.House);
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1CompartirPiso, true);
		}
		
		// A new if, separate from the house 1 chain above, that holds all steps from house 2 on.
		if (paso == EPaso.Casa2_Inicio)
		{
			parent.EmpezarPaso(pasoNum);
			
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_bienvenida_casa2_1"),
				delegate(bool ok)
			{
				parent.CompletarPaso(pasoNum);
				parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1CompartirPiso, true);
				// When this tutorial ends, OnTutorialCasa2InicioEnded checks
				// Casa2_EventoblackBerry.
				parent.StartPostTutorial(TutorialManager.PostTutorial.Casa2Inicio);
			});
		}
		else if (paso == EPaso.Casa2_EventoblackBerry)
		{
			if (!IsPasoStarted(pasoNum))
			{
				YoutuberController youtuber = Narrativa.GetYoutuberController();
				// Creates the Blackberry presentation once, passing the youtuber id as text along
				// with the configured cost and added days.
				parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Blackberry,
				                      			   youtuber.GetID().ToString(),
				                       			   DAOExcel.Game_balance_narrativa.Casa2_CostPresentacion.Value,
				                       			   DAOExcel.Game_balance_narrativa.Casa2_PresentacionSumaDias.Value);

				parent.EmpezarPaso(pasoNum);
			}
			
				parent.StartFriendComeHome(pasoNum, delegate()
                                           {
					parent.ShowPopupHomo(
						LocaleManager.getLiteral("presentacion"),
						LocaleManager.getLiteral("narrativa_present_blackberry", "name", parent.GetYoutuberName()),
						delegate(bool ok)
						{
						parent.CompletarPaso(pasoNum);
						
						AI_Talk aitalk2 = parent.GetAITalk();
						
						if (aitalk2 != null)
						{
							aitalk2.CancelTalk();
						}
						
						parent.ResetLastPasoSpawned();
						parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_AsistirPresentacion, true);
					});
				});
		}
		else if (paso == EPaso.Casa2_EventoblackBerryFin)
		{
			// extraNum holds the release event's Assisted value, cast to int and stored as text,
			// so 1 is stored as "1". CanDiscountBlackBerry reads it back right below.
			parent.SetNarrativaInfo("Casa2_EventoblackBerryFin", ((int)extraNum).ToString());
			parent.EmpezarPaso(pasoNum);
			
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_comprar_movil_casa2_1"),
				delegate(bool ok)
				{
					// The price stays 0 if no item is found. Otherwise the presentation discount
					// is subtracted when the value stored above is "1". For example, a price of
					// 300 with a discount of 50 shows 250.
					float price = 0;
					Technology_item mobile = DAOExcel.Technology_item.getByid((int)TechnologyDAO.EMobiles.Blackberry);

					if (mobile != null)
					{
						price = mobile.Price;

						if (parent.CanDiscountBlackBerry())
						{
							price -= DAOExcel.Game_balance_narrativa.Blackberry_PresentationDiscount.Value;
						}
					}

					string textoo = LocaleManager.getLiteral("narrativa_comprar_movil_casa2_2",
					                               		     "money", LocaleManager.formatMoney(price, 0));
					parent.ShowPopupRival(
						LocaleManager.getLiteral(string.Empty),
						textoo,
						delegate(bool ok2)
						{
						parent.CompletarPaso(pasoNum);
						
						Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
						
						// The event is fetched again, and whether the player attended (Assisted ==
						// 1) is passed as the objective flag.
						parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_ComprarMovil, ev.Assisted == 1);
						});
				});
		}
		else if (paso == EPaso.Casa2_EventoblackBerryBuy)
		{
			// Marked started on every run. The Muro tutorial and the objective follow only after
			// both popups close.
			parent.EmpezarPaso(pasoNum);
			
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_publicaciones_casa2_1"),
				delegate(bool ok)
				{
					parent.ShowPopupRival(
						LocaleManager.getLiteral(string.Empty),
						LocaleManager.getLiteral("narrativa_publicaciones_casa2_2"),
						delegate(bool ok2)
						{
						parent.CompletarPaso(pasoNum);
						parent.StartPostTutorial(TutorialManager.PostTutorial.Muro);
						parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_PublicacionesMobil, true);
						});
				});
		}
		else if (paso == EPaso.Casa2_BlackberryPublicaciones)
		{
			parent.EmpezarPaso(pasoNum);
			
			// The message names the subscriber target for house 3, in short number format.
			string text = LocaleManager.getLiteral("narrativa_subs_casa2_1",
			                              			   "amount", LocaleManager.formatNumberShort((float)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value, 0));
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				text,
				delegate(bool ok)
				{
				parent.CompletarPaso(pasoNum);
				parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_100KSubs, true);
				// Tries the subscriber step right after this one completes.
				CheckEmpezarPaso(EPaso.Casa2_MasEspacio);
			});
		}
		else if (paso == EPaso.Casa2_MasEspacio)
		{
				// Completes before the friend-face request, so closing the popup early does not
				// hold back the house change.
				parent.CompletarPaso(pasoNum);

				// The returned sprite and data are not used. The callback only opens the popup,
				// and its close highlights the door.
				UIController.instance.GetFriendFace(delegate(Sprite sprite, UnityEngine.Object data)
				                                    {
					parent.ShowPopupRival(string.Empty,
				LocaleManager.getLiteral("narrativa_alcanza_100k_1",
				                               	"amount", LocaleManager.formatNumberShort((float)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value, 0)),
				delegate(bool ok)
					{
						parent.ShowDoorHighlight();
					});
			});
			
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_100KSubs, true);
		}
		else if (paso == EPaso.Casa2_Cambiar)
		{
				// Reached through OnChangeHouseEvent(1). All of the work, including completion,
				// waits on the friend-face callback and three popups.
				UIController.instance.GetFriendFace(delegate(Sprite sprite, UnityEngine.Object data)
				                                    {
				parent.ShowPopupRival(string.Empty,
				                      LocaleManager.getLiteral("narrativa_alcanza_100k_2"),
				                      delegate(bool ok)
				                      {
						parent.ShowPopupBi(
							LocaleManager.getLiteral("narrativa_alcanza_100k_3_title"),
							LocaleManager.getLiteral("narrativa_alcanza_100k_3", "name", parent.GetYoutuberName()),
							delegate(bool ok2)
							{
							AI_Talk aitalk = parent.GetAITalk();
							
							if (aitalk != null)
							{
								aitalk.CancelTalk();
							}
							
							YoutuberController youtuber = Narrativa.GetYoutuberController();
							
							// Declining the second popup turns the youtuber friend into a Hater.
							// That relation later selects the hater texts and outcomes in house 4
							// and house 5.
							if (!ok2)
							{
								parent.ChangeFriendRelation(youtuber.GetID(), FriendData.EFriendRelation.Hater, false);
							}
							
							parent.ShowPopupHomo(
								LocaleManager.getLiteral("narrativa_alcanza_100k_3_title"),
								LocaleManager.getLiteral(ok2 ? "narrativa_alcanza_100k_conmigo" : "narrativa_alcanza_100k_solo"),
								delegate(bool ok3)
								{
								parent.CompletarPaso(pasoNum);
								// Moves the youtuber to house index 2 in the same callback that
								// completes the step.
								parent.ChangeYoutuberHouse(2);
							});
						});
				});
			});
		}
		else if (paso == EPaso.Casa3_ContrataColaborador)
		{
			parent.EmpezarPaso(pasoNum);
			
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_colaborador_1"),
				delegate(bool ok1)
				{
					parent.ShowPopupRival(
						LocaleManager.getLiteral(string.Empty),
						LocaleManager.getLiteral("narrativa_colaborador_2",
						                         "name", parent.GetYoutuberName()),
						delegate(bool ok2)
						{
							YoutuberController yController = Narrativa.GetYoutuber_CollaboratorCandidate();
							// The collaborator candidate becomes a Friend before walking in, and
							// the NPC popup only releases the NPC's talk AI.
							parent.ChangeFriendRelation(yController.GetID(), FriendData.EFriendRelation.Friend, true);

							parent.StartNPCComeHome(pasoNum, yController, delegate()
							                                    {
								parent.ShowPopupNPCHomo(
									yController,
									LocaleManager.getLiteral(string.Empty),
									LocaleManager.getLiteral("narrativa_colaborador_3",
								                         "name", yController.name),
									delegate(bool ok3)
									{
									parent.ReleaseNPCTalkAI();
								});
							});
						
							// Completes right after the NPC is sent, without waiting for the NPC's
							// popup.
							parent.CompletarPaso(pasoNum);
							parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3ContrataColaborador, true);
						});
				});
		}
		else if (paso == EPaso.Casa3_ColaboradorContratado)
		{
			// Completes with no dialogue and starts the collaborator-video tutorial.
			// OnVideoEndEvent then counts collaborator videos toward Casa3_NuevoPC.
			parent.CompletarPaso(pasoNum);
			parent.StartPostTutorial(TutorialManager.PostTutorial.ColaboradorVideo);
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3Colaborador_5videos, true);
		}		
		else if (paso == EPaso.Casa3_NuevoPC)
		{
			parent.CompletarPaso(pasoNum);
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC, true);
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_nuevo_pc_1"),
				delegate(bool ok2)
				{
				});
			// Called after the popup is queued and the step is completed, not from the popup's
			// callback.
			Game.instance.CheckChangeFloorEvent();
		}				
		else if (paso == EPaso.Casa3_NuevoPCComprado)
		{
			parent.CompletarPaso(pasoNum);
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC_10videos, true);
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_nuevo_pc_2"),
				delegate(bool ok2)
				{
				});
		}
		else if (paso == EPaso.Casa3_Cambiar)
		{
			// Completes before the popup. Closing the popup highlights the door, and
			// CanAccessChangeHouse(2) becomes true.
			parent.CompletarPaso(pasoNum);

			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_necesito_nuevos_colabs"),
				delegate(bool ok2)
				{
					parent.ShowDoorHighlight();
				});
			
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC_10videos, true);
		}
		else if (paso == EPaso.Casa4_Inicio)
		{
			// Completes before the three chained popups. Only the last one's close updates the
			// network objective.
			parent.CompletarPaso(pasoNum);

			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_network_1",
				                         "name", parent.GetYoutuberName()),
				delegate(bool ok)
				{
					parent.ShowPopupRival(
						LocaleManager.getLiteral(string.Empty),
						LocaleManager.getLiteral("narrativa_network_2",
						                         "name", parent.GetYoutuberName()),
						delegate(bool ok2)
						{
						parent.ShowPopupRival(
							LocaleManager.getLiteral(string.Empty),
							LocaleManager.getLiteral("narrativa_network_3",
								                     "name", parent.GetYoutuberName()),
								delegate(bool ok3)
								{
									parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetwork, true);
								});
					});
				});
		}
		else if (paso == EPaso.Casa4_AlgunaNetwork)
		{
			parent.CompletarPaso(pasoNum);
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetwork, true);
			// Tries the presentation right away. It still requires ImInAnyNetwork, and
			// OnNewDayEvent retries it in house 4.
			CheckEmpezarPaso(EPaso.Casa4_Presentacion, true);
		}
		else if (paso == EPaso.Casa4_Presentacion)
		{
			YoutuberController youtubercontroller = Narrativa.GetYoutuberController();
			
			// The friend's relation, possibly set to Hater in Casa2_Cambiar, decides both the
			// broadcast value and the text below.
			Friend_data f = parent.GetFriend(youtubercontroller.GetID());

			if (!IsPasoStarted(pasoNum))
			{
				string difusion = youtubercontroller.GetID().ToString();
				
				if (f.Relation == (int)FriendData.EFriendRelation.Hater)
				{
					// A Hater relation passes "X" instead of the youtuber id. The Samsung
					// presentation in house 5 also passes "X".
					difusion = "X";
				}
				
				parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Iphone,
				                      			   difusion,
				                       			   DAOExcel.Game_balance_narrativa.Casa4_CostPresentacion.Value,
				                       			   DAOExcel.Game_balance_narrativa.Casa4_PresentacionSumaDias.Value);
				parent.EmpezarPaso(pasoNum);
			}
			
			string texto1 = "narrativa_present_appeal_amigo";
			
			if (f.Relation == (int)FriendData.EFriendRelation.Hater)
			{
				texto1 = "narrativa_present_appeal_hater_1";
			}

				parent.StartFriendComeHome(pasoNum, delegate()
                                           {
					parent.ShowPopupHomo(
						LocaleManager.getLiteral("presentacion"),
						LocaleManager.getLiteral(texto1, "name", parent.GetYoutuberName()),
						delegate(bool ok)
						{
						parent.CompletarPaso(pasoNum);
						parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_AsistirPresentacion, true);
					});
				});
		}
		else if (paso == EPaso.Casa4_PresentacionFin)
		{
			// The whole branch does nothing when there is no release event, leaving the step for a
			// later check.
			Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
			
			if (ev != null)
			{
				if (!IsPasoStarted(pasoNum))
				{
					// Payed is stored as text for CanDiscountIPhone, and a value of 1 also pays
					// 100. Both happen only on the first run.
					parent.SetNarrativaInfo("Casa4_PresentacionFin", ((int)ev.Payed).ToString());
					
					if (ev.Payed == 1)
					{
						parent.AddMoney(100);
					}
					
					parent.EmpezarPaso(pasoNum);
				}
				
				YoutuberController youtubercontroller = Narrativa.GetYoutuberController();
				
				Friend_data f = parent.GetFriend(youtubercontroller.GetID());

				float price = 0;
				Technology_item mobile = DAOExcel.Technology_item.getByid((int)TechnologyDAO.EMobiles.Iphone);
				
				if (mobile != null)
				{
					price = mobile.Price;

					if (parent.CanDiscountIPhone())
					{
						price -= DAOExcel.Game_balance_narrativa.IPhone_PresentationDiscount.Value;
					}
				}

				string narrativetext = LocaleManager.getLiteral("narrativa_present_end_iphone_discount",
				                           						"money", LocaleManager.formatMoney(price, 0));

				// A Hater friend with two or more collaborators comes home, removes one
				// collaborator and completes the step in the popup callback. With fewer than two,
				// nothing here completes the step, so it stays started.
				if (f.Relation == (int)FriendData.EFriendRelation.Hater)
				{
					int collaboratorCount = parent.GetNumberCollaborators();
					
					if (collaboratorCount >= 2)
					{
						parent.StartFriendComeHome(pasoNum, delegate()
						                           {
							parent.ShowPopupHomo(
								LocaleManager.getLiteral(string.Empty),
			                        		LocaleManager.getLiteral("narrativa_present_appeal_hater_2",
			                                                         "name", parent.GetYoutuberName()),
								delegate(bool ok)
								{
								parent.RemoveOneCollaborator();
								parent.CompletarPaso(pasoNum);
								
								AI_Talk aitalk2 = parent.GetAITalk();
								
								if (aitalk2 != null)
								{
									aitalk2.CancelTalk();
								}
								
								parent.ShowPopupRival(
									LocaleManager.getLiteral(string.Empty),
									narrativetext,
									delegate(bool ok2)
									{
									});
							});
						});
					}
				}
				else
				{
					parent.ShowPopupRival(
						LocaleManager.getLiteral(string.Empty),
						narrativetext,
						delegate(bool ok2)
						{
						});
				
					// Completes without waiting for the popup.
					parent.CompletarPaso(pasoNum);
				}
				
				// Runs on every pass that finds an event, whatever the relation and whether the
				// step completed.
				parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_ComprarMovil, true);
			}
		}
		else if (paso == EPaso.Casa4_IPhoneBuy)
		{
			// No EmpezarPaso here. Completion, the Selfie tutorial and the objective all wait for
			// the popup's close.
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_iphone_buy"),
				delegate(bool ok2)
				{
				parent.CompletarPaso(pasoNum);
				parent.StartPostTutorial(TutorialManager.PostTutorial.Selfie);
				parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_PublicacionesMobil, true);
				});
		}
		else if (paso == EPaso.Casa4_IPhoneSelfies)
		{
			// Completes before the popup, so the network-top objective update in the callback is
			// the only thing that waits on the player.
			parent.CompletarPaso(pasoNum);
			parent.ShowPopupHomo(
				LocaleManager.getLiteral("presentacion"),
				LocaleManager.getLiteral("narrativa_network_objetivo", "name", parent.GetYoutuberName()),
				delegate(bool ok)
				{
					parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetworkTop, true);
				});
		}		
		else if (paso == EPaso.Casa4_Cambiar)
		{
			// Completes before the popup. Closing it highlights the door, and
			// CanAccessChangeHouse(3) becomes true.
			parent.CompletarPaso(pasoNum);

			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetworkTop, true);
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_network_objetivo_cumplido"),
				delegate(bool ok2)
				{
					parent.ShowDoorHighlight();
				});
		}
		else if (paso == EPaso.Casa5_Inicio)
		{
			parent.ShowPopupRival(
				string.Empty,
				LocaleManager.getLiteral("narrativa_rank1"),
				delegate(bool ok2)
				{
				});
			// Completes without waiting for the rank popup, so the objective switches at once.
			parent.CompletarPaso(pasoNum);
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5NumeroUno, true);
		}
		else if (paso == EPaso.Casa5_Presentacion)
		{
			// Creates the Samsung presentation with "X" and completes in the same call, with no
			// started guard and no dialogue.
			parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Samsung,
			                      			   "X",
			                       			   DAOExcel.Game_balance_narrativa.Casa5_CostPresentacion.Value,
			                       			   DAOExcel.Game_balance_narrativa.Casa4_PresentacionSumaDias.Value);
		
			parent.CompletarPaso(pasoNum);
		}
		else if (paso == EPaso.Casa5_PresentacionFin)
		{
			Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
			
			if (ev != null)
			{
				// Stores the release event's Payed value under the house 5 key, then completes. No
				// dialogue is shown.
				parent.SetNarrativaInfo("Casa5_PresentacionFin", ((int)ev.Payed).ToString());

				parent.CompletarPaso(pasoNum);
			}
		}
		else if (paso == EPaso.Casa5_NumeroUno)
		{
			// The rank popup and the Casa5Espacio objective happen only on the first run.
			if (!IsPasoStarted(pasoNum))
			{
				parent.ShowPopupRival(
					string.Empty,
					LocaleManager.getLiteral("narrativa_rank1_objetivo_cumplido"),
					delegate(bool ok)
					{
					});

				parent.EmpezarPaso(pasoNum);
				parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5Espacio, true);
			}
			
			parent.StartFriendComeHome(pasoNum, delegate()
			                           {
				YoutuberController youtuber = Narrativa.GetYoutuberController();
				Friend_data f = parent.GetFriend(youtuber.GetID());
				
				// A missing friend record counts as not a friend, so the hater texts are shown.
				bool isFriend = (f != null && f.Relation != (int)FriendData.EFriendRelation.Hater);
				string text = string.Empty;
				string secondText = string.Empty;

				string titleText = LocaleManager.getLiteral("_title_casa_5");

				YoutuberController yt = YoutuberDAO.GetYoutuberAtRanking(2);

				// Falls back to the literal name when no youtuber holds ranking 2.
				string name = yt == null ? "Zurix" : yt.name;
				
				if (isFriend)
				{
					text = LocaleManager.getLiteral("narrativa_rank1_amigo_1", 
				                              			"name", parent.GetYoutuberName());
					secondText = LocaleManager.getLiteral("narrativa_rank1_amigo_2",
				                              			 "name_youtuber_2", name);
				}
				else
				{
					text = LocaleManager.getLiteral("narrativa_rank1_hater_1", 
				                              			"name", parent.GetYoutuberName());
					secondText = LocaleManager.getLiteral("narrativa_rank1_hater_2",
				                              			 "name_youtuber_2", name);
				}

				parent.ShowPopupHomo(
					titleText,
					text,
					delegate(bool ok2)
					{
						parent.ShowPopupHomo(
							titleText,
							secondText,
							delegate(bool ok3)
							{
							AI_Talk aitalk2 = parent.GetAITalk();
							
							if (aitalk2 != null)
							{
								aitalk2.CancelTalk();
							}
						});
					});
				// Completes right after the first popup is queued, inside the friend's arrival
				// callback, without waiting for either popup to close.
				parent.CompletarPaso(pasoNum);
			});
		}
		else if (paso == EPaso.Casa5_Cambiar)
		{
			// Completes before the popup. Closing it highlights the door, and
			// CanAccessChangeHouse(4) becomes true.
			parent.CompletarPaso(pasoNum);
			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_rank1_espacio_objetivo_cumplido"),
				delegate(bool ok2)
				{
					parent.ShowDoorHighlight();
				});
		}
		else if (paso == EPaso.Casa6_Inicio)
		{
			parent.CompletarPaso(pasoNum);
			parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5Espacio, true);

			parent.ShowPopupRival(
				LocaleManager.getLiteral(string.Empty),
				LocaleManager.getLiteral("narrativa_gestiona_casa6_1"),
				delegate(bool ok)
				{
				parent.ShowPopupRival(
					LocaleManager.getLiteral(string.Empty),
					LocaleManager.getLiteral("narrativa_gestiona_casa6_2"),
					delegate(bool ok2)
					{
					});
				});

			// Unlocked after the house 6 popups are queued, not from their callbacks.
			Logros.Unlock(Logros.LogroID.ACH_YOU_COMPLETE);
		}
	}
	
	/// <summary>
	/// After a scene load, tries each house's entry step, each gated on being in that house, then
	/// resumes steps that depend on past or released events or on counts that may already be met.
	/// </summary>
	public override void OnLoadSceneEvent()
	{
		CheckEmpezarPaso(EPaso.Casa1_Inicio);
		CheckEmpezarPaso(EPaso.Casa2_Inicio);
		CheckEmpezarPaso(EPaso.Casa3_ContrataColaborador);
		CheckEmpezarPaso(EPaso.Casa4_Inicio);
		CheckEmpezarPaso(EPaso.Casa5_Inicio);
		CheckEmpezarPaso(EPaso.Casa6_Inicio);
		
		DAO.Events events = parent.GetPastEvents((int)DAOExcel.Game_balance_narrativa.Casa1_FeriaId.Value);
		
		if (events.Count > 0)
		{
			if (events[0] == null)
			{
				//si llega a aqui hay que ver el fallo en el mantenimiento de datos de eventos
				Debug.LogError("es null");
			}
			
			// The first past fair event's Payed flag becomes extraSuccess, which picks the good or
			// bad congress text.
			CheckEmpezarPaso(EPaso.Casa1_CongresoFin, events[0].Payed == 1);
		}
		
		if (IsPasoCompleted(EPaso.Casa1_EncargoFin))
		{
			// The fair step is retried only once the commission is finished, matching its own
			// prerequisite.
			CheckEmpezarPaso(EPaso.Casa1_Congreso);
		}
		
		CheckEmpezarPaso (EPaso.Casa1_Cambiar);
		CheckEmpezarPaso (EPaso.Casa3_ColaboradorContratado);
		CheckEmpezarPaso (EPaso.Casa3_NuevoPCComprado);
		
		// The Fin steps are checked only when their presentation step is done. They still need the
		// ten-day release window in CheckEmpezarPaso.
		if (IsPasoCompleted(EPaso.Casa2_EventoblackBerry))
		{
			CheckEmpezarPaso(EPaso.Casa2_EventoblackBerryFin);
		}
		
		if (IsPasoCompleted(EPaso.Casa4_Presentacion))
		{
			CheckEmpezarPaso(EPaso.Casa4_PresentacionFin);
		}
		
		if (IsPasoCompleted(EPaso.Casa5_Presentacion))
		{
			CheckEmpezarPaso(EPaso.Casa5_PresentacionFin);
		}
	}

	/// <summary>
	/// Each new day retries the presentation steps for the current house and pushes release-based
	/// Fin steps. Here the release must be more than 3 days old, and CheckEmpezarPaso adds the
	/// under-10-days limit, so on day 20 releases on days 11 to 16 qualify.
	/// </summary>
	public override void OnNewDayEvent()
	{
		if (parent.ImInHouse(Loader.Escenario.Casa4))
		{
			CheckEmpezarPaso(EPaso.Casa4_Presentacion);
		}
		
		if (parent.ImInHouse(Loader.Escenario.Casa5))
		{
			CheckEmpezarPaso(EPaso.Casa5_Presentacion);
		}
		
		if (IsPasoCompleted(EPaso.Casa2_EventoblackBerry) && !IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin))
		{
			Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
			
			if (ev != null && ev.Is_game == 2 &&
			    ev.Param1 == TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry).Id &&
			    ev.Day < parent.GetCurrentDay() - 3)
			{
				CheckEmpezarPaso(EPaso.Casa2_EventoblackBerryFin);
			}
		}
		
		if (IsPasoCompleted(EPaso.Casa4_Presentacion) && !IsPasoCompleted(EPaso.Casa4_PresentacionFin))
		{
			Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
			
			if (ev != null && ev.Is_game == 2 &&
			    ev.Param1 == TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Iphone).Id &&
			    ev.Day < parent.GetCurrentDay() - 3)
			{
				CheckEmpezarPaso(EPaso.Casa4_PresentacionFin);
			}
		}

		if (IsPasoCompleted(EPaso.Casa5_Presentacion) && !IsPasoCompleted(EPaso.Casa5_PresentacionFin))
		{
			Event ev = parent.GetEvent((int)Events.EventType.RELEASE);
			
			if (ev != null && ev.Is_game == 2 &&
			    ev.Param1 == TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung).Id &&
			    ev.Day < parent.GetCurrentDay() - 3)
			{
				CheckEmpezarPaso(EPaso.Casa5_PresentacionFin);
			}
		}
	}

	public override void OnNewHourEvent()
	{
	}
	
	/// <summary>
	/// Subscriber- and ranking-gated steps, re-checked whenever channel stats change.
	/// OnVideoEndEvent runs the same five checks.
	/// </summary>
	public override void OnChannelStatsUpdateEvent()
	{
		CheckEmpezarPaso(EPaso.Casa1_Encargo);
		CheckEmpezarPaso(EPaso.Casa2_EventoblackBerry);
		CheckEmpezarPaso(EPaso.Casa2_MasEspacio);
		CheckEmpezarPaso(EPaso.Casa4_Cambiar);
		CheckEmpezarPaso(EPaso.Casa5_NumeroUno);
	}

	public override void OnMoreThanOneCollaboratorEvent()
	{
		CheckEmpezarPaso(EPaso.Casa3_ColaboradorContratado);
	}

	/// <summary>
	/// totalmoney is not used. Both move steps call parent for the money check themselves.
	/// </summary>
	public override void OnAddMoneyEvent(float totalmoney)
	{
		CheckEmpezarPaso(EPaso.Casa1_Cambiar);
		CheckEmpezarPaso(EPaso.Casa5_Cambiar);
	}
	
	/// <summary>
	/// payed becomes extraSuccess. Among these steps only Casa1_CongresoFin uses it to pick text.
	/// The other Fin branches read the event itself.
	/// </summary>
	public override void OnEventNotGoingEvent(bool payed)
	{
		CheckEmpezarPaso(EPaso.Casa1_CongresoFin, payed);
		
		if (IsPasoCompleted(EPaso.Casa2_EventoblackBerry))
		{
			CheckEmpezarPaso(EPaso.Casa2_EventoblackBerryFin, payed);
		}
		
		if (IsPasoCompleted(EPaso.Casa4_Presentacion))
		{
			CheckEmpezarPaso(EPaso.Casa4_PresentacionFin, payed);
		}
		
		if (IsPasoCompleted(EPaso.Casa5_Presentacion))
		{
			CheckEmpezarPaso(EPaso.Casa5_PresentacionFin, payed);
		}
	}
	
	public override void OnVideoEndEvent()
	{
		CheckEmpezarPaso(EPaso.Casa1_Encargo);
		CheckEmpezarPaso(EPaso.Casa2_EventoblackBerry);
		CheckEmpezarPaso(EPaso.Casa2_MasEspacio);
		CheckEmpezarPaso(EPaso.Casa4_Cambiar);
		CheckEmpezarPaso(EPaso.Casa5_NumeroUno);

		// The video-count checks for house 3 run only while the player is in house 3.
		if (parent.ImInHouse(Loader.Escenario.Casa3))
		{
			if (IsPasoCompleted(EPaso.Casa3_ContrataColaborador) && !IsPasoCompleted(EPaso.Casa3_NuevoPC))
			{
				// Counts gaming-channel videos made by collaborators for the player's youtuber.
				// Reaching the configured minimum triggers Casa3_NuevoPC, and the count is
				// forwarded as extraNum, which that branch does not use.
				List <Video> videos = parent.GetVideosDoneFromCollaborators(
					ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming).Id,
					parent.GetYoutuberID());
				
				if (videos != null && videos.Count >= DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewPC.Value)
				{
					CheckEmpezarPaso(EPaso.Casa3_NuevoPC, true, videos.Count);
				}
			}

			if (IsPasoCompleted(EPaso.Casa3_NuevoPCComprado))
			{
				// Counts gaming-channel videos since the day Casa3_NuevoPCComprado was recorded.
				// With a minimum of 10, the tenth such video triggers the move step.
				float dt = parent.GetDateOfPaso((int)EPaso.Casa3_NuevoPCComprado);

				List <Video> videos = parent.GetVideosDoneSinceDate(
					ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming).Id, dt);
				
				if (videos != null && videos.Count >= DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value)
				{
					CheckEmpezarPaso(EPaso.Casa3_Cambiar);
				}
			}
		}
	}

	public override void OnJoinedNetworkEvent()
	{
		// Joining any network can satisfy Casa4_AlgunaNetwork, and joining the best one can
		// satisfy Casa4_Cambiar.
		CheckEmpezarPaso(EPaso.Casa4_AlgunaNetwork);
		CheckEmpezarPaso(EPaso.Casa4_Cambiar);
	}
	
	public override void OnFinEncargoEvent(bool success, long idFriend)
	{
		// success picks the reward or the relation penalty in InitPaso. idFriend travels as
		// extraNum but is not read there.
		CheckEmpezarPaso(EPaso.Casa1_EncargoFin, success, idFriend);
	}
	
	public override void OnChangeExperienceEvent()
	{
	}
	
	public override void OnCanGoWorkEvent()
	{
		CheckEmpezarPaso(EPaso.Casa1_Trabajar);
	}

	public override void OnNewPCPurchasedEvent()
	{
		CheckEmpezarPaso(EPaso.Casa3_NuevoPCComprado);
	}
	
	public override void OnExamDoneEvent(bool pass, int mark)
	{
		// The exam result is forwarded, but the Casa1_Examen branch completes whatever it is.
		CheckEmpezarPaso(EPaso.Casa1_Examen, pass, mark);
	}
	
	public override void OnConfigureMobileEvent(TechnologyDAO.EMobiles device)
	{
		// Configuring the iPhone or the Blackberry starts the matching buy dialogue. The Samsung
		// has no step.
		if (device == TechnologyDAO.EMobiles.Iphone)
		{
			CheckEmpezarPaso(EPaso.Casa4_IPhoneBuy);
		}
		else if (device == TechnologyDAO.EMobiles.Blackberry)
		{
			CheckEmpezarPaso(EPaso.Casa2_EventoblackBerryBuy);
		}
		else if (device == TechnologyDAO.EMobiles.Samsung)
		{
		}
	}
	
	public override void OnChangeHouseEvent(int currentHouseNum)
	{
		// Only house index 1 has a change-house step here, namely the house 2 farewell. Other
		// moves rely on each new house's entry step.
		if (currentHouseNum == 1)
		{
			CheckEmpezarPaso(EPaso.Casa2_Cambiar);
		}
	}
	
	public override void OnNewInstrumentPurchasedEvent(InstrumentDAO.Instrument instrumentType)
	{
	}
	
	public override void OnNewUtensilioPurchasedEvent(UtensilioDAO.Utensilio utensilioType)
	{
	}
	
	public override void OnSocialMediaMyMessage()
	{
		CheckEmpezarPaso(EPaso.Casa2_BlackberryPublicaciones);
	}
	
	public override void OnSelfieMade()
	{
		CheckEmpezarPaso(EPaso.Casa4_IPhoneSelfies);
	}
	
	public override void OnTutorialCasa2InicioEnded()
	{
		CheckEmpezarPaso(EPaso.Casa2_EventoblackBerry);
	}
	
	/// <summary>
	/// This accessor and the ones below turn a completed step into access to a feature, so a
	/// feature unlocks exactly when its step completes.
	/// </summary>
	public override bool CanAccessEncargos()
	{
		return IsPasoCompleted(EPaso.Casa1_EncargoFin);
	}

	public override bool CanAccessTrabajo()
	{
		return IsPasoCompleted(EPaso.Casa1_Trabajar);
	}
	
	public override bool CanAccessPresentations()
	{
		return IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin);
	}

	public override bool CanAccessFerias()
	{
		return IsPasoCompleted(EPaso.Casa1_CongresoFin);
	}
	
	public override bool CanAccessBlackBerry()
	{
		return IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin);
	}

	public override bool CanDiscountBlackBerry()
	{
		// Reads the Assisted value stored by Casa2_EventoblackBerryFin. A missing record or any
		// text other than "1" means no discount.
		Player_data pd = parent.GetNarrativaInfo("Casa2_EventoblackBerryFin");
		
		return pd != null && (pd.Value_field == "1");
	}
	
	public override bool CanDiscountIPhone()
	{
		// Same rule as above, for the Payed value stored by Casa4_PresentacionFin.
		Player_data pd = parent.GetNarrativaInfo("Casa4_PresentacionFin");
		
		return pd != null && (pd.Value_field == "1");
	}

	public override bool CanAccessIPhone()
	{
		return IsPasoCompleted(EPaso.Casa4_PresentacionFin);
	}

	public override bool CanAccessSamsung()
	{
		return IsPasoCompleted(EPaso.Casa5_PresentacionFin);
	}
	
	public override bool CanAccessNewPC()
	{
		return IsPasoCompleted(EPaso.Casa3_NuevoPC);
	}
	
	/// <summary>
	/// Maps the current house index to the step whose completion allows moving on. For example,
	/// index 1 maps to Casa2_MasEspacio rather than Casa2_Cambiar. Any index outside 0 to 4 returns
	/// false.
	/// </summary>
	public override bool CanAccessChangeHouse(int numCurrentHouse)
	{
		if (numCurrentHouse == 0)
		{
			return IsPasoCompleted(EPaso.Casa1_Cambiar);
		}
		else if (numCurrentHouse == 1)
		{
			return IsPasoCompleted(EPaso.Casa2_MasEspacio);
		}
		else if (numCurrentHouse == 2)
		{
			return IsPasoCompleted(EPaso.Casa3_Cambiar);
		}
		else if (numCurrentHouse == 3)
		{
			return IsPasoCompleted(EPaso.Casa4_Cambiar);
		}
		else if (numCurrentHouse == 4)
		{
			return IsPasoCompleted(EPaso.Casa5_NumeroUno);
		}
		
		return false;
	}
	
	public override bool CanAccessWhenTutorial()
	{
		// Blocks access only during the window between the first commission being started and
		// being completed.
		if (IsPasoStarted(EPaso.Casa1_Encargo) && !IsPasoCompleted(EPaso.Casa1_Encargo))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Each objective is shown from the completion of one step until the completion of a later one.
	/// For example, Casa2_100KSubs shows once Casa2_BlackberryPublicaciones is completed and hides
	/// once Casa2_MasEspacio is. Objectives not listed return false.
	/// </summary>
	public override bool IsVisualObjectiveActive(int objectiveNum)
	{
		Narrativa.EObjetivo objective = (Narrativa.EObjetivo) objectiveNum;
		
		if (objective == Narrativa.EObjetivo.Casa1Congreso)
		{
			if (!IsPasoCompleted(EPaso.Casa1_CongresoFin) && IsPasoCompleted(EPaso.Casa1_Congreso))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa1CompartirPiso)
		{
			if (!IsPasoCompleted(EPaso.Casa2_Inicio) && IsPasoCompleted(EPaso.Casa1_CongresoFin))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa2_AsistirPresentacion)
		{
			if (!IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin) && IsPasoCompleted(EPaso.Casa2_Inicio))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa2_ComprarMovil)
		{
			if (!IsPasoCompleted(EPaso.Casa2_EventoblackBerryBuy) && IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa2_PublicacionesMobil)
		{
			if (!IsPasoCompleted(EPaso.Casa2_BlackberryPublicaciones) && IsPasoCompleted(EPaso.Casa2_EventoblackBerryBuy))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa2_100KSubs)
		{
			if (!IsPasoCompleted(EPaso.Casa2_MasEspacio) && IsPasoCompleted(EPaso.Casa2_BlackberryPublicaciones))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa3ContrataColaborador)
		{
			if (!IsPasoCompleted(EPaso.Casa3_ColaboradorContratado) && IsPasoCompleted(EPaso.Casa3_ContrataColaborador))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa3Colaborador_5videos)
		{
			if (!IsPasoCompleted(EPaso.Casa3_NuevoPC) && IsPasoCompleted(EPaso.Casa3_ColaboradorContratado))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa3NuevoPC)
		{
			if (!IsPasoCompleted(EPaso.Casa3_NuevoPCComprado) && IsPasoCompleted(EPaso.Casa3_NuevoPC))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa3NuevoPC_10videos)
		{
			if (!IsPasoCompleted(EPaso.Casa3_Cambiar) && IsPasoCompleted(EPaso.Casa3_NuevoPCComprado))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa4_EntrarNetwork)
		{
			if (!IsPasoCompleted(EPaso.Casa4_AlgunaNetwork) && IsPasoCompleted(EPaso.Casa4_Inicio))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa4_AsistirPresentacion)
		{
			if (!IsPasoCompleted(EPaso.Casa4_PresentacionFin) && IsPasoCompleted(EPaso.Casa4_Presentacion))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa4_ComprarMovil)
		{
			if (!IsPasoCompleted(EPaso.Casa4_IPhoneBuy) && IsPasoCompleted(EPaso.Casa4_PresentacionFin))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa4_PublicacionesMobil)
		{
			if (!IsPasoCompleted(EPaso.Casa4_IPhoneSelfies) && IsPasoCompleted(EPaso.Casa4_IPhoneBuy))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa4_EntrarNetworkTop)
		{
			if (!IsPasoCompleted(EPaso.Casa4_Cambiar) && IsPasoCompleted(EPaso.Casa4_IPhoneSelfies))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa5NumeroUno)
		{
			if (!IsPasoCompleted(EPaso.Casa5_NumeroUno) && IsPasoCompleted(EPaso.Casa5_Inicio))
			{
				return true;
			}
		}
		else if (objective == Narrativa.EObjetivo.Casa5Espacio)
		{
			if (!IsPasoCompleted(EPaso.Casa6_Inicio) && IsPasoCompleted(EPaso.Casa5_NumeroUno))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// This accessor and the ones below expose balance thresholds for display. The cast truncates,
	/// as in the gates that use the same values.
	/// </summary>
	public override int RequisiteSubs_EndCasa2()
	{
		return (int)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value;
	}
	
	public override int RequisiteVideos_ColabCasa3()
	{
		return (int)DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewPC.Value;
	}
	
	public override int RequisiteVideos_EndCasa3()
	{
		return (int)DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value;
	}

	public override int RequisiteMessagePublish_Casa2()
	{
		return (int)DAOExcel.Game_balance_narrativa.Casa2_MinblackberryPublications.Value;
	}
	
	public override int RequisiteSelfies_Casa4()
	{
		return (int)DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value;
	}
}
