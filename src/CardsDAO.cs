/// <summary>
/// Manages a game's action cards and situation cards: it draws random cards for a part of a video,
/// records which situations have been discovered, awards owned cards to a savegame, keeps the
/// number of active cards in each deck section within bounds, and sums values over cards. Every
/// query builds a DAO collection from a predicate, and most of them accept cards whose Channel_type
/// is -1 or matches Engine.GetChannelType(). Two pieces of static state are shared. cards_unread
/// follows savegameData.Cards_awarded, which rewardNewCardIfAvailable raises and rewardCard lowers.
/// actionCardsOwneds must be filled by InitializeOwneds before GetIfCardOwned or GetIfCardOwnedID
/// are called.
/// </summary>
public class CardsDAO
{
	public class SituationModifier{
		public long skill;
		public long value;
		public string operation ;
		public SituationModifier()
		{
			skill = 0;
			value=0;
			operation=string.Empty;
		}
		/// <summary>
		/// Copies skill, value and operation from situation slot 1, 2 or 3. Any other modifier
		/// leaves the fields as they were, which is the constructor's 0, 0 and empty string on a
		/// fresh instance.
		/// </summary>
		public void setSituationModifierValues(DAO.Situation_card situation, int modifier)
		{
			if(modifier == 1)
			{
				skill = situation.Skill1_improve;
				value=situation.Skill1_value;
				operation=situation.Skill1_operation;
			}else
				if(modifier == 2)
			{
					skill = situation.Skill2_improve;
					value=situation.Skill2_value;
					operation=situation.Skill2_operation;
			}else
				if(modifier == 3)
				{
					skill = situation.Skill3_improve;
					value=situation.Skill3_value;
					operation=situation.Skill3_operation;
				}
			// Normalises the operation text to one symbol. Both "*" and "x" count as
			// multiplication, and "x" is tested before "+" and "-".
			if(operation.Contains("*") || operation.Contains("x"))operation = "x";
			else if(operation.Contains("+"))operation = "+";
			else if(operation.Contains("-"))operation = "-";
			else{
				operation="x";
				value=1;
			}
			//NO SABEMOS PORQUE LOS OPERANDOS ESTÁN A VECES BIEN Y OTROS NO ASIQUE LO PONQEMOS ASI
			operation="+";
			value=1;
		}
		/// <summary>
		/// Applies the stored operation to original_value. For example, operation "+" with value 1
		/// turns 10 into 11, and operation "x" with value 3 turns 10 into 30. Any other operation
		/// string returns the input unchanged.
		/// </summary>
		public long CalculateSkillModified(long original_value)
		{
			if(operation=="+"){return original_value+value;}
			if(operation=="-"){return original_value-value;}
			if(operation=="x"){return original_value*value;}
			return original_value;
		}
	}

    //section criteria
    public const int PERC_UP_TO_FRIEND = 20;
    public const int PERC_UP_TO_MORE_THAN_FIENDS = 40;
    public const int PERC_UP_TO_COLABORATOR = 80;
    public const int PERC_UP_TO_DATING = 60;
    public const int PERC_UP_TO_ENGAGED = 100;

    //card section
    public enum CardSection
    {
        Start = 1,
        Transition = 2,
        MidVideo = 3,
        EndVideo = 4,
        Tutorial = 5
    }

    //card specific section
    public const int PERC_STUDY = 25;
    public const int PERC_WORK = 30;
    public const int PERC_ORDER = 40;
    public const int PERC_COURSE = 100;
    public const int PERC_IDEA_SHOP = 100;
    public const int PERC_VIDEO_RECORD= 60;



    /// <summary>
    /// Lower and upper bounds on active cards for deck sections 1 to 4, indexed by section minus
    /// one. checkActiveCards enforces them.
    /// </summary>
    public static int[] MIN_CARDS_DECK = { 1, 5, 5, 1 };
    public static int[] MAX_CARDS_DECK = { 4, 8, 8, 4 };
    private static DAO.Action_cards actionCards;
    private static DAO.Action_card_owneds actionCardsOwneds;

    public static string GetSituationName(long id_situation) 
    {
        // Builds the localization key from the id. For example, id 7 looks up "situation_card_7".
        return LocaleManager.getLiteral("situation_card_"+id_situation);
    }

    public static string GetCardName(long id_situation) 
    {
        // Builds the localization key the same way with the "action_card_" prefix, so id 7 looks
        // up "action_card_7".
        return LocaleManager.getLiteral("action_card_"+id_situation);
    }

    /// <summary>
    /// Picks one random situation card matching video type (0 means any), section, user level,
    /// channel and channel filter, skipping ids already used. When none match it retries in
    /// MidVideo; after the first retry the exclusion list is dropped so a repeat is allowed, and
    /// null is returned when even that finds none.
    /// </summary>
    public static DAO.Situation_card ChooseSituationCard(long video_type, long user_level, ChannelDAO.ChannelType channel, CardSection section, int channel_specific_filter, bool first, System.Collections.Generic.List<long> list_already_added){

        DAO.Situation_cards situ = new DAO.Situation_cards();
        // The section number is turned into text because the filter tests it with valueInList
        // against the card's Section field. MidVideo becomes "3".
        string sits = string.Empty + (int)section;
        int ch = (int)channel;
        // For Vlog and Interview videos ch is set to -1, so only situation cards whose Channel is
        // -1 can pass the channel test.
        if(video_type == (int)VideoMaker.VideoType.Vlog || video_type == (int)VideoMaker.VideoType.Interview)ch = -1;
        // A null exclusion list is replaced by an empty one so the Contains call in the predicate
        // still works. The MidVideo retry passes null on purpose to drop the exclusions.
        if(list_already_added == null)
            list_already_added = new System.Collections.Generic.List<long>();

        // Asks FillData for a single result with its flag set to true, and the first entry is used
        // when one is found.
        situ.FillData(
            delegate(DAO.Situation_card o) { return 
                    (o.Video_type == video_type || o.Video_type ==  (int)VideoMaker.VideoType.AllVideoTypes) && 
                    DAO.DAOExcel.valueInList(o.Section,sits)
                    && o.Min_user_level <= user_level
                    && ((o.Channel == -1) || (o.Channel == ch)) &&
                    ((o.Channel_type_filter == 0) || (o.Channel_type_filter == channel_specific_filter)) &&
                    !list_already_added.Contains(o.Id);
            }
            ,null,1,true
        );
            
        if(situ.Count > 0){
            return situ[0];    
        }
        else //aplicar filtro de canal
        {
            // If MidVideo itself yields nothing even without exclusions, there is nothing left to
            // drop and null is returned.
            if(first)
                return ChooseSituationCard(video_type,user_level, channel, CardSection.MidVideo,channel_specific_filter,false,list_already_added);
            else if(list_already_added.Count > 0)
                return ChooseSituationCard(video_type,user_level, channel, CardSection.MidVideo,channel_specific_filter,false,null);
            return null;
        }

    }


    /// <summary>
    /// Returns true when at least one discovery record exists with this situation id.
    /// </summary>
    public static bool isSituationDiscovered(long id_sit){

        DAO.Situation_card_discoverys sits = new DAO.Situation_card_discoverys();
        sits.FillData(delegate(DAO.Situation_card_discovery o) { return o.Id == id_sit; },null, -1,false);
        if(sits.Count == 0){
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes a discovery record only when none exists yet, so repeated calls keep one record per
    /// situation id.
    /// </summary>
    public static void discoverSituation(long id_sit){
        if(!isSituationDiscovered(id_sit)){
            DAO.Situation_card_discovery dis = new DAO.Situation_card_discovery();
            dis.Id = id_sit;
            dis.Save();
        }
    }


    /*obtiene una carta de acciñon que el jugador tiene, aleatoriamente de una sección (seccioón es momento en el que
      se puede usar la carta dentro de un video
     */
    public static DAO.Action_card getRandomOwnedCard(CardSection section, long id_savegame, ChannelDAO.ChannelType channelType, long level, System.Collections.Generic.List<long> list_already_added, System.Collections.Generic.List<long> alredy_used){

        // Merges both exclusion lists into nueva, and either list may be null. Ids already placed
        // in the video and ids already used are skipped alike.
        System.Collections.Generic.List<long> nueva = new System.Collections.Generic.List<long>();
        if(list_already_added != null)foreach (int i in list_already_added)
            {
                nueva.Add(i);
            }
        
        if(alredy_used != null)foreach(int i in alredy_used){
                nueva.Add(i);
            }
        // Gathers the card ids this savegame owns. Only owned cards of the requested section and
        // channel can be drawn, and null is returned when none remain.
        DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
        cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == id_savegame; } );

        System.Collections.Generic.List<long> ocards_ids = new System.Collections.Generic.List<long>();
        foreach(DAO.Action_card_owned card in cardsOwned){
            ocards_ids.Add(card.Id_card);
        }

        DAO.Action_cards cards = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return ocards_ids.Contains(o.Id) && (o.Channel_type == -1 || o.Channel_type  == (int)channelType)&& o.Section == (int)section && !nueva.Contains(o.Id); } ,null,1,true);
        if(cards.Count > 0){
            return cards[0];
        }

         return null;

    }
    /// <summary>
    /// Unlike getRandomOwnedCard, this draws from every card up to the given level whether owned or
    /// not. Both lists must be non-null because they are iterated without a check.
    /// </summary>
    public static DAO.Action_card getRandomFriendCard(CardSection section, long id_savegame, ChannelDAO.ChannelType channelType, long level, System.Collections.Generic.List<long> list_already_added, System.Collections.Generic.List<long> alredy_used){
       
        System.Collections.Generic.List<long> nueva = new System.Collections.Generic.List<long>();
        foreach (int i in list_already_added)
            nueva.Add(i);
        foreach(int i in alredy_used)
            nueva.Add(i);

        DAO.Action_cards cards = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return o.Min_level <= level && (o.Channel_type == (int)channelType||o.Channel_type == -1) && o.Section == (int)section  && !nueva.Contains(o.Id) ;  } ,null,1,true);

        if(cards.Count > 0){
            return cards[0];
        }
        
        return null;

    }
        

    // la posibilidad de conseguir nueva carta hay que determinarla fuera de aquí
    public static void rewardNewCardIfAvailable(long id_savegame, long level, int probabilty, string key_position){

        // When the PlayerPrefs entry under key_position is anything other than 1, as on first use,
        // this call sets prob to 0 so the draw always passes.
        bool start_sequency = false;
        //significa que es el ppirmer logro es decir, en la posición 1 hay que darle si o si una carta, resetamos a 0
        if(PlayerPrefsCustom.GetInt(key_position,0) != 1){
            start_sequency = true;
        }

        // Range over integers gives 0 to 99, and the test below is inclusive. A probabilty of 20
        // therefore passes for 21 of the 100 values.
        int prob   = UnityEngine.Random.Range(0,100);

        if(start_sequency){
            prob = 0;
        }

        if(prob <= probabilty)
        {

            //CARDS ID OF SAVEGAME
            DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
            cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == id_savegame; } ); 
            //PARA  QUE HACER TODO ESTO ES MEJOR HACER JOIN cardsOwned 
            //PERO YA SE USÓ ANTES EL OTRO METODO POR VAGUERIA
            System.Collections.Generic.List<long> ocards_ids = new System.Collections.Generic.List<long>();
            foreach(DAO.Action_card_owned card in cardsOwned){
                ocards_ids.Add(card.Id_card);
            }
        

            DAO.Action_cards cards = new DAO.Action_cards();
            // Checks that the savegame still has at least one unowned card at or below the level
            // for the current channel.
            cards.FillData(delegate(DAO.Action_card o) { return o.Min_level <= level && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()) && !ocards_ids.Contains(o.Id); } ,null,1,true);
            
            if(cards.Count > 0){

                // No owned card is created here. The award is only counted in Cards_awarded and
                // cards_unread, and rewardCard with hasAdvise later lowers the count.
                Engine.Get().savegameData.Cards_awarded++;
                Engine.Get().save();

                cards_unread++;

            }
        }
        // Set whether or not a card was available, so only the first call for a key is guaranteed
        // to pass the draw.
        PlayerPrefsCustom.SetInt(key_position,1);
    }

    /// <summary>
    /// Returns up to num cards the savegame does not own yet, limited by level and the current
    /// channel. The result may be empty.
    /// </summary>
    public static DAO.Action_cards getNewCardsIfAvailable(long id_savegame, long level, int num){

        //CARDS ID OF SAVEGAME
        DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
        cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == id_savegame; } ); 
        //PARA  QUE HACER TODO ESTO ES MEJOR HACER JOIN cardsOwned 
        //PERO YA SE USÓ ANTES EL OTRO METODO POR VAGUERIA
        System.Collections.Generic.List<long> ocards_ids = cardsOwned.ConvertAll(input => input.Id_card) ;
      
        DAO.Action_cards cards = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return o.Min_level <= level && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()) && !ocards_ids.Contains(o.Id); } ,null,num,true);
    
        return cards;
    }

    public static void createDefaultCards(ChannelDAO.ChannelType channelType, long id_savegame){

        UnityEngine.Debug.Log("create Default cards **************************");
            DAO.Action_cards cards  = new DAO.Action_cards();
            // The level test Min_level < 2 selects starter cards. Each one is granted already read
            // and already active, so it takes no part in the award count.
            cards.FillData(delegate(DAO.Action_card o) { return o.Min_level < 2 && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType());} ,null,-1,false);

            foreach (DAO.Action_card card in cards) {
                rewardCard(id_savegame,card.Id,false,true);
            }
    }
		
    /// <summary>
    /// Flags the owned card as read and saves it, which drops it from GetUnreadCards.
    /// </summary>
    public static void markCardAsRead(DAO.Action_card_owned owned)
    {
        owned.Card_read = 1;
        owned.Save();
    }

    // deja el mazo segun la logica del juego si hay mas o menos cartas de las necesarias rellena o quita aleatoriamente
    public static void checkActiveCards()
    {
        long idSavegame = Engine.GetSavegame();

        // Handles sections 1 to 4 through index i. For example, section 2 with 3 active cards is
        // below its minimum of 5, so 2 cards are switched on. Section 1 with 6 active cards is
        // above its maximum of 4, so 2 are switched off.
        for (int i = 0; i < 4; i++)
        {
            // The count covers the active owned cards of the section for the current savegame.
            int numActiveCards = CardsDAO.GetNumCardsActiveSection(i + 1, idSavegame);

            if (numActiveCards < CardsDAO.MIN_CARDS_DECK[i])
            {
                CardsDAO.changeActiveRandomCardsSection(1, i + 1, CardsDAO.MIN_CARDS_DECK[i] - numActiveCards, idSavegame);

            }
            else if (numActiveCards > CardsDAO.MAX_CARDS_DECK[i])
            {
                CardsDAO.changeActiveRandomCardsSection(0, i + 1, numActiveCards - CardsDAO.MAX_CARDS_DECK[i], idSavegame);
            }
        }
    }

    /// <summary>
    /// newactive 1 switches up to num inactive owned cards of the section on, 0 switches active
    /// ones off. The query matches Active against 1 - newactive within the savegame, and fewer
    /// than num may be found.
    /// </summary>
    private static void changeActiveRandomCardsSection(int newactive, int section, int num, long id_savegame)
    {
        // This id list covers every card of the section without a channel filter, whereas the
        // counts in checkActiveCards are limited to the current channel.
        System.Collections.Generic.List<long> cardids = DAO.DAOExcel.Action_card.GetIdsList(delegate(DAO.Action_card o) { return o.Section == section; });

        System.Collections.Generic.List<DAO.Action_card_owned> cards0 = DAO.DAOExcel.Action_card_owned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == id_savegame && cardids.Contains(o.Id_card) && o.Active == 1 -newactive; } , null, num, true);
        System.Collections.Generic.List<long> choosenCardsIds = new System.Collections.Generic.List<long>();


        foreach(DAO.Action_card_owned co in cards0){
            choosenCardsIds.Add(co.Id);
        }

        // Sets Active on exactly the owned rows picked above, found by their owned-row Id.
        DAO.DAOExcel.Action_card_owned.UpdateData(delegate(DAO.Action_card_owned o) { o.Active = newactive;} , delegate(DAO.Action_card_owned o) { return choosenCardsIds.Contains(o.Id);} );
     }
		
		
	/// <summary>
	/// Creates an owned row only when the card is not yet owned, so repeated rewards of the same
	/// card do nothing. Advised cards start unread, and others start read.
	/// </summary>
	public static void rewardCard(long id_savegame, long id_card, bool hasAdvise, bool createActive=false)
	{
            DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
            cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == Engine.GetSavegame() && o.Id_card == id_card ; }); 
            //PARA  QUE HACER TODO ESTO ES MEJOR HACER JOIN cardsOwned 
            //PERO YA SE USÓ ANTES EL OTRO METODO POR VAGUERIA
            if(cardsOwned.Count == 0 ){
                DAO.Action_card_owned card = new DAO.Action_card_owned();
                card.Id_card = id_card;
                card.Id_savegame = id_savegame;
                card.Card_read = hasAdvise?0:1;
                card.Active = createActive?1:0;
                card.Save();

                // Runs after each new row so the achievement can unlock as soon as the last card
                // is owned.
                checkFullCardsAchievement();

                if(hasAdvise)
                {
                    // Takes one pending award back, keeps the count from going below zero, saves
                    // it, and copies it into cards_unread.
                    Engine.Get().savegameData.Cards_awarded--;
                    if(Engine.Get().savegameData.Cards_awarded < 0)
                        Engine.Get().savegameData.Cards_awarded = 0;
                    Engine.Get().save();
                    cards_unread = (int)Engine.Get().savegameData.Cards_awarded;
                }

            }

	}

    /// <summary>
    /// Unlocks the full-collection achievement when no card of the current channel remains unowned
    /// by the current savegame.
    /// </summary>
    public static void checkFullCardsAchievement()
    {
        DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
        cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == Engine.GetSavegame(); } );

        System.Collections.Generic.List<long> ocards_ids = new System.Collections.Generic.List<long>();

        foreach (DAO.Action_card_owned card in cardsOwned)
        {
            ocards_ids.Add(card.Id_card);

        }
        DAO.Action_cards cards = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return !ocards_ids.Contains(o.Id)  && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType());} );

        if (cards.Count == 0)
        {
            UnityEngine.Debug.Log("UNLOCK FULL CARDS");
            Logros.Unlock(Logros.LogroID.ACH_FULL_CARDS);
        }
    }

    public static DAO.Action_cards InitializeCards ()
    {
        // Caches all cards of the current channel in the static field. They are ordered by Section
        // and then by Min_level within a section.
        actionCards  = new DAO.Action_cards();
        actionCards.FillData(delegate(DAO.Action_card o) { return (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()); }, delegate(DAO.Action_card x, DAO.Action_card y) { // Comparación acumulativa entre atributos para habilitar sort diferencial
            int comp = x.Section.CompareTo(y.Section);
            if (comp != 0) return comp;

            int aux_comp = x.Min_level.CompareTo(y.Min_level);
            return aux_comp;}
        );

        return actionCards;
    }

    //permite saber el numero de cartas que se ganan hasta un defeterminado nivel
    public static int GetNumCardsOnLevel(int level)
    {
        // Counts the current channel's cards whose Min_level is at or below the given level.
        DAO.Action_cards cards  = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return o.Min_level <= level && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()); });

        return cards.Count;
    }

    /// <summary>
    /// Counts the current savegame's active owned rows whose card belongs to the current channel.
    /// </summary>
    public static int GetNumCardsActive()
    {
        DAO.Action_cards cards  = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()); });

        System.Collections.Generic.List<long> acards_ids = new System.Collections.Generic.List<long>();
        foreach(DAO.Action_card card in cards){
            acards_ids.Add(card.Id);
        }

        DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
        cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == Engine.GetSavegame() && acards_ids.Contains(o.Id_card) && o.Active == 1; }) ;
        return cardsOwned.Count;
    }
    public static int GetNumCardsActiveSection(int section, long id_savegame){
        DAO.Action_cards cards  = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return o.Section == section && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()); }) ;

        System.Collections.Generic.List<long> acards_ids = new System.Collections.Generic.List<long>();
        foreach(DAO.Action_card card in cards){
            acards_ids.Add(card.Id);
        }


        DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
        cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == Engine.GetSavegame() && acards_ids.Contains(o.Id_card) && o.Active == 1; }) ;

        return cardsOwned.Count;
    }
    public static long GetCardsActiveEnergyCost()
    {
        //get card ids of savegame
        DAO.Action_card_owneds cardsOwned = new DAO.Action_card_owneds();
        cardsOwned.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1; }) ;

        System.Collections.Generic.List<long> ocards_ids = new System.Collections.Generic.List<long>();
        foreach(DAO.Action_card_owned card in cardsOwned){
            ocards_ids.Add(card.Id_card);
        }


        DAO.Action_cards cards  = new DAO.Action_cards();
        // Sums the energy cost of every active owned card. Duplicated owned rows count
        // once because the sum runs over card definitions.
        cards.FillData(delegate(DAO.Action_card o) { return ocards_ids.Contains(o.Id); });

        long energyCost = 0;
        foreach(DAO.Action_card card in cards){
            energyCost+= card.Energy_cost;
        }

        return energyCost;

    }

    /// <summary>
    /// Unread award counter shared by rewardNewCardIfAvailable, rewardCard and InitUnread, kept in
    /// step with savegameData.Cards_awarded.
    /// </summary>
    public static int cards_unread = 0 ;

    public static void InitUnread()
    {

        // Loads the counter from the savegame and clamps negative values to 0.
        cards_unread = (int)Engine.Get().savegameData.Cards_awarded;
        if(cards_unread < 0)
            cards_unread = 0;
    }

    //cartas activas primero
    public static DAO.Action_card_owneds InitializeOwneds ()
    {
        actionCardsOwneds = new DAO.Action_card_owneds();
        actionCardsOwneds.FillData(delegate(DAO.Action_card_owned o) { return o.Id_savegame == Engine.GetSavegame(); }, delegate(DAO.Action_card_owned p1, DAO.Action_card_owned p2)
        {// Comparación acumulativa entre atributos para habilitar sort diferencial
            // Comparing p2 to p1 sorts in descending order of Active, so active rows come first.
            int comp = p2.Active.CompareTo(p1.Active);
            return comp;
        }

        ); 

        System.Collections.Generic.List<long> ocards_ids = new System.Collections.Generic.List<long>();

        // Deletes every later owned row that repeats a card id, keeping the first one. Because of
        // the sort above, an active row is kept whenever the card has one.
        foreach (DAO.Action_card_owned card in actionCardsOwneds)
        {
            if (ocards_ids.Contains(card.Id_card))
            {
                card.Delete();
            } else
            {
                ocards_ids.Add(card.Id_card);
            }
        }

        return actionCardsOwneds;
    }

    /// <summary>
    /// Returns the current savegame's owned rows still flagged unread. rewardCard creates these
    /// when hasAdvise is true, and markCardAsRead clears them.
    /// </summary>
    public static DAO.Action_card_owneds GetUnreadCards()
    {
        DAO.Action_card_owneds aux = new DAO.Action_card_owneds();

        aux.FillData(delegate(DAO.Action_card_owned o) { return o.Card_read == 0 && o.Id_savegame == Engine.GetSavegame(); }) ;

        return aux;
    }

    public static DAO.Action_card_owned GetIfCardOwned(DAO.Action_card card)
    {
        // Searches the cache filled by InitializeOwneds, so that method must run first. The result
        // is null when the card is not owned.
        DAO.Action_card_owned aux = actionCardsOwneds.Find(a => a.Id_card == card.Id); //if it's not null then it's owned

        return aux;  
    }

    public static DAO.Action_card_owned GetIfCardOwnedID(long id_card)
    {
        DAO.Action_card_owned aux = actionCardsOwneds.Find(a => a.Id_card == id_card); //if it's not null then it's owned

        return aux;
    }

    /// <summary>
    /// Averages Skill_points over the cards available up to the given level and multiplies the
    /// average by clips. For example, cards worth 4 and 6 points with clips 3 give 10 / 2 * 3 = 15.
    /// No eligible cards gives 0.
    /// </summary>
    public static long GetBestSkillScore(int level, int clips)
    {
        DAO.Action_cards cards  = new DAO.Action_cards();
        cards.FillData(delegate(DAO.Action_card o) { return o.Min_level <= level && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType()); }) ;
		long clips_needed = 0 ;
        if (cards.Count > 0)
		{
			foreach (DAO.Action_card card in cards)
			{
				clips_needed+=card.Skill_points;
			}
			// The division and the multiplication are done in float, and the result is rounded
			// before it is cast back to long.
			clips_needed=(long) UnityEngine.Mathf.Round((float)clips_needed / (float)cards.Count * clips );
		}
        return clips_needed;
    }

}
