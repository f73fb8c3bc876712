/*
 * Keeps each savegame's record of story steps and passes game events on to a story definition
 * chosen by channel type. Init loads the saved step rows into two dictionaries, one for the
 * completion flag and one for the day. It also remembers the first pending step, and
 * OnLoadSceneEvent hands that step to the definition exactly once. EmpezarPaso and CompletarPaso
 * update the dictionaries and write rows. The other members are helpers for the definition: they
 * read game state, spawn NPCs that walk in and talk, show popups and schedule events in the
 * agenda. The friend and old-self controllers are static caches that Reset clears.
 */
using UnityEngine;
using System.Collections;
using DAO;

using System.Collections.Generic;
using YoutubersEnums;

public class Narrativa
{
	// First-house steps shared by the music and cooking stories (same numbers in both EPaso enums).
	public static class Paso { public const int Componer_Musica = (int)NarrativaMusic.EPaso.Casa1_Concierto, Cambiar_Base = (int)NarrativaMusic.EPaso.Casa1_GuitarraComprada, Dibujar_Negocios = (int)NarrativaMusic.EPaso.Casa1_ConciertoFin; }
	/// <summary>
	/// Objective ids; GetObjectiveTitle and GetObjectiveDesc build locale keys from the member name
	/// plus "_title" or "_desc", so renaming a member changes which literal is looked up.
	/// </summary>
	public enum EObjetivo
	{
		Casa1Congreso,
		Casa1CompartirPiso,
		Casa2_100KSubs,
		Casa3ContrataColaborador,
		CasaNuevoCanal,
		Casa3NuevoPC,
		Casa4_EntrarNetwork,
		Casa5NumeroUno,
		Casa5Espacio,
		Casa1Concierto,
		Casa1Guitarra,
		Casa3Colaborador_5videos,
		Casa3NuevoPC_10videos,
		Casa5_Festival,
		Casa6GrupoCompleto,
		Casa6ConciertoEspacial,
		Casa1Restaurante,
		Casa1Utensilio,
		Casa5_Restaurante,
		Casa6RestauranteEspacial,

		Casa2_AsistirPresentacion,
		Casa2_ComprarMovil,
		Casa2_PublicacionesMobil,
		Casa4_AsistirPresentacion,
		Casa4_ComprarMovil,
		Casa4_PublicacionesMobil,
		Casa4_EntrarNetworkTop
	}

	/// <summary>
	/// Set by Init and used there to pick which story definition is created.
	/// </summary>
	public ChannelDAO.ChannelType channelType;

	/// <summary>
	/// Stays null for channel types with no story. In that case the event forwarders do nothing,
	/// the access gates answer true and the requisite getters return 0.
	/// </summary>
	private NarrativaDefinition narrativa = null;

	/// <summary>
	/// Static, so it is shared by every instance; it is built lazily by GetYoutuberController and
	/// cleared by Reset, which Init also calls.
	/// </summary>
	private static YoutuberController friend = null;
	private static YoutuberController oldMe = null;
	/// <summary>
	/// Highest day of any loaded step row, or of the latest CompletarPaso; stays -1 when the
	/// savegame has no rows.
	/// </summary>
	private float timeLastPaso = -1;
	/// <summary>
	/// A key with false means the step has started but is not done, and true means it is done. A
	/// missing key means the step never started. The field is null until Init runs.
	/// </summary>
	private Dictionary<long, bool> pasosCompletados = null;
	/// <summary>
	/// Day per step, read by GetDateOfPaso; it is filled from saved rows and by CompletarPaso.
	/// </summary>
	private Dictionary<long, float> pasosCompletadosTiempos = null;
	/// <summary>
	/// AI_Talk component of the last NPC spawned by StartNPCComeHome; DestroyAITalk and
	/// ReleaseNPCTalkAI act on it.
	/// </summary>
	AI_Talk ai;
	/// <summary>
	/// Step number from the first incomplete row met during Init; -1 means there is nothing to
	/// resume.
	/// </summary>
	long pasoPendiente = -1;
	/// <summary>
	/// Step whose NPC spawn already ran, so repeated calls for the same step do not spawn a second
	/// NPC.
	/// </summary>
	long lastPasoSpawned = -1;

    public Narrativa()
    {
    }

	/// <summary>
	/// Must run before EmpezarPaso, CompletarPaso or GetDateOfPaso, because those index the
	/// dictionaries without a null check.
	/// </summary>
	public void Init(ChannelDAO.ChannelType _chType)
	{
		channelType = _chType;
		if (channelType == ChannelDAO.ChannelType.Gaming)
		{
			narrativa = new NarrativaGaming();
		} else if (channelType == ChannelDAO.ChannelType.Music) {
			narrativa = new NarrativaMusic();
		} else if (channelType == ChannelDAO.ChannelType.Cocina) {
			narrativa = new NarrativaCocina();
		} else {
			Debug.LogError("NO HAY NARRATIVA DEFINIDA PARA ESTE CANAL... ALERT!!!");
			narrativa = null;
		}
		// Clearing the static friend and old-self caches here makes them resolve again against the
		// savegame now loaded.
		Reset();

		pasosCompletados = new Dictionary<long, bool>();
		pasosCompletadosTiempos = new Dictionary<long, float>();

		Narrativa_pasoss _pasos = new Narrativa_pasoss();  // empieza siempre en el 1.....
		// Loads only the rows of the current savegame, sorted by step number ascending by the
		// comparer.
		_pasos.FillData(
			(Narrativa_pasos o) => {
				return (o.Id_savegame == Engine.GetSavegame());
			}
			,  
			(Narrativa_pasos p1, Narrativa_pasos p2) => { 
				return p1.Paso.CompareTo(p2.Paso);										
			}
		);		

		foreach (Narrativa_pasos p in _pasos) {  // ordenados por paso
			// A step can have several rows. The first row seeds the entry, and a later row
			// overwrites it only while the stored flag is false. For example, rows (5, done 0, day
			// 3) then (5, done 1, day 8) give true with day 8. The reverse order also ends as true
			// with day 8.
			if (!pasosCompletados.ContainsKey(p.Paso)) {
				pasosCompletados.Add (p.Paso, p.Completado == 1);		
				pasosCompletadosTiempos.Add (p.Paso, p.Time);
			} else if (!pasosCompletados[p.Paso]) {  // just if there's not previous change from not completed to completed
				pasosCompletados[p.Paso] = (p.Completado == 1);		
				pasosCompletadosTiempos[p.Paso] = p.Time;
			}
			// Because rows arrive sorted, this keeps the lowest step number that has any
			// incomplete row.
			if (p.Completado == 0 && pasoPendiente < 0) {
				pasoPendiente = p.Paso;  // empieza por el primero pendiente... no saltamos de paso, pues controlamos que se vayan dando vía eventos de juego
			}
			// Takes the highest day across all rows, whether or not they are completed.
			if (p.Time > timeLastPaso) {  // siempre me coge el ultimo
				timeLastPaso = p.Time;
			}
		}
	}

	public void Reset()
	{
		friend = null;
		oldMe = null;

		if (narrativa != null) {
			narrativa.Reset();
		}
	}

	/// <summary>
	/// True only for a step that has started and is not completed; it returns false for a finished
	/// step and before Init.
	/// </summary>
	public bool IsPasoStarted(int paso) {
		if (pasosCompletados == null) {
			return (false);
		}

		return (pasosCompletados.ContainsKey(paso) && pasosCompletados[paso] == false);
	}

	/// <summary>
	/// Returns false until Init has built the dictionary.
	/// </summary>
	public bool IsPasoCompleted(int paso) {
		if (pasosCompletados == null) {
			return (false);  // no ha cargao....
		}
		
		return (pasosCompletados.ContainsKey(paso) && pasosCompletados[paso] == true);
	}

	public bool IsVisualObjectiveActive(int objectiveNum)
	{
		if (narrativa != null) {
			return (narrativa.IsVisualObjectiveActive(objectiveNum));
		}
		return (false);
	}

	/// <summary>
	/// Does nothing for a step that is already completed. For a step that has not been seen before,
	/// it records false in memory and saves a row with done 0 and today's day. The times dictionary
	/// is not touched here, so GetDateOfPaso has no entry for this step until CompletarPaso runs.
	/// </summary>
	public void EmpezarPaso(int paso) {
		if (IsPasoCompleted(paso)) {
			return;
		}
		// Only a key that is already false reaches this branch, so it stays false and nothing is
		// saved.
		if (pasosCompletados.ContainsKey(paso)) {
			pasosCompletados[paso] = false;
		} else {
			pasosCompletados.Add(paso, false);

            //mas lento que CheckRequirement(eventMessagingManager.CheckMyNarrativa();) porque vamos a la BD
			Narrativa_pasos _paso = new Narrativa_pasos();
			_paso.Paso = paso;
			_paso.Time = Engine.Get().current_day;
			_paso.Id_savegame = Engine.GetSavegame();
			_paso.Completado = 0;
			_paso.Save();
		}
	}

	/// <summary>
	/// Marks the step done and stamps today in memory, then writes the row for this savegame and
	/// step. It reuses an existing row when one is found and builds a new row otherwise.
	/// </summary>
	public void CompletarPaso(int paso) {
		if (pasosCompletados.ContainsKey(paso)) {
			pasosCompletados[paso] = true;
			pasosCompletadosTiempos[paso] = Engine.Get().current_day;
		} else {
			pasosCompletados.Add(paso, true);
			pasosCompletadosTiempos.Add(paso, Engine.Get().current_day);
		}

		Narrativa_pasoss _allpasos = new Narrativa_pasoss();
		_allpasos.FillData(
			(Narrativa_pasos o) => {
				return (o.Id_savegame == Engine.GetSavegame() && o.Paso == paso);
			}
		);		
		// solo hay uno.... pero puede ser porque despues de añadir a memoria ya no ha incluido el ultimo en el listado... , porque se actualiza automaticamente en el momento de save valga la redundancia
		Narrativa_pasos _paso; 
		// When several rows match, only the first one returned is updated.
		if (_allpasos.Count > 0) { // por seguridad, por si hubiera mas de uno aunque no creo
			_paso = _allpasos[0];
		} else { 
			_paso = new Narrativa_pasos();
		}
		_paso.Paso = paso;
		_paso.Time = Engine.Get().current_day;
		_paso.Id_savegame = Engine.GetSavegame();
		_paso.Completado = 1;
		_paso.Save();
		// Completing any step moves the last-step day to today, which GetTimeLastPaso then
		// reports.
		timeLastPaso = Engine.Get().current_day;
	}

	public float GetTimeLastPaso() {
		return timeLastPaso;
	}

	/// <summary>
	/// Five objectives fill an "amount" placeholder with a balance value in short number form. For
	/// example, Casa2_100KSubs reads key "Casa2_100KSubs_title" with RequisitoSubscriptores_IrCasa3
	/// as the amount. Every other objective uses its plain key.
	/// </summary>
	public string GetObjectiveTitle(EObjetivo obj)
	{
		string title = null;

		if (obj == EObjetivo.Casa2_PublicacionesMobil)
		{
			title = LocaleManager.getLiteral(obj.ToString() + "_title", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa2_MinblackberryPublications.Value));
		}
		else if (obj == EObjetivo.Casa2_100KSubs)
		{
			title = LocaleManager.getLiteral(obj.ToString() + "_title", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value));
		}
		else if (obj == EObjetivo.Casa3Colaborador_5videos)
		{
			title = LocaleManager.getLiteral(obj.ToString() + "_title", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewPC.Value));
		}
		else if (obj == EObjetivo.Casa3NuevoPC_10videos)
		{
			title = LocaleManager.getLiteral(obj.ToString() + "_title", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value));
		}
		else if (obj == EObjetivo.Casa4_PublicacionesMobil)
		{
			title = LocaleManager.getLiteral(obj.ToString() + "_title", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value));
		}
		else
		{
			title = LocaleManager.getLiteral(obj.ToString() + "_title");
		}

		return title;
	}

	/// <summary>
	/// Like GetObjectiveTitle, but uses the "_desc" key. Cost objectives fill a "money" placeholder
	/// and count objectives fill an "amount" placeholder.
	/// </summary>
	public string GetObjectiveDesc(EObjetivo o)
	{
		string desc = null;

		if (o == EObjetivo.Casa1Congreso)
		{
			string cost = LocaleManager.formatMoney(DAOExcel.Game_balance_narrativa.Casa1_CostFeria.Value);
			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "money", cost);
		}
		else if (o == EObjetivo.Casa1CompartirPiso)
		{
			// This is the same house-money table entry that HaveMoneyToMoveFrom(0) checks, because
			// that method indexes by currentHouse + 1.
			string cost = LocaleManager.formatMoney(HouseData.moneyReq[1]);
			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "money", cost);
		}
		else if (o == EObjetivo.Casa2_ComprarMovil)
		{
			// The shown cost stays 0 when item 69 is not found. Otherwise the presentation
			// discount is taken off the price whenever the engine's story allows it. For example,
			// a price of 300 with a discount of 50 shows 250. With no definition,
			// CanDiscountBlackBerry answers true, so the discount applies.
			float cost = 0;

			DAO.Technology_item blackBerry = DAOExcel.Technology_item.getByid(69);
			if (blackBerry != null) {
				cost = blackBerry.Price;
				if (Engine.Get().narrativa.CanDiscountBlackBerry()) {
					cost -= DAOExcel.Game_balance_narrativa.Blackberry_PresentationDiscount.Value;
				}
			}

			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "money", LocaleManager.formatMoney(cost));
		}
		else if (o == EObjetivo.Casa2_PublicacionesMobil)
		{
			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa2_MinblackberryPublications.Value));
		}
		else if (o == EObjetivo.Casa2_100KSubs)
		{
			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value));
		}
		else if (o == EObjetivo.Casa3Colaborador_5videos)
		{
			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewPC.Value));
		}
		else if (o == EObjetivo.Casa3NuevoPC_10videos)
		{
			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value));
		}
		else if (o == EObjetivo.Casa4_ComprarMovil)
		{
			// Same pricing rule as the Casa2 phone, but with item 70, CanDiscountIPhone and its
			// own discount value.
			float cost = 0;

			DAO.Technology_item iPhone = DAOExcel.Technology_item.getByid(70);
			if (iPhone != null) {
				cost = iPhone.Price;
				if (Engine.Get().narrativa.CanDiscountIPhone()) {
					cost -= DAOExcel.Game_balance_narrativa.IPhone_PresentationDiscount.Value;
				}
			}

			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "money", LocaleManager.formatMoney(cost));
		}
		else if (o == EObjetivo.Casa4_PublicacionesMobil)
		{
			desc = LocaleManager.getLiteral(o.ToString() + "_desc", "amount", LocaleManager.formatNumberShort(DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value));
		}
		else
		{
			desc = LocaleManager.getLiteral(o.ToString() + "_desc");
		}

		return desc;
	}

	// eventos

	public void OnLoadSceneEvent()
	{
		// Like every forwarder below, returns without effect when the channel has no story
		// definition.
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnLoadSceneEvent();

		// The pending step found in Init is handed to the definition only on the first scene load;
		// clearing it stops later loads from starting it again.
		if (pasoPendiente >= 0) {
			narrativa.CheckEmpezarPaso((int)pasoPendiente);
			pasoPendiente = -1;  
		}
	}

	public void OnNewDayEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnNewDayEvent();
	}

	public void OnNewHourEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnNewHourEvent();
	}

	public void OnChannelStatsUpdateEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnChannelStatsUpdateEvent();
	}

	public void OnMoreThanOneCollaboratorEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnMoreThanOneCollaboratorEvent();
	}

	public void OnAddMoneyEvent(float totalmoney)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnAddMoneyEvent(totalmoney);
	}

	public void OnEventNotGoingEvent(bool payed)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnEventNotGoingEvent(payed);
	}

	public void OnVideoEndEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnVideoEndEvent();
	}

	public void OnJoinedNetworkEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnJoinedNetworkEvent();
	}

	public void OnFinEncargoEvent(bool success, long idFriend)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnFinEncargoEvent(success, idFriend);
	}

	public void OnChangeExperienceEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnChangeExperienceEvent();
	}

	public void OnCanGoWorkEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnCanGoWorkEvent();
	}

	public void OnNewPCPurchasedEvent()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnNewPCPurchasedEvent();
	}

	public void OnExamDoneEvent(bool pass, int mark)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnExamDoneEvent(pass, mark);
	}

	public void OnConfigureMobileEvent(TechnologyDAO.EMobiles device)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnConfigureMobileEvent(device);
	}

	public void OnChangeHouseEvent(int currentHouseNum)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnChangeHouseEvent(currentHouseNum);
	}

	public void OnNewInstrumentPurchasedEvent(InstrumentDAO.Instrument instrumentType)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnNewInstrumentPurchasedEvent(instrumentType);
	}

	public void OnNewUtensilioPurchasedEvent(UtensilioDAO.Utensilio utensilioType)
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnNewUtensilioPurchasedEvent(utensilioType);
	}

	public void OnSocialMediaMyMessage()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnSocialMediaMyMessage();
	}

	public void OnSelfieMade()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnSelfieMade();
	}

	//--------------------------------------
	// USAR_MOVIL
	//--------------------------------------
	public void OnTutorialCasa2InicioEnded()
	{
		if (narrativa == null)
		{
			return;
		}
		narrativa.OnTutorialCasa2InicioEnded();
	}

	// funcionalidades especificas de los ACTUALES narrativa controllers
	public bool CanAccessEncargos()
	{
		// With no definition, every access gate below answers true, so channels without a story
		// leave all features open.
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessEncargos());
	}

	public bool CanAccessTrabajo()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessTrabajo());
	}

	public bool CanAccessPresentations()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessPresentations());
	}

	public bool CanAccessFerias()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessFerias());
	}

	public bool CanAccessBlackBerry()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessBlackBerry());
	}

	public bool CanDiscountBlackBerry()
	{
		// This default also decides pricing: with no definition, GetObjectiveDesc subtracts the
		// presentation discount.
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanDiscountBlackBerry());
	}

	public bool CanAccessIPhone()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessIPhone());
	}

	public bool CanDiscountIPhone()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanDiscountIPhone());
	}

	public bool CanAccessSamsung()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessSamsung());
	}

	public bool CanAccessNewPC()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessNewPC());
	}

	public bool CanAccessChangeHouse(int numCurrentHouse)
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessChangeHouse(numCurrentHouse));
	}

	public bool CanAccessWhenTutorial()
	{
		if (narrativa == null)
		{
			return (true);
		}
		return (narrativa.CanAccessWhenTutorial());
	}

	// data gathering para que los muchachos del narrativa controller puedan generar parafernalia

	public static YoutuberController GetOldMeController()
	{
		// Built once from the player's current name and an older version of their avatar, with
		// glasses piece 1 and no neck or hat piece. Later changes to the player are not reflected
		// until Reset clears the cache.
		if (oldMe == null)
		{
			oldMe = new YoutuberController();
			oldMe.name = Engine.Get().youtuber.name;
			oldMe.avatar = Game.instance.GetOldAvatar(Engine.Get().youtuber.avatar);
			oldMe.avatar.SetPiece(CustomizerDAO.ClothType.glasses, 1);
			oldMe.avatar.SetPiece(CustomizerDAO.ClothType.neck, 0);
			oldMe.avatar.SetPiece(CustomizerDAO.ClothType.hat, 0);
		}
		return oldMe;
	}

	public static YoutuberController GetYoutuberController()
	{
		// I use a static here, it is just used to show, not to play with it, so i do not take risks with data by building a new youtuber controller based on his data,
		//	i take the instance him self from the game ;)
		if (friend == null)
		{
			// The chosen friend's id is stored on the savegame, so later sessions load the same
			// youtuber. A value of 0 or less means none has been chosen yet.
			int frienDataId = (int) Engine.Get().savegameData.Id_archienemigo;
			if (frienDataId <= 0) {
				// Prefers the youtuber of a random channel other than the current type. If there
				// is no such channel, it falls back to any youtuber other than the player.
				Channel channel = ChannelDAO.GetRandomOtherChannel(Engine.GetChannelType());
				DAO.Youtuber randomYoutuber = null;
				if (channel != null) {  // if other channels... let's take a channel random and his youtuber... for a more diversified friend
					randomYoutuber = YoutuberDAO.GetYoutuber(channel.Id_youtuber);
				} else {
					randomYoutuber = YoutuberDAO.GetRandomOtherYoutuber(Engine.Get().youtuber.GetID());
				}
				if (randomYoutuber != null) {
					// friend also in current channel!!! we need to know before than cocina and also REPLACE CHANNEL IN MULTIPLE CHANNELS SAVEGAME the one that the nauta... the youtuber comes from --> globalexcel!!!!!!!!!!!!!!!
					friend = YoutuberDAO.GetYoutuberController(randomYoutuber.Id);
					// In the cooking channel, the friend's avatar gets kitchen clothes, and the
					// changed avatar is saved.
					if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {
						friend.avatar.SetRopaDeCocina();
						AvataDataDAO.SaveAvatar(friend.avatar, friend.GetID());
					}

					// Forces the relation to Friend at level 100 and makes the friend a follower.
					// This makes the picked youtuber appear as an established friend.
					DAO.Friend_data relation = FriendData.GetByYoutuber(friend.GetID());
					relation.Relation = (long)FriendData.EFriendRelation.Friend;
					relation.Level = 100f;
					relation.Save();
					
					if (!Engine.Get().socialNetworkDAO.IsFollower(friend.GetID())) {
						Engine.Get().socialNetworkDAO.CreateNewFollower(friend.GetID());
					}
				}
				// Persists the choice and saves the engine right away, so the same friend survives
				// a reload.
				Engine.Get().savegameData.Id_archienemigo = friend.GetID();
				Engine.Get().save();
			} else {
				// Rebuilds the controller from the stored id; the relation and follower setup are
				// not repeated.
				friend = YoutuberDAO.GetYoutuberController(frienDataId);
			}
		}

		return friend;
	}

	public static YoutuberController GetYoutuber_CollaboratorCandidate()
	{
		// Searches first for a channel whose youtuber is a Friend, then one who is Someone, then
		// any other channel, and finally any other youtuber. Nothing is cached, so each call may
		// return a different youtuber, and every pick is made Friend at level 100 and a follower.
		// Returns null when no youtuber is found.
		Channel channel = ChannelDAO.GetChannelFromRelation(Engine.GetChannelType(), FriendData.EFriendRelation.Friend, 5);
		if (channel == null) {
			channel = ChannelDAO.GetChannelFromRelation(Engine.GetChannelType(), FriendData.EFriendRelation.Someone, 5);
		}
		if (channel == null) {
			channel = ChannelDAO.GetRandomOtherChannel(Engine.GetChannelType(), 5);
		}
		DAO.Youtuber randomYoutuber = null;
		YoutuberController redArmyYoutuber = null;
		if (channel != null) {
			randomYoutuber = YoutuberDAO.GetYoutuber(channel.Id_youtuber);
		} else {
			randomYoutuber = YoutuberDAO.GetRandomOtherYoutuber(Engine.Get().youtuber.GetID());
		}
		
		if (randomYoutuber != null) {
			// friend also in current channel!!! we need to know before than cocina and also REPLACE CHANNEL IN MULTIPLE CHANNELS SAVEGAME the one that the nauta... the youtuber comes from --> globalexcel!!!!!!!!!!!!!!!
			redArmyYoutuber = YoutuberDAO.GetYoutuberController(randomYoutuber.Id);
			if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {
				redArmyYoutuber.avatar.SetRopaDeCocina();
				AvataDataDAO.SaveAvatar(redArmyYoutuber.avatar, redArmyYoutuber.GetID());
			}
			DAO.Friend_data relation = FriendData.GetByYoutuber(redArmyYoutuber.GetID());
			relation.Relation = (long)FriendData.EFriendRelation.Friend;
			relation.Level = 100f;
			relation.Save();

			if (!Engine.Get().socialNetworkDAO.IsFollower(redArmyYoutuber.GetID())) {
				Engine.Get().socialNetworkDAO.CreateNewFollower(redArmyYoutuber.GetID());
			}
		}
		return redArmyYoutuber;
	}

	// actions

	public void StartFriendComeHome(long fromPaso, AI_Talk.OnFaceToFace callback)
	{
		// The step guard is checked here before the friend is resolved, so a repeated call for the
		// same step does not even build the friend controller.
		if (fromPaso == lastPasoSpawned) {
			return;
		}

		YoutuberController yc = GetYoutuberController();

		StartNPCComeHome(fromPaso, yc, callback);
	}

	public void StartNPCComeHome(long fromPaso, YoutuberController yc, AI_Talk.OnFaceToFace callback) {
		if (fromPaso == lastPasoSpawned) {
			return;
		}

		// A collaborator who is already in the scene is not spawned again. The callback runs at
		// once, and the step counts as spawned.
		PlayerStateManager psm = Game.instance.GetPlayerFromId(yc.GetID(), true);
		if (psm != null && psm.GetComponent<AI_Colaborator> () != null) {	// caso particular colab en casa5... que podia estar ya en casa...
			if (callback != null) {
				callback();
			}
			lastPasoSpawned = fromPaso;
			return;
		}

		int x = -1;
		int y = -1;
		// Spawning runs as a coroutine. lastPasoSpawned is recorded only when the completion
		// delegate runs, and the AI_Talk setup happens only if the spawned player is the requested
		// youtuber.
		Game.instance.StartCoroutine(Game.instance.SpawnPlayer(yc.data, typeof(AI_Talk), x, y, delegate(PlayerStateManager psm2) {
			lastPasoSpawned = fromPaso;
			if (psm2.youtuberID == yc.GetID()) {
				ai = psm2.gameObject.GetComponent<AI_Talk>();
				
				ai.isNarrativa = true;
				
				// The callback is added with +=, so it runs when AI_Talk raises its face-to-face
				// event. isNarrativa marks the talk as story driven.
				ai.callback += callback;
			}
		}));
	}

	public void ShowDoorHighlight() {
		// Uses the first TDoor in the scene's objects. The outline and the mobile tutorial icon
		// are removed by cDisableOutlineDoor_Delayed after five seconds.
		TDoor door = Game.instance.tObjects.Find(item => item is TDoor) as TDoor;
		OutlineObject oo = door.GetComponent<OutlineObject> ();
		oo.SetTutorialOutline(-1);
		UIController.instance.uiGame.ShowIconTutorialMobile();
		Game.instance.StartCoroutine (cDisableOutlineDoor_Delayed ());
	}
	
	public IEnumerator cDisableOutlineDoor_Delayed() {
		Game.instance.StopCoroutine(cDisableOutlineDoor_Delayed());
		yield return new WaitForSeconds(5);
		// After the wait, the door and outline are looked up again and null-checked, because the
		// scene may have changed in the meantime.
		if (Game.instanceLight == null) {   // porque al cambiar casa!!!!!!!!
			yield break;
		}
		TDoor door = Game.instance.tObjects.Find(item => item is TDoor) as TDoor;
		if (door != null) {
			OutlineObject oo = door.GetComponent<OutlineObject> ();
			if (oo != null) {
				oo.DisableTutorialOutline();
			}
		}
		UIController.instance.uiGame.HideIconTutorialMobile();
		yield return null;
	}

	public void ShowPopupHomo(string title, string text, UIGenericPopup.delegate_Result callback)
	{
		UIController.instance.ShowGenericPopupHomoYoutuber(title, text, GetYoutuberController(), callback);
	}

	public void ShowPopupNPCHomo(YoutuberController yc, string title, string text, UIGenericPopup.delegate_Result callback)
	{
		UIController.instance.ShowGenericPopupHomoYoutuber(title, text, yc, callback);
	}

	public void ShowPopupBi(string title, string text, UIGenericPopup.delegate_Result callback)
	{
		// The friend's face arrives through a callback, so the popup appears only once the sprite
		// is ready. Code after this call runs before the popup shows.
		UIController.instance.GetFriendFace(delegate(Sprite sprite, UnityEngine.Object data) {
			UIController.instance.ShowGenericPopupBi(title, text, sprite, callback);
		});
	}
	
	public void ShowPopupNPCBi(YoutuberController yc, string title, string text, UIGenericPopup.delegate_Result callback)
	{
		// Same asynchronous pattern, using a generated photo of the given NPC.
		Game.instance.youtubeGen.GetPhoto(yc, delegate(Sprite sprite, UnityEngine.Object data) {
			UIController.instance.ShowGenericPopupBi(title, text, sprite, callback);
		});
	}

	public void ShowPopupRival(string title, string text, UIGenericPopup.delegate_Result callback)
	{
		// Shows the player's cached older self, built by GetOldMeController, as the rival.
		UIController.instance.ShowGenericPopupRival(title, text, GetOldMeController(), callback);
	}

	public AI_Talk GetAITalk() {
		return ai;
	}

	/// <summary>
	/// Lets StartFriendComeHome or StartNPCComeHome spawn again for a step that already spawned.
	/// </summary>
	public void ResetLastPasoSpawned() {
		lastPasoSpawned = -1;  
	}

	// checkers

	public Friend_data GetFriend(long idy)
	{
		return FriendData.GetByYoutuber((int) idy);
	}

	// MAIN IDEA/problem behind CheckMyNarrativa call and CheckRequisite... When started Partida... just load and do checks and such that look into the future... but check that the factors determining that check have been mantained!!! not when you are at working to retrieve the narrative or the yesterday (YTE15-10248)

	public bool HaveMoreSubscribersThan(long milestone)
	{
		// Uses >=, so reaching the milestone exactly counts; for example, 100000 subscribers meets
		// a milestone of 100000.
		return (ChannelDAO.total_subscribers >= milestone);
	}

	public bool ImInHouse(Loader.Escenario houseType) {
		return Loader.ActualScene == houseType;
	}

	public bool HaveMoneyToMoveFrom(long currentHouse)
	{
		// Compares against the entry for the next house. From house 2 it checks moneyReq[3], so
		// the table needs an entry one past the current house.
		return (Engine.Get().Money >= HouseData.moneyReq[currentHouse + 1]);
	}

	public float GetCurrentDay()
	{
		return Engine.Get().current_day;
	}

	public int GetNumberCollaborators() {
		return Engine.Get().collaborators.Number();
	}

	public int GetNumberComputersActive() {
		// Counts only computers whose IsComplete is true.
		return Game.instance.tObjects.FindAll(to => to is TComputer && ((TComputer)to).IsComplete()).Count;
	}

	public bool ImIntheBestNetwork()
	{
		return NetworkDAO.ImInTheBestNetwork(ChannelDAO.getChannel().Id);
	}

	public bool ImInAnyNetwork()
	{
		return NetworkDAO.ImInAnyNetwork(ChannelDAO.getChannel().Id);
	}

	public int GetRanking()
	{
		return YoutuberDAO.GetRanking(Engine.Get().youtuber.data);
	}

	public DAO.Event GetEvent(int type)
	{
		return EventDAO.GetLastEventByType(type);
	}

	public DAO.Events GetPastEvents(long dataid)
	{
		return EventDAO.GetPastEventsByDataId((int)dataid, 1);
	}

	public Concert_data GetConcertData(DAO.Event eve)
	{
		return ConcertDAO.GetConcertData(eve);
	}

	public Cocina_desafio_data GetDesafioData(DAO.Event eve)
	{
		return DesafioDAO.GetDesafioData(eve);
	}

	public List<Video> GetVideosDoneFromCollaborators(long channelId, long youtuberId)
	{
		return VideoMaker.GetVideosDoneFromCollaborators(channelId, youtuberId);
	}

	public List<Video> GetVideosDoneSinceDate(long channelId, float date)
	{
		return VideoMaker.GetVideosDoneSinceDate(channelId, date);
	}

	public float GetDateOfPaso(int pasoInt)
	{
		// For a step with no recorded day, it logs a warning and returns today minus 20; for
		// example, day 50 gives 30. Steps started through EmpezarPaso in this session take this
		// path until they are completed.
		if (pasosCompletadosTiempos.ContainsKey(pasoInt)) {
			return pasosCompletadosTiempos[pasoInt];
		} else {
			Debug.LogWarning("PANIC ! no hay la key "+ pasoInt +" en pasos completados tiempos");
			return (Engine.Get().current_day - 20);
		}
	}

	public long GetYoutuberID()
	{
		return Engine.Get().youtuber.GetID();
	}

	public string GetYoutuberName()
	{
		return Engine.Get().youtuber.name;
	}

	public YoutuberController GetYoutuberAtRanking(int rankNum)
	{
		YoutuberController yc = YoutuberDAO.GetYoutuberAtRanking(rankNum);
		// Logs the rank and the resulting id, or "null" when nobody holds that rank.
		Debug.Log("Narrativa -> GetYoutuberAtRanking -> "+ rankNum +" = "+ (yc == null ? "null" : yc.GetID().ToString()));
		return yc;
	}

	public TGenericInstrument GetOneRemovableInstrument()
	{
		// Returns the first instrument that is not in use, or null when every instrument is in use
		// or none exists.
		TGenericInstrument com = Game.instance.tObjects.Find(obj => obj is TGenericInstrument && !obj.isBeingUsed) as TGenericInstrument;

		return com;
	}

	// removers

	public int SocialMediaPublishCount()
	{
		return Engine.Get().socialNetworkDAO.GetMyMessagesCount();
	}

	public int NumSelfiesMade()
	{
		return Engine.Get().socialNetworkDAO.GetMySelfiesCount();
	}

	public void UpdateObjetivos(EObjetivo oNew, bool assist = true)
	{
		// Only raises the objectives refresh event and passes the assist flag through.
		EventMessagingManager.TriggerEvent(new EventNarrativaObjectivesRefresh(assist));
	}

	public Story Createstory(long storyDataId, long duration)
	{
		// Looks up the story row by id and creates a story for the given duration; GetCurrentStory
		// below builds a story the same way.
		Story_data storyData = DAOExcel.Story_data.getByid(storyDataId);
		return Engine.Get().storyFactory.createStory(storyData, duration, false);
	}

	public Story GetCurrentStory(long storyDataId, long duration)  // video de tutorial....
	{
		Story_data storyData = DAOExcel.Story_data.getByid(storyDataId);
		return Engine.Get().storyFactory.createStory(storyData, duration, false);
	}

	public void AddMoney(float money)
	{
		// The cast truncates the fraction, so 12.9 adds 12.
		Engine.Get().AddMoney((int)money);
	}

	public void DecrementRelationLevel(long idFriend, float quant)
	{
		// The relation is looked up by youtuber id cast to int, and the decrement itself is done
		// by FriendData.
		Friend_data rel = FriendData.GetByYoutuber((int)idFriend);
		FriendData.DecrementRelationLevel(rel, quant);
	}

	public void ChangeFriendRelation(long idFriend, FriendData.EFriendRelation newRelation, bool isTop = false)
	{
		Friend_data rel = FriendData.GetByYoutuber((int)idFriend);
		rel.Relation = (long)newRelation;
		// isTop sets the level to 100; otherwise the level is reset to 0 along with the new
		// relation.
		rel.Level = isTop ? 100 : 0;
		rel.Save();
	}

	// presenters

	public DAO.Event CreateEvent(long eventDataID, long cost, long date, string friendsRow)
	{
		// Creates the event in the database for the given day and cost, stores the friends row and
		// saves it. The display name is then set from the event data literal.
		Event_data eventData = DAOExcel.Event_data.getByid(eventDataID);
		DAO.Event newEvent = Engine.Get().events.createEventInBD(eventData, (int)date, (int)cost);
		newEvent.Friends_ids = friendsRow;
		newEvent.Save();
		newEvent.Name = eventData.Name_literal;
		return newEvent;
	}

	public DAO.Event CreatePresentationMobile(TechnologyDAO.EMobiles mobile, string friendId, long cost, float dateDelay)
	{
		Technology_item tech = TechnologyDAO.GetMobile(mobile);
		// The event is scheduled at today plus the delay plus 0.2; for example, day 10 with delay
		// 3 gives 13.2. The same day value is written to the agenda row.
		float day = GetCurrentDay() + dateDelay + 0.2f;
		DAO.Event eve = EventDAO.CreatePresentation((int)tech.Id, day, 2);
		eve.Name = TechnologyDAO.GetItemName(tech);
		// The friend id is stored with a "_X_X" suffix, padding out the friends field that
		// CreateDesafioCocina writes as "X_X_X".
		eve.Friends_ids = friendId +"_X_X";
		eve.Cost = cost;
		eve.Payed = 0;
		eve.Save();
		// The engine's event list is synced after the save so it includes the new event. The
		// agenda row then links to the event by id.
		Engine.Get ().events.SyncEvents ();
 		Engine.Get().agendaDAO.InsertNewRow(day, (int)GetCurrentDay(), eve.Name, AgendaDAORowType.evento, eve.Id.ToString());
		return eve;
	}

	public DAO.Event CreateConcierto(EventDAO.EType concertType, long minPlayers, long instrumentID, long songID, string friendId, long cost, long dateDelay, long ScoreToBeat)
	{
		float day = GetCurrentDay() + dateDelay + 0.2f;
		DAO.Event eve = EventDAO.CreateConcert(concertType, day, true);
		eve.Friends_ids = friendId +"_X_X";
		eve.Is_game = 1;  // importante para que aparezca un GAME al llegar y si pasas 20 seg y te echa del main game
		eve.Cost = cost;
		eve.Payed = 0;
		eve.Save();
		Instrument_data instrument = null;
		// An instrument or song id of 0 or less means none. In that case the concert data is
		// updated with a null entry in the instrument array or a null song.
		if (instrumentID > 0) {
			instrument = InstrumentDAO.GetInstrument(instrumentID);
		}
		Music_song song = null;
		if (songID > 0) {
			song = MusicLibraryDAO.GetSongForID(songID);
		}
		Concert_data conData = ConcertDAO.GetConcertData(eve);

		conData.Score_to_beat = ScoreToBeat;
		conData.Recorded = 0;
		// The minimum player count is written only when an instrument was found.
		if (instrument != null) {  // solo tenemos como parametro para pasar
			conData.Min_players = minPlayers;
		}

		ConcertDAO.UpdateConcertData(conData, null, new Instrument_data[]{instrument}, song);  // solo hay un instrumento....
		Engine.Get().events.SyncEvents ();

		Engine.Get().agendaDAO.InsertNewRow(day, (int)GetCurrentDay(), eve.Name, AgendaDAORowType.evento, eve.Id.ToString());

		return eve;
	}

	public DAO.Event CreateDesafioCocina(EventDAO.EType desafioType, bool withFriend, int[] dishes, long cost, long dateDelay, bool HasScoreToBeat)
	{
		float day = GetCurrentDay() + dateDelay + 0.2f;
		DAO.Event eve = EventDAO.CreateDesafioCocina(desafioType, day, true);
		eve.Friends_ids =  "X_X_X";
		eve.Is_game = 1;  // importante para que aparezca un GAME al llegar y si pasas 20 seg y te echa del main game
		eve.Cost = cost;
		eve.Payed = 0;

		int[] participants;
		// The local friend hides the static field and is resolved through GetYoutuberController.
		// Participants are the player alone, or the player and the friend.
		if (withFriend) {
			YoutuberController friend = Narrativa.GetYoutuberController();
			participants = new int[]{Engine.Get().youtuber.GetID(), friend.GetID()};
		} else {
			participants = new int[]{Engine.Get().youtuber.GetID()};
		}
		// The challenge data is created, then filled with participants, dishes and the score flag.
		// Its id goes into Param1 before the event is saved, which links the event to its
		// challenge data.
		long storyId = DesafioDAO.CreateDesafioData(eve, 0, false);
		DesafioDAO.UpdateDesafioData(DesafioDAO.GetDesafioById(storyId), 
		    participants,
		    dishes,
		    false,
		    HasScoreToBeat ? 1 : 0
		    ); 
		eve.Param1 = storyId;
		eve.Save();

		Engine.Get().events.SyncEvents ();

		Engine.Get().agendaDAO.InsertNewRow(day, (int)GetCurrentDay(), eve.Name, AgendaDAORowType.evento, eve.Id.ToString());

		return eve;
	}

	public void StartPostTutorial(TutorialManager.PostTutorial key) {
		Engine.Get().tutorial.StartPostTutorial (key);
	}

	// unexpected

	public void ChangeYoutuberHouse(int newHouseNum) {
		// The new house number is saved through both the engine and the autosave before the player
		// is ordered to walk to the door.
		Engine.Get().current_house = newHouseNum;
		Engine.Get().save();
		Game.instance.AutoSave();

		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Move, Game.instance.player[0], Game.instance.tObjects.Find(o => o is TDoor) as TDoor));
		// UIInfoHouse.changeHouse is raised, and progression is tracked under the channel type and
		// the new house number.
		UIInfoHouse.changeHouse = true;
		Engine.Get().TrackGameState("Progression_house_" + Engine.GetChannelType(), "House_" + Engine.Get().current_house);
	}

	public void RemoveOneCollaborator() {
		List<YoutuberController> collabs = Engine.Get().collaborators.Get();
		// Acts only when there are at least two collaborators, and always stops the collaboration
		// with the entry at index 1, through the NPC action system.
		if (collabs != null && collabs.Count >= 2) {	// siempre me sobrará uno añadido casualmente...
			Friend_data rel = FriendData.GetByYoutuber(collabs[1].GetID());
			Engine.Get().npc.PerformAction(Game.instance.player[0], null, FriendData.EFriendActions.StopColaboration, null, rel, PlayerTalkState.ETalkSubject.None, 1);
		}
	}

	public void RemoveOneInstrument(TGenericInstrument Tinstrument) {
		// An instrument in use is left alone. Otherwise it is sold, the engine is saved and old
		// instrument objects are removed from the scene.
		if (Tinstrument != null && !Tinstrument.isBeingUsed) {
			InstrumentDAO.SellInstrument((int)Tinstrument.instrument);
			Engine.Get().save();
			Engine.Get().objectsLoader.DeleteOldInstruments();
		}
	}

	public void DestroyAITalk() {
		if (ai != null) {
			// Destroys only the AI_Talk component and leaves the NPC's GameObject in place.
			Object.Destroy(ai);
			ai = null;
		}
	}
	
	public void ReleaseNPCTalkAI() {
		if (ai != null) {
			// AI_WaitAndGo is added and initialised before the talk AI is destroyed, so the NPC
			// keeps behaving and leaves instead of standing idle.
			AI_WaitAndGo walk = ai.gameObject.AddComponent<AI_WaitAndGo>();
			walk.Init();
			DestroyAITalk();
		}
	}

	public Player_data GetNarrativaInfo(string key) {
		Player_datas pd = new Player_datas();
		// Returns the first row whose name matches the key; the filter does not check the
		// savegame.
		pd.FillData((o) => o.Name_field == key);
		if (pd.Count > 0) {
			return pd[0];
		} else {  // null qu pasa si no hay la key y no hubiera gestionado nada es cosa de quien la pida de garantizarlo
			return null;
		}
	}

	public void SetNarrativaInfo(string key, string value) {
		// Stores a key/value row that GetNarrativaInfo can read back by the same key.
		Player_data pd = new Player_data();
		pd.Name_field = key;
		pd.Value_field = value;
		pd.Save();
	}

	public int RequisiteSubs_EndCasa2() {
		// Like the other requisite getters below, this returns 0 when the channel has no story
		// definition.
		if (narrativa == null) {
			return 0;
		}
		return narrativa.RequisiteSubs_EndCasa2();
	}

	public int RequisiteVideos_ColabCasa3() {
		if (narrativa == null) {
			return 0;
		}
		return narrativa.RequisiteVideos_ColabCasa3();
	}

	public int RequisiteVideos_EndCasa3() {
		if (narrativa == null) {
			return 0;
		}
		return narrativa.RequisiteVideos_EndCasa3();
	}

	public int RequisiteMessagePublish_Casa2() {
		if (narrativa == null) {
			return 0;
		}
		return narrativa.RequisiteMessagePublish_Casa2();
	}

	public int RequisiteSelfies_Casa4() {
		if (narrativa == null) {
			return 0;
		}
		return narrativa.RequisiteSelfies_Casa4();
	}
}
