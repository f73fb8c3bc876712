/*
 * Generates and stores the in-game social network posts of the current savegame and builds the
 * lines NPCs say in conversation. DaylyUpdate drives daily posting through tweetBrand,
 * tweetInfluencers, tweetFans and tweetLore. Those end in CreateNewRow for youtuber-authored posts
 * or CreateNewRowCompany for company posts, and each saves a Social_network row and refreshes
 * social_networksDAO with the static currentfilter last set by GetMessages or GetFriendMessages.
 * friendList holds the followed youtubers; RechargeFriends loads it and CreateNewFollower and
 * UnFollowFB change it, and the follower-based posts draw their author at random from it. Tuning
 * values come from Socialmedia_publication_data rows matched by key and from Game_balance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;

/// <summary>
/// Instance state is friendList, the cached feed in social_networksDAO and nextTimeFeed, but
/// currentfilter is static, so a filter chosen through one instance decides how every instance
/// reloads after a new post. Social_network and Social_network_friend queries here filter on the
/// current savegame id.
/// </summary>
public class SocialNetworkDAO
{
	//Tablas en las que se almacenan comentarios random
    private int MaxRows = 20;
    /// <summary>
    /// Half a day. SetNextTimeFeed adds it to current_day with a jitter of plus or minus half of
    /// itself, so from current_day 10.0 the next feed time lands between 10.25 and 10.75.
    /// </summary>
    private float baseTimeFeed = 0.5f;

    /// <summary>
    /// Number of lore text variants: tweetLore builds keys social_fan_lore_generic_1 to
    /// social_fan_lore_generic_10 from it, because the int Random.Range upper bound is exclusive
    /// and the code adds 1.
    /// </summary>
    private int num_random_messages = 10;

    /// <summary>
    /// Only creates empty containers. friendList stays empty until RechargeFriends or
    /// CreateNewFollower fills it, and until then the influencer, fan and lore posts return false
    /// without posting.
    /// </summary>
    public SocialNetworkDAO()
    {
        friendList = new List<SocialNetworkFriend>();
        photoCache = new Dictionary<string, Sprite>();
    }

    void SetNextTimeFeed()
    {
        // UnityEngine.Random.Range with float arguments includes both ends, so with the default
        // baseTimeFeed the offset falls anywhere in [-0.25, 0.25].
        nextTimeFeed = Game.instance.GetEngine().current_day + baseTimeFeed + UnityEngine.Random.Range(-baseTimeFeed * 0.5f, baseTimeFeed * 0.5f);
    }

	//Destacados para JayPad
	public DAO.Social_networks getDestacados()
	{
		// Builds the highlighted list from three queries: brand, fan and influencer posts of this
		// savegame from the last three days, each sorted by Weight from highest to lowest. It then
		// takes entries round-robin by rank (brand, fan, influencer) and stops once three or more
		// have been taken. The result mixes the heaviest recent posts across types, usually three
		// items and never more than four.
		DAO.Social_networks friend = new DAO.Social_networks ();
		DAO.Social_networks brand = new DAO.Social_networks ();
		DAO.Social_networks fan = new DAO.Social_networks ();
		DAO.Social_networks infl = new DAO.Social_networks ();
        // Date > current_day - 3 is strict: at current_day 20.0 a post dated 17.0 is left out, but
        // one dated 17.1 is kept. The comparer puts p2 before p1 to get descending Weight.
        brand.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame() && o.Date > Engine.Get().current_day - 3 && o.Type == (long)YoutubersEnums.Socialmedia_Type.brand; }, (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Weight.CompareTo(p1.Weight); });
		fan.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame() && o.Date > Engine.Get().current_day - 3 && o.Type == (long)YoutubersEnums.Socialmedia_Type.fan; }, (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Weight.CompareTo(p1.Weight); });
		infl.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame() && o.Date > Engine.Get().current_day - 3 && o.Type == (long)YoutubersEnums.Socialmedia_Type.influencer; }, (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Weight.CompareTo(p1.Weight); });
		
		// MaxFinal is the length of the longest of the three lists, the most rounds the loop could
		// need. With all three empty the loop never runs and an empty list is returned.
		int MaxFinal = Mathf.Max(Mathf.Max(brand.Count, fan.Count), infl.Count);
		int maxims = 0;
		for(int i = 0; i < MaxFinal; i++){
			if(brand.Count > i){
				maxims ++;
				friend.Add(brand[i]);
			}
			if(fan.Count > i){
				maxims ++;
				friend.Add(fan[i]);	
			}
			if(infl.Count > i){
				maxims ++;
				friend.Add(infl[i]);
			}
			// At i == 0 this holds exactly when every list was non-empty, in which case three
			// items were just taken.
			if(infl.Count > i && brand.Count > i && fan.Count > i){
				return friend;
			}

			// maxims counts items taken across rounds, so short lists let later rounds fill the
			// gap. Example: brand 2 posts, fan 2, influencer 0; round 0 takes two, round 1 takes
			// two more and returns four. With brand 5 and the others empty, rounds 0, 1 and 2 take
			// one each and the loop returns at three.
			if(maxims >= 3){
				return friend;
			}
		}
		return friend;
	}

	//Coge un mensaje con Weight extra de Socialmedia_publication_data
	Socialmedia_publication_data getMoreWeight(YoutubersEnums.Socialmedia_Type st){
		// Scans every publication config row of the given type and keeps the one with the largest
		// Weight_outstanding. On ties the earliest row wins, because only a strictly greater value
		// replaces it. An empty list gives null.
		Socialmedia_publication_data selected = null;

		// fillByType is given the enum value's name, such as brand, as the type text.
		List<Socialmedia_publication_data> publications = DAO.DAOExcel.Socialmedia_publication_data.fillByType (st.ToString());
		for(int i =0; i < publications.Count; i++){
			if (selected != null) {
				if (publications [i].Weight_outstanding > selected.Weight_outstanding) {
					selected = publications [i];
				}
			} else {
				selected = publications [i];
			}
		}

		return selected;
	}

	//Crear un Marca tweet de tipo evento con los parámetros necesarios
	void createGamingTweet(DAO.Agenda fd, string literal, long weigth){
		// Only agenda entries of Type 2 produce a post. For them Extra_data must hold the event id
		// as an integer, since int.Parse throws FormatException otherwise. The literal key gets
		// the event name in its event placeholder, and the post is filed as a brand post from the
		// event's company, with the company image when the company is found. Nothing marks the
		// event as tweeted here, so repeats are held back only by the Exist check inside
		// CreateNewRowCompany.
		if (fd.Type == 2) {
			DAO.Event evento =  EventDAO.GetEvent(int.Parse(fd.Extra_data));
			//Alerta de evento
			string finalMessage = LocaleManager.getLiteral(literal, "event", evento.Name);
			
			DAO.Company_data company = CompanyDAO.GetCompanyById(evento.Id_company);
			Sprite compImage = null;
			if (company != null) {
				compImage = CompanyDAO.GetCompanyImage (company);
			}
			
			CreateNewRowCompany(evento.Id_company, finalMessage, compImage, weigth, YoutubersEnums.Socialmedia_Type.brand);
		}
		
	}

	//Crear un Marca tweet de tipo evento con los parámetros necesarios
	void createTweet(DAO.Event evento, string literal, long weigth){

		// Tweeted acts as a once-only flag: an event with Tweeted 0 gets one brand post under its
		// company, then is marked 1 and saved so later passes skip it. The flag is set even when
		// CreateNewRowCompany returns null for a duplicate. The literal is used as finished text,
		// while createGamingTweet looks its literal up.
		if (evento.Tweeted == 0) {
			DAO.Company_data company = CompanyDAO.GetCompanyById(evento.Id_company);
			Sprite compImage = null;
			if (company != null) {
				compImage = CompanyDAO.GetCompanyImage (company);
			}

			CreateNewRowCompany (evento.Id_company, literal, compImage, weigth, YoutubersEnums.Socialmedia_Type.brand);

			evento.Tweeted = 1;
			evento.Save ();
		}

	}
		
	//Elige el canal correspondiente para lanzar los mensajes de tipo marca
	bool tweetBrand(ChannelDAO.ChannelType ctype)
	{
		// Routes brand posting by the player's channel type. Only cooking, gaming and music
		// channels have brand posts, so fashion, life and any other type return false with nothing
		// posted.
		bool ret = false;
		switch (ctype) {
		case ChannelDAO.ChannelType.Cocina:
			ret = cookingTweetPublish ();
			break;
		case ChannelDAO.ChannelType.Fashion:
			break;
		case ChannelDAO.ChannelType.Gaming:
			ret = gamingTweetPublish ();
			break;
		case ChannelDAO.ChannelType.Life:
			break;
		case ChannelDAO.ChannelType.Music:
			ret = musicTweetPublish ();
			break;
		default:
			break;
		}
		return ret;
	}


	//Publica los tweets brand para los canales de cocina
	private bool cookingTweetPublish(){
		// Posts two kinds of cooking brand messages: alerts for upcoming agenda entries whose
		// event is paid for or free, and results for recent past restaurant events based on the
		// challenge mark. The returned value is true once any alert or result was attempted, not
		// only when a row was saved.
		float todayNowYeahYeah = Game.instance.GetEngine().current_day;

		// Each weight starts at 10 and is overwritten by a config row whose Keys starts with the
		// matching prefix. If several rows match a prefix, the last one read wins.
		List<Socialmedia_publication_data> brand_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType (YoutubersEnums.Socialmedia_Type.brand.ToString());

		// max_event_al is the number of text variants per alert key: Random.Range(1, max_event_al
		// + 1) picks a suffix from 1 to 5.
		int max_event_al = 5;

		long weight_event_check_al = 10;

		long weight_event_check_res_good = 10;
		long weight_event_check_res_bad = 10;

		for(int i = 0; i < brand_values.Count ; i++){
			if (brand_values[i].Keys.StartsWith("social_brand_event_alert")) {
				weight_event_check_al = brand_values [i].Weight_outstanding;
			}
			if (brand_values [i].Keys.StartsWith ("social_brand_event_result_good")) {
				weight_event_check_res_good = brand_values [i].Weight_outstanding;
			}
			if (brand_values [i].Keys.StartsWith ("social_brand_event_result_bad")) {
				weight_event_check_res_bad = brand_values [i].Weight_outstanding;
			}
		}
		//Cogido de Game Balance
		long trendinghigh = DAO.DAOExcel.Game_balance.socialmedia_trending_high.Value;
		
		bool ret = false;
		// channelType is inserted into the text keys, giving keys such as
		// social_brand_event_alert_cooking_3.
		string channelType = "cooking";

		//Avisar de los eventos siguiendo unas probabilidades arbitrarias
		List<DAO.Agenda> lag = Game.instance.GetEngine().agendaDAO.GetNextTen(todayNowYeahYeah);
		
		// Each agenda entry's Extra_data is read as an event id. TryParse leaves id at 0 when the
		// text is not a number, so such entries look up event 0.
		foreach (DAO.Agenda ag in lag) {
			long id = 0;
			long.TryParse (ag.Extra_data, out id);
			
			DAO.Event evs = Game.instance.GetEngine().events.GetEvent ((int)id);
			
			if (evs != null) {
				// Only events already paid (Payed == 1) or costing nothing get an alert.
				// createGamingTweet then also requires the agenda entry to be Type 2, but ret is
				// set either way.
				if (evs.Payed == 1 || evs.Cost == 0) {
					createGamingTweet (ag, ("social_brand_event_alert_" + channelType + "_" + UnityEngine.Random.Range (1, max_event_al + 1)), weight_event_check_al);
					ret = true;
				}
			}
		}

		// Results come from the last ten past events. Each is matched to its Event_data config row
		// by Id_event, and only the three restaurant event types are handled; other types and
		// events without a config row are skipped.
		DAO.Events eve = EventDAO.GetLastTenPastEvents ();
		foreach(DAO.Event evt in eve){
			DAO.Event_data evd = DAO.DAOExcel.Event_data.getByid(evt.Id_event);
			if (evd != null) {
				EventDAO.EType type_ev = (EventDAO.EType)(int)evd.Type;
				switch (type_ev) {
				case EventDAO.EType.Restaurante1:
				case EventDAO.EType.Restaurante2:
				case EventDAO.EType.Restaurante3:
					DAO.Cocina_desafio_data cockdata = DesafioDAO.GetDesafioData(evt);
					// A challenge mark of C or better posts the good result; a lower mark or a
					// missing challenge record posts the bad one. Both texts name the player's
					// youtuber, and createTweet's Tweeted flag stops a past event from being
					// reported twice.
					if (cockdata != null  && DesafioDAO.calculateDesafioMark ((int)cockdata.Puntuacion) >= DesafioDAO.DesafioMark.C) {
						string message = LocaleManager.getLiteral("social_brand_event_result_good_" + UnityEngine.Random.Range (1, 6), "name", Game.instance.player[0].youtuber.name);
						createTweet (evt, message, weight_event_check_res_good);
						ret = true;
					}else{
						string message = LocaleManager.getLiteral("social_brand_event_result_bad_" + UnityEngine.Random.Range (1, 6), "name", Game.instance.player[0].youtuber.name);
						createTweet (evt, message, weight_event_check_res_bad);
						ret = true;
					}
					break;
				default:
					break;
				}
			}
		}
		return ret;
	}

	//Publica tweets para el canal de música
	private bool musicTweetPublish(){
		// Posts music brand messages: same-day reminders for hot songs, one-week-ahead release
		// teasers, alerts for paid or free upcoming events, and concert results for recent past
		// events. Release and reminder settings (Max_tweet, weight, number of text variants) need
		// a config row whose Keys equals the key exactly. The event weights use a prefix match, as
		// in the cooking version. Every setting keeps its default when no row matches.
		float todayNowYeahYeah = Game.instance.GetEngine().current_day;

		List<Socialmedia_publication_data> brand_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType (YoutubersEnums.Socialmedia_Type.brand.ToString());

		int max_available_rel = 10;
		int max_available_rem = 10;

		int max_event_al = 5;

		long max_tweet_rel = 10;
		long max_tweet_rem = 10;

		long weight_available_rel = 10;
		long weight_available_rem = 10;
		long weight_event_check_al = 10;

		long weight_event_check_res_good = 10;
		long weight_event_check_res_bad = 10;

		for(int i = 0; i < brand_values.Count ; i++){
			if (brand_values[i].Keys == "social_brand_available_release") {
				max_tweet_rel = brand_values[i].Max_tweet;
				weight_available_rel = brand_values [i].Weight_outstanding;
				max_available_rel = (int)brand_values[i].Num_keys;
			}
			if (brand_values[i].Keys == "social_brand_available_reminder") {
				max_tweet_rem = brand_values[i].Max_tweet;
				weight_available_rem = brand_values [i].Weight_outstanding;
				max_available_rem = (int)brand_values[i].Num_keys;
			}
            if (brand_values[i].Keys.StartsWith("social_brand_event_alert")) {
				weight_event_check_al = brand_values [i].Weight_outstanding;
			}
			if (brand_values [i].Keys.StartsWith ("social_brand_event_result_good")) {
				weight_event_check_res_good = brand_values [i].Weight_outstanding;
			}
			if (brand_values [i].Keys.StartsWith ("social_brand_event_result_bad")) {
				weight_event_check_res_bad = brand_values [i].Weight_outstanding;
			}
		}
		//Cogido de Game Balance
		long trendinghigh = DAO.DAOExcel.Game_balance.socialmedia_trending_high.Value;
		
		bool ret = false;
		string channelType = "music";
		
		// The reminder query keeps songs launched within the past day (current_day - 1 <=
		// Launch_date <= current_day) that trend above the game-balance high threshold. Example:
		// at current_day 30.4 a hot song launched at 29.8 qualifies; one launched at 29.2 does
		// not.
		DAO.Music_songs songs_avai = new DAO.Music_songs();
		//Avisar del salida canciones
		songs_avai.FillData ((DAO.Music_song o) => { return o.Launch_date >= todayNowYeahYeah-1 && o.Launch_date <=todayNowYeahYeah && o.Trending_current > trendinghigh; }, null, 1);
		int maxims = 0;
		// The number of reminders is capped by the reminder config's Max_tweet. With 3 matches and
		// Max_tweet 2, only the first two rows in FillData's order are posted.
		maxims = Mathf.Min(songs_avai.Count, (int)max_tweet_rem);
		for(int i = 0; i < maxims; i++){
			string message = LocaleManager.getLiteral("social_brand_available_reminder_" + channelType + "_" + UnityEngine.Random.Range (1, max_available_rem+1), "song", songs_avai[i].Name);
			CreateNewRowCompany(songs_avai[i].Id_company_discografica, message, null, weight_available_rem, YoutubersEnums.Socialmedia_Type.brand);
			ret = true;
		}
			
		// The same collection is cleared and refilled for the release teaser: songs launching 6 to
		// 7 days from now. At current_day 20.3 that window runs from 26.3 to 27.3, and the message
		// states 7 days.
		songs_avai.Clear ();
		songs_avai.FillData ((DAO.Music_song o) => { return o.Launch_date >= todayNowYeahYeah+6 && o.Launch_date <= todayNowYeahYeah+7; }, null, 1);
		maxims = Mathf.Min(songs_avai.Count, (int)max_tweet_rel);
		for(int i = 0; i < maxims; i++){
			Dictionary<string, string> additionals = new Dictionary<string, string>();
			additionals.Add("song", songs_avai[i].Name);
			// The record label's company row supplies company_name, and the same
			// Id_company_discografica is the posting company.
			additionals.Add("company_name", CompanyDAO.GetCompanyById(songs_avai[i].Id_company_discografica).Name);
			additionals.Add("days", "7");
			string message = LocaleManager.getLiteral("social_brand_available_release_" + channelType + "_" + UnityEngine.Random.Range (1, max_available_rel +1), additionals);
			CreateNewRowCompany(songs_avai[i].Id_company_discografica, message, null, weight_available_rel, YoutubersEnums.Socialmedia_Type.brand);
			ret = true;
		}

		//Avisar de los eventos siguiendo unas probabilidades arbitrarias
		List<DAO.Agenda> lag = Game.instance.GetEngine().agendaDAO.GetNextTen(todayNowYeahYeah);
		
		// Unlike the cooking version, music alerts call CreateNewRowCompany directly. There is no
		// Type 2 check on the agenda entry and no company image, and the alert text gets the
		// event's name.
		foreach (DAO.Agenda ag in lag) {
			long id = 0;
			long.TryParse (ag.Extra_data, out id);
			
			DAO.Event evs = Game.instance.GetEngine().events.GetEvent ((int)id);
			
			if (evs != null) {
				if (evs.Payed == 1 || evs.Cost == 0) {
					string message = LocaleManager.getLiteral("social_brand_event_alert_" + channelType + "_" + UnityEngine.Random.Range (1, max_event_al + 1), "event", evs.Name);
					CreateNewRowCompany (evs.Id_company, message, null, weight_event_check_al, YoutubersEnums.Socialmedia_Type.brand);
					ret = true;
				}
			}
		}

		DAO.Events eve = EventDAO.GetLastTenPastEvents ();
		foreach(DAO.Event evt in eve){
			DAO.Event_data evd = DAO.DAOExcel.Event_data.getByid(evt.Id_event);
			if(evd !=null){
				EventDAO.EType type_ev = (EventDAO.EType)((int)evd.Type);
				if (evd != null) {
					switch (type_ev) {
					case EventDAO.EType.Concierto1:
					case EventDAO.EType.Concierto2:
					case EventDAO.EType.Concierto3:
						// For the three concert event types, the concert row is looked up through
						// Param1 and its mark picks the text, with C or better counting as the
						// good result. The text suffix reuses max_event_al, so it runs from 1 to
						// 5.
						DAO.Concert_data conc = ConcertDAO.GetConcertById(evt.Param1);
                            ConcertDAO.ConcertMark mark = ConcertDAO.getConcertMark(conc);
						if (conc != null && mark >=ConcertDAO.ConcertMark.C) {
							string message = LocaleManager.getLiteral("social_brand_event_result_good_" + UnityEngine.Random.Range (1, max_event_al +1), "name", Game.instance.player[0].youtuber.name);
							createTweet (evt, message, weight_event_check_res_good);
							ret = true;
						}else{
							string message = LocaleManager.getLiteral("social_brand_event_result_bad_" + UnityEngine.Random.Range (1, max_event_al +1), "name", Game.instance.player[0].youtuber.name);
							createTweet (evt, message, weight_event_check_res_bad);
							ret = true;
						}
						break;
					default:
						break;
					}
				}
			}
		}
		return ret;
	}
	//Publica tweets brand para el canal de Gaming
	private bool gamingTweetPublish(){
		// Posts gaming brand messages in four groups: same-day reminders for hot games,
		// one-week-ahead release teasers, agenda alerts plus new-event notices, and results or
		// notices for the last ten past events. Unlike the cooking and music versions, every
		// config key here, the event ones included, must equal the row's Keys exactly. Game
		// queries are also limited to the current savegame's games through savegameData.Id.
		float todayNowYeahYeah = Game.instance.GetEngine().current_day;

		List<Socialmedia_publication_data> brand_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType (YoutubersEnums.Socialmedia_Type.brand.ToString());

		int max_available_rel = 10;
		int max_available_rem = 10;

		int max_event_al = 5;

		long max_tweet_rel = 10;
		long max_tweet_rem = 10;

		long weight_available_rel = 10;
		long weight_available_rem = 10;
		long weight_event_check_new_al = 10;
		long weight_event_check_al = 10;

		long weight_event_check_res_good = 10;
		long weight_event_check_res_bad = 10;

		for(int i = 0; i < brand_values.Count ; i++){
			if (brand_values[i].Keys == "social_brand_available_release") {
				max_tweet_rel = brand_values[i].Max_tweet;
				weight_available_rel = brand_values [i].Weight_outstanding;
				max_available_rel = (int)brand_values[i].Num_keys;
			}
			if (brand_values[i].Keys == "social_brand_available_reminder") {
				max_tweet_rem = brand_values[i].Max_tweet;
				weight_available_rem = brand_values [i].Weight_outstanding;
				max_available_rem = (int)brand_values[i].Num_keys;
			}
			// New-event notices have their own weight, read from the social_brand_event_new row.
			if (brand_values[i].Keys == "social_brand_event_new") {
				weight_event_check_new_al = brand_values [i].Weight_outstanding;
			}
			if (brand_values[i].Keys == "social_brand_event_alert") {
				weight_event_check_al = brand_values [i].Weight_outstanding;
			}
			if (brand_values [i].Keys == "social_brand_event_result_good") {
				weight_event_check_res_good = brand_values [i].Weight_outstanding;
			}
			if (brand_values [i].Keys == "social_brand_event_result_bad") {
				weight_event_check_res_bad = brand_values [i].Weight_outstanding;
			}
		}
		//Cogido de Game Balance
		long trendinghigh = DAO.DAOExcel.Game_balance.socialmedia_trending_high.Value;
		
		bool ret = false;
		string channelType = "gaming";
		
		// Reminder window: games of this savegame launched within the past day whose
		// Trending_current is above the game-balance high threshold, capped by the reminder
		// Max_tweet.
		DAO.Gaming_games games_avai = new DAO.Gaming_games();
		//Avisar de nuevo juego
		games_avai.FillData ((DAO.Gaming_game o) => { return o.Launch_date >= todayNowYeahYeah-1 && o.Launch_date <=todayNowYeahYeah && o.Id_savegame ==Game.instance.GetEngine().savegameData.Id && o.Trending_current > trendinghigh; }, null, 1);
		int maxims = 0;
		maxims = Mathf.Min(games_avai.Count, (int)max_tweet_rem);
		for(int i = 0; i < maxims; i++){
			string message = LocaleManager.getLiteral("social_brand_available_reminder_" + channelType + "_" + UnityEngine.Random.Range (1, max_available_rem+1), "game", games_avai[i].Name);
			CreateNewRowCompany(games_avai[i].Id_company , message, null, weight_available_rem, YoutubersEnums.Socialmedia_Type.brand);
			ret = true;
		}

		games_avai.Clear ();
		// The release teaser window runs 6 to 7 days ahead. Here getLiteral receives game and days
		// as alternating name and value arguments, the same placeholders the music version passes
		// in a dictionary.
		games_avai.FillData ((DAO.Gaming_game o) => { return o.Launch_date >= todayNowYeahYeah +6 && o.Launch_date <= todayNowYeahYeah+7 && o.Id_savegame ==Game.instance.GetEngine().savegameData.Id; }, null, 1);
		maxims = Mathf.Min(games_avai.Count, (int)max_tweet_rel);
		for(int i = 0; i < maxims; i++){
			string message = LocaleManager.getLiteral("social_brand_available_release_" + channelType + "_" + UnityEngine.Random.Range (1, max_available_rel +1), "game", games_avai[i].Name, "days", "7");
			CreateNewRowCompany(games_avai[i].Id_company , message, null, weight_available_rel, YoutubersEnums.Socialmedia_Type.brand);
			ret = true;
		}

		//Avisar de los eventos siguiendo unas probabilidades arbitrarias
		List<DAO.Agenda> lag = Game.instance.GetEngine().agendaDAO.GetNextTen(todayNowYeahYeah);
		
		// Every upcoming agenda entry goes to createGamingTweet without the paid-or-free check
		// used by the cooking and music versions. createGamingTweet itself drops entries that are
		// not Type 2.
		foreach (DAO.Agenda ag in lag) {
			createGamingTweet(ag, ("social_brand_event_alert_" + channelType + "_" + UnityEngine.Random.Range (1, max_event_al + 1)), weight_event_check_al);
			ret = true;
		}

		lag.Clear ();
		// Starting GetNextTen seven days before today selects agenda entries from a week back
		// onward. These are posted with the social_brand_event_new texts and weight.
		lag = Game.instance.GetEngine ().agendaDAO.GetNextTen (todayNowYeahYeah - 7);

		foreach (DAO.Agenda ag in lag) {
			createGamingTweet(ag, ("social_brand_event_new_" + channelType + "_" + UnityEngine.Random.Range (1, max_event_al + 1)), weight_event_check_new_al);
			ret = true;
		}

		DAO.Events eve = EventDAO.GetLastTenPastEvents ();
		foreach(DAO.Event evt in eve){
			// Attended events get a good or bad result based on Dress_score, and both use the
			// good-result weight. Unattended events go to createTweet with the translated "new"
			// text, and the event is flagged as tweeted. Null entries are skipped.
			if(evt != null && evt.Assisted == 1){
				string message = string.Empty;
				// A Dress_score above zero counts as a good showing; zero or below gives the bad
				// text.
				if (evt.Dress_score > 0) {
					message = LocaleManager.getLiteral ("social_brand_event_result_good_" + UnityEngine.Random.Range (1, max_event_al + 1), "name", Game.instance.player [0].youtuber.name);
				} else {
					message = LocaleManager.getLiteral ("social_brand_event_result_bad_" + UnityEngine.Random.Range (1, max_event_al + 1), "name", Game.instance.player [0].youtuber.name);
				}
				DAO.Company_data company = CompanyDAO.GetCompanyById(evt.Id_company);
				Sprite compImage = null;
				if (company != null) {
					compImage = CompanyDAO.GetCompanyImage (company);
				}
				
				// Posting straight through CreateNewRowCompany leaves Tweeted unchanged. The only
				// guard against a repeat is Exist, which needs the same date, message and company.
				CreateNewRowCompany(evt.Id_company, message, compImage, weight_event_check_res_good, YoutubersEnums.Socialmedia_Type.brand);
				ret = true;
			}else if (evt != null){
				createTweet(evt, LocaleManager.getLiteral("social_brand_event_new_" + channelType + "_" + UnityEngine.Random.Range (1, max_event_al + 1), "event", evt.Name), weight_event_check_new_al);
				ret = true;
			}
		}
		return ret;
	}

	//Si los juegos cumples las condiciones triggea un mensaje con sus datos
	private bool publicGameBrandTweet(DAO.Gaming_games games, string literal, long peso, int type){
		
		// When type is 0, posts the given literal once per game as a brand post from that game's
		// company. Types 1 to 3 and any other value post nothing, with case 2 sharing case 3's
		// empty body. Returns true only for type 0 with at least one game.
		bool ret = false;
		for(int i =0; i < games.Count ; i++){
			switch (type){
			case 0:
				CreateNewRowCompany(games[i].Id_company, literal, null, peso, YoutubersEnums.Socialmedia_Type.brand);
				ret = true;
				break;
			case 1:
				//nothing yet
				break;
			case 2:
				//nothing yet
			case 3:
				//nothing yet
				break;
			default:
				break;
			}
		}
		return ret;
	}

	//Selecciona los canales especificados de cara a publicar mensajes de tipo influencer
	bool tweetInfluencers(ChannelDAO.ChannelType ctype)
	{
		// Routes influencer posting by channel type. Cooking, gaming and music each have a
		// handler; the other types return false.
		bool ret = false;
		switch (ctype)
		{
		case ChannelDAO.ChannelType.Cocina:
			ret = tweetInfluencersCocina ();
			break;
		case ChannelDAO.ChannelType.Fashion:
			break;
		case ChannelDAO.ChannelType.Gaming:
			ret = tweetInfluencersGaming ();
			break;
		case ChannelDAO.ChannelType.Life:
			break;
		case ChannelDAO.ChannelType.Music:
			ret = tweetInfluencersMusic ();
			break;
		default:
			break;
		}
		return ret;
	}

	//Crea un tweet de cocina influencer
	private bool tweetInfluencersCocina(){
		//Parseo valores Excel
		List<Socialmedia_publication_data> influencer_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType (YoutubersEnums.Socialmedia_Type.influencer.ToString());


		//Variables que contendran valores del excel
		int max_trend = 0;
		// These values stay 0 when no influencer config row has the key. With max_trend 0, the
		// text suffix range Random.Range(1, 1) collapses to suffix 1.
		int max_tip = 0;
		long trending_weight = 0;
		long tip_weight = 0;

		for(int i = 0; i < influencer_values.Count ; i++){
			if (influencer_values[i].Keys == "social_influencer_trending") {
				max_trend = (int)influencer_values[i].Num_keys;
				trending_weight = influencer_values [i].Weight_outstanding;
			}
			if (influencer_values[i].Keys == "social_influencer_tips") {
				max_tip = (int)influencer_values[i].Num_keys;
				tip_weight = influencer_values[i].Weight_outstanding;
			}
		}

		// Gives one chance per call for a random follower to post about a recipe chosen by
		// trending bucket, with a cover image generated for it. Two rolls decide the outcome:
		// whether to post at all, and which trending bucket to draw from.
		bool ret = false;
		//Cogido de Game Balance
		long tpsinfluencer = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending.Value;

		float todayNowYeahYeah = Game.instance.GetEngine().current_day;

		//Aviso de Trending comentario y/o de consejo con sus probabilidades
		int result = UnityEngine.Random.Range (1, 100);
		// The int Random.Range above yields 1 to 99, and a post is tried when result is below the
		// game-balance percentage. With socialmedia_influencer_trending 30, values 1 to 29 pass,
		// 29 chances in 99. A follower must also exist, because one is drawn at random as the
		// author.
		if (result < tpsinfluencer && friendList.Count > 0) {
			// 1 - Comentario de un suscrito sobre un juego que está en TREND
			SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];
			long trend_low = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_low.Value;
			long trend_med = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_medium.Value;
			long trend_high = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_high.Value;

			DAO.Cocina_recetas games_now = new DAO.Cocina_recetas();
			// trend_low, trend_med and trend_high are relative weights of the three buckets, while
			// trendinglow and trendinghigh are the Trending_current limits that define them. The
			// sum is a long, so the float Random.Range overload is used and both ends are
			// included. Example: weights 50, 30 and 20 give valtrends in 1 to 100. Up to 50 picks
			// cold recipes below trendinglow, above 50 up to 80 picks the middle band, and above
			// 80 picks hot recipes above trendinghigh.
			float valtrends = UnityEngine.Random.Range(1, trend_low + trend_med + trend_high);
			//Cogido de game balance
			long trendinglow = DAO.DAOExcel.Game_balance.socialmedia__trending_low.Value;
			long trendinghigh = DAO.DAOExcel.Game_balance.socialmedia_trending_high.Value;
			
			if (valtrends > trend_low) {
				if (valtrends > trend_low + trend_med) {
					games_now.FillData ((DAO.Cocina_receta o) => { return o.Launch_date <= todayNowYeahYeah && o.Trending_current > trendinghigh; }, null, 1);
				} else {
					// Every bucket limit is strict, so a recipe whose Trending_current equals
					// trendinglow or trendinghigh falls in no bucket.
					games_now.FillData ((DAO.Cocina_receta o) => { return o.Launch_date <= todayNowYeahYeah && o.Trending_current > trendinglow && o.Trending_current < trendinghigh; }, null, 1);
				}
			} else {
				games_now.FillData ((DAO.Cocina_receta o) => { return o.Launch_date <= todayNowYeahYeah && o.Trending_current < trendinglow; }, null, 1);
			}

			// An empty bucket means nothing is posted and false is returned. Otherwise a random
			// recipe and video type go to GetCaratulaForVideo, and the post is created inside its
			// callback with the cover as a sprite. The row is therefore written only when the
			// callback runs, while ret is set to true at once.
			if (games_now.Count > 0) {
				DAO.Cocina_receta game = games_now[UnityEngine.Random.Range(0,games_now.Count)];
				string message = LocaleManager.getLiteral("social_influencer_trending_cooking_" + UnityEngine.Random.Range(1,max_trend+1), "recipe", game.Name);
                VideoMaker.VideoType type = VideoMaker.MusicVideoTypes[UnityEngine.Random.Range(0, VideoMaker.MusicVideoTypes.Length)];
                VideoCaratulaGenerator.Instance.GetCaratulaForVideo(sf.youtuber,game, type, this, delegate(Texture tex, System.Object data) {
                    // The callback's Texture is cast to Texture2D for Sprite.Create, using the
                    // full texture rectangle and a centred pivot.
                    Sprite image = Sprite.Create(tex as Texture2D, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				CreateNewRow(sf.youtuber.GetID(), message, image, trending_weight, YoutubersEnums.Socialmedia_Type.influencer);
				});

				ret = true;

			}
		}

		return ret;
	}

	//Crea un tweet de música influencer
	private bool tweetInfluencersMusic(){
		//Parseo valores Excel
		List<Socialmedia_publication_data> influencer_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType(YoutubersEnums.Socialmedia_Type.influencer.ToString());


		//Variables que contendran valores del excel
		int max_trend = 0;
		int max_tip = 0;
		long trending_weight = 0;
		long tip_weight = 0;

		for(int i = 0; i < influencer_values.Count ; i++){
			if (influencer_values[i].Keys == "social_influencer_trending") {
				max_trend = (int)influencer_values[i].Num_keys;
				trending_weight = influencer_values [i].Weight_outstanding;
			}
			if (influencer_values[i].Keys == "social_influencer_tips") {
				max_tip = (int)influencer_values[i].Num_keys;
				tip_weight = influencer_values[i].Weight_outstanding;
			}
		}

		bool ret = false;
		//Cogido de Game Balance
		long tpsinfluencer = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending.Value;

		float todayNowYeahYeah = Game.instance.GetEngine().current_day;

		//Aviso de Trending comentario y/o de consejo con sus probabilidades
		int result = UnityEngine.Random.Range (1, 100);
		// Same two-roll scheme as the cooking version, drawing from songs released by today; the
		// bucket example there applies unchanged.
		if (result < tpsinfluencer && friendList.Count > 0) {
			// 1 - Comentario de un suscrito sobre un juego que está en TREND
			SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];
			long trend_low = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_low.Value;
			long trend_med = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_medium.Value;
			long trend_high = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_high.Value;

			DAO.Music_songs games_now = new DAO.Music_songs();
			float valtrends = UnityEngine.Random.Range(1, trend_low + trend_med + trend_high);
			//Cogido de game balance
			long trendinglow = DAO.DAOExcel.Game_balance.socialmedia__trending_low.Value;
			long trendinghigh = DAO.DAOExcel.Game_balance.socialmedia_trending_high.Value;
			
			if (valtrends > trend_low) {
				if (valtrends > trend_low + trend_med) {
					games_now.FillData ((DAO.Music_song o) => { return o.Launch_date <= todayNowYeahYeah && o.Trending_current > trendinghigh; }, null, 1);
				} else {
					games_now.FillData ((DAO.Music_song o) => { return o.Launch_date <= todayNowYeahYeah && o.Trending_current > trendinglow && o.Trending_current < trendinghigh; }, null, 1);
				}
			} else {
				games_now.FillData ((DAO.Music_song o) => { return o.Launch_date <= todayNowYeahYeah && o.Trending_current < trendinglow; }, null, 1);
			}

			if (games_now.Count > 0) {
				DAO.Music_song game = games_now[UnityEngine.Random.Range(0,games_now.Count)];
				string message = LocaleManager.getLiteral("social_influencer_trending_music_" + UnityEngine.Random.Range(1,max_trend+1), "song", game.Name);
				VideoMaker.VideoType vt = VideoMaker.MusicVideoTypes[UnityEngine.Random.Range(0, VideoMaker.MusicVideoTypes.Length)];
				// A random instrument id from 0 to 29 is looked up and passed to the cover request
				// together with the song and video type.
				DAO.Instrument_data idata = InstrumentDAO.GetInstrument(UnityEngine.Random.Range(0,30));
				VideoCaratulaGenerator.Instance.GetCaratulaForVideo(sf.youtuber,game, idata, vt, this, delegate(Texture tex, System.Object data) {
					Sprite image = Sprite.Create(tex as Texture2D, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
					CreateNewRow(sf.youtuber.GetID(), message, image, trending_weight, YoutubersEnums.Socialmedia_Type.influencer);
				});

				ret = true;

			}
		}

		return ret;
	}

	//Crea un tweet de gaming influencer
	private bool tweetInfluencersGaming(){
		//Parseo valores Excel
		List<Socialmedia_publication_data> influencer_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType(YoutubersEnums.Socialmedia_Type.influencer.ToString());


		//Variables que contendran valores del excel
		int max_trend = 0;
		int max_tip = 0;
		long trending_weight = 0;
		long tip_weight = 0;

		for(int i = 0; i < influencer_values.Count ; i++){
			if (influencer_values[i].Keys == "social_influencer_trending") {
				max_trend = (int)influencer_values[i].Num_keys;
				trending_weight = influencer_values [i].Weight_outstanding;
			}
			if (influencer_values[i].Keys == "social_influencer_tips") {
				max_tip = (int)influencer_values[i].Num_keys;
				tip_weight = influencer_values[i].Weight_outstanding;
			}
		}

		bool ret = false;
		//Cogido de Game Balance
		long tpsinfluencer = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending.Value;

		float todayNowYeahYeah = Game.instance.GetEngine().current_day;

		//Aviso de Trending comentario y/o de consejo con sus probabilidades
		int result = UnityEngine.Random.Range (1, 100);
		// Same scheme again, with games limited to the current savegame and cover types drawn from
		// GamingVideoTypes instead of MusicVideoTypes.
		if (result < tpsinfluencer && friendList.Count > 0) {
			// 1 - Comentario de un suscrito sobre un juego que está en TREND
			SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];
			long trend_low = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_low.Value;
			long trend_med = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_medium.Value;
			long trend_high = DAO.DAOExcel.Game_balance.socialmedia_influencer_trending_high.Value;

			DAO.Gaming_games games_now = new DAO.Gaming_games();
			float valtrends = UnityEngine.Random.Range(1, trend_low + trend_med + trend_high);
			//Cogido de game balance
			long trendinglow = DAO.DAOExcel.Game_balance.socialmedia__trending_low.Value;
			long trendinghigh = DAO.DAOExcel.Game_balance.socialmedia_trending_high.Value;
			
			if (valtrends > trend_low) {
				if (valtrends > trend_low + trend_med) {
					games_now.FillData ((DAO.Gaming_game o) => { return o.Launch_date <= todayNowYeahYeah && o.Id_savegame == Game.instance.GetEngine().savegameData.Id && o.Trending_current > trendinghigh; }, null, 1);
				} else {
					games_now.FillData ((DAO.Gaming_game o) => { return o.Launch_date <= todayNowYeahYeah && o.Id_savegame == Game.instance.GetEngine().savegameData.Id && o.Trending_current > trendinglow && o.Trending_current < trendinghigh; }, null, 1);
				}
			} else {
				games_now.FillData ((DAO.Gaming_game o) => { return o.Launch_date <= todayNowYeahYeah && o.Id_savegame == Game.instance.GetEngine().savegameData.Id && o.Trending_current < trendinglow; }, null, 1);
			}

			if (games_now.Count > 0) {
				DAO.Gaming_game game = games_now[UnityEngine.Random.Range(0,games_now.Count)];
				string message = LocaleManager.getLiteral("social_influencer_trending_gaming_" + UnityEngine.Random.Range(1,max_trend+1), "game", game.Name);
                VideoMaker.VideoType vt = VideoMaker.GamingVideoTypes[UnityEngine.Random.Range(0, VideoMaker.GamingVideoTypes.Length)];
                VideoCaratulaGenerator.Instance.GetCaratulaForVideo(sf.youtuber,game, vt, this, delegate(Texture tex, System.Object data) {
                    Sprite image = Sprite.Create(tex as Texture2D, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                CreateNewRow(sf.youtuber.GetID(), message, image, trending_weight, YoutubersEnums.Socialmedia_Type.influencer);
                });

                ret = true;

			}
		}

		return ret;
	}

	//Crea un mensaje de los de fan aleatorio
	private bool tweetFans(){
		//Parseo valores Excel
		List<Socialmedia_publication_data> influencer_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType(YoutubersEnums.Socialmedia_Type.fan.ToString());


		//Variables que contendran valores del excel
		int moralbad = 0;
		// moralbad and moralgood are the numbers of text variants for the bad and good morale
		// keys, each with its own weight. They stay 0 when no fan config row matches.
		int moralgood = 0;
		long moral_good_weight = 0;
		long moral_bad_weight = 0;

		for(int i = 0; i < influencer_values.Count ; i++){
			if (influencer_values[i].Keys == "social_fan_moral_bad") {
				moralbad = (int)influencer_values[i].Num_keys;
				moral_bad_weight = influencer_values[i].Weight_outstanding;
			}
			if (influencer_values[i].Keys == "social_fan_moral_good") {
				moralgood = (int)influencer_values[i].Num_keys;
				moral_good_weight = influencer_values[i].Weight_outstanding;
			}
		}

		bool ret = false;
		//Cogido de Game Balance
		long moral_fanbad = DAO.DAOExcel.Game_balance.socialmedia_fan_moral_bad.Value;
		long moral_fangood = DAO.DAOExcel.Game_balance.socialmedia_fan_moral_good.Value;

		// An empty follower list exits early, before the channel is fetched, because each message
		// needs a random follower as its author.
		if (friendList.Count == 0) {
			return false;
		}
		DAO.Channel chan = ChannelDAO.getChannel ();
		// Each *_down field holds a day, with 0 meaning unset; a bad message is due when that day
		// lies more than socialmedia_fan_moral_bad days in the past. Example: current_day 30,
		// Content_down 20 and threshold 7 give 10 > 7, so a content complaint is posted. Every
		// overdue field posts its own message with its own random follower, up to three in one
		// call. The good message is considered only when none is overdue.
		float todayNowYeahYeah = Game.instance.GetEngine().current_day;

		//Aviso de Trending comentario y/o de consejo con sus probabilidades
		if ((chan.Content_down != 0 && todayNowYeahYeah - chan.Content_down > moral_fanbad)
			|| (chan.Exposure_down != 0 && todayNowYeahYeah - chan.Exposure_down > moral_fanbad)
			|| (chan.Publication_down != 0 && todayNowYeahYeah - chan.Publication_down > moral_fanbad)) {
			//Mensaje malo
			ret = true;
			if (chan.Content_down != 0 && todayNowYeahYeah - chan.Content_down > moral_fanbad) {
				SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];
				string message = LocaleManager.getLiteral ("social_fan_moral_bad_content_" + UnityEngine.Random.Range (1, moralbad + 1), "name", Game.instance.player [0].youtuber.name);
				CreateNewRow (sf.youtuber.GetID (), message, null, moral_bad_weight, YoutubersEnums.Socialmedia_Type.fan);
			}
			if (chan.Exposure_down != 0 && todayNowYeahYeah - chan.Exposure_down > moral_fanbad) {
				SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];
				string message = LocaleManager.getLiteral ("social_fan_moral_bad_exposure_" + UnityEngine.Random.Range (1, moralbad + 1), "name", Game.instance.player [0].youtuber.name);
				CreateNewRow (sf.youtuber.GetID (), message, null, moral_bad_weight, YoutubersEnums.Socialmedia_Type.fan);
			}
			if (chan.Publication_down != 0 && todayNowYeahYeah - chan.Publication_down > moral_fanbad) {
				SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];
				string message = LocaleManager.getLiteral ("social_fan_moral_bad_publication_" + UnityEngine.Random.Range (1, moralbad + 1), "name", Game.instance.player [0].youtuber.name);
				CreateNewRow (sf.youtuber.GetID (), message, null, moral_bad_weight, YoutubersEnums.Socialmedia_Type.fan);
			}
		} else if (chan.Status_up != 0 && todayNowYeahYeah - chan.Status_up > moral_fangood) {
			//Mensaje bueno
			ret = true;
			// Good morale: a set Status_up older than socialmedia_fan_moral_good days posts a
			// single praise message.
			SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];
			string message = LocaleManager.getLiteral ("social_fan_moral_good_" + UnityEngine.Random.Range (1, moralgood + 1), "name", Game.instance.player [0].youtuber.name);
			CreateNewRow(sf.youtuber.GetID (), message, null, moral_good_weight, YoutubersEnums.Socialmedia_Type.fan);
		}
		return ret;
	}

	//Crea un mensaje válido para los de lore 
	private bool tweetLore(){
		//Parseo valores Excel
		List<Socialmedia_publication_data> influencer_values = DAO.DAOExcel.Socialmedia_publication_data.fillByType(YoutubersEnums.Socialmedia_Type.fan.ToString());

		//Variables que contendran valores del excel
		int lore = 0;
		// lore_weight comes from the fan-type config row social_fan_lore and becomes the post
		// weight. The text suffix is drawn from num_random_messages.
		long lore_weight = 0;

		for(int i = 0; i < influencer_values.Count ; i++){
			if (influencer_values[i].Keys == "social_fan_lore") {
				lore = (int)influencer_values[i].Num_keys;
				lore_weight = influencer_values[i].Weight_outstanding;
			}
		}

		// Like the other daily follower posts, this checks for an empty follower list first.
		if (friendList.Count > 0) {
			SocialNetworkFriend sf = friendList[UnityEngine.Random.Range(0,friendList.Count)];

			// The other youtuber comes from GetRandomOtherYoutuber given the follower's id, and
			// its name fills the name_other placeholder.
			DAO.Youtuber otheryt = YoutuberDAO.GetRandomOtherYoutuber (sf.youtuber.GetID());
			string message = LocaleManager.getLiteral ("social_fan_lore_generic_" + UnityEngine.Random.Range(1,num_random_messages+1), "name_other", otheryt.Name);
			// Lore posts are stored with type Unknown even though their config is read from fan
			// rows, so the fan-filtered feed and getDestacados do not list them.
			CreateNewRow(sf.youtuber.GetID (), message, null, lore_weight, YoutubersEnums.Socialmedia_Type.Unknown);
			return true;
		} else {
			return false;
		}
	}

	public void publishDailyMessage(float current_day, int lastday, 
        YoutuberController youtuber)
	{
        // Nothing is announced until both the Muro tutorial state and its post-tutorial are
        // finished.
        bool tutorial_is_compleatly_ended = Engine.Get().tutorial.IsCompleted<TutorialStateMuro>()
            && Engine.Get().tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Muro);
        if(tutorial_is_compleatly_ended == false)
        {
            return;
        }
        // day is the whole day from the current_day argument, while the hour fraction below comes
        // from the engine's current_day; the two agree when the caller passes the engine's value.
        int day = (int)Mathf.Floor(current_day);
        //El anuncio no solo debe salir cada día, si no en una hora determinada, para ello, cojemos el decimal del número, que contiene la hora del día
        float decimalDay = Game.instance.GetEngine().current_day - day;

        // Reducing to day % 7 makes the value compared with lastday a weekday index from 0 to 6.
        day = day % 7;

        //Para saber la hora de los decimales, multiplicamos por 24. Ejemplo, 0.57 * 24 = 13,68, con lo que son las 13:00
        decimalDay = decimalDay * 24;

        //Para saber la hora, nos quedamos con la parte entera de la multiplicación
        int hourDay = (int)Mathf.Floor(decimalDay);

        // The alert fires during hour 9 when the weekday differs from lastday. Example:
        // current_day 15.40 gives day 15 % 7 = 1 and 0.40 * 24 = 9.6, hour 9, so the alert is
        // queued unless lastday is 1.
        if (hourDay == 9 && day != lastday)
        {
            UINotification.Data dataOut = new UINotification.Data(UINotification.EType.SOCIAL_NETWORK_ALERT);
            dataOut.des = LocaleManager.getLiteral("_publication_advise_agenda");
            dataOut.sprite = Resources.Load<Sprite>("icon_32_compartir");

            UIController.instance.uiNotificationsManager.EnqueueNotification(dataOut, youtuber);
            lastday = day;
        }
    }


	//Comprueba si cada canal termina alguna los plazos de uno de estos casos para publicar
	public void DaylyUpdate()
	{
		// One brand pass, two influencer passes with independent rolls (so up to two influencer
		// posts per call), then fan and lore posts. Return values are ignored. The channel
		// returned by ChannelDAO.getChannel() supplies the Type that picks the brand and
		// influencer handlers.
		DAO.Channel channel = ChannelDAO.getChannel ();
		ChannelDAO.ChannelType ctype = (ChannelDAO.ChannelType)channel.Type;

		//Estos son por ahora
		tweetBrand (ctype);
		tweetInfluencers(ctype);
		tweetInfluencers(ctype);
		tweetFans ();
		tweetLore ();
	}

	private string GetMessageNPCChannel(ChannelDAO.ChannelType _channelType, PlayerTalkState.ETalkSubject subject, YoutuberController yc)
	{
        // Picks a comment about the asked-about channel. selRandom from 0 to 99 chooses one of
        // seven topics: the first six take 15% each and the last takes 10%. A topic whose
        // condition is not met leaves message null and falls back to a banal channel comment.
        string message = null;
        DAO.Channel channel = ChannelDAO.getChannel(_channelType, yc.GetID());

        //Comentario por videos subidos / Dia desde creacion de canal
        int selRandom = UnityEngine.Random.Range(0, 100);
        if (selRandom < 15)                   //15%
        {
            // Videos per day since the channel was created: 0.5 or more counts as too many and 0.1
            // or less as too few. Example: 10 videos over 40 days is 0.25, neither, so the banal
            // fallback is used.
            float ratio = channel.Num_videos / (Game.instance.GetEngine().current_day - channel.Creation_date);
            if(ratio >= 0.5f)
            {
                // Random.Range(1, 3) picks suffix 1 or 2 for these channel comments.
                message = LocaleManager.getLiteral("social_comment_channel_toomuch_videos_" + UnityEngine.Random.Range(1, 3), "name", yc.data.Name);
            }
            else if (ratio <= 0.1f)
            {
                message = LocaleManager.getLiteral("social_comment_channel_toofew_videos_" + UnityEngine.Random.Range(1, 3), "name", yc.data.Name);
            }
        }
        else if (selRandom < 30)                 //15%
        {
            // Status at 65 or above reads as happy subscribers and 35 or below as angry ones;
            // values in between give no message in this topic.
            if (channel.Status >= 65)
            {
                message = LocaleManager.getLiteral("social_comment_channel_happy_subs_" + UnityEngine.Random.Range(1, 3), "name", yc.data.Name);
            }
            else if (channel.Status <= 35)
            {
                message = LocaleManager.getLiteral("social_comment_channel_angry_subs_" + UnityEngine.Random.Range(1, 3), "name", yc.data.Name);
            }
        }
        else if (selRandom < 45)            //15%
        {
            if(channel.Views > 0)
            {
                // Subscribers per hundred views: below 1 counts as too few and above 3 as too
                // many. Example: 200 subscribers over 10000 views is 2, so no message. Channels
                // with no views skip this division entirely.
                float ratio = 100 * ((float)channel.Subscribers / (float)channel.Views);
                if(ratio < 1)
                {
                    message = LocaleManager.getLiteral("social_comment_channel_toofew_subs_" + UnityEngine.Random.Range(1, 3));
                }
                else if(ratio > 3)
                {
                    message = LocaleManager.getLiteral("social_comment_channel_toomuch_subs_" + UnityEngine.Random.Range(1, 3));
                }
            }
        }
        else if(selRandom < 60)             //15%
        {
            message = LocaleManager.getLiteral("social_comment_channel_income_" + UnityEngine.Random.Range(1, 4));
        }
        else if(selRandom < 75)             //15%
        {
            message = LocaleManager.getLiteral("social_comment_channel_tips_" + UnityEngine.Random.Range(1, 6));
        }
        else if (selRandom < 90)            //15%
        {
            message = LocaleManager.getLiteral("social_comment_game_tips_" + UnityEngine.Random.Range(1, 6));
        }
        else
        {
            // The last 10% mentions the next upcoming event by name when EventDAO.GetNext finds
            // one.
            DAO.Event e = EventDAO.GetNext();
            if (e != null)
            {
                message = LocaleManager.getLiteral("social_comment_future_events_" + UnityEngine.Random.Range(1, 4), "event", e.Name);
            }
        }

        if(message == null)                 //10%
        {
            // Any topic that set nothing ends here with a banal channel comment, suffix 1 to 3.
            message = LocaleManager.getLiteral("social_comment_channel_banal_" + UnityEngine.Random.Range(1, 4));
        }

        return message;
	}

	private string GetMessageNPCGame(ChannelDAO.ChannelType _channelType, PlayerTalkState.ETalkSubject subject, YoutuberController yc, float date)
	{
        // Chooses one of five game topics by selRandom, at 20, 15, 25, 20 and 20 percent. Each
        // query is sorted so the most fitting game comes first, and only that first game is tested
        // against the topic's threshold. A miss leaves message null and leads to the banal
        // fallback.
        string message = null;

        int selRandom = UnityEngine.Random.Range(0, 100);
        DAO.Gaming_games gameSearch = new DAO.Gaming_games();
        if (selRandom < 20)             //20%
        {
            // Announced but not yet launched games of this savegame, highest Hype first. The top
            // game needs Hype 7 or more.
            gameSearch.FillData((DAO.Gaming_game o) => { return o.Anounce_date <= date && o.Launch_date >= date && o.Id_savegame == Game.instance.GetEngine().savegameData.Id; },
                                (DAO.Gaming_game p1, DAO.Gaming_game p2) => 
                                { int ret = p2.Hype.CompareTo(p1.Hype); return ret; }, 
                                1);
            if (gameSearch.Count >= 1 && gameSearch[0].Hype >= 7)
            {
                message = LocaleManager.getLiteral("social_comment_games_futurehype_" + UnityEngine.Random.Range (1, 5), 
                    "console_name", GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gameSearch[0].Id_platform)),
                    "game_name", gameSearch[0].Name);
            }
        }
        else if(selRandom < 35)         //15%
        {
            // Released, not yet retired games sorted by Hype minus Rating, largest first. The
            // leader needs Hype 6 or more and Rating 5 or less; Hype 8 with Rating 3 gives a gap
            // of 5 and qualifies.
            gameSearch.FillData((DAO.Gaming_game o) => { return o.Launch_date <= date && o.Retire_date >= date && o.Id_savegame == Game.instance.GetEngine().savegameData.Id; },
                                (DAO.Gaming_game p1, DAO.Gaming_game p2) => 
                                { int ret = (p2.Hype - p2.Rating).CompareTo(p1.Hype - p1.Rating); return ret; }, 
                                1);
            if (gameSearch.Count >= 1 && gameSearch[0].Hype >= 6 && gameSearch[0].Rating <= 5)
            {
                message = LocaleManager.getLiteral("social_comment_games_badhype_" + UnityEngine.Random.Range (1, 4), 
                    "console_name", GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gameSearch[0].Id_platform)),
                    "game_name", gameSearch[0].Name);
            }
        }
        else if (selRandom < 60)
        {
            // Sorted by Rating * 10 minus Trending_current, largest first, which finds well-rated
            // games that trend little; Rating 8 with Trending_current 20 scores 60. The leader
            // needs Rating above 6.
            gameSearch.FillData((DAO.Gaming_game o) => { return o.Launch_date <= date && o.Retire_date >= date && o.Id_savegame == Game.instance.GetEngine().savegameData.Id; },
                                (DAO.Gaming_game p1, DAO.Gaming_game p2) 
                                => { int ret = ((p2.Rating*10) - p2.Trending_current).CompareTo((p1.Rating*10) - p1.Trending_current); return ret; }, 
                                1);
            if (gameSearch.Count >= 1 && gameSearch[0].Rating > 6)
            {
                message = LocaleManager.getLiteral("social_comment_games_badtrending_" + UnityEngine.Random.Range(1, 4), 
                    "console_name", GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gameSearch[0].Id_platform)),
                    "game_name", gameSearch[0].Name);
            }
        }
        else if (selRandom < 80)        //20%
        {
            // Rating * 10 plus Trending_current, largest first: the best-rated and most trending
            // game, posted as good trending when its Rating is above 6.
            gameSearch.FillData((DAO.Gaming_game o) => { return o.Launch_date <= date && o.Retire_date >= date && o.Id_savegame == Game.instance.GetEngine().savegameData.Id; },
                                (DAO.Gaming_game p1, DAO.Gaming_game p2) => 
                                { int ret = ((p2.Rating * 10) + p2.Trending_current).CompareTo((p1.Rating * 10) + p1.Trending_current); return ret; }, 
                                1);
            if (gameSearch.Count >= 1 && gameSearch[0].Rating > 6)
            {
                message = LocaleManager.getLiteral("social_comment_games_goodtrending_" + UnityEngine.Random.Range(1, 4), 
                    "console_name", GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gameSearch[0].Id_platform)),
                    "game_name", gameSearch[0].Name);
            }
        }
        else                            //20%
        {
            // The comparer is reversed (p1 before p2), so the lowest combined score comes first. A
            // Rating below 5 gives the bad-games comment.
            gameSearch.FillData((DAO.Gaming_game o) => { return o.Launch_date <= date && o.Retire_date >= date && o.Id_savegame == Game.instance.GetEngine().savegameData.Id; },
                                (DAO.Gaming_game p1, DAO.Gaming_game p2) => 
                                { int ret = ((p1.Rating * 10) + p1.Trending_current).CompareTo((p2.Rating * 10) + p2.Trending_current); return ret; }, 
                                1);
            if (gameSearch.Count >= 1 && gameSearch[0].Rating < 5)
            {
                message = LocaleManager.getLiteral("social_comment_games_badgames_" + UnityEngine.Random.Range(1, 4), 
                    "console_name", GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gameSearch[0].Id_platform)),
                    "game_name", gameSearch[0].Name);
            }
        }

        if(message == null)             //10%
        {
            // The banal fallback reuses gameSearch and takes its first row for the game, console
            // and genre names. This query keeps games whose Id_savegame is at least the current
            // savegame, excludes platform ids 1, 2, 5 and 6, and passes true as a fourth FillData
            // argument.
            gameSearch.FillData((DAO.Gaming_game o) => 
                                { return o.Launch_date <= date && o.Retire_date >= date 
                                       && o.Id_savegame >= Engine.GetSavegame() 
                                       && o.Id_platform != 1 && o.Id_platform != 2 && o.Id_platform != 5 && o.Id_platform != 6; }, 
                                null, 1, true);
            Dictionary <string, string> additionals = new Dictionary<string, string>();
            additionals.Add("game_name", gameSearch[0].Name);
            additionals.Add("console_name", GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gameSearch[0].Id_platform)));
            additionals.Add("genre_name", GamingGameLibraryDAO.getGenreName((GamingGameLibraryDAO.GamingGameGenre)gameSearch[0].Id_genre));
            message = LocaleManager.getLiteral("social_comment_games_banal_" + UnityEngine.Random.Range(1, 4), additionals);
        }

        return message;
	}

    private string GetMessageNPCPlatform(ChannelDAO.ChannelType _channelType, PlayerTalkState.ETalkSubject subject, YoutuberController yc, float date)
    {
        // Same pattern as the game comments: five platform topics at 20, 15, 25, 20 and 20 percent
        // and a banal fallback. Each platform name is split into model and brand for the
        // placeholders.
        string message = null;

        int selRandom = UnityEngine.Random.Range(0, 100);
        DAO.Gaming_platforms platformSearch = new DAO.Gaming_platforms();
        if (selRandom < 20)             //20%
        {
            // Available platforms other than ids 1, 2, 5 and 6, earliest announced first. The
            // new-platform comment needs that platform to have launched at least 90 days ago;
            // Launch_date 100 at date 195 gives 190 <= 195, so it qualifies.
            platformSearch.FillData((DAO.Gaming_platform o) => 
                                    { return o.Anounce_date <= date && o.Retire_date >= date 
                                             && o.Id != 1 && o.Id != 2 && o.Id != 5 && o.Id != 6; },
                                    (DAO.Gaming_platform p1, DAO.Gaming_platform p2) => { int ret = p1.Anounce_date.CompareTo(p2.Anounce_date); return ret; }, 
                                    1);
            if (platformSearch.Count >= 1 && (platformSearch[0].Launch_date + 90) <= date)
            {
                message = LocaleManager.getLiteral("social_comment_gamingplatform_new_" + UnityEngine.Random.Range(1, 5), 
                    "console_name", GamingGameLibraryDAO.getConsoleModel(platformSearch[0].Name),
                    "console_brand", GamingGameLibraryDAO.getConsoleBrand(platformSearch[0].Name));
            }
        }
        else if (selRandom < 35)        //15%
        {
            // Earliest-retiring platform first, with no id exclusions here. The old-platform
            // comment needs that retirement to be at least 90 days away; Retire_date 400 at date
            // 300 gives 310 >= 300.
            platformSearch.FillData((DAO.Gaming_platform o) => { return o.Anounce_date <= date && o.Retire_date >= date; },
                                    (DAO.Gaming_platform p1, DAO.Gaming_platform p2) => { int ret = p1.Retire_date.CompareTo(p2.Retire_date); return ret; },
                                    1);
            if (platformSearch.Count >= 1 && (platformSearch[0].Retire_date - 90) >= date)
            {
                message = LocaleManager.getLiteral("social_comment_gamingplatform_old_" + UnityEngine.Random.Range(1, 4), 
                    "console_name", GamingGameLibraryDAO.getConsoleModel (platformSearch[0].Name),
                    "console_brand", GamingGameLibraryDAO.getConsoleBrand(platformSearch[0].Name));
            }
        }
        else if (selRandom < 60)
        {
            // Platforms announced today or later, soonest first. The future comment needs the
            // announcement within 90 days; Anounce_date 350 at date 300 gives 260 <= 300.
            platformSearch.FillData((DAO.Gaming_platform o) => { return o.Anounce_date >= date; },
                                    (DAO.Gaming_platform p1, DAO.Gaming_platform p2) => { int ret = p1.Anounce_date.CompareTo(p2.Anounce_date); return ret; },
                                    1);
            if (platformSearch.Count >= 1 && (platformSearch[0].Anounce_date - 90) <= date)
            {
                message = LocaleManager.getLiteral("social_comment_gamingplatform_future_" + UnityEngine.Random.Range(1, 4),
                    "console_name", GamingGameLibraryDAO.getConsoleModel(platformSearch[0].Name),
                    "console_brand", GamingGameLibraryDAO.getConsoleBrand(platformSearch[0].Name));
            }
        }
        else if (selRandom < 80)        //20%
        {
            // Lowest Traction first among available platforms; a Traction of 25 or less counts as
            // a flop.
            platformSearch.FillData((DAO.Gaming_platform o) => { return o.Anounce_date <= date && o.Retire_date >= date; },
                                    (DAO.Gaming_platform p1, DAO.Gaming_platform p2) => { int ret = p1.Traction.CompareTo(p2.Traction); return ret; },
                                    1);
            if (platformSearch.Count >= 1 && platformSearch[0].Traction <= 25)
            {
                message = LocaleManager.getLiteral("social_comment_gamingplatform_flop_" + UnityEngine.Random.Range(1, 4),
                    "console_name", GamingGameLibraryDAO.getConsoleModel(platformSearch[0].Name),
                    "console_brand", GamingGameLibraryDAO.getConsoleBrand(platformSearch[0].Name));
            }
        }
        else                            //20%
        {
            // Highest Traction first; a Traction of 75 or more makes it a top seller.
            platformSearch.FillData((DAO.Gaming_platform o) => { return o.Anounce_date <= date && o.Retire_date >= date; },
                                    (DAO.Gaming_platform p1, DAO.Gaming_platform p2) => { int ret = p2.Traction.CompareTo(p1.Traction); return ret; },
                                    1);
            if (platformSearch.Count >= 1 && platformSearch[0].Traction >= 75)
            {
                message = LocaleManager.getLiteral("social_comment_gamingplatform_topseller_" + UnityEngine.Random.Range(1, 4),
                    "console_name", GamingGameLibraryDAO.getConsoleModel(platformSearch[0].Name),
                    "console_brand", GamingGameLibraryDAO.getConsoleBrand(platformSearch[0].Name));
            }
        }

        if (message == null)             //10%
        {
            message = LocaleManager.getLiteral("social_comment_gamingplatform_banal_" + UnityEngine.Random.Range(1, 4));
        }

        return message;
    }

    private string GetMessageNPCSong(ChannelDAO.ChannelType _channelType, PlayerTalkState.ETalkSubject subject, YoutuberController yc, float date)
    {
        // Three song topics at 60, 20 and 20 percent, each testing only the first song of a sorted
        // query over released, unretired songs. There is no banal fallback, so a failed threshold
        // or an empty query returns null, and GetMessageNPC passes that null on.
        string message = null;

        int selRandom = UnityEngine.Random.Range(0, 100);
        DAO.Music_songs songSearch = new DAO.Music_songs();
        if (selRandom < 60)             //60%
        {
            // Rating * 10 minus Trending_current, largest first: a well-rated song that trends
            // little, posted when its Rating is above 6.
            songSearch.FillData((DAO.Music_song o) => { return o.Launch_date <= date && o.Retire_date >= date; },
                                (DAO.Music_song p1, DAO.Music_song p2) => { int ret = (p2.Rating * 10 - p2.Trending_current).CompareTo((p1.Rating * 10) - p1.Trending_current); return ret; },
                                1);
            if (songSearch.Count >= 1 && songSearch[0].Rating > 6)
            {
                message = LocaleManager.getLiteral("social_comment_songs_badtrending_" + UnityEngine.Random.Range(1, 4), 
                    "song_name", songSearch[0].Name);
            }
        }
        else if (selRandom < 80)        //20%
        {
            songSearch.FillData((DAO.Music_song o) => { return o.Launch_date <= date && o.Retire_date >= date; },
                                (DAO.Music_song p1, DAO.Music_song p2) => { int ret = (p2.Rating * 10 + p2.Trending_current).CompareTo((p1.Rating * 10) + p1.Trending_current); return ret; },
                                1);
            if (songSearch.Count >= 1 && songSearch[0].Rating > 6)
            {
                message = LocaleManager.getLiteral("social_comment_songs_goodtrending_" + UnityEngine.Random.Range(1, 4), 
                    "song_name", songSearch[0].Name);
            }
        }
        else                            //20%
        {
            // Ascending combined score, so the weakest song comes first; a Rating below 5 gives
            // the bad-songs comment.
            songSearch.FillData((DAO.Music_song o) => { return o.Launch_date <= date && o.Retire_date >= date; },
                                (DAO.Music_song p1, DAO.Music_song p2) => { int ret = (p1.Rating * 10 + p1.Trending_current).CompareTo((p2.Rating * 10) + p2.Trending_current); return ret; },
                                1);
            if (songSearch.Count >= 1 && songSearch[0].Rating < 5)
            {
                message = LocaleManager.getLiteral("social_comment_songs_badsongs_" + UnityEngine.Random.Range(1, 4), 
                    "song_name", songSearch[0].Name);
            }
        }

        return message;
    }

    private string GetMessageNPCInstrument(ChannelDAO.ChannelType _channelType, PlayerTalkState.ETalkSubject subject, YoutuberController yc, float date)
    {
        // Returns a banal comment naming a random instrument. The row's Id is cast to the
        // InstrumentDAO.Instrument enum to get its display name.
        string message = null;

        DAO.Instrument_datas instruments = InstrumentDAO.GetAllInstruments();
        message = LocaleManager.getLiteral("social_comment_instrument_banal_" + UnityEngine.Random.Range(1, 4), 
            "instrument_name", InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument) instruments[UnityEngine.Random.Range(0, instruments.Count)].Id));

        return message;
    }

    /// <summary>
    /// Builds the NPC's reply for a conversation subject. A talkAdequation above 0 gives a positive
    /// or topical line; 0 or a negative value other than -2 gives the subject's bad line. Subjects
    /// without a case return null, and the music path can also return null through
    /// GetMessageNPCSong.
    /// </summary>
    public string GetMessageNPC(ChannelDAO.ChannelType _channelType, PlayerTalkState.ETalkSubject subject, int talkAdequation)
	{
		//Si talkAdequation es -2 retornamos el mensaje de que critican la forma de vestir
		if (talkAdequation == -2) {
			return LocaleManager.getLiteral("social_comment_bad_dresscode");
		}

        float date = Game.instance.GetEngine().current_day;
		YoutuberController yc = Game.instance.GetEngine().youtuber;
		string message = null;

        switch (subject)
        {
            case PlayerTalkState.ETalkSubject.GamingChannel:
                if(talkAdequation > 0)
                {
                    // When the player runs a gaming channel, the NPC talks about real game or
                    // platform data, half the time each. Otherwise it picks a random comment key
                    // and fills it with generated names.
                    if(_channelType == ChannelDAO.ChannelType.Gaming)
                    {
                        float r = UnityEngine.Random.Range(0.0f, 1.0f);
                        if(r <= 0.5f)
                        {
                            message = GetMessageNPCGame(_channelType, subject, yc, date);
                        }
                        else
                        {
                            message = GetMessageNPCPlatform(_channelType, subject, yc, date);
                        }
                    }
                    else
                    {
                        // A random genre and platform fill the placeholders. Platforms with ids 1,
                        // 2, 5 and 6 are rerolled, so the enum must contain some other value or
                        // the loop never ends.
                        GamingGameLibraryDAO.GamingGameGenre ggg = EnumUtil.GetOneRandom<GamingGameLibraryDAO.GamingGameGenre>();
                        GamingPlatformDAO.GamingPlatform gp = EnumUtil.GetOneRandom<GamingPlatformDAO.GamingPlatform>();
                        List<int> exceptions = new List<int>{1, 2, 5, 6};
                        while (exceptions.Contains((int)gp))
                        {
                            gp = EnumUtil.GetOneRandom<GamingPlatformDAO.GamingPlatform>();
                        }
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("game_name", GamingGameLibraryDAO.getRandomName((int)ggg));
                        dict.Add("console_name", GamingGameLibraryDAO.getConsoleModel(GamingPlatformDAO.GetConsoleEnumName((int)gp)));
                        dict.Add("console_brand", GamingGameLibraryDAO.getConsoleBrand(GamingPlatformDAO.GetConsoleEnumName((int)gp)));
                        dict.Add("genre_name", GamingGameLibraryDAO.getGenreName(ggg));
                        // The dictionary carries all four placeholders, so whichever key from
                        // posible_comments_gaming is picked finds its values. The suffix is 1 or
                        // 2.
                        message = LocaleManager.getLiteral(posible_comments_gaming[UnityEngine.Random.Range(0, posible_comments_gaming.Length)] + UnityEngine.Random.Range(1, 3), dict);
                    }
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_gaming_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.MusicChannel:
                if (talkAdequation > 0)
                {
                    // Music channels get song or instrument comments, half the time each. Other
                    // channels get a random music key filled with a random song name and
                    // instrument, suffix 1 to 3.
                    if (_channelType == ChannelDAO.ChannelType.Music)
                    {
                        float r = UnityEngine.Random.Range(0.0f, 1.0f);
                        if (r <= 0.5f)
                        {
                            message = GetMessageNPCSong(_channelType, subject, yc, date);
                        }
                        else
                        {
                            message = GetMessageNPCInstrument(_channelType, subject, yc, date);
                        }
                    }
                    else
                    {
                        MusicLibraryDAO.MusicSongGenre msg = EnumUtil.GetOneRandom<MusicLibraryDAO.MusicSongGenre>();
                        InstrumentDAO.Instrument inst = EnumUtil.GetOneRandom<InstrumentDAO.Instrument>();
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("song_name", MusicLibraryDAO.getRandomName((int)msg));
                        dict.Add("instrument_name", InstrumentDAO.GetInstrumentName(inst));
                        string key = posible_comments_music[UnityEngine.Random.Range(0, posible_comments_music.Length)];
                        message = LocaleManager.getLiteral(key + UnityEngine.Random.Range(1, 4), dict);
                    }
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_music_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.CookingChannel:
                if (talkAdequation > 0)
                {
                    // Positive cooking replies split 40/30/30 between good recipes, bad recipes
                    // and banal utensils: r <= 0.4, r <= 0.7, then the rest.
                    float r = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(r <= 0.4f)
                    {
                        message = LocaleManager.getLiteral("social_comment_recipes_good_" + UnityEngine.Random.Range(1, 4));
                    }
                    else if(r <= 0.7f)
                    {
                        message = LocaleManager.getLiteral("social_comment_recipes_bad_" + UnityEngine.Random.Range(1, 4));
                    }
                    else
                    {
                        message = LocaleManager.getLiteral("social_comment_utensils_banal_" + UnityEngine.Random.Range(1, 4));
                    }
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_cooking_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.FashionChannel:
                if (talkAdequation > 0)
                {
                    // Same 40/30/30 split for fashion. The negative reply uses the same
                    // social_comment_fashion_bad_ keys as the middle band.
                    float r = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (r <= 0.4f)
                    {
                        message = LocaleManager.getLiteral("social_comment_fashion_good_" + UnityEngine.Random.Range(1, 4));
                    }
                    else if (r <= 0.7f)
                    {
                        message = LocaleManager.getLiteral("social_comment_fashion_bad_" + UnityEngine.Random.Range(1, 4));
                    }
                    else
                    {
                        message = LocaleManager.getLiteral("social_comment_clothes_banal_" + UnityEngine.Random.Range(1, 4));
                    }
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_fashion_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Channel:
                if(talkAdequation > 0)
                {
                    message = GetMessageNPCChannel(_channelType, subject, yc);
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_channel_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Courses:

                if (talkAdequation > 0)
                {
                    // Courses start from a bad line and switch to a good one naming the course
                    // when the engine has courses and one is returned. The title key is
                    // curso_titulo_ plus Type + 1, so Type 0 reads curso_titulo_1.
                    message = LocaleManager.getLiteral("social_comment_course_bad_" + UnityEngine.Random.Range(1, 4));

                    if (Game.instance.GetEngine().courses != null)
                    {
                        DAO.Course oCourse = Game.instance.GetEngine().courses.GetRandomCourse();

                        if (oCourse != null)
                        {
                            string clevel = LocaleManager.getLiteral("curso_titulo_" + (oCourse.Type + 1));
                            message = LocaleManager.getLiteral("social_comment_course_good_" + UnityEngine.Random.Range(1, 4), "name_course", clevel);
                        }
                    }
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_course_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Fame:
                if (talkAdequation > 0)
                {
                    message = LocaleManager.getLiteral("social_comment_fama_good_" + UnityEngine.Random.Range(1, 4));
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_fama_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Party:
                // The party name is the localized name of the youtuber's future party, or empty
                // when none is returned.
                DAO.Event party = Game.instance.GetEngine().youtuber.GetFutureParty();
                string namep = string.Empty;
                if (party != null)
                {
                    namep = LocaleManager.getLiteral(party.Name);
                }

                if (talkAdequation > 0)
                {
                    message = LocaleManager.getLiteral("social_comment_fiesta_good_" + UnityEngine.Random.Range(1, 4), "name_party", namep);
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_fiesta_bad_" + UnityEngine.Random.Range(1, 4), "name_party", namep);
                }
                break;
            case PlayerTalkState.ETalkSubject.People:
                if (talkAdequation > 0)
                {
                    message = LocaleManager.getLiteral("social_comment_gente_good_" + UnityEngine.Random.Range(1, 4));
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_gente_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Dating:
                if (talkAdequation > 0)
                {
                    message = LocaleManager.getLiteral("social_comment_citas_good_" + UnityEngine.Random.Range(1, 4));
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_citas_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Money:
                if (talkAdequation > 0)
                {
                    message = LocaleManager.getLiteral("social_comment_dinero_good_" + UnityEngine.Random.Range(1, 4));
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_dinero_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Movies:
                // The film name also comes from GetFutureParty, localized, or is empty when that
                // returns null.
                DAO.Event dao = Game.instance.GetEngine().youtuber.GetFutureParty();
                string namee = string.Empty;
                if (dao != null)
                {
                    namee = LocaleManager.getLiteral(dao.Name);
                }

                if (talkAdequation > 0)
                {
                    message = LocaleManager.getLiteral("social_comment_cine_good_" + UnityEngine.Random.Range(1, 4), "name_film", namee);
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_cine_bad_" + UnityEngine.Random.Range(1, 4), "name_film", namee);
                }
                break;
            case PlayerTalkState.ETalkSubject.Arrou:
                if (talkAdequation > 0)
                {
                    // Good Arrou comments have six variants (suffix 1 to 6); bad ones have three.
                    message = LocaleManager.getLiteral("social_comment_arrou_good_" + UnityEngine.Random.Range(1, 7));
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_arrou_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
            case PlayerTalkState.ETalkSubject.Yatch:
                if (talkAdequation > 0)
                {
                    message = LocaleManager.getLiteral("social_comment_yate_good_" + UnityEngine.Random.Range(1, 7));
                }
                else
                {
                    message = LocaleManager.getLiteral("social_comment_yate_bad_" + UnityEngine.Random.Range(1, 4));
                }
                break;
        }

		return message;
	}

	public void RechargeFriends()
	{
        // Rebuilds friendList from the saved follower rows of the current savegame. The list is
        // cleared after the query and before adding, null rows are skipped, and Youtuber_id is
        // cast to int for each SocialNetworkFriend.
        DAO.Social_network_friends fdao = new DAO.Social_network_friends();
        fdao.FillData((DAO.Social_network_friend o) => { return o.Id_savegame == Engine.GetSavegame(); });

        friendList.Clear();
		foreach(DAO.Social_network_friend pair in fdao){
			if(pair == null){
				continue;
			}
			SocialNetworkFriend snf = new SocialNetworkFriend((int)pair.Youtuber_id);
			friendList.Add(snf);
		}
	}

	public void RechargeMessages(YoutubersEnums.Socialmedia_Type filter){
		// Replaces social_networksDAO with a newly loaded feed, newest Date first, passing MaxRows
		// to FillData. Callers still holding the previous collection keep the old object.
		social_networksDAO = new DAO.Social_networks();

        List<long> fids = new List<long>();
        foreach (SocialNetworkFriend fr in friendList)
        {
            if (fr == null || fr.youtuber == null)
            {
                continue;
            }
            fids.Add(fr.youtuber.GetID());
        }

        fids.Add(Game.instance.GetEngine().youtuber.GetID());

        // The all filter loads every post of the savegame; any other filter keeps only posts whose
        // Type equals the filter's value.
        if (filter == YoutubersEnums.Socialmedia_Type.all)
        {
            social_networksDAO.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame(); },
                                        (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Date.CompareTo(p1.Date); }, MaxRows);
        }
        else
        {
            social_networksDAO.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame() && o.Type == (int)filter; },
                                        (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Date.CompareTo(p1.Date); }, MaxRows);
        }
    }

    public void RechargeFriendMessages(YoutubersEnums.Socialmedia_Type filter)
    {
        // Loads the feed by author: posts by youtubers in friendList (entries without a youtuber
        // skipped) or by the first player's youtuberID, newest first.
        social_networksDAO = new DAO.Social_networks();

        List<long> fids = new List<long>();
        foreach(SocialNetworkFriend fr in friendList)
        {
            if (fr == null || fr.youtuber == null)
            {
                continue;
            }
            fids.Add(fr.youtuber.GetID());
        }

        social_networksDAO.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame()
                                                                       && (fids.Contains(o.Youtuber_id) || o.Youtuber_id == Game.instance.player[0].youtuberID); },
                                    (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Date.CompareTo(p1.Date); }, MaxRows);
    }

    public Social_networks GetMessages(YoutubersEnums.Socialmedia_Type filter)
	{
        // Storing the filter in the static currentfilter makes later refreshes from CreateNewRow
        // and CreateNewRowCompany reload with the same filter.
        currentfilter = filter;
        RechargeMessages(filter);
        return social_networksDAO;
	}

    public Social_networks GetFriendMessages(YoutubersEnums.Socialmedia_Type filter)
    {
        // This also stores the filter, but refreshes after a new post go through RechargeMessages,
        // so the cached feed then switches to the type-filtered query.
        currentfilter = filter;
        RechargeFriendMessages(filter);
        return social_networksDAO;
    }

    public int GetMyMessagesCount()
	{
		// Goes through GetMessages, so it also sets currentfilter to own and replaces the cached
		// feed. It then counts the player's own posts without a Photo_id among the rows that
		// reload returned.
		List<DAO.Social_network> messages = GetMessages (YoutubersEnums.Socialmedia_Type.own).FindAll (m => m.Youtuber_id == Engine.Get ().youtuber.GetID () && string.IsNullOrEmpty(m.Photo_id));
		return messages.Count;
	}

	public int GetMySelfiesCount()
	{
		// Same as GetMyMessagesCount but counting posts with a Photo_id, which CreateNewRow sets
		// only when an image is attached.
		List<DAO.Social_network> messages = GetMessages (YoutubersEnums.Socialmedia_Type.own).FindAll (m => m.Youtuber_id == Engine.Get ().youtuber.GetID () && !string.IsNullOrEmpty(m.Photo_id));
		return messages.Count;
	}

	/// <summary>
	/// Saves a post authored by a youtuber, caches its image when given, refreshes the feed and
	/// notifies the tutorial, narrative and engine, then returns the saved row.
	/// </summary>
	public Social_network CreateNewRow(int youtuberID, string message, Sprite image, long weigth, YoutubersEnums.Socialmedia_Type stype){

		// Must run before Save: CheckSocialLifeIncrease measures the gap since the player's newest
		// saved post, which after Save would be this one.
		CheckSocialLifeIncrease (youtuberID);

		DAO.Social_network sn = new Social_network ();
		sn.Id_savegame = Engine.GetSavegame();
		sn.Youtuber_id = youtuberID;
		sn.Message = message;
		sn.Type = (int)stype;
		sn.Weight = weigth;
		// Date is the engine's fractional current_day, the same value Exist and
		// CheckSocialLifeIncrease compare against.
		sn.Date = Engine.Get ().current_day;

		if(image != null)
		{
			// Photo_id combines the local time text, savegame id and youtuber id. It is set before
			// Save so it is stored with the row, and it marks the post as a selfie for
			// GetMySelfiesCount.
			sn.Photo_id = System.DateTime.UtcNow.ToLocalTime().ToString () + "_" + Engine.GetSavegame () + "_" + youtuberID;
		}

		sn.Save ();

		if(image != null)
		{
			// The cache key appends sn.Id, read after Save, and the whole day; for example,
			// Photo_id P with Id 45 and Date 7.6 gives P457.
			FileCacheManager.SetPhoto ("social", sn.Photo_id + sn.Id + (int)Mathf.Floor(sn.Date) , image.texture, true);
		}

        RechargeMessages(currentfilter);
        // Only the player's own posts advance the tutorial and narrative. With an image the post
        // counts as a selfie and cancels the Selfie post-tutorial; without one it counts as a
        // plain message.
        if (youtuberID == Game.instance.GetEngine().youtuber.GetID())
        {
            if (image != null)
            {
                Engine.Get ().tutorial.CancelPostTutorial (TutorialManager.PostTutorial.Selfie);
                Engine.Get().narrativa.OnSelfieMade();
            }
            else
            {
                Engine.Get().narrativa.OnSocialMediaMyMessage();
            }
        }

		// Fires for every saved post, player or NPC, after the feed refresh.
		Engine.Get ().TriggerEventSocialNetworkPost ((int)sn.Id);

		return sn;
	}

	/// <summary>
	/// Builds a company-authored post with Youtuber_id left unset and saves it only when Exist
	/// finds no match, returning null for a duplicate. Defaults are weight 0 and type Unknown.
	/// Company posts get no social life change and no tutorial or narrative hooks.
	/// </summary>
	public Social_network CreateNewRowCompany(long companyID, string message, Sprite image, long weigth = 0, YoutubersEnums.Socialmedia_Type stype = YoutubersEnums.Socialmedia_Type.Unknown){

		DAO.Social_network sn = new Social_network ();
		sn.Id_savegame = Engine.GetSavegame ();
		sn.Company_id = companyID;
		sn.Message = message;
		sn.Type = (int)stype;
		sn.Weight = weigth;
		sn.Date = Game.instance.GetEngine().current_day;
		if (!Exist (sn)) {
			sn.Save ();

			RechargeMessages (currentfilter);

			return sn;
		}
		return null;
	}

	public bool Exist(Social_network newMes){
		Social_networks mess = new Social_networks ();
        // Compares against the savegame's brand posts from the last seven days; a match needs the
        // same Date, Message and Company_id. Date is a fractional day, so two identical posts made
        // at current_day 12.5 match, but posts at 12.5 and 12.75 do not. Posts of other types
        // never match, so company posts with the default Unknown type are not screened.
        mess.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame() && o.Date > Engine.Get().current_day - 7 && o.Type == (long)YoutubersEnums.Socialmedia_Type.brand; }, (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Weight.CompareTo(p1.Weight); });
		foreach (Social_network sn in mess) {
			if (newMes.Date == sn.Date && newMes.Message == sn.Message && newMes.Company_id == sn.Company_id) {
				return true;
			}
		}
		return false;
	}

	public void CheckSocialLifeIncrease(int youtuberID)
	{
		// Only the player's own posts raise social life.
		if (youtuberID != Game.instance.GetEngine ().youtuber.GetID ()) {
			return;
		}

		// The raise starts at 20 and shrinks when the previous post is recent. With t = days since
		// that post minus 0.5, any t below 1.5 removes (1.5 - t) * 20. A post 3 days ago gives t
		// 2.5 and the full 20; 1.5 days gives t 1.0 and 10; 1 day or less gives 0 or less and no
		// raise. Without an earlier post the full 20 applies.
		float decrease = 20;

		Social_networks networks = new Social_networks ();
        // Sorting by highest Id first gives the player's most recently saved post.
        networks.FillData((DAO.Social_network o) => { return o.Id_savegame == Engine.GetSavegame() && o.Youtuber_id == youtuberID; }, (DAO.Social_network p1, DAO.Social_network p2) => { return p2.Id.CompareTo(p1.Id); }, 1);

		if (networks.Count > 0) {
			float timePassed = Game.instance.GetEngine().current_day - networks [0].Date;
			timePassed -= 0.5f;
			if (timePassed < 1.5f) {
				decrease -= (1.5f - timePassed) * decrease;
			}
		}

		if (decrease > 0) {
			Game.instance.GetEngine ().youtuber.socialLifeIncrease (decrease);
		}
	}

	//Follower
	public bool IsFollower(int youtuberID) {
		// Linear search by youtuber id. Every friendList entry must have a youtuber, since GetID
		// is called on each one.
		SocialNetworkFriend f = friendList.Find (fr => fr.youtuber.GetID () == youtuberID);
		return f != null;
	}

	public void CreateNewFollower(int youtuberID){

		// Duplicate follows are ignored. Otherwise the follower row is saved and friendList
		// updated together, so no RechargeFriends call is needed.
		if (IsFollower (youtuberID))
        {
			return;
		}

		DAO.Social_network_friend sn = new DAO.Social_network_friend ();
		sn.Id_savegame = Engine.GetSavegame();
		sn.Youtuber_id = youtuberID;
		sn.Save ();
		SocialNetworkFriend newSF = new SocialNetworkFriend (youtuberID);
		friendList.Add (newSF);
	}

	public void UnFollowFB(int youtuberID){
        // Deletes this youtuber's stored Social_network rows in the current savegame, then drops
        // matching entries from friendList by the same id.
        DAO.DAOExcel.Social_network.DeleteData((DAO.Social_network sfr) => { return sfr.Id_savegame == Engine.GetSavegame() && sfr.Youtuber_id == youtuberID; });
        friendList.RemoveAll(sf => sf.youtuber.GetID() == youtuberID);
	}

	public SocialNetworkFriend GetFollower(int yID){
		// The player's own id returns a new SocialNetworkFriend that is not added to friendList.
		// Other ids return the list entry, or null when that youtuber is not followed.
		if (yID == Game.instance.GetEngine ().youtuber.GetID ()) {
			return new SocialNetworkFriend (yID);
		}
		foreach(SocialNetworkFriend sf in friendList){
			if(sf.youtuber.GetID() == yID){
				return sf;
			}
		}
		return null;
	}

	/// <summary>
	/// Public list of followed youtubers. The influencer, fan and lore posts pick a random author
	/// from it, and RechargeFriendMessages queries by its ids.
	/// </summary>
	public List<SocialNetworkFriend> friendList;
	private Dictionary<string, Sprite> photoCache;

	/// <summary>
	/// Last loaded feed, replaced by a new collection on every reload.
	/// </summary>
	private DAO.Social_networks social_networksDAO;
	/// <summary>
	/// Set by SetNextTimeFeed, in current_day units.
	/// </summary>
	float nextTimeFeed;

    //Arrays de comentarios de gaming
    //gaming
    private static string[] posible_comments_gaming = {"social_comment_gamingplatform_new_",
                                                        "social_comment_gamingplatform_old_",
                                                        "social_comment_gamingplatform_future_",
                                                        "social_comment_gamingplatform_flop_",
                                                        "social_comment_gamingplatform_topseller_",
                                                        "social_comment_gamingplatform_banal_",
                                                        "social_comment_games_futurehype_",
                                                        "social_comment_games_badhype_",
                                                        "social_comment_games_badtrending_",
                                                        "social_comment_games_goodtrending_",
                                                        "social_comment_games_badgames_",
                                                        "social_comment_games_banal_"};

    //music
    private static string[] posible_comments_music = {"social_comment_songs_badtrending_",
                                                        "social_comment_songs_goodtrending_",
                                                        "social_comment_songs_badsongs_",
                                                        "social_comment_instrument_banal_"};

    /// <summary>
    /// Static, so it is shared by every SocialNetworkDAO. It starts as all and changes whenever
    /// GetMessages or GetFriendMessages is called.
    /// </summary>
    private static YoutubersEnums.Socialmedia_Type currentfilter = YoutubersEnums.Socialmedia_Type.all;
}
