/*
 * Decides when to offer a short story prompt with two answer buttons, shows it, and applies the
 * chosen answer's effects. CheckKeyPoint filters the loaded stories for a key point through
 * channel, chance, scene, repeat, parent-answer and variable checks, then picks one at random.
 * GenerateNewMiniHistory fills the shared selection fields (friends, games, clothes, decorations,
 * event) that ParsearTexto, GetHistorySprite and PayHistory later read. AnswerQuestion pays
 * rewards, saves the response and shows the result text. Saved responses feed back into the repeat
 * and parent checks of later stories. Update triggers the periodic key point about every five game
 * days.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class MiniHistorias {

	/// <summary>
	/// Story currently on screen. It is set only after a story's item was found, and cleared by
	/// AnswerQuestion and MiniHistoriaClosed.
	/// </summary>
	private DAO.Mini_historia 				activeHistory = null;
	/// <summary>
	/// Every story row, loaded by Init; CheckKeyPoint filters it by key point name.
	/// </summary>
	private DAO.Mini_historias 				miniHistorias = null;
	/// <summary>
	/// Icon cache keyed by sprite name, built on first use by GetHistorySprite.
	/// </summary>
	private Dictionary<string, Sprite> 		historySprites;
	/// <summary>
	/// Last story id shown per key point name, kept only in this object's memory, so it starts
	/// empty for each new instance.
	/// </summary>
	private Dictionary<string, long> 		lastMiniHistorias = null;

	private bool 							isMinihistoriaActive = false;
	/// <summary>
	/// Selection state shared by ParsearTexto, GetHistorySprite and PayHistory. It is reset and
	/// refilled by each GenerateNewMiniHistory, so the answer must be handled before another story
	/// is generated.
	/// </summary>
	private DAO.Channel 					canal;
	private DAO.Friend_data 				friendHigh;
	private DAO.Friend_data 				friendLow;
	private DAO.Gaming_game 				gameMine;
	private DAO.Gaming_game 				gameOther;
	private DAO.Decoration_item 			decorationMine;
	private DAO.Decoration_item 			decorationOther;
	private DAO.Cloth_item 					clothMine;
	private DAO.Cloth_item 					clothOther;
	private DAO.Event 		                evento;


	////////////////////////////////////////////////
	////////////////////////////////////////////////
	//
	// 		INIT
	//

	public MiniHistorias(){
		miniHistorias 		= new DAO.Mini_historias();
		lastMiniHistorias 	= new Dictionary<string, long>();
	}

	/// <summary>
	/// Must run before any CheckKeyPoint call, because the candidate list comes from the rows
	/// loaded here.
	/// </summary>
	public void Init(){
		miniHistorias.GetAll();

		MiniHistoriaClosed();
	}

	////////////////////////////////////////////////
	////////////////////////////////////////////////
	//
	// 		GO CONTROLLER
	//

	public void MiniHistoriaClosed(){
		// Both flags are cleared, so CheckKeyPoint can offer a new story again.
		activeHistory 			= null;
		isMinihistoriaActive 	= false;
	}

	public void MiniHistoriaShowing(){
		isMinihistoriaActive = true;
	}

	/// <summary>
	/// Negative means no periodic check is scheduled; otherwise it holds the game day at which the
	/// next check is due.
	/// </summary>
	private float nextTimeCheck = -1f;
	public void Update(){
		if (Game.instance.loading)
			return;

		// Schedules only once the day counter has moved past 0.01. For example, at day 2.0 the
		// next check is set for day 7.0.
		if ( nextTimeCheck < 0 && (Game.instance.GetEngine().current_day > 0.01f) ){
			nextTimeCheck = Game.instance.GetEngine().current_day + 5f; // 5 dias

		} else if (nextTimeCheck >= 0 && nextTimeCheck < Game.instance.GetEngine().current_day){
			CheckKeyPoint (MiniHistorias.KeyPoint.Periodico);
		}

	}
		
	/// <summary>
	/// Offers at most one story for this key point. data carries context for last-video conditions.
	/// force adds every story of the key point even when its checks fail, but the final in-house
	/// check still applies.
	/// </summary>
	public void CheckKeyPoint(MiniHistorias.KeyPoint key, System.Object data = null, bool force = false){

		if (Engine.Get().tutorial.istutorialActive)
			return;

		if (activeHistory != null && isMinihistoriaActive)
			return;

		PlayerStateManager player = Game.instance.player[0];
		if (player == null)
			return;

		if (player.currentStateEnum != EPlayerStates.PS_Walk &&
		    player.currentStateEnum != EPlayerStates.PS_Idle)
				return;

		if (Engine.Get().IsPlayerVideoInProgress() ||
		    Engine.Get().IsManualVideoInProgress())
				return;

		// Int Range excludes the upper bound, so prob is 0..98, and one roll is shared by all
		// candidates in this call.
		int prob 	 = UnityEngine.Random.Range (0, 99);

		List<DAO.Mini_historia> posibilities = new List<DAO.Mini_historia>();

		foreach ( DAO.Mini_historia his in miniHistorias.FindAll( h => h.Keypoint == key.ToString() ) ){

			bool isPossible = true;

			if (his.Channel_type != -1 && his.Channel_type != (int)Engine.GetChannelType())
				isPossible = false;

			// A story passes when prob <= Probabilidad. For example, 50 passes for 51 of the 99
			// possible rolls, and any value of 98 or more always passes.
			if (prob > his.Probabilidad )
				isPossible = false;

			if (isPossible)
				isPossible = IsCorrectEscenario (his);

			if (isPossible)
				isPossible = !IsHistoryRepeated( his, key );
			
			if (isPossible)
				isPossible = IsParentHistoryComplete ( his );

			if (isPossible)
				isPossible = IsVarCorrect ( his, data );

			// The checks are chained, so later ones (which may query saved responses) run only
			// while earlier ones pass.
			if (isPossible || force)
				posibilities.Add( his );
		}

		// Candidates are only used while the player is in a house, whatever scene the story asks
		// for.
		if ( posibilities.Count > 0 && Loader.IsInHouse()){
			int pos = UnityEngine.Random.Range(0, posibilities.Count );
			DAO.Mini_historia todayH = posibilities[pos];

			GenerateNewMiniHistory ( todayH );
		}

		// Clearing the schedule lets Update set the next periodic check five days from now.
		if (key == KeyPoint.Periodico)
			nextTimeCheck = -1f;
	}

	/// <summary>
	/// Var_name must spell a ConditionVar member exactly, because Enum.Parse throws on other text.
	/// Min and max come from the story row.
	/// </summary>
	private bool IsVarCorrect ( DAO.Mini_historia his, System.Object data ){
		ConditionVar cvar = (ConditionVar) Enum.Parse( typeof(ConditionVar), his.Var_name );
			
		switch ( cvar ){
		case ConditionVar.None:
			return true;
		case ConditionVar.LastVideoSubs:
		case ConditionVar.LastVideosViews:
		case ConditionVar.LastVideoLikes:
		case ConditionVar.LastVideoDislikes:
		case ConditionVar.LastVideoCash:
			return IsVideoDataVarMinMax ( data, cvar, his.Var_min, his.Var_max );

		case ConditionVar.PlayerLevel:
			return IsVarMinMax (Engine.Get().youtuber.mainLevel , his.Var_min, his.Var_max);

		case ConditionVar.StatusSuscribers:
			return IsVarMinMax ((long) ChannelDAO.getChannel().Status , his.Var_min, his.Var_max);

		case ConditionVar.TotalCash:
			return IsVarMinMax ((long) Engine.Get().Money , his.Var_min, his.Var_max);

		case ConditionVar.TotalSubscribers:
			return IsVarMinMax (ChannelDAO.getChannel().Subscribers , his.Var_min, his.Var_max);

		case ConditionVar.TotalViews:
			return IsVarMinMax (ChannelDAO.getChannel().Views , his.Var_min, his.Var_max);

		default:
			return false;
		}
	}

	/// <summary>
	/// Only a VideoMaker passed as data can satisfy these conditions; anything else fails them.
	/// </summary>
	private bool IsVideoDataVarMinMax ( System.Object data, ConditionVar cvar, long min, long max ){
		if (data == null)
			return false;

		if ( !(data is VideoMaker))
			return false;


		VideoMaker video = (VideoMaker)data;

		switch (cvar){
		case ConditionVar.LastVideoCash:
			return IsVarMinMax ((long) video.data.Money , min, max);
		case ConditionVar.LastVideoDislikes:
			// Dislikes are derived as 5 minus the likes count. For example, 3 likes gives 2.
			return IsVarMinMax (5 - video.data.Num_likes_comments , min, max);

		case ConditionVar.LastVideoLikes:
			return IsVarMinMax (video.data.Num_likes_comments , min, max); 
		case ConditionVar.LastVideoSubs:
			return IsVarMinMax (video.data.Subscribers , min, max);
		case ConditionVar.LastVideosViews:
			return IsVarMinMax (video.data.Views , min, max);

		default:
			return false;
		}
	}

	/// <summary>
	/// A max of zero or below means no upper limit, and a min below zero becomes zero. For example,
	/// min -1 and max 0 accept 0..99999999999 but reject -3.
	/// </summary>
	private bool IsVarMinMax( long value, long min, long max){
		
		if (max <= 0){
			max = 99999999999;
		}
		if (min <= 0)
			min = 0;

		return (value >= min && value <= max);
	}

	private bool IsHistoryRepeated (DAO.Mini_historia his, KeyPoint key){
		
		// Repeatable stories are blocked only when they were the last one shown for this key
		// point. The stored key is his.Keypoint, which equals key's name because of the FindAll
		// filter.
		if ( his.Repetible == 1 ){
			return ( his.Id == GetLastMiniFromKeyPoint( key ) );
		}

		// Non-repeatable stories are blocked once any saved response with their id exists.
		DAO.Mini_historia_responses responses = new DAO.Mini_historia_responses();
		responses.FillData( o => o.Id_minihistoria == his.Id, null, -1, false);

		if (responses.Count > 0)
			return true;

		return false;
	}

	/// <summary>
	/// Parent 0 means no prerequisite. Otherwise a saved response to the parent story is required.
	/// </summary>
	private bool IsParentHistoryComplete (DAO.Mini_historia his){
		if (his.Parent == 0)
			return true;

		DAO.Mini_historia_responses responses = new DAO.Mini_historia_responses();
		responses.FillData( o => (o.Id_minihistoria == his.Parent), null, -1, false);



		if (responses.Count > 0){

			foreach (DAO.Mini_historia_response sponse in responses){
				// Parent_answer 0 accepts either answer. Otherwise it must equal the stored 1 or
				// -1, so -1 requires a negative answer to the parent.
				if (sponse.Response == his.Parent_answer || his.Parent_answer == 0)
					return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 when nothing was shown for this key point yet.
	/// </summary>
	private long GetLastMiniFromKeyPoint(KeyPoint key){
		string s_key = System.Enum.GetName(typeof (KeyPoint), key);

		if (lastMiniHistorias.ContainsKey (s_key))
			return lastMiniHistorias [s_key];

		return 0;
	}

	private void SetLastMiniFromKeyPoint (string key, long miniID){
		if (lastMiniHistorias.ContainsKey( key ))
			lastMiniHistorias[ key ] = miniID;
		else
			lastMiniHistorias.Add( key , miniID);
	}

	/// <summary>
	/// Gives up silently, leaving activeHistory null, when the story's item kind has no usable
	/// candidate. Kinds without a branch here (Ninguno, Consola, Tecnologia) need no candidate.
	/// </summary>
	public void GenerateNewMiniHistory( DAO.Mini_historia his ){
		if (his == null)
			return;
		

		// Selection fields are cleared first, so text and payouts never use picks left over from a
		// previous story.
		canal 			= ChannelDAO.getChannel ();
		friendHigh 		= null;
		friendLow		= null;
		gameMine		= null;
		gameOther		= null;
		decorationMine  = null;
		decorationOther = null;
		clothMine 		= null;
		clothOther  	= null;
		evento 			= null;

		// Friend stories need both a good friend and a known friend; if either is missing, nothing
		// is shown.
		if (his.Item == Item.Amigo.ToString() || his.Render_imagen == Imagen.Amigo.ToString()){
			friendHigh = FriendData.GetRandomGoodFriend ();
			if (friendHigh == null)
				return;

			friendLow = FriendData.GetRandomKnown (1);
			if (friendLow == null)
				return;
			
		} else if (his.Item == Item.JuegoPropio.ToString()){
			DAO.Gaming_game_owneds ownGames = GamingGamesOwnedDAO.GetGamesOwned ();
			if (ownGames.Count <= 0)
				return;

			gameMine = GamingGameLibraryDAO.GetGameForID (ownGames [ UnityEngine.Random.Range(0 , ownGames.Count)].Id_game);

		} else if (his.Item == Item.JuegoGeneral.ToString()){
			DAO.Gaming_games allGames = GamingGameLibraryDAO.GetActiveNotOwnedGames ();

			if (allGames.Count <= 0)
				return;

			gameOther = allGames[ UnityEngine.Random.Range(0 , allGames.Count ) ];

		} else if (his.Item == Item.Ropa.ToString()){

			DAO.Cloth_items activeCloths = new DAO.Cloth_items();
			// Candidate clothes fit the current house, the player's level and sex, and types 0, 1
			// or 3.
			activeCloths.FillData( o => o.Num_house <= Engine.Get().current_house 
		                        && o.Level <=  Engine.Get().youtuber.GetLevel()
		                        && o.Sex == Engine.Get().youtuber.data.Sex
		                        && (o.Type == 0 || o.Type == 1 || o.Type == 3));

			DAO.Cloth_owneds ownedCloths 	= ClothDAO.GetOwned ();
			List<DAO.Cloth_item> clothsEquiped	= new List<DAO.Cloth_item> ( ClothDAO.GetClothEquipped(Engine.Get().youtuber));

			List<DAO.Cloth_item> cloths_unowned = new List<DAO.Cloth_item> ();
			List<DAO.Cloth_item> cloths_owned = new List<DAO.Cloth_item> ();

			// Owned clothes that are equipped go into neither list, so a removal never targets
			// something worn.
			foreach ( DAO.Cloth_item cloth in activeCloths){
				DAO.Cloth_owned clOwned = ownedCloths.Find( co => co.Id_cloth == cloth.Id );
				if (clOwned == null)
					cloths_unowned.Add( cloth );
				else if (!clothsEquiped.Contains(cloth))
					cloths_owned.Add( cloth );
			}

			// Both lists must be non-empty, because the story names one owned piece and one piece
			// that could be gained.
			if (cloths_owned.Count <= 0 || cloths_unowned.Count <= 0 )
				return;

			clothMine 	= cloths_owned 		[UnityEngine.Random.Range( 0 , cloths_owned.Count )];		
			clothOther 	= cloths_unowned 	[UnityEngine.Random.Range( 0 , cloths_unowned.Count )];		

		} else if (his.Item == Item.ObjetoDecoracion.ToString()){

			DAO.Decoration_items decoItems = new DAO.Decoration_items();
			decoItems.FillData( o => o.Num_house <= Engine.Get().current_house 
			                 && o.Level <=  Engine.Get().youtuber.GetLevel());

			DAO.Decoration_owneds ownedDeco = DecorationDAO.GetOwned();

			List<DAO.Decoration_item> dec_unowned = new List<DAO.Decoration_item> ();
			List<DAO.Decoration_item> dec_owned = new List<DAO.Decoration_item> ();

			// Decorations are split by ownership only; unlike clothes, placed items are not
			// excluded.
			foreach ( DAO.Decoration_item deco in decoItems){
				DAO.Decoration_owned de = ownedDeco.Find( co => co.Id_decoration == deco.Id );
				if (de == null)
					dec_unowned.Add( deco );
				else
					dec_owned.Add( deco );
			}

			if (dec_owned.Count <= 0 || dec_unowned.Count <= 0 )
				return;

			decorationMine 	= dec_owned 	[UnityEngine.Random.Range( 0 , dec_owned.Count )];		
			decorationOther = dec_unowned 	[UnityEngine.Random.Range( 0 , dec_unowned.Count )];		

		} else if (his.Item == Item.Evento.ToString()){

			List<DAO.Event> activeEvents = EventDAO.GetAllIncomingEvents();
			if (activeEvents.Count <= 0)
				return;

			List<DAO.Event> eventsNoPayed = new List<DAO.Event>();

			// Only events with Payed == 0 qualify.
			foreach ( DAO.Event ev in activeEvents){
				if (ev.Payed == 0)
					eventsNoPayed.Add (ev);
			}

			if (eventsNoPayed.Count <= 0)
				return;

			evento = eventsNoPayed [UnityEngine.Random.Range (0, eventsNoPayed.Count)];

		}

		// Set before the texts are parsed because AnswerQuestion later reads it. The selection
		// fields above are already filled at this point.
		activeHistory 	= his;

		string pregunta 	= ParsearTexto(his.Key_title, his);
		string textoOk 		= ParsearTexto(his.Key_positive_button, his);
		string textoNO 		= ParsearTexto(his.Key_negative_button, his);
		string	title		= LocaleManager.getLiteral ("_titulo_mini_historias_" +his.Render_imagen );

		// The UI is shown from the sprite callback. For friend stories this may come later, after
		// the photo is produced, and the answer buttons call AnswerQuestion.
		GetHistorySprite ( his, (Sprite sp, UnityEngine.Object da) => {
			UIController.instance.ShowMiniHistoria ( title , pregunta, textoOk, textoNO, sp, AnswerQuestion);
		});
		
		// Recorded on generation, not on answer, so a repeatable story is skipped next time at
		// this key point even if it went unanswered.
		SetLastMiniFromKeyPoint( his.Keypoint, his.Id );
	}

	/// <summary>
	/// Requires activeHistory and the selection fields from the last GenerateNewMiniHistory.
	/// Payouts and the saved response come before the result text, and the story is cleared last.
	/// </summary>
	public void AnswerQuestion( bool positive ){
		
		PayHistory ( activeHistory , positive);
		RegisterResponse ( activeHistory, positive);

		string result	= positive ?  activeHistory.Key_positive_response : activeHistory.Key_negative_response;
		result = ParsearTexto( result, activeHistory );

		UIController.instance.ShowMiniHistoriaResult(activeHistory,  result, positive);

		activeHistory = null;
	}

	private void RegisterResponse ( DAO.Mini_historia his, bool positive){

		DAO.Mini_historia_response response 	= new DAO.Mini_historia_response();
		response.Id_minihistoria 				= his.Id;
		response.Date_response	 				= Engine.Get().current_day;
		// Stored as 1 or -1; IsParentHistoryComplete compares Parent_answer against this value.
		response.Response	 					= positive ? 1 : -1;

		response.Save();
	}

	/// <summary>
	/// Row values are read for the chosen side. Money and fame use their sign, subscribers and fame
	/// are percentages, and the item value triggers item effects.
	/// </summary>
	private void PayHistory(DAO.Mini_historia his, bool positive){

		long pay_money = positive ?  his.Money_positivo : his.Money_negativo;
		long pay_fame  = positive ?  his.Fama_positivo : his.Fama_negativo;
		long pay_canasancio  = positive ?  his.Cansancio_positivo : his.Cansancio_negativo;
		long pay_hunger  = positive ?  his.Hambre_positivo : his.Hambre_negativo;
		long pay_subsc 	 = positive ?  his.Subscriptores_positivo : his.Subscriptores_negativo;
		long pay_status  = positive ?  his.Status_subscriptores_positivo : his.Status_subscriptores_negativo;
		long pay_item  	 = positive ?  his.Item_positivo : his.Item_negativo;

		YoutuberController youtuber = Engine.Get().youtuber;

		// Money is cast to int. Negative amounts are spent without the usual funds check.
		if (pay_money > 0 )
			Engine.Get().AddMoney((int)pay_money);
		if (pay_money < 0 )
			Engine.Get().SpendWithoutCheck((int)(-pay_money));

		// Fame is a percentage of the experience difference between the next level and the current
		// one. For example, with a gap of 500 and pay_fame 20, 100 experience is added.
		if (pay_fame != 0 ){
			float exp_value = YoutuberController.getExperienciePerLevel ( youtuber.GetLevel() + 1) - YoutuberController.getExperienciePerLevel (youtuber.GetLevel());
			Engine.Get().youtuber.AddMainExp(exp_value * (pay_fame / 100f));
		}
		if (pay_canasancio != 0 )
			youtuber.energy += pay_canasancio;
		if (pay_hunger != 0 )
			youtuber.hunger += pay_hunger;
		
		if (pay_subsc !=0 || pay_status != 0){

			DAO.Channel chan = ChannelDAO.getChannel();

			if (chan != null){
				// Subscribers change by a percentage of the current count, with the fraction cut
				// toward zero. For example, 2000 subscribers and -5 gives -100. The status value
				// goes to all three moral arguments.
				ChannelDAO.IncreaseChannelSubscribers( chan,  (long) (chan.Subscribers * (pay_subsc/ 100f)) );
				ChannelDAO.UpdateMoral (chan, pay_status, pay_status, pay_status, true);

				ChannelDAO.checkChannelScores(chan);
			}
		}

		// Only friend, clothes and decoration effects depend on the sign. Own-game removal,
		// general-game purchase and event payment happen for any non-zero value.
		if (pay_item != 0){

			if (his.Item == Item.Amigo.ToString() || his.Render_imagen == Imagen.Amigo.ToString()){

				if (pay_item <0)
					FriendData.DecreaseRelation ( friendHigh );
										
				if (pay_item > 0)
					FriendData.IncreaseRelation ( friendLow, true );

			} else if (his.Item == Item.JuegoPropio.ToString()){

				GamingGamesOwnedDAO.RemoveGame ( gameMine.Id );

			} else if (his.Item == Item.JuegoGeneral.ToString()){

				GamingGamesOwnedDAO.AddPurchasedGame((int)gameOther.Id, StoreDAO.PuchaseState.Purchased);

			} else if (his.Item == Item.Ropa.ToString()){

				if (pay_item <0)
					ClothDAO.RemoveCloth ( clothMine.Id );

				if (pay_item > 0)
					ClothDAO.AddPurchaseCloth ((int)clothOther.Id);
				
			} else if (his.Item == Item.ObjetoDecoracion.ToString()){

				if (pay_item <0)
					DecorationDAO.RemoveDecoration ( decorationMine.Id );
				
				if (pay_item > 0)
					DecorationDAO.AddOwned ( (DecorationDAO.TYPE)((int)decorationOther.Id), StoreDAO.PuchaseState.Purchased);

				Engine.Get().objectsLoader.ReUpdateDecoration();
				
			} else if (his.Item == Item.Evento.ToString()){

				EventDAO.SetHasPayed((int) evento.Id);

			}
		}
	}





	/// <summary>
	/// Stories with Cualquiera, or with any unlisted text, are allowed everywhere. Each named scene
	/// must match the loaded scene.
	/// </summary>
	public bool IsCorrectEscenario( DAO.Mini_historia presel ) {

		bool isPossible = true;

		// CasaCualquiera passes in any house scene.
		if (presel.Escenario == Escenario.CasaCualquiera.ToString() )
			isPossible = Loader.IsInHouse();

		if (presel.Escenario == Escenario.Casa1.ToString() && Loader.ActualScene != Loader.Escenario.Casa1 )
			isPossible = false;
		if (presel.Escenario == Escenario.Casa2.ToString() && Loader.ActualScene != Loader.Escenario.Casa2 )
			isPossible = false;
		if (presel.Escenario == Escenario.Casa3.ToString() && Loader.ActualScene != Loader.Escenario.Casa3 )
			isPossible = false;
		if (presel.Escenario == Escenario.Casa4.ToString() && Loader.ActualScene != Loader.Escenario.Casa4 )
			isPossible = false;
		if (presel.Escenario == Escenario.Casa5.ToString() && Loader.ActualScene != Loader.Escenario.Casa5 )
			isPossible = false;
		if (presel.Escenario == Escenario.Casa6.ToString() && Loader.ActualScene != Loader.Escenario.Casa6 )
			isPossible = false;
		if (presel.Escenario == Escenario.cine.ToString() && Loader.ActualScene != Loader.Escenario.cine )
			isPossible = false;

		if (presel.Escenario == Escenario.Feria1.ToString() && Loader.ActualScene != Loader.Escenario.Feria1 )
			isPossible = false;
		if (presel.Escenario == Escenario.Feria2.ToString() && Loader.ActualScene != Loader.Escenario.Feria2 )
			isPossible = false;
		if (presel.Escenario == Escenario.Feria3.ToString() && Loader.ActualScene != Loader.Escenario.Feria3 )
			isPossible = false;

		if (presel.Escenario == Escenario.Presentacion.ToString() && Loader.ActualScene != Loader.Escenario.Presentacion )
			isPossible = false;
		if (presel.Escenario == Escenario.Disco.ToString() && Loader.ActualScene != Loader.Escenario.Disco )
			isPossible = false;
		if (presel.Escenario == Escenario.Boda.ToString() && Loader.ActualScene != Loader.Escenario.Boda )
			isPossible = false;

		// FeriaCualquiera passes in any of the three fair scenes.
		if (presel.Escenario == Escenario.FeriaCualquiera.ToString() && Loader.ActualScene != Loader.Escenario.Feria1 && Loader.ActualScene != Loader.Escenario.Feria2 && Loader.ActualScene != Loader.Escenario.Feria3 )
			isPossible = false;
		
		if (presel.Escenario == Escenario.FiestaEnCasa.ToString() && !Game.instance.isParty )
			isPossible = false;


		return isPossible;
	}


	/// <summary>
	/// Builds named parameters from the player name, the selected item and the channel, then fills
	/// the localized text. When onlyItemName is set, it returns the item name alone.
	/// </summary>
	public string ParsearTexto(string baseText, DAO.Mini_historia his, bool onlyItemName=false)
	{

		string name_cam 			= Game.instance.GetEngine().youtuber.name;
		string name_item 			= string.Empty;
		string friend_relation 		= string.Empty;
		string str_subscribers_num 	= string.Empty;
		string str_subscribers_status  = string.Empty;

		if (canal != null){

			str_subscribers_num 	= LocaleManager.formatNumber (canal.Subscribers);
			str_subscribers_status = ChannelDAO.GetStatusString (canal);
		}

		// Both friends are set after generation, so the friendHigh block runs last and its name
		// and relation win.
		if (his.Item == Item.Amigo.ToString() || his.Render_imagen == Imagen.Amigo.ToString()){
			
			if (friendLow != null){
				DAO.Youtuber yFriend = YoutuberDAO.GetYoutuber( (int)friendLow.Youtuber );

				name_item = yFriend.Name;
				friend_relation = LocaleManager.getLiteral (((FriendData.EFriendRelation)((int)friendLow.Relation)).ToString());
			}
			if (friendHigh != null){
				DAO.Youtuber yFriend = YoutuberDAO.GetYoutuber( (int)friendHigh.Youtuber );

				name_item = yFriend.Name;
				friend_relation = LocaleManager.getLiteral (((FriendData.EFriendRelation)((int)friendHigh.Relation)).ToString());
			}
			
		} else if (his.Item == Item.JuegoPropio.ToString()){

			if (gameMine != null){
				name_item = gameMine.Name;
			}

		} else if (his.Item == Item.JuegoGeneral.ToString()){

			if (gameOther != null){
				name_item = gameOther.Name;
			}

		} else if (his.Item == Item.Ropa.ToString()){

			if (clothMine != null){
				name_item = LocaleManager.getLiteral (clothMine.Title);
			}
			// For clothes, the gainable piece is named unless Item_positivo is negative. For
			// example, -1 names the owned piece that could be lost.
			if (his.Item_positivo >= 0 && clothOther != null){
				name_item = LocaleManager.getLiteral (clothOther.Title);
			}

		} else if (his.Item == Item.ObjetoDecoracion.ToString()){

			if (decorationMine != null){
				name_item = DecorationDAO.GetItemName( decorationMine );
			}
			// For decorations only a positive Item_positivo names the item that could be granted.
			if (his.Item_positivo > 0 && decorationOther != null){
				name_item = DecorationDAO.GetItemName( decorationOther ) ;
			}


		} else if (his.Item == Item.Evento.ToString()){
			
			if (evento != null){
				name_item = evento.Name ;
			}
			
			
		}

		// The item name is resolved before this return, so the early exit still gets the same
		// selection as the full text.
		if (onlyItemName)
			return name_item;

		// These keys are the placeholder names the localized texts can use.
		Dictionary<string,string> dictParams = new Dictionary<string, string>();
			
		dictParams.Add("name", 				name_cam);
		dictParams.Add("item_name", 		name_item);
		dictParams.Add("friend_relation", 	friend_relation);
		dictParams.Add("subscribers_num", 	str_subscribers_num);
		dictParams.Add("subscribers_status",str_subscribers_status);

		string result = LocaleManager.getLiteral(baseText , dictParams);

		
		return result;
	}

	/// <summary>
	/// The callback always runs once with a sprite or null. Friend stories use that friend's
	/// generated photo, and other stories use a named icon.
	/// </summary>
	public void GetHistorySprite ( DAO.Mini_historia historia, GenerateYoutubers.OnComplete callback ){

		if ( historia.Item == Item.Amigo.ToString() || historia.Render_imagen == Imagen.Amigo.ToString()){
			YoutuberController otherYoutuber = null;

			if (friendLow != null){
				otherYoutuber = YoutuberDAO.GetYoutuberController( (int)friendLow.Youtuber );
			}
			// friendHigh takes precedence when both friends are set.
			if (friendHigh != null){
				otherYoutuber = YoutuberDAO.GetYoutuberController( (int)friendHigh.Youtuber );
			}

			if (otherYoutuber != null){
				Game.instance.youtubeGen.GetPhoto( otherYoutuber, (Sprite s, UnityEngine.Object d)=> 
				                                  {
					callback (s,d);
				} , null);
				
			} else {
				callback (null, null);
			}
			
			return;
		}

		string str_sp = historia.Render_imagen;

		// Loaded once. Sprite names in the sheet must be unique, since Dictionary.Add throws on a
		// repeated key.
		if (historySprites == null){
			historySprites = new Dictionary<string, Sprite>();

			Sprite[] loadedSpr = Resources.LoadAll<Sprite>("MiniHistorias/icons_historias");
			for ( int i = 0; i < loadedSpr.Length; i++ ){
				historySprites.Add( loadedSpr[i].name, loadedSpr[i] );
			}

			Resources.UnloadUnusedAssets();
		}

		// Render_imagen must match a sprite name in the sheet; otherwise an error is logged and a
		// null sprite is passed on.
		if ( !historySprites.ContainsKey( str_sp ) ){
			Debug.LogError ("historySprites not found: " + str_sp );
			callback (null, null);
		}else {
			callback (historySprites[ str_sp ], null);
		}
	}
		
	/// <summary>
	/// Matched by name against Var_name through Enum.Parse, so renaming a member breaks stored
	/// rows.
	/// </summary>
	public enum ConditionVar{
		TotalSubscribers,
		TotalViews,
		TotalCash,
		LastVideoSubs,
		LastVideosViews,
		LastVideoLikes,
		LastVideoDislikes,
		LastVideoCash,
		StatusSuscribers,
		None,
		PlayerLevel
	}
		
	/// <summary>
	/// Compared by name with the Escenario text in story rows.
	/// </summary>
	public enum Escenario{
		Cualquiera,
		CasaCualquiera,
		Casa1,
		Casa2,
		Casa3,
		Casa4,
		Casa5,
		Casa6,
		cine,
		FeriaCualquiera,
		Feria1,
		Feria2,
		Feria3,
		Presentacion,
		Disco,
		Boda,
		FiestaEnCasa
	}

	/// <summary>
	/// Names are used as icon sprite names and as suffixes of the title text key; Amigo switches to
	/// the friend photo.
	/// </summary>
	public enum Imagen{
		TimbreCasa,
		MensajeMovil,
		LlamadaMovil,
		Mail,
		PaginaInternet,
		Carta,
		AlguienDice,
		Amigo
	}

	/// <summary>
	/// Compared by name with each story's Item text to choose what gets selected, named and paid.
	/// </summary>
	public enum Item{
		Ninguno,
		Amigo,
		JuegoPropio,
		JuegoGeneral,
		Ropa,
		ObjetoDecoracion,
		Consola,
		Tecnologia,
		Evento
	}

	/// <summary>
	/// Names are matched against each story's Keypoint text and used as keys of lastMiniHistorias.
	/// </summary>
	public enum KeyPoint{
		Periodico,
		PublicarVideo,
		FinVideo,
		InicioEvento,
		AfterEvento,
		AfterEstudiar,
		AfterExamen,
		AfterTienda
	}
}
