using DAO;
using System;

/// <summary>
/// Static class used to get info about the concerts
/// </summary>
public static class ConcertDAO
{
    #region Enumerados
    /// <summary>
    /// Enumerados que contiene las marcas posibles del concierto
    /// </summary>
    public enum ConcertMark
    {
        /// <summary>
        /// Grades run from F to SS and their integer values index markMinScores, the subscriber
        /// tables and merchPercentages, so all these arrays must keep eight entries in this order.
        /// </summary>
        F = 0,
        E = 1,
        D = 2,
        C = 3,
        B = 4,
        A = 5,
        S = 6,
        SS = 7
    }
    /// <summary>
    /// Tipos de concierto
    /// </summary>
    public enum ConcertType
    {
        /// <summary>
        /// The ordinal of each type indexes every per-type array below, and it is derived as the
        /// event id minus eventConcert1ID, so small, medium and large must stay consecutive.
        /// </summary>
        small, medium, large
    }
    #endregion
    #region Arrays para valores en funcion del tipo de concierto

    /// <summary>
    /// Numero maximo de miembros en un concierto en funcion del tipo
    /// </summary>
    public static int[] concertMaxMembers = new int[]
    {
       1,2,5
    };

    /// <summary>
    /// Array que contiene todas las fechas en las que te permite crear un concierto
    /// </summary>
    public static int[] concertDatesInWeeks = new int[]
    {
        1,2,3,4,6,8
    };

    /// <summary>
    /// Capacidad de publico maxima de los tipos de concierto
    /// </summary>
    public static int[] concertSalaCapacity = new int[]
    {
        50, 250, 2000
    };

    /// <summary>
    /// Valores utilizados en la formula de subs dependiendo de la sala
    /// </summary>
    public static float[] concertSubsDivider = new float[] { 25000, 800000, 10000000 };

    /// <summary>
    /// Precio de alquilar cada sala
    /// </summary>
    public static int[] concertSalaPrice = new int[]
    {
       300, 1500, 10000
    };

    /// <summary>
    /// Precio de grabar un concierto en cada sala
    /// </summary>
    public static int[] concertRecordPrice = new int[]
    {
        50,150,300
    };

    /// <summary>
    /// Numero maximo de anticipadas que se pueden vender
    /// </summary>
    public static int maxAnticipatedSelled = 40;
    #endregion

    /// <summary>
    /// Event id of the small concert; medium and large are taken to be the next two ids. Id 27
    /// gives type 1 (medium), and an id outside 26 to 28 gives an index outside the per-type
    /// arrays.
    /// </summary>
    private static int eventConcert1ID = 26;
    #region tablas para el calculo de puntuaciones

    /// <summary>
    /// Divisor for the summed genre adecuation, indexed by instrument count minus one, so it allows
    /// one to five instruments. For example, three instruments that sum to 6 give 6 / 12 = 0.5.
    /// </summary>
    private static int[] maxAdecuationMembers = new int[]
    {
        5,9,12,14,15
    };
    /// <summary>
    /// Porcentaje de nuevos suscriptores en funcion de la marca (dificultad facil)
    /// </summary>
    private static int[] easySubscribersMark = new int[]
    {
       -1,1,2,3,4,5,7,9
    };

    /// <summary>
    /// Porcentaje de nuevos suscriptores en funcion de la marca (dificultad media)
    /// </summary>
    private static int[] mediumSubscribersMark = new int[]
    {
        -2,0,2,4,6,8,12,16
    };

    /// <summary>
    /// Porcentaje de nuevos suscriptores en funcion de la marca (dificultad dificil)
    /// </summary>
    private static int[] hardSubscribersMark = new int[]
    {
        -8,-4,0,4,8,12,20,28
    };


    /// <summary>
    /// Array que devuelve el porcentaje del merchandising en funcion de la marca
    /// </summary>
    private static int[] merchPercentages = new int[]
    {
        00,00,00,02,04,06,12,16
    };

    /// <summary>
    /// Tabla de precios del marketing dependiendo del tipo de concierto
    /// </summary>
    private static int[] marketingPrices = new int[]
    {
        5,10,20
    };

    #endregion
    /// <summary>
    /// Getter de los concert data del evento
    /// </summary>
    /// <param name="eventDef"></param>
    /// <returns></returns>
    public static Concert_data GetConcertData(Event eventDef)
    {
        // Stays null when the lookup throws, so callers must handle a null result.
        Concert_data dt = null;
        try
        {
            dt = DAOExcel.Concert_data.getByid(eventDef.Param1);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            UnityEngine.Debug.LogError(e.StackTrace);
        }
        return dt;
    }
    /// <summary>
    /// Frecuencia con la que puedes crear conciertos.
    /// </summary>
    public static int createConcertFrequency = 15;
    private static Tickets_price_followerss _tickets;
    /// <summary>
    /// Getter de precios de los tickets
    /// </summary>
    public static Tickets_price_followerss Tickets
    {
        get
        {
            if (_tickets == null)
            {
                _tickets = new Tickets_price_followerss();
                // Sorted by minimum followers, then by price, so the cheapest tiers for the lowest
                // follower count come first.
                _tickets.FillData(null, (p1, p2) =>
                {
                    int res = p1.Minimum_followers.CompareTo(p2.Minimum_followers);
                    if (res != 0) return res;

                    res = p1.Price.CompareTo(p2.Price);
                    return res;
                });
            }
            return _tickets;
        }
    }
    /// <summary>
    /// Getter del array de los precios de los tickets
    /// </summary>
    /// <returns></returns>
    public static int[] GetConcertPrices()
    {
        // Only tiers with no follower requirement and a positive price are used, so a zero-price
        // row never shows up as a choice.
        var lowFollowersPrices = Tickets.FindAll(t => t.Minimum_followers == 0 && t.Price > 0);
        int[] prices = new int[lowFollowersPrices.Count];
        for (int i = 0; i < prices.Length; i++)
            prices[i] = (int)lowFollowersPrices[i].Price;
        return prices;
    }

    /// <summary>
    /// GEtter de un concert data con el id pasado por parametros
    /// </summary>
    /// <param name="idConcert">
    /// Id del concert data
    /// </param>
    /// <returns>
    /// Concert data
    /// </returns>
    public static Concert_data GetConcertById(long idConcert)
    {
        return DAOExcel.Concert_data.getByid(idConcert);
    }


    /// <summary>
    /// GEtter del evento de un concert data (param 1) y un id evento dado
    /// </summary>
    /// <param name="concert"></param>
    /// <param name="eventDataId"></param>
    /// <returns></returns>
    public static Event GetEventFromConcert(Concert_data concert, long eventDataId)
    {
        DAO.Events eventos = new DAO.Events();
        eventos.FillData(o => (o.Param1 == concert.Id) && (o.Id_event == eventDataId), null);

        if (eventos.Count > 0)
            return eventos[0];
        return null;
    }


    /// <summary>
    /// Metodo para crear un concert data desde 0 cuando un jugador accede a una posible opcion de concierto
    /// </summary>
    /// <param name="evento">
    /// Evento ligado al concert data (no se guarda en la base de datos)
    /// </param>
    /// <param name="minPlayers">
    /// Numero de jugadores mínimos del concierto, se ha calculado a la hora de preguntarte por la opcion de concierto
    /// </param>
    /// <param name="id_Song">
    /// Id de la cancion
    /// </param>
    /// <param name="dificultad">
    /// Dificultad del concierto, random en el momento de crearlo, se puede rellamar a la dificultad del concierto del evento del consert data
    /// </param>
    /// <param name="debug_mode"></param>
    /// <returns>
    /// Id del concert data
    /// </returns>
    public static long CreateConcertData(Event evento, int minPlayers, long id_Song, int dificultad, bool debug_mode = false)
    {
        Concert_data concertData = new Concert_data();
        concertData.Min_players = minPlayers;
        // Five "x" slots joined by "_" mean no players or instruments yet. The parsers skip "x"
        // and the update methods always write five slots.
        concertData.Players = "x_x_x_x_x";
        concertData.Instruments = "x_x_x_x_x";
        concertData.Score = 0f;
        // In debug mode the concert is marked as recorded from the start.
        concertData.Recorded = debug_mode ? 1 : 0;
        concertData.Marketing_type = 0;
        concertData.Song = id_Song;
        concertData.Difficulty = dificultad;
        // Creation_date is the start point when interpolateDate works out advance sales, and it is
        // also what CanCreateConcert checks for cooldown.
        concertData.Creation_date = Engine.Get().current_day;
        concertData.Save();
        return concertData.Id;
    }
    /// <summary>
    /// Metodo para organizar un concierto
    /// </summary>
    /// <param name="evento"></param>
    /// <param name="minPlayers"></param>
    /// <param name="id_Song"></param>
    /// <param name="dificultad"></param>
    /// <param name="recorded"></param>
    /// <returns></returns>
    public static long OrganizeConcert(Event evento, int minPlayers, long id_Song, int dificultad, bool recorded)
    {
        long concertId = CreateConcertData(evento, minPlayers, id_Song, dificultad);
        Concert_data data = GetConcertById(concertId);
        // -1 marks a concert the player organised. getMoneySpent charges costs only in that case,
        // and CanCreateConcert counts only those concerts.
        data.Id_organizer = -1;
        if (recorded)
        {
            data.Recorded = 1;
        }
        data.Save();
        return concertId;

    }

    /// <summary>
    /// Actualiza los datos del concert data de uno ya creado
    /// </summary>
    /// <param name="concertData">
    /// Concert data a actualizar
    /// </param>
    /// <param name="players">
    /// Jugadores que actuaran este a relaizar el concierto (5 máximo, otros se denominan x dentro del array)
    /// </param>
    /// <param name="instruments">
    /// Instrumentos de los jugadores
    /// </param>
    /// <param name="song">
    /// Cancion a ejecutar
    /// </param>
    public static void UpdateConcertData(Concert_data concertData, YoutuberController[] players, Instrument_data[] instruments, Music_song song)
    {
        if (players != null && players.Length > 0)
        {
            // Always five slots, whatever the length of players. Extra players are dropped, and
            // missing or null entries become "x".
            var res = new string[5];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = i < players.Length && players[i] != null ? players[i].GetID().ToString() : "x";
            }
            concertData.Players = string.Join("_", res);
        }

        if (instruments != null && instruments.Length > 0)
        {
            var res = new string[5];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = i < instruments.Length && instruments[i] != null ? instruments[i].Id.ToString() : "x";
            }
            concertData.Instruments = string.Join("_", res);
        }
        if (song != null)
        {
            concertData.Song = song.Id;
        }
        concertData.Creation_date = Engine.Get().current_day;
        concertData.Init_subscribers = ChannelDAO.getChannel().Subscribers;
        concertData.Save();
    }
    /// <summary>
    /// Actualiza los datos del concert data de uno ya creado
    /// </summary>
    /// <param name="concertData">
    /// Concert data a actualizar
    /// </param>
    /// <param name="players">
    /// Jugadores que actuaran este a relaizar el concierto (5 máximo, otros se denominan x dentro del array)
    /// </param>
    /// <param name="instruments">
    /// Instrumentos de los jugadores
    /// </param>
    /// <param name="song">
    /// Cancion a ejecutar
    /// </param>
    public static void UpdateConcertData(Concert_data concertData, int[] players, int[] instruments, Music_song song)
    {
        // Min_players is overwritten with the number of ids that are not -1. It stays 0 when
        // players is null or empty, which gives the largest music penalty in GetAmountTicketsSold.
        int numPlayers = 0;
        if (players != null && players.Length > 0)
        {
            var res = new string[5];

            for (int i = 0; i < res.Length; i++)
            {
                // -1 marks an empty slot in the id arrays, and it is stored as "x".
                if (i < players.Length && players[i] != -1)
                {
                    numPlayers++;
                    res[i] = players[i].ToString();
                }
                else
                {
                    res[i] = "x";
                }
            }
            concertData.Players = string.Join("_", res);
        }

        if (instruments != null && instruments.Length > 0)
        {
            var res = new string[5];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = i < instruments.Length && instruments[i] != -1 ? instruments[i].ToString() : "x";
            }
            concertData.Instruments = string.Join("_", res);
        }
        if (song != null)
        {
            concertData.Song = song.Id;
        }
        concertData.Creation_date = Engine.Get().current_day;
        // Snapshots the subscriber count now. GetAmountTicketsSold bases attendance on this value,
        // not on the live count.
        concertData.Init_subscribers = ChannelDAO.getChannel().Subscribers;
        concertData.Min_players = numPlayers;
        concertData.Save();
    }

    /// <summary>
    /// Getter de los youtubers que actuaran el concierto
    /// </summary>
    /// <param name="concertData">
    /// Concert data
    /// </param>
    /// <param name="mePlaying">
    /// Variable para saber si el youtuber de la partida va a actuar o no
    /// </param>
    /// <returns>
    /// Array de los youtuber controller
    /// </returns>
    public static YoutuberController[] GetConcertPlayers(Concert_data concertData, bool mePlaying)
    {
        var playersYoutubers = new System.Collections.Generic.List<YoutuberController>();
        var dataYoutubers = concertData.Players.Split('_');

        // The player's own youtuber goes first, and only if its id is not already one of the
        // stored slots, so it is never listed twice.
        if (mePlaying)
        {
            if (!Array.Exists(dataYoutubers, s => s == Engine.Get().youtuber.GetID().ToString()))
            {
                playersYoutubers.Add(Engine.Get().youtuber);
            }
        }


        for (int i = 0; i < dataYoutubers.Length; i++)
        {
            if (dataYoutubers[i].ToLower() != "x")
            {
                // Every slot that is not "x" must parse as a long, or long.Parse throws.
                playersYoutubers.Add(YoutuberDAO.GetYoutuberController(long.Parse(dataYoutubers[i])));
            }
        }
        return playersYoutubers.ToArray();
    }
    /// <summary>
    /// Getter de los instruments de los jugadores pasados por parametros
    /// </summary>
    /// <param name="concertData"></param>
    /// <returns></returns>
    public static Instrument_data[] GetConcertInstruments(Concert_data concertData)
    {
        var result = new System.Collections.Generic.List<Instrument_data>();

        var instrumentsId = concertData.Instruments.Split('_');

        for (int i = 0; i < instrumentsId.Length; i++)
        {
            if (instrumentsId[i].ToLower() != "x")
            {
                result.Add(InstrumentDAO.GetInstrument(long.Parse(instrumentsId[i])));
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Getter de la cancion del concert data, devuelve null si no se ha elegido ninguna cacion aun
    /// </summary>
    /// <param name="concertData"></param>
    /// <returns></returns>
    public static Music_song GetConcertSong(Concert_data concertData)
    {
        Music_song song = null;
        // An id of 0 or below means no song has been chosen, and the method returns null.
        if (concertData.Song > 0)
        {
            song = MusicLibraryDAO.GetSongForID(concertData.Song);
        }
        return song;
    }
    /// <summary>
    /// Getter del precio del marketing del concierto
    /// </summary>
    /// <param name="concertData"></param>
    /// <returns></returns>
    public static float calculateMarketingPrice(Concert_data concertData)
    {
        //Para calcular el precio tenemos que sacar que tipo de concierto es y aplicarlo en la tabla
        Event evento = EventDAO.GetEventByParam1((int)concertData.Id);
        // Throws if no event has this concert id as Param1, because evento would be null.
        ConcertType type = (ConcertType)(evento.Id_event - eventConcert1ID);
        // The marketing price grows with the youtuber's level. For example, a medium concert at
        // level 3 costs 10 * 3 = 30.
        return marketingPrices[(int)type] * Engine.Get().youtuber.GetLevel();
    }
    /// <summary>
    /// Promocionar el concierto
    /// </summary>
    /// <param name="concertData"></param>
    public static void promoteConcert(Concert_data concertData)
    {
        concertData.Marketing_type = 1;
        concertData.Save();
    }
    /// <summary>
    /// Getter de la compania que colabora en el concierto (null si no hay ninguna).
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    public static Company_data GetConcertCompany(Event eventData)
    {
        Company_data comp = null;
        if (eventData.Id_company > 0)
        {
            comp = CompanyDAO.GetCompanyById((int)eventData.Id_company);
        }
        return comp;
    }
    /// <summary>
    /// Comprobador de si se puede crear un concierto
    /// </summary>
    /// <returns></returns>
    public static bool CanCreateConcert()
    {
        Concert_datas concerts = new Concert_datas();
        // Blocks a new organised concert while any player-organised concert was created less than
        // createConcertFrequency (15) days ago. Concerts created by others do not count.
        concerts.FillData(o => ((int)Engine.Get().current_day - o.Creation_date) < createConcertFrequency && o.Id_organizer == -1, null);
        if (concerts.Count > 0)
        {
            return false;
        }
        return true;
    }



    /// <summary>
    /// Devuelve la cantidad de score que se ha sacado en el minijuego
    /// </summary>
    /// <returns></returns>
    public static int getConcertScore()
    {
        UnityEngine.Debug.Log("Minijuego puntos: " + MiniJuego.instance.puntosTotales);

        return MiniJuego.instance.puntosTotales;
    }
    /// <summary>
    /// Devuelve la cantidad de score en porcentaje que se ha sacado en el minijuego
    /// </summary>
    /// <returns></returns>
    public static float getConcertScorePercentual()
    {
        UnityEngine.Debug.Log("Minijuego puntos: " + MiniJuego.instance.puntosTotales + " score = " + 100 * UnityEngine.Mathf.Clamp((float)MiniJuego.instance.puntosTotales / MiniJuego.instance.maxScore, 0, 1) + "%");

        // The percentage is clamped to 0 to 100. A maxScore of 0 gives a division by zero, and the
        // clamp then sets the result according to the float result.
        return 100 * UnityEngine.Mathf.Clamp((float)MiniJuego.instance.puntosTotales / MiniJuego.instance.maxScore, 0, 1);
    }
    /// <summary>
    /// GetterDevuelve la max chain que se ha sacado en el minijuego
    /// </summary>
    /// <returns></returns>
    public static int getConcertMaxChain()
    {
        return MiniJuego.instance.chain;
    }

    /// <summary>
    /// Devuelve la cantidad de aciertos de cada tipo del minijuego (perfect, good, regular, bad, miss)
    /// </summary>
    /// <returns></returns>
    public static int[] getHitsAmount()
    {
        int[] hits = new int[]
        {
            MiniJuego.instance.perfect,
            MiniJuego.instance.good,
            MiniJuego.instance.regular,
            MiniJuego.instance.bad,
            MiniJuego.instance.miss
        };
        return hits;
    }

    /// <summary>
    /// Devuelve la marca del concierto
    /// </summary>
    public static ConcertMark getConcertMark()
    {
        var score = MiniJuego.instance.puntosTotales;
        return calculateConcertMark(score);
    }
    /// <summary>
    /// getter de la marca del concierto, devuelve C si no se le pasa nada al parametro concert
    /// </summary>
    /// <param name="concert"></param>
    /// <returns></returns>
    public static ConcertMark getConcertMark(Concert_data concert)
    {
        if (concert == null) return ConcertMark.C;
        return calculateConcertMark((int)concert.Score);
    }
    /// <summary>
    /// Metodo para calcular la marca en funcion del score
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    private static ConcertMark calculateConcertMark(int score)
    {
        ConcertMark mark = ConcertMark.F;
        // Keeps the last threshold the score reaches, so the thresholds must stay in ascending
        // order. For example, 6500000 gives A (index 5).
        for (int i = 0; i < markMinScores.Length; i++)
        {
            if (score >= markMinScores[i])
            {
                mark = (ConcertMark)i;
            }
        }
        return mark;
    }
    /// <summary>
    /// Array de los scores minimos, el indice del array es el que devuelve el enumerado ConcertMark.
    /// </summary>
    private static int[] markMinScores = new int[]
    {
        0,
        3000000,
        4000000,
        5000000,
        6000000,
        7000000,
        8000000,
        9500000
    };

    /// <summary>
    /// Getter del dinero que se ha gastado en el concierto
    /// </summary>
    /// <param name="concert"></param>
    /// <returns></returns>
    public static float getMoneySpent(Concert_data concert)
    {
        //Si el concert data tiene el id de organizar -1 es que lo ha organizado el, sino es el otro 
        if (concert.Id_organizer != -1)
        {
            return 0;
        }
        //Calculamos el coste de los conciertos
        Event evento = EventDAO.GetEventByParam1((int)concert.Id);
        ConcertType type = (ConcertType)(evento.Id_event - eventConcert1ID);
        float money = concertSalaPrice[(int)type];
        //Si esta grabado sumamos el valor de la grabacion
        if (concert.Recorded > 0)
        {
            money += concertRecordPrice[(int)type];
        }
        //Si tiene marketing contratado
        if (concert.Marketing_type != 0)
        {
            // Here the cost uses mainLevel, while calculateMarketingPrice uses GetLevel().
            money += Game.instance.GetEngine().youtuber.mainLevel * marketingPrices[(int)type];
        }
        return money;
    }

    /// <summary>
    /// Getter de la cantidad de visitantes que asistirán al concierto.
    /// </summary>
    /// <param name="concert">Concert data del conciero en cuestión</param>
    /// <returns>Int con los asistentes</returns>
    public static int GetAmountTicketsSold(Concert_data concert)
    {
        UnityEngine.Debug.Log("GET AMOUNT TICKETS SOLD");
        Event evento = EventDAO.GetEventByParam1((int)concert.Id);
        ConcertType type = (ConcertType)(evento.Id_event - eventConcert1ID);

        //Proveniente de la capacidad de la sala y los suscriptores
        float lastVisitors = concertSalaCapacity[0] * UnityEngine.Mathf.Clamp(concert.Init_subscribers / (concertSubsDivider[0]), 0f, 1f) * 1.5f;
        lastVisitors += concertSalaCapacity[1] * UnityEngine.Mathf.Clamp((concert.Init_subscribers - concertSubsDivider[0]) / (concertSubsDivider[1]), 0f, 1f);
        lastVisitors += concertSalaCapacity[2] * UnityEngine.Mathf.Clamp((concert.Init_subscribers - concertSubsDivider[1]) / (concertSubsDivider[2]), 0f, 1f);

        //Proveniente del número de jugadores (15% máx)
        float musicPenalization = (1 - (((float)concert.Min_players) / (concertMaxMembers[(int)type]))) * 0.15f;

        UnityEngine.Debug.Log("MUSIC PENALIZATION (EL NUMERO DE JUGADORES ) = " + musicPenalization);
        //Penalización por adecuacion de los instrumentos a la cancion (15% máx)
        float adecuationPenalization = (1 - getAdecuationMultiplier(concert, type)) * 0.15f;
        UnityEngine.Debug.Log("ADECUAION PENALIZATION  = " + adecuationPenalization);
        //final
        lastVisitors *= 2 * (1f - (((float)evento.Cost) / 210));
        // The sqrt divisor makes price cut attendance even harder. For example, a cost of 15
        // divides by 4.
        lastVisitors /= UnityEngine.Mathf.Sqrt(evento.Cost + 1);
        UnityEngine.Debug.Log("lastVisitors: " + lastVisitors);

        lastVisitors = UnityEngine.Mathf.RoundToInt(lastVisitors * (1 - musicPenalization - adecuationPenalization));
        // The capacity clamp comes before the marketing bonus, so with marketing the result can
        // reach 1.2 times capacity before the 0.6 factor.
        lastVisitors = UnityEngine.Mathf.Clamp(lastVisitors, 0, concertSalaCapacity[(int)type]);

        if (concert.Marketing_type > 0)//aplicamos el multiplicador del marketing.
        {
            lastVisitors *= 1.2f;
        }

        // Only 60% are door sales. The other 40% are the advance sales worked out in
        // GetAmountAnticipatedTicketsSold.
        return (int)(lastVisitors * 0.6f);
    }

    /// <summary>
    /// Getter de las anticpadas vendidas del concierto.
    /// </summary>
    /// <param name="concert">Concert data del aconcierto en cuestión</param>
    /// <param name="ticketsSold">ticketsSold Asistrentes</param>
    /// <returns>Int con las anticipadas vendidas</returns>
    public static int GetAmountAnticipatedTicketsSold(Concert_data concert, int ticketsSold = -1)
    {
        Event evento = EventDAO.GetEventByParam1((int)concert.Id);

        float anticipatedVistors = 0;

        if (ticketsSold == -1)
        {
            // Turns door sales back into the 40% advance share. For example, 60 door tickets give
            // 40 advance tickets before date scaling.
            anticipatedVistors = GetAmountTicketsSold(concert) * 0.4f / 0.6f;
        }
        else
        {
            anticipatedVistors = ticketsSold * 0.4f / 0.6f;
        }

        // Scaled by how much of the time between creation and the event has passed. It reaches the
        // full amount once the event day is past.
        anticipatedVistors *= interpolateDate(concert.Creation_date, evento.Day);

        return (int)anticipatedVistors;
    }

    /// <summary>
    /// Getter del los nuevos subscriptores del canal que has ganado gracias al concierto.
    /// </summary>
    /// <param name="concert">Concert data del concierto en cuestión</param>
    /// <returns>int con los nuevos subscriptores</returns>
    public static int getNewSubscriptors(Concert_data concert, float _totalTicketsSold = -1)
    {
        Event evento = EventDAO.GetEventByParam1((int)concert.Id);
        ConcertType type = (ConcertType)(evento.Id_event - eventConcert1ID);

        ConcertMark mark = getConcertMark(concert);
        int percentage = 0;
        // Difficulty 0 is easy and 1 is medium. Any other value uses the hard table.
        if (concert.Difficulty == 0)
        {
            percentage = easySubscribersMark[(int)mark];
        }
        else if (concert.Difficulty == 1)
        {
            percentage = mediumSubscribersMark[(int)mark];
        }
        else
        {
            percentage = hardSubscribersMark[(int)mark];
        }
        int totalVisitors;
        if (_totalTicketsSold == -1)
        {
            totalVisitors = GetAmountTicketsSold(concert);
            totalVisitors += GetAmountAnticipatedTicketsSold(concert, totalVisitors);
        }
        else
        {
            totalVisitors = (int)_totalTicketsSold;
        }

        // The share of the venue filled, times the grade percentage, applied to the current
        // subscriber count. For example, 125/250 full with 4% gives 2% of the subscribers. The
        // value is negative for low grades, so followers are lost.
        float newSubsPercentage = (float)totalVisitors / concertSalaCapacity[(int)type] * (percentage / 100f);
        int newSubs = (int)(ChannelDAO.getChannel().Subscribers * newSubsPercentage);
        return newSubs;
    }


    /// <summary>
    /// Getter de las expectativas de merchandising del concierto.
    /// </summary>
    /// <param name="concert">Concert data del concierto en cuestión.</param>
    /// <returns></returns>
    public static float getMerchandisingEarnings(Concert_data concert)
    {
        ConcertMark mark = getConcertMark(concert);
        int percentage = 0;
        percentage = merchPercentages[(int)mark];
        float earnings = getTicketEarnings(concert);

        //calculo de merch ~ puntaje y asistentes teoricos.
        int merchandiseIncome = (int)(earnings * percentage) / 100;
        return merchandiseIncome;
    }

    /// <summary>
    /// Getter de las expectativas de dinero por ventas de entrada del concierto.
    /// </summary>
    /// <param name="concert">Concert data del concierto en cuestión.</param>
    /// <returns></returns>
    public static float getTicketEarnings(Concert_data concert)
    {
        Event evento = EventDAO.GetEventByParam1((int)concert.Id);
        int totalVisitors = GetAmountTicketsSold(concert);
        int anticipatedVisitors = GetAmountAnticipatedTicketsSold(concert, totalVisitors);
        // Advance and door tickets are sold at the same price.
        return anticipatedVisitors * evento.Cost + totalVisitors * evento.Cost;
    }

    /// <summary>
    /// Getter del dinero ganado por las entradas
    /// </summary>
    /// <param name="concert"></param>
    /// <param name="anticipated"></param>
    /// <param name="normal"></param>
    /// <returns></returns>
    public static float getTicketEarnings(Concert_data concert, int anticipated, int normal)
    {
        Event evento = EventDAO.GetEventByParam1((int)concert.Id);
        return anticipated * evento.Cost + normal * evento.Cost;
    }

    /// <summary>
    /// Getter del multiplicador de adecuaciones de cancion+instrumento
    /// </summary>
    /// <param name="concert">Concert data del concierto en cuestión</param>
    /// <param name="type">tipo del concierto</param>
    /// <returns></returns>
    private static float getAdecuationMultiplier(Concert_data concert, ConcertType type)
    {
        float adecuation = 0;
        Instrument_data[] instruments = GetConcertInstruments(concert);
        // With no instruments the multiplier is 0, and the song is never looked up.
        if (instruments.Length < 1)
        {
            return 0;
        }
        int idSongGenre = (int)MusicLibraryDAO.GetSongForID(concert.Song).Id_genre;
        for (int i = 0; i < instruments.Length; i++)
        {
            adecuation += InstrumentDAO.GetGenreAdecuation(instruments[i], idSongGenre);
        }
        // More than five instruments would index past the end of maxAdecuationMembers.
        return adecuation / maxAdecuationMembers[instruments.Length - 1];
    }

    /// <summary>
    /// Metodo para interpolar la fecha actual entre la fecha de creacion y la del evento
    /// </summary>
    /// <param name="initDate"></param>
    /// <param name="endDate"></param>
    /// <returns></returns>
    private static float interpolateDate(float initDate, float endDate)
    {
        float currentDate = Engine.Get().current_day;
        // Once the event day has passed, all advance sales count.
        if (currentDate > endDate) //Si ya ha pasado la fecha del evento no afecta al resultado
        {
            return 1;
        }
        // Moves both dates so that creation is day 0. If creation and event fall on the same day,
        // this divides by zero.
        endDate = endDate - initDate;
        currentDate = currentDate - initDate; //Simplificamos valores numéricos en base a la fecha de creacion
        return currentDate / endDate;
    }
}
