/*
 * Creates, stores, reads and scores cooking challenges kept as Cocina_desafio_data rows. A
 * challenge is saved first with placeholder player and dish strings. OrganizeDesafio then ties it
 * to an event by setting Id_organizador to -1, and UpdateDesafioData fills in players, dishes,
 * score to beat and drink. Players and dishes are stored as underscore-joined strings that
 * GetDesafioPlayers and GetDesafioPlatos split back apart. The scoring helpers chain together: the
 * room price feeds income, the score maps to a letter mark, and mark and difficulty scale both
 * income and subscriber gain.
 */
using UnityEngine;
using DAO;
using Event = DAO.Event;
using System;
using System.Collections.Generic;

public class DesafioDAO : MonoBehaviour
{
    /// <summary>
    /// Days that must pass after an event challenge's creation day before CanCreateDesafio allows a
    /// new one.
    /// </summary>
    public static int createDesafioFrequency = 30;
    /// <summary>
    /// Factor applied to the main level for the room price, indexed by restaurant number 0 to 2.
    /// </summary>
    public static int[] restaurantSalaMultiplier = new int[] { 10, 20, 40 }; //indices
    public static int[] restaurantRecPrices = new int[] { 50, 150, 250 };
    /// <summary>
    /// Subscriber gain in percent, indexed by DesafioMark; mark F loses 1 percent.
    /// </summary>
    static int[] subscribersMarkMultiplier = new int[] { -1, 1, 2, 3, 4, 5, 7, 9 };
    /// <summary>
    /// Income factor indexed by DesafioMark.
    /// </summary>
    static float[] markRewardMultiplier = new float[] { 0.1f, 0.3f, 0.7f, 1.3f, 1.5f, 1.9f, 2.5f, 3.0f };
    /// <summary>
    /// Factor for income and subscribers indexed by Dificultad, so difficulty must be 0, 1 or 2.
    /// </summary>
    static float[] difficultyRewardMultiplier = new float[] { 0.75f, 1f, 1.5f };
    /// <summary>
    /// Minimum score for each mark, ascending and indexed by DesafioMark; the three mark tables
    /// each hold eight entries, one per mark.
    /// </summary>
    static int[] markMinScores = new int[] { 0, 3000, 4000, 5000, 6000, 7000, 8000, 9500 };
    public static int randomComensalesSize = 5;

    /// <summary>
    /// Creamos y guardamos un nuevo Desafio_data. por defecto no tiene id_organizador con lo cual no esta en evento.
    /// </summary>
    /// <param name="evento">Evento para el cual creamos el desafio</param>
    /// <param name="dificultad">Dificultad</param>
    public static long CreateDesafioData(Event evento, int dificultad, bool debug_mode = false)
    {
        Cocina_desafio_data desafioData = new Cocina_desafio_data();

        // x marks an empty slot, giving the same three-slot layout that UpdateDesafioData writes
        // and the Get methods parse.
        desafioData.Jugadores = "x_x_x";
        desafioData.Platos = "x_x_x";
        desafioData.Puntuacion = 0;
        desafioData.Grabar_video = debug_mode ? 1 : 0;
        desafioData.Dificultad = dificultad;
        desafioData.Fecha_creacion = Engine.Get().current_day;

        desafioData.Save();

        long id = desafioData.Id;

        return id;
    }

    /// <summary>
    /// Creamos el desafio con organizador (en evento) y grabar_video o no.
    /// </summary>
    /// <param name="evento">Evento para elk cual organizamos el desafio</param>
    public static long OrganizeDesafio(Event evento, int dificultad, bool recorded)
    {
        long id = CreateDesafioData(evento, dificultad);
        // Reloads the row just saved, by its id, before changing it and saving again.
        Cocina_desafio_data desafio = GetDesafioById(id);
        desafio.Id_organizador = -1; //en evento = true

        // CreateDesafioData is called here without debug_mode, so Grabar_video starts at 0 and
        // recorded can only turn it on.
        if (recorded)
        {
            desafio.Grabar_video = 1;
        }
        desafio.Save();

        return id;
    }

    public static void UpdateDesafioData(Cocina_desafio_data desafioData, YoutuberController[] players, int[] platos, bool hasWater)
    {
        // Fixed at three slots; a null player becomes -1, which the other overload writes as x.
        int[] playerIds = new int[3];
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] != null)
            {
                playerIds[i] = players[i].GetID();
            }
            else
            {
                playerIds[i] = -1;
            }
        }

        // Passes the stored score to beat back in, so it stays unchanged.
        UpdateDesafioData(desafioData, playerIds, platos, hasWater, desafioData.Puntuacion_a_superar);
    }

    /// <summary>
    /// Actualizamos la desafio_data con los datos pasados como parámetros. (jugadores, platos, fecha_creacion, puntuacion_a_superar y refresco)
    /// </summary>
    /// <param name="desafioData">El desafio que queremos actualizar</param>
    /// <param name="players">Los datos de los youtubers</param>
    /// <param name="platos">Las recetas</param>
    /// <param name="hasWater">Si tiene agua o no</param>
    public static void UpdateDesafioData(Cocina_desafio_data desafioData, int[] players, int[] platos, bool hasWater, long ScoreToBeat)
    {
        // Null or empty players leaves Jugadores as it is; otherwise three slots are written,
        // padding short arrays with x, so {12, -1} gives 12_x_x.
        if (players != null && players.Length > 0)
        {
            string[] temp = new string[3];
            for (int i = 0; i < temp.Length; i++)
            {
                if (i < players.Length && players[i] != -1)
                {
                    temp[i] = players[i].ToString();
                }
                else
                {
                    temp[i] = "x";
                }
            }
            desafioData.Jugadores = string.Join("_", temp);
        }
        // Same three-slot encoding as the players, so {4} gives 4_x_x.
        if (platos != null && platos.Length > 0)
        {
            string[] temp = new string[3];
            for (int i = 0; i < temp.Length; i++)
            {
                if (i < platos.Length && platos[i] != -1)
                {
                    temp[i] = platos[i].ToString();
                }
                else
                {
                    temp[i] = "x";
                }
            }

            desafioData.Platos = string.Join("_", temp);
        }

        // Each update resets the creation day to today, which restarts the CanCreateDesafio wait
        // for event challenges.
        desafioData.Fecha_creacion = Engine.Get().current_day;
        desafioData.Puntuacion_a_superar = ScoreToBeat;
        // Refresco is stored as 1 or 0.
        desafioData.Refresco = 0;
        if (hasWater)
        {
            desafioData.Refresco = 1;
        }

        desafioData.Save();
    }

    public static Cocina_desafio_data GetDesafioData(Event eventDef)
    {
        Cocina_desafio_data desafioData = null;

        try
        {
            // The event's Param1 holds the challenge id; any exception is logged and null is
            // returned.
            desafioData = DAOExcel.Cocina_desafio_data.getByid(eventDef.Param1);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
        return desafioData;
    }
    /// <summary>
    /// Obtener el desafio_data para la id del desafio
    /// </summary>
    /// <param name="idDesafio">desafio_desafio.id</param>

    public static Cocina_desafio_data GetDesafioById(long idDesafio)
    {
        Cocina_desafio_datas desafiosData = new Cocina_desafio_datas();
        desafiosData.FillData(o => o.Id == idDesafio);
        if (desafiosData.Count > 0)
            return desafiosData[0];
        return null;
    }


    public static YoutuberController[] GetDesafioPlayers(Cocina_desafio_data desafioData)
    {
        List<YoutuberController> players = new List<YoutuberController>();
        string[] players_data = desafioData.Jugadores.Split('_');
        for (int i = 0; i < players_data.Length; i++)
        {
            // Slots marked x, in any case, are skipped, so the array has no gaps and may hold
            // fewer than three players; any other non-numeric text throws on parse.
            if (players_data[i].ToLower() != "x")
            {
                players.Add(YoutuberDAO.GetYoutuberController(long.Parse(players_data[i])));
            }
        }

        return players.ToArray();
    }


    public static List<int> GetDesafioPlatos(Cocina_desafio_data desfioData)
    {
        List<int> platos = new List<int>();
        string[] platos_data = desfioData.Platos.Split('_');
        for (int i = 0; i < platos_data.Length; i++)
        {
            // Skips x slots the same way, returning only the stored dish ids in slot order.
            if (platos_data[i].ToLower() != "x")
            {
                platos.Add(int.Parse(platos_data[i]));
            }
        }

        return platos;
    }

    public static bool CanCreateDesafio()
    {
        Cocina_desafio_datas desafios = new Cocina_desafio_datas();
        // Only event challenges (Id_organizador -1) created fewer than createDesafioFrequency days
        // ago block creation; on day 100, one created on day 75 gives 25 < 30, so the result is
        // false.
        desafios.FillData(o => ((int)Engine.Get().current_day - o.Fecha_creacion) < createDesafioFrequency && o.Id_organizador == -1);
        if (desafios.Count > 0)
            return false;
        return true;
    }

    public static int getNumeroComensales(Cocina_desafio_data desafio)
    {
        // Falls back to 1 when the table is missing, and to the small size when the challenge,
        // event or event data cannot be found.
        if (UIDesafioCocina.restaurantComensales == null)
        {
            Debug.LogWarning("El restaurantComensales es null! ");
            return 1;
        }
        if (desafio == null)
        {
            Debug.LogWarning("El desafio es null! ");
            return UIDesafioCocina.restaurantComensales[0];


        }
        // The event is found through its Param1, the same link GetDesafioData reads from the other
        // side.
        Event tempEvent = EventDAO.GetEventByParam1((int)desafio.Id);
        if (tempEvent == null)
        {
            Debug.LogWarning("El eventt es null! " + desafio.Id);
            return UIDesafioCocina.restaurantComensales[0];
        }
        Event_data eventData = EventDAO.GetEventData((int)tempEvent.Id_event);
        if (eventData == null)
        {
            Debug.LogWarning("El eventData es null! " + tempEvent.Id_event);
            return UIDesafioCocina.restaurantComensales[0];
        }
        if (eventData.Type == (long)Event_data.EventType.COZINHA_RESTAURANTE_SMALL_DESAFIO)
        {
            return UIDesafioCocina.restaurantComensales[0];
        }

        if (eventData.Type == (long)Event_data.EventType.COZINHA_RESTAURANTE_MEDIUM_DESAFIO)
        {
            return UIDesafioCocina.restaurantComensales[1];
        }


        // Any other event type gets the large size.
        return UIDesafioCocina.restaurantComensales[2];
    }

    /// <summary>
    /// Calculamos el precio de la sala
    /// </summary>
    /// <param name="restaurantNum">Número de restaurante. El indice del array de restaurantSalaMultiplier no el id</param>
    public static int calculateDesafioSalaPrice(int restaurantNum)
    {
        // The room costs nothing until narrative step 8 is completed, and income is then zero too
        // because it starts from this price.
        if (!Engine.Get().narrativa.IsPasoCompleted(8))
            return 0;
        // Main level 5 in restaurant 1 costs 5 * 20 = 100.
        return Game.instance.GetEngine().youtuber.mainLevel * restaurantSalaMultiplier[restaurantNum];
    }
    /// <summary>
    /// Calcular ganancias del desafio
    /// </summary>
    public static float calculateDesafioIncome(int restaurantNum, Cocina_desafio_data desafio)
    {

        // With price 100, difficulty 2 and score 8200 (mark S), income is 100 * 1.5 * 2.5 = 375.
        float income = calculateDesafioSalaPrice(restaurantNum);
        income *= difficultyRewardMultiplier[desafio.Dificultad];
        DesafioMark mark = calculateDesafioMark((int)desafio.Puntuacion);
        income *= markRewardMultiplier[(int)mark];
        return income;
    }
    /// <summary>
    /// Calcular nota conseguida en el desafio
    /// </summary>
    public static DesafioMark calculateDesafioMark(int score)
    {

        DesafioMark mark = DesafioMark.F;
        // Keeps the highest mark whose minimum is reached, which needs ascending minimums: 5500
        // passes 0, 3000, 4000 and 5000, giving C. Negative scores stay F.
        for (int i = 0; i < markMinScores.Length; i++)
        {
            if (score >= markMinScores[i])
                mark = (DesafioMark)i;
        }
        return mark;
    }
    /// <summary>
    /// Calcula subscriptores conseguidos en el desafio
    /// </summary>
    public static int calculateNewSubscriptors(int restaurantNum, Cocina_desafio_data desafio)
    {
        DesafioMark mark = calculateDesafioMark((int)desafio.Puntuacion);
        // Mark A gives 5 / 100 = 0.05. At difficulty 0 that becomes 0.0375, so 1000 subscribers
        // yield 37 after the int cast truncates. Mark F gives a negative count.
        float percentageToGet = subscribersMarkMultiplier[(int)mark] / 100.0f;
        // Uses Dificultad as the index into the difficulty table, as the income calculation does.
        percentageToGet *= difficultyRewardMultiplier[desafio.Dificultad];
        int newSubscriptors = (int)(ChannelDAO.getChannel().Subscribers * percentageToGet);
        return newSubscriptors;
    }

    public static float getDesafioScorePercentual(Cocina_desafio_data desafio)
    {
        // Score as a share of DesafioCocina.m_maxScore, clamped and then scaled to the range 0 to
        // 100.
        return 100f * Mathf.Clamp((float)desafio.Puntuacion / (float)DesafioCocina.m_maxScore, 0f, 1f);
    }



    public enum DesafioMark
    {
        /// <summary>
        /// Values are the indexes into the mark tables above, so reordering them changes those
        /// lookups.
        /// </summary>
        F = 0, E = 1, D = 2, C = 3, B = 4, A = 5, S = 6, SS = 7
    }
}
