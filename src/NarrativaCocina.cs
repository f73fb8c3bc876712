/*
 * Runs a cooking-channel storyline as a chain of numbered steps spread over six houses. Game hooks
 * (scene load, new day, video end, channel stats, purchases, exams, network joins and others) call
 * CheckEmpezarPaso with candidate steps. It drops any candidate while loading, outside a house or
 * already completed, tests that step's own precondition, and then hands it to InitPaso. InitPaso
 * marks steps started or completed on the shared parent narrative, creates events and stories, and
 * chains popups; several completion callbacks call CheckEmpezarPaso for the next step so the story
 * moves on without waiting for another hook. The Can*, CanDiscount* and Requisite* queries answer
 * the rest of the game from those recorded steps, stored narrative info and balance-table values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NarrativaCocina : NarrativaDefinition
{
	/// <summary>
	/// Steps are handed to the base class as their int values, so each member's number is what gets
	/// recorded. Casa3_NuevoPC is pinned to 20, which leaves 19 unused, and the members after it
	/// count up from there. That makes Casa3_NuevoPCComprado equal to 21, the number
	/// OnVideoEndEvent passes to GetDateOfPaso. Members added at the end of the list leave every
	/// earlier number unchanged. Inserting or reordering members would shift them.
	/// </summary>
	public enum EPaso
	{
		None,
		Casa1_Inicio,
		Casa1_Trabajar,
		Casa1_Encargo,
		Casa1_EncargoFin,
		Casa1_Restaurante,
		Casa1_Examen,
		Casa1_UtensilioComprado,
		Casa1_RestauranteFin,
		Casa1_Cambiar,
		Casa2_Inicio,
		Casa2_CrearRestaurante,
		Casa2_EventoblackBerry,
		Casa2_EventoblackBerryFin,
		Casa2_EventoblackBerryBuy,
		Casa2_Cambiar,
		Casa2_MasEspacio,
		Casa3_ContrataColaborador,
		Casa3_ColaboradorContratado,
		Casa3_NuevoPC = 20,
		Casa3_NuevoPCComprado,
		Casa3_Cambiar,
		Casa4_Inicio,
		Casa4_Presentacion,
		Casa4_PresentacionFin,
		Casa4_IPhoneBuy,
		Casa4_Cambiar,
		Casa5_Inicio,
		Casa5_Presentacion,
		Casa5_PresentacionFin,
		Casa5_NumeroUno,
		Casa5_Festival,
		Casa5_FestivalFin,
		Casa5_Cambiar,
		Casa6_Inicio,
		Casa6_RestauranteEspacial,
		Casa2_BlackberryPublicaciones,
		Casa4_AlgunaNetwork,
		Casa4_IPhoneSelfies
	}

	/// <summary>
	/// Story created for the first commission. The acceptance popup in InitPaso calls AcceptStory
	/// on it. It lives only on this instance, so a new instance starts with null even when the step
	/// is already recorded as started.
	/// </summary>
	private Story primerEncargoRef;

	/// <summary>
	/// Per-instance flag. It stops the BlackBerry tutorial popups from replaying when
	/// Casa2_EventoblackBerryBuy is checked again after having started. Nothing in this class
	/// persists it or clears it, and Reset leaves it as it is.
	/// </summary>
	private bool blackBerryBuyShown;

	public NarrativaCocina()
	{
		// The engine's narrative object must already exist when this is constructed. Every step
		// record, popup and query in this class goes through parent.
		this.parent = Engine.Get().narrativa;
	}

	/// <summary>
	/// Empty override, so primerEncargoRef and blackBerryBuyShown keep their values across a reset.
	/// </summary>
	public override void Reset()
	{
	}

	/// <summary>
	/// Typed wrappers that cast the step enum to int for the base-class record lookups and checks.
	/// </summary>
	private bool IsPasoStarted(NarrativaCocina.EPaso paso)
	{
		return base.IsPasoStarted((int)paso);
	}

	private bool IsPasoCompleted(NarrativaCocina.EPaso paso)
	{
		return base.IsPasoCompleted((int)paso);
	}

	private void CheckEmpezarPaso(NarrativaCocina.EPaso paso, bool extraSuccess = true, long extraNum = 0L)
	{
		this.CheckEmpezarPaso((int)paso, extraSuccess, extraNum);
	}

	/// <summary>
	/// Typed overload that forwards to the int version of IsVisualObjectiveActive below.
	/// </summary>
	private bool IsVisualObjectiveActive(Narrativa.EObjetivo o)
	{
		return this.IsVisualObjectiveActive((int)o);
	}

	/// <summary>
	/// Single gate for every step. Three guards run first. Next, the branch matching the step
	/// checks its precondition. Only when that holds is InitPaso called, sometimes with
	/// extraSuccess or extraNum replaced by values read here.
	/// </summary>
	public override void CheckEmpezarPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0L)
	{
		// Candidates are ignored while a game is loading and outside a house. A later hook, such
		// as OnLoadSceneEvent, has to check them again.
		if (Game.instance.loading)
		{
			return;
		}
		if (!Loader.IsInHouse())
		{
			return;
		}
		// Completed steps are never initialised again, so each branch below assumes its step is
		// still open.
		if (base.IsPasoCompleted(pasoNum))
		{
			return;
		}
		NarrativaCocina.EPaso eStep = (NarrativaCocina.EPaso)pasoNum;
		// Read on every call, but only the Casa5_Presentacion branch uses it, to require a gap of
		// more than five days since the last step.
		float timeLastPaso = this.parent.GetTimeLastPaso();
		// The entry step, the work step, the utensil step and the exam step have no condition
		// beyond the guards above. They start whenever one of their hooks fires.
		if (eStep == NarrativaCocina.EPaso.Casa1_Inicio)
		{
			this.InitPaso(pasoNum, extraSuccess, extraNum);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Trabajar)
		{
			this.InitPaso(pasoNum, extraSuccess, extraNum);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Encargo)
		{
			// The first commission needs the opening step completed and a subscriber count above
			// the balance-table threshold. Both channel-stats updates and video ends try it.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Inicio) && this.parent.HaveMoreSubscribersThan(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_PrimerEncargo.Value))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_EncargoFin)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Encargo))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Restaurante)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_EncargoFin))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_UtensilioComprado)
		{
			this.InitPaso(pasoNum, extraSuccess, extraNum);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Examen)
		{
			this.InitPaso(pasoNum, extraSuccess, extraNum);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_RestauranteFin)
		{
			// The restaurant wrap-up runs only in the first house, and only once the first past
			// event for the configured restaurant id lies on an earlier day than today. An event
			// held today has to wait for a later check.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Restaurante) && this.parent.ImInHouse(Loader.Escenario.Casa1))
			{
				DAO.Events pastEvents = this.parent.GetPastEvents(DAO.DAOExcel.Game_balance_narrativa.Casa1_RestauranteId.Value);
				if (pastEvents.Count > 0 && pastEvents[0].Day < this.parent.GetCurrentDay())
				{
					this.InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Cambiar)
		{
			// Argument 0 is the first house's index, the same index CanAccessChangeHouse pairs
			// with Casa1_Cambiar.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_RestauranteFin) && this.parent.HaveMoneyToMoveFrom(0L))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_Inicio)
		{
			// House entry steps check only the current house. OnLoadSceneEvent fires all of them,
			// and the house check filters out the ones that don't apply.
			if (this.parent.ImInHouse(Loader.Escenario.Casa2))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_EventoblackBerry)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_Inicio))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_EventoblackBerryFin)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerry) && this.parent.ImInHouse(Loader.Escenario.Casa2))
			{
				DAO.Event presentationEvent = this.parent.GetEvent(5);
				DAO.Technology_item mobile = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry);
				// The presentation must be in the past but no more than 10 days old. For example,
				// on day 30 only event days strictly between 20 and 30 qualify. extraNum is
				// replaced by presentationEvent.Assisted, which InitPaso stores to decide the later discount.
				if (presentationEvent != null && presentationEvent.Is_game == 2L && presentationEvent.Param1 == mobile.Id && presentationEvent.Day > this.parent.GetCurrentDay() - 10f && presentationEvent.Day < this.parent.GetCurrentDay())
				{
					this.InitPaso(pasoNum, extraSuccess, presentationEvent.Assisted);
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_EventoblackBerryBuy)
		{
			// Starting once per session is enough. The mobile configuration event can fire again
			// without replaying the tutorial popups.
			if (!this.IsPasoStarted(NarrativaCocina.EPaso.Casa2_EventoblackBerryBuy) || !this.blackBerryBuyShown)
			{
				this.blackBerryBuyShown = true;
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_BlackberryPublicaciones)
		{
			// Requires the BlackBerry tutorial to be completed and at least
			// Casa2_MinblackberryPublications social-media posts. OnSocialMediaMyMessage checks it
			// again after each post.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerryBuy) && this.parent.SocialMediaPublishCount() >= DAO.DAOExcel.Game_balance_narrativa.Casa2_MinblackberryPublications.Value)
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_MasEspacio)
		{
			// Requires both the publications step and the subscriber threshold for moving to the
			// third house. The same threshold appears in the popup text shown by the publications
			// step.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_BlackberryPublicaciones) && this.parent.HaveMoreSubscribersThan(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_CrearRestaurante)
		{
			// Depends only on the second-house entry step and its own subscriber threshold,
			// separate from the BlackBerry chain.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_Inicio) && this.parent.HaveMoreSubscribersThan(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_MiRestaurante.Value))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_Cambiar)
		{
			// Triggered from OnChangeHouseEvent with house 1, once Casa2_MasEspacio is completed.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_MasEspacio))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_ContrataColaborador)
		{
			if (this.parent.ImInHouse(Loader.Escenario.Casa3))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_ColaboradorContratado)
		{
			// Needs at least two collaborators. OnMoreThanOneCollaboratorEvent and
			// OnLoadSceneEvent both try it.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_ContrataColaborador) && this.parent.GetNumberCollaborators() > 1)
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_NuevoPC)
		{
			// Unlike its neighbours this branch uses OR. Having two or more collaborators is
			// enough even when Casa3_ColaboradorContratado is not completed. OnVideoEndEvent
			// passes a video count as extraNum, and InitPaso does not read it for this step.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_ColaboradorContratado) || this.parent.GetNumberCollaborators() > 1)
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_NuevoPCComprado)
		{
			// Needs at least two active computers in the third house. OnNewPCPurchasedEvent
			// re-checks it after each purchase.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPC) && this.parent.ImInHouse(Loader.Escenario.Casa3) && this.parent.GetNumberComputersActive() > 1)
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_Cambiar)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPCComprado))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_Inicio)
		{
			// Unlike the second- and third-house entry steps, this one also requires the previous
			// house's leaving step to be completed.
			if (this.parent.ImInHouse(Loader.Escenario.Casa4))
			{
				if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_Cambiar))
				{
					this.InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_AlgunaNetwork)
		{
			// Opened by OnJoinedNetworkEvent once the fourth-house entry step is done. Its
			// InitPaso then tries Casa4_Presentacion straight away.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Inicio))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_Presentacion)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_AlgunaNetwork) && this.parent.ImInAnyNetwork())
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_PresentacionFin)
		{
			// Uses the same presentation test as the BlackBerry branch above (event kind, iPhone
			// id, a past day no more than 10 days back), but passes extraNum through unchanged.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Presentacion) && this.parent.ImInHouse(Loader.Escenario.Casa4))
			{
				DAO.Event presentationEvent = this.parent.GetEvent(5);
				DAO.Technology_item iphone = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Iphone);
				if (presentationEvent != null && presentationEvent.Is_game == 2L && presentationEvent.Param1 == iphone.Id && presentationEvent.Day > this.parent.GetCurrentDay() - 10f && presentationEvent.Day < this.parent.GetCurrentDay())
				{
					this.InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_IPhoneBuy)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_PresentacionFin))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_IPhoneSelfies)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_IPhoneBuy) && this.parent.NumSelfiesMade() >= DAO.DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value)
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_Cambiar)
		{
			// Only Casa4_Inicio is required here, not the iPhone or selfie steps. The gate also
			// needs the subscriber threshold for the fifth house and membership in the best
			// network.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Inicio) && this.parent.HaveMoreSubscribersThan(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa5.Value) && this.parent.ImIntheBestNetwork())
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Inicio)
		{
			if (this.parent.ImInHouse(Loader.Escenario.Casa5))
			{
				if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Cambiar))
				{
					this.InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Presentacion && timeLastPaso + 5f < this.parent.GetCurrentDay())
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Inicio))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_PresentacionFin)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Presentacion) && this.parent.ImInHouse(Loader.Escenario.Casa5))
			{
				DAO.Event presentationEvent = this.parent.GetEvent(5);
				DAO.Technology_item samsung = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung);
				if (presentationEvent != null && presentationEvent.Is_game == 2L && presentationEvent.Param1 == samsung.Id && presentationEvent.Day > this.parent.GetCurrentDay() - 10f && presentationEvent.Day < this.parent.GetCurrentDay())
				{
					this.InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_NumeroUno)
		{
			// A ranking of 1 or better starts it. Channel-stats updates and video ends re-check
			// it.
			if (this.parent.ImInHouse(Loader.Escenario.Casa5) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Inicio))
			{
				if (this.parent.GetRanking() <= 1)
				{
					this.InitPaso(pasoNum, extraSuccess, extraNum);
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Festival)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_NumeroUno))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_FestivalFin)
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Festival) && this.parent.ImInHouse(Loader.Escenario.Casa5))
			{
				// The festival result is read from the challenge data of the first past event for
				// Casa5_RestauranteId. It is evaluated only once that event's day is before today.
				DAO.Events pastEvents = this.parent.GetPastEvents(DAO.DAOExcel.Game_balance_narrativa.Casa5_RestauranteId.Value);
				if (pastEvents.Count > 0 && pastEvents[0].Day < this.parent.GetCurrentDay())
				{
					DAO.Cocina_desafio_data desafioData = this.parent.GetDesafioData(pastEvents[0]);
					if (desafioData != null)
					{
						// A positive target marks a result that hasn't been handled yet. Success
						// means a strictly higher score, so a score of 500 against a target of 500
						// counts as failure. The target is then set to 0 and saved, which stops
						// the same result being handled twice.
						if (desafioData.Puntuacion_a_superar > 0L)
						{
							this.InitPaso(pasoNum, desafioData.Puntuacion > desafioData.Puntuacion_a_superar, extraNum);
							desafioData.Puntuacion_a_superar = 0L;
							desafioData.Save();
						}
					}
				}
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Cambiar)
		{
			// Argument 4 is the fifth house's index, matching the index CanAccessChangeHouse pairs
			// with Casa5_FestivalFin.
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_FestivalFin) && this.parent.HaveMoneyToMoveFrom(4L))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa6_Inicio)
		{
			if (this.parent.ImInHouse(Loader.Escenario.Casa6))
			{
				this.InitPaso(pasoNum, extraSuccess, extraNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa6_RestauranteEspacial && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa6_Inicio) && this.parent.ImInHouse(Loader.Escenario.Casa6))
		{
			DAO.Events pastEvents = this.parent.GetPastEvents(DAO.DAOExcel.Game_balance_narrativa.Casa5_RestauranteId.Value);
			if (pastEvents.Count > 0 && pastEvents[0].Day < this.parent.GetCurrentDay())
			{
				DAO.Cocina_desafio_data desafioData = this.parent.GetDesafioData(pastEvents[0]);
				if (desafioData != null)
				{
					if (desafioData.Puntuacion_a_superar > 0L)
					{
						this.InitPaso(pasoNum, desafioData.Puntuacion > desafioData.Puntuacion_a_superar, 0L);
						desafioData.Puntuacion_a_superar = 0L;
						desafioData.Save();
					}
				}
			}
		}
	}

	/// <summary>
	/// Performs the step's effects. The usual pattern is to mark the step started, show one or more
	/// chained popups, and record completion in the last popup's callback. Branches sit in separate
	/// if chains, but each step value matches only one branch. extraSuccess and extraNum carry the
	/// results CheckEmpezarPaso worked out.
	/// </summary>
	public override void InitPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0L)
	{
		NarrativaCocina.EPaso eStep = (NarrativaCocina.EPaso)pasoNum;
		if (eStep == NarrativaCocina.EPaso.Casa1_Inicio)
		{
			this.parent.CompletarPaso(pasoNum);
		}
		if (eStep == NarrativaCocina.EPaso.Casa1_Trabajar)
		{
			this.parent.CompletarPaso(pasoNum);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Encargo)
		{
			// The story is created, and the step marked started, when the step hasn't started yet
			// or this instance holds no reference. The second case covers a new instance picking
			// up a step that was already started.
			if (!base.IsPasoStarted(pasoNum) || this.primerEncargoRef == null)
			{
				this.primerEncargoRef = this.parent.Createstory(DAO.DAOExcel.Game_balance_narrativa.Casa1_EngargoId_Cocina.Value, DAO.DAOExcel.Game_balance_narrativa.Casa1_EngargoDias.Value);
				this.parent.EmpezarPaso(pasoNum);
			}
			// If the reference is still null after that, the current story with the same id and
			// day count is looked up instead.
			if (this.primerEncargoRef == null)
			{
				this.primerEncargoRef = this.parent.GetCurrentStory(DAO.DAOExcel.Game_balance_narrativa.Casa1_EngargoId_Cocina.Value, DAO.DAOExcel.Game_balance_narrativa.Casa1_EngargoDias.Value);
			}
			YoutuberController friendNow = Narrativa.GetYoutuberController();
			// The popup's ok value is ignored, so the story is accepted however the player closes
			// it. Completion is recorded only at that moment, and until then CanAccessWhenTutorial
			// returns false.
			this.parent.StartFriendComeHome(pasoNum, delegate
			{
				this.parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_encargo_chef_title"), LocaleManager.getLiteral("narrativa_encargo_chef_1", new string[]
				{
					"player_name",
					this.parent.GetYoutuberName(),
					"friend_name",
					friendNow.name
				}), delegate(bool ok)
				{
					this.primerEncargoRef.AcceptStory();
					AI_Talk aitalk = this.parent.GetAITalk();
					if (aitalk != null)
					{
						aitalk.CancelTalk();
					}
					this.parent.CompletarPaso(pasoNum);
					this.parent.ResetLastPasoSpawned();
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_EncargoFin)
		{
			// The reward or penalty is applied only the first time, before the step is marked
			// started. A repeat call, for example after a reload, replays the visit and the popup
			// without paying again: 20 money on success, a 0.5 drop in relationship with the
			// friend on failure.
			if (!base.IsPasoStarted(pasoNum))
			{
				YoutuberController youtuberController = Narrativa.GetYoutuberController();
				if (extraSuccess)
				{
					this.parent.AddMoney(20f);
				}
				else
				{
					this.parent.DecrementRelationLevel(youtuberController.GetID(), 0.5f);
				}
				this.parent.EmpezarPaso(pasoNum);
			}
			this.parent.StartFriendComeHome(pasoNum, delegate
			{
				this.parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_encargo_chef_title"), LocaleManager.getLiteral((!extraSuccess) ? "narrativa_encargo_chef_bad" : "narrativa_encargo_chef_good", new string[]
				{
					"player_name",
					this.parent.GetYoutuberName()
				}), delegate(bool ok)
				{
					this.parent.CompletarPaso(pasoNum);
					// Chains straight into the restaurant step so the story carries on without
					// waiting for another hook.
					this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Restaurante, true, 0L);
					this.parent.ResetLastPasoSpawned();
					AI_Talk aitalk = this.parent.GetAITalk();
					if (aitalk != null)
					{
						aitalk.CancelTalk();
					}
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Restaurante)
		{
			// Falls back to this literal key when the step was already started, because no new
			// event exists to take the name from.
			string name = "_desafio_cocina";
			if (!base.IsPasoStarted(pasoNum))
			{
				// The delay is the larger of the configured minimum delay and the days left until
				// the configured latest day, cast down to int. With a minimum of 3, a latest day
				// of 20 and current day 12, the delay is max(3, 8) = 8. On day 19 it is max(3, 1)
				// = 3.
				int diasDelay = (int)Mathf.Max((float)DAO.DAOExcel.Game_balance_narrativa.Casa1_RestauranteDiasDelay.Value, DAO.DAOExcel.Game_balance_narrativa.Casa1_RestauranteDiaMaximo.Value - this.parent.GetCurrentDay());
				DAO.Event desafioEvent = this.parent.CreateDesafioCocina(EventDAO.EType.Restaurante1, false, new int[]
				{
					3,
					6
				}, (long)((int)DAO.DAOExcel.Game_balance_narrativa.Casa1_CostRestaurante.Value), diasDelay, false);
				name = desafioEvent.Name;
				// Completed at once on first creation. The popup below is shown on every call.
				this.parent.CompletarPaso(pasoNum);
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Restaurante, true);
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Utensilio, true);
			}
			this.parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_encargo_chef_title"), LocaleManager.getLiteral("narrativa_encargo_chef_2", new string[]
			{
				"feria_name",
				LocaleManager.getLiteral(name)
			}), delegate(bool ok2)
			{
				Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Evento);
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_UtensilioComprado)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Utensilio, true);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Examen)
		{
			// The exam result passed in extraSuccess is not used here. The step only completes and
			// then nudges the restaurant step, which still needs Casa1_EncargoFin completed.
			this.parent.CompletarPaso(pasoNum);
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Restaurante))
			{
				this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Restaurante, true, 0L);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_RestauranteFin)
		{
			this.parent.EmpezarPaso(pasoNum);
			this.parent.StartFriendComeHome(pasoNum, delegate
			{
				// extraSuccess comes from the event's paid flag, via OnLoadSceneEvent or
				// OnEventNotGoingEvent, and selects the good or bad knife text.
				this.parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_comp_piso_titulo"), LocaleManager.getLiteral((!extraSuccess) ? "narrativa_restaurante_cuchillo_bad" : "narrativa_restaurante_cuchillo_good", new string[]
				{
					"player_name",
					this.parent.GetYoutuberName()
				}), delegate(bool ok1)
				{
					// The second popup shows the money requirement stored at index 1 of
					// HouseData.moneyReq.
					string text = LocaleManager.formatMoney((float)HouseData.moneyReq[1], LocaleManager.MoneyType.Full);
					string narrativetext = LocaleManager.getLiteral("narrativa_comp_piso", new string[]
					{
						"player_name",
						this.parent.GetYoutuberName(),
						"money",
						text
					});
					this.parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_comp_piso_titulo"), narrativetext, delegate(bool ok2)
					{
						AI_Talk aitalk = this.parent.GetAITalk();
						if (aitalk != null)
						{
							aitalk.CancelTalk();
						}
						this.parent.CompletarPaso(pasoNum);
						this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Restaurante, true);
						// After completion, Casa1_Cambiar is checked at once in case the player
						// already has enough money to move.
						this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Cambiar, true, 0L);
						this.parent.ResetLastPasoSpawned();
					});
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa1_Cambiar)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1CompartirPiso, true);
			// Objectives and the house tutorial are set up here. Moving itself is then permitted
			// by CanAccessChangeHouse for house 0.
			Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.House);
		}
		if (eStep == NarrativaCocina.EPaso.Casa2_Inicio)
		{
			this.parent.EmpezarPaso(pasoNum);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_bienvenida_casa2_1"), delegate(bool ok)
			{
				this.parent.CompletarPaso(pasoNum);
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1CompartirPiso, true);
				// This tutorial's end calls OnTutorialCasa2InicioEnded, which is what starts the
				// BlackBerry presentation step.
				this.parent.StartPostTutorial(TutorialManager.PostTutorial.Casa2Inicio);
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_EventoblackBerry)
		{
			// The presentation event is created only once. The friend's id becomes its name, and
			// cost and added days come from the balance table.
			if (!base.IsPasoStarted(pasoNum))
			{
				YoutuberController friendNow = Narrativa.GetYoutuberController();
				this.parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Blackberry, friendNow.GetID().ToString(), DAO.DAOExcel.Game_balance_narrativa.Casa2_CostPresentacion.Value, DAO.DAOExcel.Game_balance_narrativa.Casa2_PresentacionSumaDias.Value);
				this.parent.EmpezarPaso(pasoNum);
			}
			this.parent.StartFriendComeHome(pasoNum, delegate
			{
				this.parent.ShowPopupHomo(LocaleManager.getLiteral("presentacion"), LocaleManager.getLiteral("narrativa_present_blackberry", new string[]
				{
					"name",
					this.parent.GetYoutuberName()
				}), delegate(bool ok)
				{
					this.parent.CompletarPaso(pasoNum);
					AI_Talk aitalk = this.parent.GetAITalk();
					if (aitalk != null)
					{
						aitalk.CancelTalk();
					}
					this.parent.ResetLastPasoSpawned();
					this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_AsistirPresentacion, true);
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_EventoblackBerryFin)
		{
			// Stores the attendance value that CheckEmpezarPaso put in extraNum.
			// CanDiscountBlackBerry reads it back and grants the discount only when it is the
			// string "1".
			this.parent.SetNarrativaInfo("Casa2_EventoblackBerryFin", ((int)extraNum).ToString());
			this.parent.EmpezarPaso(pasoNum);
			this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_comprar_movil_casa2_1"), delegate(bool ok)
			{
				float blackberryPrice = 0f;
				// The price shown is the catalogue price of the item fetched by this id, minus the
				// presentation discount when CanDiscountBlackBerry allows it. If the item is
				// missing, the price stays 0.
				DAO.Technology_item blackberryItem = DAO.DAOExcel.Technology_item.getByid(69L);
				if (blackberryItem != null)
				{
					blackberryPrice = blackberryItem.Price;
					if (this.parent.CanDiscountBlackBerry())
					{
						blackberryPrice -= DAO.DAOExcel.Game_balance_narrativa.Blackberry_PresentationDiscount.Value;
					}
				}
				string narrativetext = LocaleManager.getLiteral("narrativa_comprar_movil_casa2_2", new string[]
				{
					"money",
					LocaleManager.formatMoney(blackberryPrice, LocaleManager.MoneyType.Full)
				});
				this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), narrativetext, delegate(bool ok2)
				{
					this.parent.CompletarPaso(pasoNum);
					this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_ComprarMovil, true);
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_EventoblackBerryBuy)
		{
			// Marked started before the popups. CheckEmpezarPaso relies on that record, together
			// with blackBerryBuyShown, to decide whether to replay them.
			this.parent.EmpezarPaso(pasoNum);
			UnityEngine.Debug.Log("tutorial de la backberry");
			this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_publicaciones_casa2_1"), delegate(bool ok)
			{
				this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_publicaciones_casa2_2"), delegate(bool ok2)
				{
					this.parent.CompletarPaso(pasoNum);
					this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_PublicacionesMobil, true);
					this.parent.StartPostTutorial(TutorialManager.PostTutorial.Muro);
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_BlackberryPublicaciones)
		{
			this.parent.EmpezarPaso(pasoNum);
			string narrativetext = LocaleManager.getLiteral("narrativa_subs_casa2_1", new string[]
			{
				"amount",
				LocaleManager.formatNumberShort(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value, 0)
			});
			// Closing the popup completes the step and checks Casa2_MasEspacio at once, in case
			// the subscriber threshold is already met.
			this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), narrativetext, delegate(bool ok)
			{
				this.parent.CompletarPaso(pasoNum);
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_100KSubs, true);
				this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_MasEspacio, true, 0L);
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_CrearRestaurante)
		{
			// Completion alone opens CanAccessPresentations, which also returns true while the
			// step is only started.
			this.parent.CompletarPaso(pasoNum);
			this.parent.StartPostTutorial(TutorialManager.PostTutorial.CrearRestaurante);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_MasEspacio)
		{
			// Completed before any popup. The objective update below runs right after the face
			// request, without waiting for its callback.
			this.parent.CompletarPaso(pasoNum);
			UIController.instance.GetFriendFace(delegate(Sprite sprite, UnityEngine.Object data)
			{
				this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_alcanza_100k_1", new string[]
				{
					"amount",
					LocaleManager.formatNumberShort(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value, 0)
				}), delegate(bool ok)
				{
					this.parent.ShowDoorHighlight();
				});
			});
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_100KSubs, true);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa2_Cambiar)
		{
			// No started mark is recorded. Completion and the move to house index 2 happen only at
			// the end of the popup chain.
			UIController.instance.GetFriendFace(delegate(Sprite sprite, UnityEngine.Object data)
			{
				this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_alcanza_100k_2"), delegate(bool ok2)
				{
					this.parent.ShowPopupBi(LocaleManager.getLiteral("narrativa_alcanza_100k_3_title"), LocaleManager.getLiteral("narrativa_alcanza_100k_3", new string[]
					{
						"name",
						this.parent.GetYoutuberName()
					}), delegate(bool ok3)
					{
						AI_Talk aitalk = this.parent.GetAITalk();
						if (aitalk != null)
						{
							aitalk.CancelTalk();
						}
						YoutuberController youtuberController = Narrativa.GetYoutuberController();
						// Declining in the two-choice popup turns the friend into a Hater. The
						// fourth-house presentation and the fifth-house festival read that
						// relation later to pick their texts and the hater visit.
						if (!ok3)
						{
							this.parent.ChangeFriendRelation(youtuberController.GetID(), FriendData.EFriendRelation.Hater, false);
						}
						this.parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_alcanza_100k_3_title"), LocaleManager.getLiteral((!ok3) ? "narrativa_alcanza_100k_solo" : "narrativa_alcanza_100k_conmigo"), delegate(bool ok4)
						{
							this.parent.CompletarPaso(pasoNum);
							this.parent.ChangeYoutuberHouse(2);
						});
					});
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_ContrataColaborador)
		{
			this.parent.EmpezarPaso(pasoNum);
			this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_colaborador_1"), delegate(bool ok1)
			{
				this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_colaborador_2", new string[]
				{
					"name",
					this.parent.GetYoutuberName()
				}), delegate(bool ok2)
				{
					// The collaborator candidate is made a Friend and invited over. The step
					// completes as soon as the visit is scheduled, without waiting for the NPC's
					// popup.
					YoutuberController yController = Narrativa.GetYoutuber_CollaboratorCandidate();
					this.parent.ChangeFriendRelation(yController.GetID(), FriendData.EFriendRelation.Friend, true);
					this.parent.StartNPCComeHome(pasoNum, yController, delegate
					{
						this.parent.ShowPopupNPCHomo(yController, LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_colaborador_3", new string[]
						{
							"name",
							yController.name
						}), delegate(bool ok3)
						{
							this.parent.ReleaseNPCTalkAI();
						});
					});
					this.parent.CompletarPaso(pasoNum);
					this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3ContrataColaborador, true);
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_ColaboradorContratado)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3Colaborador_5videos, true);
			this.parent.StartPostTutorial(TutorialManager.PostTutorial.ColaboradorVideo);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_NuevoPC)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_nuevo_pc_1"), delegate(bool ok2)
			{
			});
			// Runs the floor-change check in the same call that completes the step.
			Game.instance.CheckChangeFloorEvent();
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC, true);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_NuevoPCComprado)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_nuevo_pc_2"), delegate(bool ok2)
			{
			});
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC_10videos, true);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa3_Cambiar)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_necesito_nuevos_colabs"), delegate(bool ok2)
			{
				this.parent.ShowDoorHighlight();
			});
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC_10videos, true);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_Inicio)
		{
			this.parent.EmpezarPaso(pasoNum);
			// Requests an objectives refresh before the popup chain. Completion waits for the
			// third popup to close.
			EventMessagingManager.TriggerEvent(new EventNarrativaObjectivesRefresh(true));
			this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_network_1", new string[]
			{
				"name",
				this.parent.GetYoutuberName()
			}), delegate(bool ok)
			{
				this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_network_2", new string[]
				{
					"name",
					this.parent.GetYoutuberName()
				}), delegate(bool ok2)
				{
					this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_network_3", new string[]
					{
						"name",
						this.parent.GetYoutuberName()
					}), delegate(bool ok3)
					{
						this.parent.CompletarPaso(pasoNum);
						this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetwork, true);
					});
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_AlgunaNetwork)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetwork, true);
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_Presentacion, true, 0L);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_Presentacion)
		{
			YoutuberController friendNow = Narrativa.GetYoutuberController();
			DAO.Friend_data friend = this.parent.GetFriend(friendNow.GetID());
			// Created only once. If the friend is a Hater, the presentation is named "X" and the
			// hater appeal text replaces the friend text.
			if (!base.IsPasoStarted(pasoNum))
			{
				string presentationName = friendNow.GetID().ToString();
				if (friend.Relation == (long)FriendData.EFriendRelation.Hater)
				{
					presentationName = "X";
				}
				this.parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Iphone, presentationName, DAO.DAOExcel.Game_balance_narrativa.Casa4_CostPresentacion.Value, DAO.DAOExcel.Game_balance_narrativa.Casa4_PresentacionSumaDias.Value);
				this.parent.EmpezarPaso(pasoNum);
			}
			string key = "narrativa_present_appeal_amigo";
			if (friend.Relation == (long)FriendData.EFriendRelation.Hater)
			{
				key = "narrativa_present_appeal_hater_1";
			}
			this.parent.StartFriendComeHome(pasoNum, delegate
			{
				this.parent.ShowPopupHomo(LocaleManager.getLiteral("presentacion"), LocaleManager.getLiteral(key, new string[]
				{
					"name",
					this.parent.GetYoutuberName()
				}), delegate(bool ok)
				{
					this.parent.CompletarPaso(pasoNum);
					this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_AsistirPresentacion, true);
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_PresentacionFin)
		{
			// Without an event from GetEvent(5) the branch does nothing and the step stays open
			// for a later check.
			DAO.Event presentationEvent = this.parent.GetEvent(5);
			if (presentationEvent != null)
			{
				if (!base.IsPasoStarted(pasoNum))
				{
					// The paid flag is stored for CanDiscountIPhone. On the first run only, a paid
					// value of 1 also adds 100 money.
					this.parent.SetNarrativaInfo("Casa4_PresentacionFin", ((int)presentationEvent.Payed).ToString());
					if (presentationEvent.Payed == 1L)
					{
						this.parent.AddMoney(100f);
					}
					this.parent.EmpezarPaso(pasoNum);
				}
				YoutuberController friendNow = Narrativa.GetYoutuberController();
				DAO.Friend_data friend = this.parent.GetFriend(friendNow.GetID());
				float iphonePrice = 0f;
				DAO.Technology_item iphoneItem = DAO.DAOExcel.Technology_item.getByid(70L);
				if (iphoneItem != null)
				{
					iphonePrice = iphoneItem.Price;
					if (this.parent.CanDiscountIPhone())
					{
						iphonePrice -= DAO.DAOExcel.Game_balance_narrativa.IPhone_PresentationDiscount.Value;
					}
				}
				string narrativetext = LocaleManager.getLiteral("narrativa_present_end_iphone_discount", new string[]
				{
					"money",
					LocaleManager.formatMoney(iphonePrice, LocaleManager.MoneyType.Full)
				});
				bool haterVisit = false;
				// A Hater friend with a removable instrument visits, removes that instrument and
				// completes the step when the popup closes, then shows the price popup. In every
				// other case the price popup appears and the step completes at once.
				if (friend.Relation == (long)FriendData.EFriendRelation.Hater)
				{
					TGenericInstrument oneRemovableInstrument = this.parent.GetOneRemovableInstrument();
					if (oneRemovableInstrument != null)
					{
						string instrumentName = InstrumentDAO.GetInstrumentName(oneRemovableInstrument.instrument);
						string haterSpeech = LocaleManager.getLiteral("narrativa_present_appeal_cook_hater_2", new string[]
						{
							"player_name",
							this.parent.GetYoutuberName(),
							"instrumento_name",
							instrumentName
						});
						this.parent.StartFriendComeHome(pasoNum, delegate
						{
							this.parent.ShowPopupHomo(string.Empty, haterSpeech, delegate(bool ok)
							{
								this.parent.RemoveOneInstrument(oneRemovableInstrument);
								this.parent.CompletarPaso(pasoNum);
								AI_Talk aitalk = this.parent.GetAITalk();
								if (aitalk != null)
								{
									aitalk.CancelTalk();
								}
								this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), narrativetext, delegate(bool ok3)
								{
								});
							});
						});
						haterVisit = true;
					}
				}
				if (!haterVisit)
				{
					this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), narrativetext, delegate(bool ok3)
					{
					});
					this.parent.CompletarPaso(pasoNum);
				}
				// Runs in both paths, even while the hater visit is still pending.
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_ComprarMovil, true);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_IPhoneBuy)
		{
			this.parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_iphone_buy"), delegate(bool ok2)
			{
				this.parent.CompletarPaso(pasoNum);
				// The selfie tutorial begins once the popup closes. OnSelfieMade then checks
				// Casa4_IPhoneSelfies against the configured minimum number of selfies.
				this.parent.StartPostTutorial(TutorialManager.PostTutorial.Selfie);
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_PublicacionesMobil, true);
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_IPhoneSelfies)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.ShowPopupHomo(LocaleManager.getLiteral("presentacion"), LocaleManager.getLiteral("narrativa_network_objetivo", new string[]
			{
				"name",
				this.parent.GetYoutuberName()
			}), delegate(bool ok)
			{
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetworkTop, true);
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa4_Cambiar)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetworkTop, true);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_network_objetivo_cumplido"), delegate(bool ok2)
			{
				this.parent.ShowDoorHighlight();
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Inicio)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5NumeroUno, true);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_rank1"), delegate(bool ok2)
			{
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Presentacion)
		{
			// The Samsung presentation is always named "X" and takes its day offset from the
			// fourth-house setting. It completes immediately.
			this.parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Samsung, "X", DAO.DAOExcel.Game_balance_narrativa.Casa5_CostPresentacion.Value, DAO.DAOExcel.Game_balance_narrativa.Casa4_PresentacionSumaDias.Value);
			this.parent.CompletarPaso(pasoNum);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_PresentacionFin)
		{
			DAO.Event presentationEvent = this.parent.GetEvent(5);
			if (presentationEvent != null)
			{
				// Stores the paid flag under this step's key and completes. Nothing in this class
				// reads the value back.
				this.parent.SetNarrativaInfo("Casa5_PresentacionFin", ((int)presentationEvent.Payed).ToString());
				this.parent.CompletarPaso(pasoNum);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_NumeroUno)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5_Restaurante, true);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_rank1_objetivo_cumplido"), delegate(bool ok)
			{
			});
			// Checks the festival at once, since its only requirement is this step.
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_Festival, true, 0L);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Festival)
		{
			YoutuberController friendNow = Narrativa.GetYoutuberController();
			// The opponent is whoever holds rank 2. When there is none, the fixed fallback name is
			// used.
			YoutuberController ai = this.parent.GetYoutuberAtRanking(2);
			Dictionary<string, string> literalKeys = new Dictionary<string, string>
			{
				{
					"player_name",
					this.parent.GetYoutuberName()
				},
				{
					"youtuber_name",
					(ai != null) ? ai.name : "Natx"
				}
			};
			// The challenge is created and the step completed before the friend visit. The visit
			// only chooses friend or hater texts from the current relation.
			this.parent.CreateDesafioCocina(EventDAO.EType.Restaurante2, true, new int[0], (long)((int)DAO.DAOExcel.Game_balance_narrativa.Casa1_CostRestaurante.Value), (int)DAO.DAOExcel.Game_balance_narrativa.Casa5_RestauranteDiasDelay.Value, true);
			this.parent.CompletarPaso(pasoNum);
			this.parent.StartFriendComeHome(pasoNum, delegate
			{
				DAO.Friend_data friend = this.parent.GetFriend(friendNow.GetID());
				bool notHater = friend.Relation != (long)FriendData.EFriendRelation.Hater;
				string text = string.Empty;
				string secondText = string.Empty;
				string titleText = LocaleManager.getLiteral("_title_casa_5_cook");
				if (notHater)
				{
					text = LocaleManager.getLiteral("narrativa_rank1_amigo_cook_1", literalKeys);
					secondText = LocaleManager.getLiteral("narrativa_rank1_amigo_cook_2", literalKeys);
				}
				else
				{
					text = LocaleManager.getLiteral("narrativa_rank1_hater_cook_1", literalKeys);
					secondText = LocaleManager.getLiteral("narrativa_rank1_hater_cook_2", literalKeys);
				}
				this.parent.ShowPopupHomo(titleText, text, delegate(bool ok2)
				{
					this.parent.ShowPopupHomo(titleText, secondText, delegate(bool ok3)
					{
						AI_Talk aitalk = this.parent.GetAITalk();
						if (aitalk != null)
						{
							aitalk.CancelTalk();
						}
					});
				});
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_FestivalFin)
		{
			// On failure the step stays open. A fresh challenge is created so that the next
			// finished event can be scored again by CheckEmpezarPaso.
			if (extraSuccess)
			{
				this.parent.ShowPopupHomo(LocaleManager.getLiteral("_title_casa_5_cook"), LocaleManager.getLiteral("narrativa_espacio_cook_100k"), null);
				this.parent.CompletarPaso(pasoNum);
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5Espacio, true);
			}
			else
			{
				this.parent.CreateDesafioCocina(EventDAO.EType.Restaurante2, true, new int[0], (long)((int)DAO.DAOExcel.Game_balance_narrativa.Casa1_CostRestaurante.Value), (int)DAO.DAOExcel.Game_balance_narrativa.Casa5_RestauranteDiasDelay.Value, true);
				this.parent.ShowPopupHomo(LocaleManager.getLiteral("_title_casa_5_cook"), LocaleManager.getLiteral("narrativa_superar_puntuacion_kingchef_KO"), null);
			}
		}
		else if (eStep == NarrativaCocina.EPaso.Casa5_Cambiar)
		{
			this.parent.CompletarPaso(pasoNum);
			this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_espacio_cook_100k_objetivo_cumplido"), delegate(bool ok2)
			{
				this.parent.ShowDoorHighlight();
			});
		}
		else if (eStep == NarrativaCocina.EPaso.Casa6_Inicio)
		{
			// Falls back to a fixed name when there is no current friend controller.
			YoutuberController friendNow = Narrativa.GetYoutuberController();
			Dictionary<string, string> literalKeys = new Dictionary<string, string>
			{
				{
					"player_name",
					this.parent.GetYoutuberName()
				},
				{
					"friend_name",
					(friendNow != null) ? friendNow.name : "Natx"
				}
			};
			// The space-restaurant challenge is created here, and the step completes without
			// waiting for the visit popup.
			this.parent.CreateDesafioCocina(EventDAO.EType.Restaurante2, true, new int[0], (long)((int)DAO.DAOExcel.Game_balance_narrativa.Casa1_CostRestaurante.Value), (int)DAO.DAOExcel.Game_balance_narrativa.Casa5_RestauranteDiasDelay.Value, true);
			this.parent.StartFriendComeHome(pasoNum, delegate
			{
				string narrativetext = LocaleManager.getLiteral("narrativa_cook_espacio_1", literalKeys);
				string titleText = LocaleManager.getLiteral("_title_casa_6_cook");
				this.parent.ShowPopupHomo(titleText, narrativetext, delegate(bool ok2)
				{
					AI_Talk aitalk = this.parent.GetAITalk();
					if (aitalk != null)
					{
						aitalk.CancelTalk();
					}
				});
			});
			this.parent.CompletarPaso(pasoNum);
			this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa6GrupoCompleto, true);
		}
		else if (eStep == NarrativaCocina.EPaso.Casa6_RestauranteEspacial)
		{
			// Success completes the final step and unlocks the cooking achievement. Failure
			// schedules another challenge, using the sixth-house delay.
			if (extraSuccess)
			{
				this.parent.CompletarPaso(pasoNum);
				this.parent.UpdateObjetivos(Narrativa.EObjetivo.Casa6RestauranteEspacial, true);
				this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_cook_espacio_2_OK"), null);
				Logros.Unlock(Logros.LogroID.ACH_YOU_COMPLETE_COOK);
			}
			else
			{
				this.parent.CreateDesafioCocina(EventDAO.EType.Restaurante2, true, new int[0], (long)((int)DAO.DAOExcel.Game_balance_narrativa.Casa1_CostRestaurante.Value), (int)DAO.DAOExcel.Game_balance_narrativa.Casa6_RestauranteDiasDelay.Value, true);
				this.parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_cook_espacio_2_KO"), null);
			}
		}
	}

	/// <summary>
	/// After a scene loads, every house entry step is offered, and each one's house check filters
	/// out all but the current house. Steps that may have been missed while away are then
	/// re-checked.
	/// </summary>
	public override void OnLoadSceneEvent()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Inicio, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_Inicio, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa3_ContrataColaborador, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_Inicio, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_Inicio, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa6_Inicio, true, 0L);
		// Success for the restaurant wrap-up comes from whether the first past restaurant event
		// was paid. Without any past event, the step is still offered with success once the
		// commission is finished.
		DAO.Events pastEvents = this.parent.GetPastEvents(DAO.DAOExcel.Game_balance_narrativa.Casa1_RestauranteId.Value);
		if (pastEvents.Count > 0)
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_RestauranteFin, pastEvents[0].Payed == 1L, 0L);
		}
		else if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_EncargoFin))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_RestauranteFin, true, 0L);
		}
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Cambiar, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa3_ColaboradorContratado, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa3_NuevoPCComprado, true, 0L);
		// Each presentation wrap-up is re-checked only after its presentation step.
		// CheckEmpezarPaso still applies the 10-day window to it.
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerry))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_EventoblackBerryFin, true, 0L);
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Presentacion))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_PresentacionFin, true, 0L);
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Presentacion))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_PresentacionFin, true, 0L);
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_NumeroUno))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_Festival, true, 0L);
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Festival))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_FestivalFin, true, 0L);
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa6_Inicio))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa6_RestauranteEspacial, true, 0L);
		}
	}

	/// <summary>
	/// Presentation steps are offered daily while in their house. The fourth-house one also needs
	/// network membership, and the fifth-house one needs its day gap.
	/// </summary>
	public override void OnNewDayEvent()
	{
		if (this.parent.ImInHouse(Loader.Escenario.Casa4))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_Presentacion, true, 0L);
		}
		if (this.parent.ImInHouse(Loader.Escenario.Casa5))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_Presentacion, true, 0L);
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerry) && !this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerryFin))
		{
			DAO.Event presentationEvent = this.parent.GetEvent(5);
			DAO.Technology_item mobile = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry);
			// A fallback for wrap-ups not triggered yet. The presentation must be more than 3 days
			// old here, and under 10 days old in CheckEmpezarPaso. On day 20 that means a day
			// below 17 and above 10.
			if (presentationEvent != null && presentationEvent.Is_game == 2L && presentationEvent.Param1 == mobile.Id && presentationEvent.Day < this.parent.GetCurrentDay() - 3f)
			{
				this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_EventoblackBerryFin, true, 0L);
			}
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Presentacion) && !this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_PresentacionFin))
		{
			DAO.Event presentationEvent = this.parent.GetEvent(5);
			DAO.Technology_item iphone = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Iphone);
			if (presentationEvent != null && presentationEvent.Is_game == 2L && presentationEvent.Param1 == iphone.Id && presentationEvent.Day < this.parent.GetCurrentDay() - 3f)
			{
				this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_PresentacionFin, true, 0L);
			}
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Presentacion) && !this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_PresentacionFin))
		{
			DAO.Event presentationEvent = this.parent.GetEvent(5);
			DAO.Technology_item samsung = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung);
			if (presentationEvent != null && presentationEvent.Is_game == 2L && presentationEvent.Param1 == samsung.Id && presentationEvent.Day < this.parent.GetCurrentDay() - 3f)
			{
				this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_PresentacionFin, true, 0L);
			}
		}
	}

	public override void OnNewHourEvent()
	{
	}

	/// <summary>
	/// Re-checks every step that depends on subscribers or ranking. OnVideoEndEvent repeats the
	/// same list.
	/// </summary>
	public override void OnChannelStatsUpdateEvent()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Encargo, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_EventoblackBerry, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_CrearRestaurante, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_MasEspacio, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_Cambiar, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_NumeroUno, true, 0L);
	}

	public override void OnMoreThanOneCollaboratorEvent()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa3_ColaboradorContratado, true, 0L);
	}

	public override void OnAddMoneyEvent(float totalmoney)
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Cambiar, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_Cambiar, true, 0L);
	}

	/// <summary>
	/// Passes the event's paid flag as the success value for the restaurant wrap-up. Scored
	/// challenges are re-evaluated only after their opening step is done.
	/// </summary>
	public override void OnEventNotGoingEvent(bool payed)
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_RestauranteFin, payed, 0L);
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_Festival))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_FestivalFin, true, 0L);
		}
		if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa6_Inicio))
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa6_RestauranteEspacial, true, 0L);
		}
	}

	public override void OnVideoEndEvent()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Encargo, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_EventoblackBerry, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_CrearRestaurante, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_MasEspacio, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_Cambiar, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa5_NumeroUno, true, 0L);
		// Video-count steps apply only in the third house. The new-PC step counts collaborator
		// videos on the cooking channel while the step is open.
		if (this.parent.ImInHouse(Loader.Escenario.Casa3))
		{
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_ContrataColaborador) && !this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPC))
			{
				List<DAO.Video> videosDoneFromCollaborators = this.parent.GetVideosDoneFromCollaborators(ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina).Id, this.parent.GetYoutuberID());
				if (videosDoneFromCollaborators != null && videosDoneFromCollaborators.Count >= DAO.DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewPC.Value)
				{
					this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa3_NuevoPC, true, videosDoneFromCollaborators.Count);
				}
			}
			if (this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPCComprado))
			{
				// Counts cooking videos made since Casa3_NuevoPCComprado, whose enum value is 21.
				// Reaching Casa3_MinVideosTo_NewHouse lets the third-house leaving step start.
				float dateOfPaso = this.parent.GetDateOfPaso(21);
				List<DAO.Video> videosDoneSinceDate = this.parent.GetVideosDoneSinceDate(ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina).Id, dateOfPaso);
				if (videosDoneSinceDate != null && videosDoneSinceDate.Count >= DAO.DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value)
				{
					this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa3_Cambiar, true, 0L);
				}
			}
		}
	}

	public override void OnJoinedNetworkEvent()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_AlgunaNetwork, true, 0L);
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_Cambiar, true, 0L);
	}

	/// <summary>
	/// The friend id passed in goes through as extraNum. InitPaso reads only the success flag for
	/// this step.
	/// </summary>
	public override void OnFinEncargoEvent(bool success, long idFriend)
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_EncargoFin, success, idFriend);
	}

	public override void OnChangeExperienceEvent()
	{
	}

	public override void OnCanGoWorkEvent()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Trabajar, true, 0L);
	}

	public override void OnNewPCPurchasedEvent()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa3_NuevoPCComprado, true, 0L);
	}

	/// <summary>
	/// The exam mark goes through as extraNum, and InitPaso does not read it for this step.
	/// </summary>
	public override void OnExamDoneEvent(bool pass, int mark)
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_Examen, pass, mark);
	}

	/// <summary>
	/// Configuring an iPhone or a BlackBerry re-offers its purchase step. A Samsung has no step
	/// here.
	/// </summary>
	public override void OnConfigureMobileEvent(TechnologyDAO.EMobiles device)
	{
		if (device == TechnologyDAO.EMobiles.Iphone)
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_IPhoneBuy, true, 0L);
		}
		else if (device == TechnologyDAO.EMobiles.Blackberry)
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_EventoblackBerryBuy, true, 0L);
		}
		else if (device == TechnologyDAO.EMobiles.Samsung)
		{
		}
	}

	/// <summary>
	/// Only a change to house 1 leads anywhere, through Casa2_Cambiar.
	/// </summary>
	public override void OnChangeHouseEvent(int currentHouseNum)
	{
		if (currentHouseNum == 1)
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_Cambiar, true, 0L);
		}
	}

	public override void OnNewInstrumentPurchasedEvent(InstrumentDAO.Instrument instrumentType)
	{
	}

	public override void OnNewUtensilioPurchasedEvent(UtensilioDAO.Utensilio utensilioType)
	{
		// Only the first knife counts toward the utensil step. Other utensils are ignored.
		if (utensilioType == UtensilioDAO.Utensilio.Knife1)
		{
			this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa1_UtensilioComprado, true, 0L);
		}
	}

	public override void OnSocialMediaMyMessage()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_BlackberryPublicaciones, true, 0L);
	}

	public override void OnSelfieMade()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa4_IPhoneSelfies, true, 0L);
	}

	public override void OnTutorialCasa2InicioEnded()
	{
		this.CheckEmpezarPaso(NarrativaCocina.EPaso.Casa2_EventoblackBerry, true, 0L);
	}

	public override bool CanAccessEncargos()
	{
		return this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_EncargoFin);
	}

	public override bool CanAccessTrabajo()
	{
		return this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Trabajar);
	}

	/// <summary>
	/// Presentations open as soon as Casa2_CrearRestaurante has started, not only once it is
	/// completed.
	/// </summary>
	public override bool CanAccessPresentations()
	{
		return this.IsPasoStarted(NarrativaCocina.EPaso.Casa2_CrearRestaurante) || this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_CrearRestaurante);
	}

	public override bool CanAccessFerias()
	{
		return this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_RestauranteFin);
	}

	public override bool CanAccessBlackBerry()
	{
		return this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerryFin);
	}

	/// <summary>
	/// True only when the stored attendance value for the BlackBerry wrap-up is exactly "1". It is
	/// false when nothing was stored.
	/// </summary>
	public override bool CanDiscountBlackBerry()
	{
		DAO.Player_data narrativaInfo = this.parent.GetNarrativaInfo("Casa2_EventoblackBerryFin");
		return narrativaInfo != null && narrativaInfo.Value_field == "1";
	}

	/// <summary>
	/// True only when the iPhone presentation was recorded as paid with value "1".
	/// </summary>
	public override bool CanDiscountIPhone()
	{
		DAO.Player_data narrativaInfo = this.parent.GetNarrativaInfo("Casa4_PresentacionFin");
		return narrativaInfo != null && narrativaInfo.Value_field == "1";
	}

	public override bool CanAccessIPhone()
	{
		return this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_PresentacionFin);
	}

	public override bool CanAccessSamsung()
	{
		return this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_PresentacionFin);
	}

	public override bool CanAccessNewPC()
	{
		return this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPC);
	}

	/// <summary>
	/// Maps the current house index to the step that unlocks leaving it: 0 to Casa1_Cambiar, 1 to
	/// Casa2_MasEspacio, 2 to Casa3_Cambiar, 3 to Casa4_Cambiar, 4 to Casa5_FestivalFin. Any other
	/// index returns false.
	/// </summary>
	public override bool CanAccessChangeHouse(int numCurrentHouse)
	{
		return (numCurrentHouse == 0 && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Cambiar)) || (numCurrentHouse == 1 && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_MasEspacio)) || (numCurrentHouse == 2 && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_Cambiar)) || (numCurrentHouse == 3 && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Cambiar)) || (numCurrentHouse == 4 && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_FestivalFin));
	}

	public override bool CanAccessWhenTutorial()
	{
		// False only while the first commission has started but not finished. Before it starts and
		// after it completes, access is allowed.
		return !this.IsPasoStarted(NarrativaCocina.EPaso.Casa1_Encargo) || this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Encargo);
	}

	/// <summary>
	/// Each objective is visible between two steps: the one that opens it is completed and the one
	/// that closes it is not. For example, Casa1Utensilio shows after Casa1_Restaurante and before
	/// both the knife purchase and the restaurant wrap-up. Objectives not listed return false.
	/// </summary>
	public override bool IsVisualObjectiveActive(int objectiveNum)
	{
		Narrativa.EObjetivo eObjetivo = (Narrativa.EObjetivo)objectiveNum;
		if (eObjetivo == Narrativa.EObjetivo.Casa1Restaurante)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_RestauranteFin) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Restaurante))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa1Utensilio)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_UtensilioComprado) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_Restaurante) && !this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_RestauranteFin))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa1CompartirPiso)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_Inicio) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa1_RestauranteFin))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa2_ComprarMovil)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerryBuy) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerryFin))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa2_PublicacionesMobil)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_BlackberryPublicaciones) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_EventoblackBerryBuy))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa2_100KSubs)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_MasEspacio) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa2_BlackberryPublicaciones))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa3ContrataColaborador)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_ColaboradorContratado) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_ContrataColaborador))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa3Colaborador_5videos)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPC) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_ColaboradorContratado))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa3NuevoPC)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPCComprado) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPC))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa3NuevoPC_10videos)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_Cambiar) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa3_NuevoPCComprado))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa4_EntrarNetwork)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_AlgunaNetwork) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Inicio))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa4_AsistirPresentacion)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_PresentacionFin) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Presentacion))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa4_ComprarMovil)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_IPhoneBuy) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_PresentacionFin))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa4_PublicacionesMobil)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_IPhoneSelfies) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_IPhoneBuy))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa4_EntrarNetworkTop)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_Cambiar) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa4_IPhoneSelfies))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa5_Restaurante)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_FestivalFin) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_NumeroUno))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa5Espacio)
		{
			if (!this.IsPasoCompleted(NarrativaCocina.EPaso.Casa6_Inicio) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa5_FestivalFin))
			{
				return true;
			}
		}
		else if (eObjetivo == Narrativa.EObjetivo.Casa6RestauranteEspacial && !this.IsPasoCompleted(NarrativaCocina.EPaso.Casa6_RestauranteEspacial) && this.IsPasoCompleted(NarrativaCocina.EPaso.Casa6_Inicio))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The Requisite queries expose balance-table thresholds as int, cutting off any fraction.
	/// These are the same values the step preconditions compare against.
	/// </summary>
	public override int RequisiteSubs_EndCasa2()
	{
		return (int)DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value;
	}

	public override int RequisiteVideos_ColabCasa3()
	{
		return (int)DAO.DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewPC.Value;
	}

	public override int RequisiteVideos_EndCasa3()
	{
		return (int)DAO.DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value;
	}

	public override int RequisiteMessagePublish_Casa2()
	{
		return (int)DAO.DAOExcel.Game_balance_narrativa.Casa2_MinblackberryPublications.Value;
	}

	public override int RequisiteSelfies_Casa4()
	{
		return (int)DAO.DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value;
	}
}
