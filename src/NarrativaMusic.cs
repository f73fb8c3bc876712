/*
 * Runs the music channel's storyline as a chain of numbered story steps ("pasos") spread over six
 * houses. Each step has a gate, such as the current house, subscriber count, past events,
 * collaborators or money. Game hooks (scene load, new day, video end, stats changes, purchases)
 * call CheckEmpezarPaso for steps that may now be reachable, and a passing gate hands control to
 * InitPaso. InitPaso marks steps started or completed on the shared parent narrative, creates
 * events, shows chained popups and updates objectives, often completing a step only inside the
 * last popup callback. The CanAccess*, CanDiscount* and IsVisualObjectiveActive queries read the
 * same step state, so the order in which steps complete decides which menus, discounts and
 * objectives appear.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;
using System;
using System.Linq;


/// <summary>
/// Story definition for the music channel. Saved progress is read and written through parent; this
/// instance keeps only two in-memory fields, which start empty each time the object is constructed.
/// </summary>
public class NarrativaMusic : NarrativaDefinition
{
    /// <summary>
    /// Step identifiers. Their integer values are what the base class and parent receive for
    /// started and completed checks, so renumbering a member changes which stored step it refers
    /// to.
    /// </summary>
    public enum EPaso
    {
        None = 0,

        /// <summary>
        /// Values count up from 1 in declaration order, so Casa1_Cambiar is 9, Casa2_Inicio is 10,
        /// Casa2_MasEspacio is 16 and Casa3_ColaboradorContratado is 18.
        /// </summary>
        Casa1_Inicio = 1,
        Casa1_Trabajar,
        Casa1_Encargo,
        Casa1_EncargoFin,
        Casa1_Concierto,
        Casa1_Examen,
        Casa1_GuitarraComprada,
        Casa1_ConciertoFin,
        Casa1_Cambiar,

        Casa2_Inicio,
        Casa2_CrearConcierto,
        Casa2_EventoblackBerry,
        Casa2_EventoblackBerryFin,
        Casa2_EventoblackBerryBuy,
        Casa2_Cambiar,
        Casa2_MasEspacio, // cuando llegas a los 100k subs

        Casa3_ContrataColaborador, // Consigues un youtuber amigo como colaborador
        Casa3_ColaboradorContratado,  // cuando contratas a tu colaborador, consigues conversación para comprar el nuevo PC
        /// <summary>
        /// The explicit value skips 19, which no member holds, and the members after it continue
        /// from 20. Casa3_NuevoPCComprado is therefore 21, the number OnVideoEndEvent passes
        /// directly to GetDateOfPaso.
        /// </summary>
        Casa3_NuevoPC = 20, // cuando el colaborador haya publicado los videos necesarios. Comprar nuevo PC
        Casa3_NuevoPCComprado,
        Casa3_Cambiar,  // Cambiar a la casa 4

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

        Casa6_Inicio, // Te notifican que tienes espacio en casa 6
        Casa6_GrupoCompleto,
        Casa6_ConciertoEspacial,

        /// <summary>
        /// These three are numbered 38, 39 and 40, after the Casa6 members, so numeric order does
        /// not match story order. The gates in CheckEmpezarPaso set the real sequence.
        /// </summary>
        Casa2_BlackberryPublicaciones,
        Casa4_AlgunaNetwork,
        Casa4_IPhoneSelfies
    }

    /// <summary>
    /// Story for the first errand (Casa1_Encargo), created or looked up in InitPaso. The
    /// friend-visit popup callback calls AcceptStory on it, so it has to be set before the friend
    /// arrives.
    /// </summary>
    Story primerEncargoRef = null;

    /// <summary>
    /// Limits the Casa2_EventoblackBerryBuy dialogue to one showing per instance once that step has
    /// started. The flag is not saved, so a newly constructed instance can show the dialogue again.
    /// </summary>
    bool blackBerryBuyShown = false;

    public NarrativaMusic()
    {
        // Every gate and action below goes through parent, so the engine's narrative must already
        // exist when this object is constructed.
        parent = Engine.Get().narrativa;
    }

    public override void Reset()
    {
    }

    /// <summary>
    /// Typed wrappers: they cast the enum to its int value and forward to the int-based base
    /// members, so code below can name steps instead of numbers.
    /// </summary>
    bool IsPasoStarted(EPaso paso)
    {
        return base.IsPasoStarted((int)paso);
    }

    bool IsPasoCompleted(EPaso paso)
    {
        return base.IsPasoCompleted((int)paso);
    }

    void CheckEmpezarPaso(EPaso paso, bool extraSuccess = true, long extraNum = 0)
    {
        CheckEmpezarPaso((int)paso, extraSuccess, extraNum);
    }

    bool IsVisualObjectiveActive(Narrativa.EObjetivo o)
    {
        return IsVisualObjectiveActive((int)o);
    }

    /// <summary>
    /// Single gate for every step. It returns without action while loading, when the player is not
    /// in a house, or once the step is completed. A step that has started but not completed passes
    /// this guard again, which is why InitPaso checks IsPasoStarted before one-time actions.
    /// extraSuccess and extraNum go to InitPaso unchanged, except in branches that take their own
    /// values from event or concert data.
    /// </summary>
    public override void CheckEmpezarPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0)
    {
        if (Game.instance.loading) return;
        if (!Loader.IsInHouse()) return;
        if (IsPasoCompleted(pasoNum)) return;

        EPaso paso = (EPaso)pasoNum;

        // Read up front, but only the Casa5_Presentacion branch uses it.
        float lastPasoTime = parent.GetTimeLastPaso();

        // Casa1_Inicio and Casa1_Trabajar have no gate beyond the guard above, and InitPaso
        // completes them at once.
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
            // Needs the intro completed and strictly more subscribers than the balance threshold.
            // OnChannelStatsUpdateEvent and OnVideoEndEvent re-check this as subscribers change.
            if (IsPasoCompleted(EPaso.Casa1_Inicio) && parent.HaveMoreSubscribersThan((long)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_PrimerEncargo.Value))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa1_EncargoFin)
        {
            if (IsPasoCompleted(EPaso.Casa1_Encargo))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa1_Concierto)
        {
            // The concert step can also be reached from InitPaso for Casa1_EncargoFin and
            // Casa1_Examen, but this gate still requires the errand wrap-up to be complete.
            if (IsPasoCompleted(EPaso.Casa1_EncargoFin))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa1_GuitarraComprada)
        {
            // The guitar and exam steps have no gate. OnNewInstrumentPurchasedEvent triggers the
            // guitar step for the first acoustic guitar only, and OnExamDoneEvent triggers the
            // exam step with the pass flag and mark.
            InitPaso(pasoNum, extraSuccess, extraNum);
        }
        else if (paso == EPaso.Casa1_Examen)
        {
            InitPaso(pasoNum, extraSuccess, extraNum);
        }
        else if (paso == EPaso.Casa1_ConciertoFin)
        {
            if (IsPasoCompleted(EPaso.Casa1_Concierto) && parent.ImInHouse(Loader.Escenario.Casa1))
            {
                // Looks up past events with the configured first-concert id and requires the first
                // one returned to be dated before today, so the wrap-up never runs on the concert
                // day itself.
                DAO.Events piano1Event = parent.GetPastEvents((long)DAOExcel.Game_balance_narrativa.Casa1_ConciertoId.Value);

                if (piano1Event.Count > 0 && piano1Event[0].Day < parent.GetCurrentDay())
                {
                    InitPaso(pasoNum, extraSuccess, extraNum);
                }
            }
        }
        else if (paso == EPaso.Casa1_Cambiar)
        {
            if (IsPasoCompleted(EPaso.Casa1_ConciertoFin))
            {
                // The argument 0 is the current house index, the same index for which
                // CanAccessChangeHouse is answered by this step.
                if (parent.HaveMoneyToMoveFrom(0))
                {
                    InitPaso(pasoNum, extraSuccess, extraNum);
                }
            }
        }
        else if (paso == EPaso.Casa2_Inicio)
        {
            // Starts as soon as the player is in house 2, with no earlier step required.
            // OnLoadSceneEvent tries it after every scene load.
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
                // Takes event 5 and accepts it only if Is_game is 2 and Param1 equals the
                // Blackberry item id. Its day must also fall in a window before today: with
                // current day 20, the event day must be above 10 and below 20. The event's
                // Assisted value replaces extraNum and later decides the Blackberry discount.
                DAO.Event evprueba = parent.GetEvent(5);
                DAO.Technology_item tech = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry);
                
                if (evprueba != null && evprueba.Is_game == 2 && evprueba.Param1 == tech.Id && evprueba.Day > parent.GetCurrentDay() - 10 && evprueba.Day < parent.GetCurrentDay())
                {                    
                    InitPaso(pasoNum, extraSuccess, evprueba.Assisted);
                }
            }
        }
        else if (paso == EPaso.Casa2_EventoblackBerryBuy)
        {
            // Se completa al comprar el dispositivo
            if (IsPasoStarted(EPaso.Casa2_EventoblackBerryBuy) == false || !blackBerryBuyShown)
            {
                // The guard already stops completed steps. So this branch runs whenever the step
                // has not started, or once per instance while it sits started but not completed.
                // The flag is set before InitPaso runs.
                blackBerryBuyShown = true;
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa2_BlackberryPublicaciones)
        {
            // Compares parent's total count of social media publications with the configured
            // minimum. OnSocialMediaMyMessage re-checks this after each message.
            if (IsPasoCompleted(EPaso.Casa2_EventoblackBerryBuy) && parent.SocialMediaPublishCount() >= (int)DAOExcel.Game_balance_narrativa.Casa2_MinblackberryPublications.Value) // ha comprado un dispositivo y ha hecho las publicaciones necesarias
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa2_MasEspacio) // Has alcanzado los requisitos para ir a la casa 3
        {
            // Also called straight from InitPaso(Casa2_BlackberryPublicaciones), so the subscriber
            // goal is tested both right after the publications step and on later stats updates.
            if (IsPasoCompleted(EPaso.Casa2_BlackberryPublicaciones) && parent.HaveMoreSubscribersThan((long)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa2_CrearConcierto)
        {
            // Separate from the Blackberry chain: it needs only the house 2 intro and a subscriber
            // threshold. Once started or completed, it makes CanAccessPresentations return true.
            if (IsPasoCompleted(EPaso.Casa2_Inicio) && parent.HaveMoreSubscribersThan((long)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_MiConcierto.Value))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa2_Cambiar)
        {
            // Called from OnChangeHouseEvent when the current house index is 1.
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
            // "More than one" means at least two collaborators. OnMoreThanOneCollaboratorEvent and
            // OnLoadSceneEvent re-check this.
            if (IsPasoCompleted(EPaso.Casa3_ContrataColaborador) && parent.GetNumberCollaborators()>1)            
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa3_NuevoPC)
        {
            // Either condition is enough: the hiring step completed, or more than one collaborator
            // even if that step is not complete. OnVideoEndEvent calls this only after the
            // collaborators' video count reaches its minimum.
            if (IsPasoCompleted(EPaso.Casa3_ColaboradorContratado) || parent.GetNumberCollaborators()>1)
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa3_NuevoPCComprado)
        {
            if (IsPasoCompleted(EPaso.Casa3_NuevoPC) && parent.ImInHouse(Loader.Escenario.Casa3))
            {
                // Needs more than one active computer. OnNewPCPurchasedEvent and scene loads
                // re-check this.
                if (parent.GetNumberComputersActive() > 1)
                {
                    InitPaso(pasoNum, extraSuccess, extraNum);
                }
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
            // From house 4 onward, each house intro also requires the previous house's Cambiar
            // step to be completed.
            if (parent.ImInHouse(Loader.Escenario.Casa4) && IsPasoCompleted(EPaso.Casa3_Cambiar))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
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
            // Requires membership in some network. InitPaso(Casa4_AlgunaNetwork) re-checks this at
            // once, and OnNewDayEvent re-checks it every day while in house 4.
            if (IsPasoCompleted(EPaso.Casa4_AlgunaNetwork) && parent.ImInAnyNetwork())
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa4_PresentacionFin)
        {
            if (IsPasoCompleted(EPaso.Casa4_Presentacion) && parent.ImInHouse(Loader.Escenario.Casa4))
            {
                // Same window test as the Blackberry wrap-up, but against the iPhone item id. Here
                // extraNum is passed through unchanged.
                DAO.Event evprueba = parent.GetEvent(5);
                DAO.Technology_item tech = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Iphone);

                if (evprueba != null && evprueba.Is_game == 2 && evprueba.Param1 == tech.Id && evprueba.Day > parent.GetCurrentDay() - 10 && evprueba.Day < parent.GetCurrentDay())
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
            // Compares the selfie count with the configured minimum. OnSelfieMade re-checks this
            // after each selfie.
            if (IsPasoCompleted(EPaso.Casa4_IPhoneBuy) && parent.NumSelfiesMade() >= (int)DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value) // ha comprado un dispositivo y ha hecho los selfies necesarios
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa4_Cambiar)
        {
            // Needs only Casa4_Inicio, not the iPhone steps, plus the house 5 subscriber threshold
            // and being in the top network. It is re-checked on stats updates, video end and
            // joining a network.
            if (IsPasoCompleted(EPaso.Casa4_Inicio) && parent.HaveMoreSubscribersThan((long)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa5.Value) && parent.ImIntheBestNetwork())
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa5_Inicio)
        {
            if (parent.ImInHouse(Loader.Escenario.Casa5) && IsPasoCompleted(EPaso.Casa4_Cambiar))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);                
            }
        }
        else if (paso == EPaso.Casa5_Presentacion)
        {
            // Waits more than five days after the last step's time. If GetTimeLastPaso returns 10,
            // the presentation starts only once the current day exceeds 15. OnNewDayEvent drives
            // this check while in house 5.
            if ((lastPasoTime + 5.0f < parent.GetCurrentDay()) && IsPasoCompleted(EPaso.Casa5_Inicio))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa5_PresentacionFin)
        {
            if (IsPasoCompleted(EPaso.Casa5_Presentacion) && parent.ImInHouse(Loader.Escenario.Casa5))
            {
                DAO.Event evprueba = parent.GetEvent(5);

                // True only when event 5 exists and its day lies between ten and three days ago,
                // both bounds exclusive. With current day 20, the event day must be 11 to 16.
                // Unlike the house 2 and 4 checks, the device is not tested here.
                bool noMoreThan3DaysElapsed = (evprueba != null && evprueba.Day > (parent.GetCurrentDay() - 10) && evprueba.Day < (parent.GetCurrentDay() - 3));

                if (noMoreThan3DaysElapsed)
                {
                    InitPaso(pasoNum, extraSuccess, extraNum);                    
                }
            }
        }
        else if (paso == EPaso.Casa5_NumeroUno)
        {
            if (parent.ImInHouse(Loader.Escenario.Casa5) && IsPasoCompleted(EPaso.Casa5_Inicio))
            {
                // A ranking of 1 or lower counts as first place.
                bool evprueba = parent.GetRanking() <= 1;
                if (evprueba == true)
                {
                    InitPaso(pasoNum, extraSuccess, extraNum);
                }
            }
        }
        else if (paso == EPaso.Casa5_Festival)
        {
            if (IsPasoCompleted(EPaso.Casa5_NumeroUno))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }
        }
        else if (paso == EPaso.Casa5_FestivalFin)
        {
            if (IsPasoCompleted(EPaso.Casa5_Festival) && parent.ImInHouse(Loader.Escenario.Casa5))
            {
                // Judges the first past event with the Casa5 concert id. Score_to_beat above 0
                // marks a result that has not been processed yet.
                DAO.Events events = parent.GetPastEvents((long)DAOExcel.Game_balance_narrativa.Casa5_ConciertoId.Value);

                if (events.Count > 0 && events[0].Day < parent.GetCurrentDay())
                {
                    DAO.Concert_data data = parent.GetConcertData(events[0]);

                    if (data != null && data.Score_to_beat > 0)
                    {
                        // Success means a score strictly above the threshold: with a threshold of
                        // 1000, a score of 1000 fails and 1001 passes.
                        InitPaso(pasoNum, data.Score > (int)DAOExcel.Game_balance_narrativa.Casa5_ConciertoScoreToBeat.Value, extraNum);
                                                
                        // Clearing Score_to_beat and saving after InitPaso keeps the same concert
                        // result from being judged again on a later check, whether it passed or
                        // failed.
                        data.Score_to_beat = 0;
                        data.Save();
                    }
                }
            }
        }
        else if (paso == EPaso.Casa5_Cambiar)
        {
            if (IsPasoCompleted(EPaso.Casa5_FestivalFin))
            {
                // House index 4 is the one CanAccessChangeHouse maps to Casa5_FestivalFin.
                if (parent.HaveMoneyToMoveFrom(4))
                {
                    InitPaso(pasoNum, extraSuccess, extraNum);
                }
            }
        }
        else if (paso == EPaso.Casa6_Inicio)
        {
            if(parent.ImInHouse(Loader.Escenario.Casa6))
            {
                InitPaso(pasoNum, extraSuccess, extraNum);
            }            
        }
        else if(paso == EPaso.Casa6_GrupoCompleto)
        {
            // Skipped once the space concert is complete. Otherwise it needs five or more
            // collaborators while in house 6, tested again by OnMoreThanOneCollaboratorEvent.
            if (IsPasoCompleted(EPaso.Casa6_ConciertoEspacial) == false)
            {
                if (parent.ImInHouse(Loader.Escenario.Casa6))
                {
                    if (parent.GetNumberCollaborators() >= 5)
                    {
                        InitPaso(pasoNum, extraSuccess, extraNum);
                    }
                }
            }
        }
        else if (paso == EPaso.Casa6_ConciertoEspacial)
        {
            if (IsPasoCompleted(EPaso.Casa6_GrupoCompleto) && parent.ImInHouse(Loader.Escenario.Casa6))
            {
                // Reads the same concert id as Casa5_FestivalFin but judges against the Casa6
                // threshold. It passes Min_players as extraNum, which InitPaso requires to be at
                // least 5.
                DAO.Events events = parent.GetPastEvents((long)DAOExcel.Game_balance_narrativa.Casa5_ConciertoId.Value);

                if (events.Count > 0 && events[0].Day < parent.GetCurrentDay())
                {
                    DAO.Concert_data data = parent.GetConcertData(events[0]);

                    if (data != null && data.Score_to_beat > 0)
                    {
                        InitPaso(pasoNum, data.Score > (int)DAOExcel.Game_balance_narrativa.Casa6_ConciertoScoreToBeat.Value, data.Min_players);

                        data.Score_to_beat = 0;
                        data.Save();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a step's effects once its gate has passed. Work guarded by IsPasoStarted (creating
    /// stories, events and rewards) happens once. Friend visits and popups repeat on every call.
    /// Many steps call EmpezarPaso first and CompletarPaso only inside the last popup callback, so
    /// an unfinished dialogue leaves the step started, and the guard lets it run again later.
    /// </summary>
    public override void InitPaso(int pasoNum, bool extraSuccess = true, long extraNum = 0)
    {
        EPaso paso = (EPaso)pasoNum;

        if (paso == EPaso.Casa1_Inicio)
        {
            parent.CompletarPaso(pasoNum);
        }
        if (paso == EPaso.Casa1_Trabajar)
        {
            parent.CompletarPaso(pasoNum);
        }
        else if (paso == EPaso.Casa1_Encargo) // no se empieza hasta que entra el amigo ni se completa hasta que se dice el mensaje
        {
            // Creates the story and starts the step when the step has not started, or when this
            // instance holds no reference, as after the object is rebuilt. If that still gives
            // null, the current story with the same id and duration is fetched so the callback has
            // something to accept.
            if (IsPasoStarted(pasoNum) == false || primerEncargoRef == null)
            {
                primerEncargoRef = parent.Createstory((int)DAOExcel.Game_balance_narrativa.Casa1_EngargoId_Music.Value, (int)DAOExcel.Game_balance_narrativa.Casa1_EngargoDias.Value);
                parent.EmpezarPaso(pasoNum);
            }
            if (primerEncargoRef == null) primerEncargoRef = parent.GetCurrentStory((int)DAOExcel.Game_balance_narrativa.Casa1_EngargoId_Music.Value, (int)DAOExcel.Game_balance_narrativa.Casa1_EngargoDias.Value);

            // Nothing completes until the friend arrives and the popup is closed. Until then
            // CanAccessWhenTutorial returns false.
            parent.StartFriendComeHome(pasoNum, () => {
                parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_encargo_1_title"), LocaleManager.getLiteral("narrativa_encargo_music_1_1", "name", parent.GetYoutuberName()),
                    (bool ok) =>
                    {
                        primerEncargoRef.AcceptStory();
                        AI_Talk aiTalk = parent.GetAITalk();
                        if (aiTalk != null) aiTalk.CancelTalk();

                        // Completion comes after the story is accepted and any AI talk is
                        // cancelled, so Casa1_EncargoFin's gate sees the errand under way.
                        parent.CompletarPaso(pasoNum);
                        parent.ResetLastPasoSpawned();
                    });
            });
        }
        else if (paso == EPaso.Casa1_EncargoFin)
        {
            // The reward or penalty applies only on first start: success adds 20 money, and
            // failure lowers the friend's relation by 0.5. Later calls only replay the visit and
            // the matching message.
            if (IsPasoStarted(pasoNum) == false)
            {
                YoutuberController yController = Narrativa.GetYoutuberController();

                if (extraSuccess)
                {
                    parent.AddMoney(20);
                }
                else
                {
                    parent.DecrementRelationLevel(yController.GetID(), 0.5f);
                }

                parent.EmpezarPaso(pasoNum);
            }
            parent.StartFriendComeHome(pasoNum, () => {

                parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_encargo_1_title"), LocaleManager.getLiteral(extraSuccess ? "narrativa_encargo_good_1" : "narrativa_encargo_bad_1", "name", parent.GetYoutuberName()), (bool ok) =>
                {
                    parent.CompletarPaso(pasoNum);

                    // Goes straight into the concert step, whose gate requires this step
                    // completed; that is why CompletarPaso comes first.
                    CheckEmpezarPaso(EPaso.Casa1_Concierto);
                    parent.ResetLastPasoSpawned();
                    AI_Talk aiTalk = parent.GetAITalk();
                    if (aiTalk != null) aiTalk.CancelTalk();
                });
            });
        }
        else if (paso == EPaso.Casa1_Concierto)
        {
            // Evento de feria y guitarra
            string feria_name = "_concierto";
            if (IsPasoStarted(pasoNum) == false)
            {
                YoutuberController yController = Narrativa.GetYoutuberController();
                // Days until the concert: the larger of the configured delay and the days left
                // until the configured deadline day. With delay 3, deadline day 10 and current day
                // 4, this gives max(3, 6) = 6. On day 9 it gives max(3, 1) = 3.
                int dias_concierto = (int)Mathf.Max((float)DAOExcel.Game_balance_narrativa.Casa1_ConciertoDiasDelay.Value, DAOExcel.Game_balance_narrativa.Casa1_ConciertoDiaMaximo.Value - parent.GetCurrentDay());
                
                DAO.Event ev = parent.CreateConcierto(EventDAO.EType.Concierto1,
                    1,
                    5,
                    (long)DAOExcel.Game_balance_narrativa.Casa1_ConciertoSongId.Value,
                    yController.GetID() + "_X_X",
                    (int)DAOExcel.Game_balance_narrativa.Casa1_CostConcierto.Value,
                    dias_concierto, 0);
                
                // feria_name keeps its default key unless the event is created in this call. The
                // popup localizes whichever key it holds.
                feria_name = ev.Name;

                // Completed at once rather than on popup close. Both the concert and guitar
                // objectives are flagged here, and IsVisualObjectiveActive keeps them visible
                // until the wrap-up.
                parent.CompletarPaso(pasoNum);

                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Concierto, true);
                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Guitarra, true);
            }

            parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_encargo_1_title"), LocaleManager.getLiteral("narrativa_encargo_music_2", "feria_name", LocaleManager.getLiteral(feria_name)), (bool ok2) =>
            {
                Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Evento);
            });
        }
        else if (paso == EPaso.Casa1_GuitarraComprada)
        {
            parent.CompletarPaso(pasoNum);
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Guitarra, true);
        }
        else if (paso == EPaso.Casa1_Examen)
        {
            parent.CompletarPaso(pasoNum);

            // Passing the exam can unlock the concert step if it has not been reached yet. Its own
            // gate still requires Casa1_EncargoFin.
            if(IsPasoCompleted(EPaso.Casa1_Concierto) == false)
                CheckEmpezarPaso(EPaso.Casa1_Concierto);
        }
        else if (paso == EPaso.Casa1_ConciertoFin)
        {
            // extraSuccess comes from the concert event's Payed flag (see OnLoadSceneEvent and
            // OnEventNotGoingEvent). It only chooses the good or bad message.
            parent.EmpezarPaso(pasoNum);

            parent.StartFriendComeHome(pasoNum, () => {

                parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_comp_piso_titulo"), LocaleManager.getLiteral(extraSuccess ? "narrativa_concierto_guitarra_good" : "narrativa_concierto_guitarra_bad", "name", parent.GetYoutuberName()), (bool ok1) =>
                {

                    // Shows the move cost stored at HouseData.moneyReq[1]. After completion,
                    // Casa1_Cambiar is checked, so the move unlocks as soon as
                    // HaveMoneyToMoveFrom(0) holds; otherwise OnAddMoneyEvent retries it.
                    string moneyString = LocaleManager.formatMoney(HouseData.moneyReq[1], 0);
                    string messageText = LocaleManager.getLiteral("narrativa_comp_piso", "player_name", parent.GetYoutuberName(), "money", moneyString);

                    parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_comp_piso_titulo"), messageText, (bool ok) =>
                    {
                        AI_Talk aiTalk = parent.GetAITalk();
                        if (aiTalk != null) aiTalk.CancelTalk();

                        parent.CompletarPaso(pasoNum);

                        parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1Concierto, true);

                        CheckEmpezarPaso(EPaso.Casa1_Cambiar);
                        parent.ResetLastPasoSpawned();
                    });
                });
            });
        }
        else if (paso == EPaso.Casa1_Cambiar)
        {
            // Completing this step is what CanAccessChangeHouse(0) checks.
            parent.CompletarPaso(pasoNum);
            
            // Lanzar tutorial intercambio entre casas
            Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.House);

            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1CompartirPiso, true);
        }

        if (paso == EPaso.Casa2_Inicio)
        {
            // Completed only when the welcome popup closes. The Casa2Inicio post-tutorial started
            // there comes before OnTutorialCasa2InicioEnded checks the Blackberry presentation.
            parent.EmpezarPaso(pasoNum); // pasa sólo al entrar en la casa 2

            parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_bienvenida_casa2_1"), (bool ok) =>
            {
                parent.CompletarPaso(pasoNum);
                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa1CompartirPiso, true);
                parent.StartPostTutorial(TutorialManager.PostTutorial.Casa2Inicio);
            });
        }
        else if (paso == EPaso.Casa2_EventoblackBerry)
        {
            if (IsPasoStarted(pasoNum) == false)
            {
                YoutuberController yController = Narrativa.GetYoutuberController();
                // Creates the Blackberry presentation event only on first start, with the friend's
                // id and the configured cost and day offset. Repeat calls only replay the visit.
                parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Blackberry, yController.GetID().ToString(), (int)DAOExcel.Game_balance_narrativa.Casa2_CostPresentacion.Value, (int)DAOExcel.Game_balance_narrativa.Casa2_PresentacionSumaDias.Value);
                parent.EmpezarPaso(pasoNum);
            }

            parent.StartFriendComeHome(pasoNum, () => {
                parent.ShowPopupHomo(LocaleManager.getLiteral("presentacion"), LocaleManager.getLiteral("narrativa_present_blackberry", "name", parent.GetYoutuberName()), (bool ok) =>
                {
                    parent.CompletarPaso(pasoNum);
                    AI_Talk aiTalk = parent.GetAITalk();
                    if (aiTalk != null) aiTalk.CancelTalk();

                    parent.ResetLastPasoSpawned();

                    parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_AsistirPresentacion, true);
                });
            });
        }
        else if (paso == EPaso.Casa2_EventoblackBerryFin)
        {
            // Stores the Assisted value as a string before the popups. CanDiscountBlackBerry,
            // called inside the callback, reads this entry and grants the discount only when it is
            // "1".
            parent.SetNarrativaInfo("Casa2_EventoblackBerryFin", ((int)extraNum).ToString());
            parent.EmpezarPaso(pasoNum);

            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_comprar_movil_casa2_1"), (bool ok) =>
            {
                float fPrice = 0f;
                Technology_item ti = DAOExcel.Technology_item.getByid(69);

                if (ti != null)
                {
                    fPrice = (float)ti.Price;

                    // Example: with an item price of 300 and a configured discount of 50, the
                    // message shows 250 when the discount applies and 300 otherwise. If the item
                    // lookup returns null, the price stays 0.
                    if (parent.CanDiscountBlackBerry())
                    {
                        fPrice -= DAOExcel.Game_balance_narrativa.Blackberry_PresentationDiscount.Value;
                    }
                }

                string moneyString = LocaleManager.formatMoney(fPrice, 0);                
                string messageText = LocaleManager.getLiteral("narrativa_comprar_movil_casa2_2", "money", moneyString);

                parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), messageText, (bool ok2) =>
                {
                    parent.CompletarPaso(pasoNum);

                    parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_ComprarMovil, true);
                });
            });
        }

        else if (paso == EPaso.Casa2_EventoblackBerryBuy)
        {
            // Reached when the Blackberry is configured. Completion in the second popup callback
            // is what Casa2_BlackberryPublicaciones waits for.
            parent.EmpezarPaso(pasoNum);

            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_publicaciones_casa2_1"), (bool ok) =>
            {
                parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_publicaciones_casa2_2"), (bool ok2) =>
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
            
                // Shows the house 3 subscriber goal in short number format. After completing,
                // Casa2_MasEspacio is checked at once, so a player already past the goal moves on
                // straight away.
                string messageText = LocaleManager.getLiteral("narrativa_subs_casa2_1", "amount", LocaleManager.formatNumberShort((float)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value,0));
                parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), messageText, (bool ok) =>
                {
                    parent.CompletarPaso(pasoNum);

                    parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_100KSubs, true);

                    CheckEmpezarPaso(EPaso.Casa2_MasEspacio);
                });            
        }

        else if (paso == EPaso.Casa2_CrearConcierto)
        {
            parent.CompletarPaso(pasoNum);
            parent.StartPostTutorial(TutorialManager.PostTutorial.CrearConcierto);
        }
        else if (paso == EPaso.Casa2_MasEspacio)
        {
            parent.CompletarPaso(pasoNum);
            // The step is completed before the friend face callback runs, so
            // CanAccessChangeHouse(1) is already true and the door highlight only points at the
            // exit.
            UIController.instance.GetFriendFace((Sprite sprite, UnityEngine.Object data) =>
            {
                parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_alcanza_100k_1", "amount", LocaleManager.formatNumberShort((float)DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value,0)), (bool ok) =>
                {
                    parent.ShowDoorHighlight();
                });
            });
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa2_100KSubs, true);
        }
        else if (paso == EPaso.Casa2_Cambiar)
        {
            // Driven by OnChangeHouseEvent(1). Declining the two-choice popup turns the friend
            // into a Hater, which later changes the house 4 presentation, the iPhone wrap-up and
            // the festival dialogue. Accepting leaves the relation as it is. The step completes
            // and the youtuber moves to house index 2 only after the final message closes.
            parent.EmpezarPaso(pasoNum);

            UIController.instance.GetFriendFace((Sprite sprite, UnityEngine.Object data) =>
            {

                parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_alcanza_100k_2"), (bool ok2)=>
                {
                    string label = LocaleManager.getLiteral("narrativa_alcanza_100k_3_title");
                    string text = LocaleManager.getLiteral("narrativa_alcanza_100k_3", "name", parent.GetYoutuberName());
                    parent.ShowPopupBi(label, text, (bool ok3) => {

                        AI_Talk aiTalk = parent.GetAITalk();
                        if (aiTalk != null) aiTalk.CancelTalk();

                        YoutuberController yController = Narrativa.GetYoutuberController();

                        if(ok3)
                        {
                        }
                        else
                        {
                            parent.ChangeFriendRelation(yController.GetID(), FriendData.EFriendRelation.Hater, false);
                        }

                        parent.ShowPopupHomo(LocaleManager.getLiteral("narrativa_alcanza_100k_3_title"), LocaleManager.getLiteral(ok3 ? "narrativa_alcanza_100k_conmigo" : "narrativa_alcanza_100k_solo"), (bool ok4) => {
                            parent.CompletarPaso(pasoNum);
                            parent.ChangeYoutuberHouse(2);
                        });

                    });
                });
            });
        }
        else if (paso == EPaso.Casa3_ContrataColaborador)
        {
            parent.EmpezarPaso(pasoNum);

            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_colaborador_1"), (bool ok1) =>
            {
                parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_colaborador_2", "name", parent.GetYoutuberName()), (bool ok2) => {

                    // The collaborator candidate becomes a Friend before the NPC visit. The step
                    // completes when this second popup closes, without waiting for the NPC to
                    // arrive or speak.
                    YoutuberController yController = Narrativa.GetYoutuber_CollaboratorCandidate();

                    parent.ChangeFriendRelation(yController.GetID(), FriendData.EFriendRelation.Friend, true);

                    parent.StartNPCComeHome(pasoNum, yController, () => {

                        parent.ShowPopupNPCHomo(yController, LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_colaborador_3", "name", yController.name), (bool ok3) => {

                            // Releases the NPC's talk AI once its message closes.
                            parent.ReleaseNPCTalkAI();

                        });
                        }
                    );

                    parent.CompletarPaso(pasoNum);
                    parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3ContrataColaborador, true);
                });
            });
        }
        else if (paso == EPaso.Casa3_ColaboradorContratado)
        {
            // Starts the collaborator-video tutorial. The video count that follows is checked in
            // OnVideoEndEvent.
            parent.CompletarPaso(pasoNum);
            parent.StartPostTutorial(TutorialManager.PostTutorial.ColaboradorVideo);
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3Colaborador_5videos, true);
        }
        else if (paso == EPaso.Casa3_NuevoPC)
        {
            parent.CompletarPaso(pasoNum);
            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_nuevo_pc_1"), (bool ok2) => {

            });

            // Completing this step is what CanAccessNewPC checks. The floor-change check runs
            // right after, in the same call.
            Game.instance.CheckChangeFloorEvent();

            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC, true);
        }
        else if (paso == EPaso.Casa3_NuevoPCComprado)
        {
            parent.CompletarPaso(pasoNum);
            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_nuevo_pc_2"), (bool ok2) => {

            });

            // The objective flagged here stays visible until Casa3_Cambiar completes, covering the
            // video target after the new PC is bought.
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC_10videos, true);
        }
        else if (paso == EPaso.Casa3_Cambiar)
        {
            parent.CompletarPaso(pasoNum);
            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_necesito_nuevos_colabs"), (bool ok2) => {
                // The door highlight appears only after the popup closes; the step is already
                // complete, so CanAccessChangeHouse(2) returns true.
                parent.ShowDoorHighlight();
            });

            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa3NuevoPC_10videos, true);
        }

        if (paso == EPaso.Casa4_Inicio)
        {
            // Started and completed at once. Only the network objective waits for the third popup
            // to close.
            parent.EmpezarPaso(pasoNum);
            parent.CompletarPaso(pasoNum);
            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_network_1", "name", parent.GetYoutuberName()), (bool ok) => {

                parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_network_2", "name", parent.GetYoutuberName()), (bool ok2) => {

                    parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_network_3", "name", parent.GetYoutuberName()), (bool ok3) =>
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

            // Joining a network also meets Casa4_Presentacion's network gate, so the presentation
            // can begin in the same call.
            CheckEmpezarPaso(EPaso.Casa4_Presentacion);
        }

        else if (paso == EPaso.Casa4_Presentacion)
        {
            YoutuberController yController = Narrativa.GetYoutuberController();
            DAO.Friend_data datosAmigo = parent.GetFriend(yController.GetID());
            
            // Created once. If the friend is a Hater, the literal "X" is passed as the youtuber
            // id, and the hater appeal text is used below.
            if (IsPasoStarted(pasoNum) == false)
            {
                string youtuberid =  yController.GetID().ToString();
                if (datosAmigo.Relation == (int)FriendData.EFriendRelation.Hater)
                {
                    youtuberid = "X";
                }

                parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Iphone, youtuberid, (int)DAOExcel.Game_balance_narrativa.Casa4_CostPresentacion.Value, (int)DAOExcel.Game_balance_narrativa.Casa4_PresentacionSumaDias.Value);
                parent.EmpezarPaso(pasoNum);
            }
            
            string appealKey = "narrativa_present_appeal_amigo";
            if(datosAmigo.Relation == (int)FriendData.EFriendRelation.Hater)
            {
                appealKey = "narrativa_present_appeal_hater_1";
            }
            
            parent.StartFriendComeHome(pasoNum, () => {
                parent.ShowPopupHomo(LocaleManager.getLiteral("presentacion"), LocaleManager.getLiteral(appealKey, "name", parent.GetYoutuberName()), (bool ok) =>
                {
                    // Completed when the friend's message closes. The price that follows uses
                    // CanDiscountIPhone, which reads the value stored by Casa4_PresentacionFin
                    // when one exists.
                    parent.CompletarPaso(pasoNum);
                    
                    float fPrice = 0f;
                    Technology_item ti = DAOExcel.Technology_item.getByid(70);

                    if (ti != null)
                    {
                        fPrice = (float)ti.Price;

                        if (parent.CanDiscountIPhone())
                        {
                            fPrice -= DAOExcel.Game_balance_narrativa.IPhone_PresentationDiscount.Value;
                        }
                    }

                    string moneyString = LocaleManager.formatMoney(fPrice, 0);
                    string messageText = LocaleManager.getLiteral("narrativa_present_end_iphone_discount", "money", moneyString);

                    parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), messageText, (bool ok3) => {
                        
                    });

                    parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_AsistirPresentacion, true);
                });
            });
        }
        else if (paso == EPaso.Casa4_PresentacionFin)
        {            
            // Does nothing unless event 5 exists. On first start it stores the event's Payed flag,
            // which CanDiscountIPhone compares with "1", and a payed event also adds 100 money.
            DAO.Event evprueba = parent.GetEvent(5);
            if (evprueba != null)
            {
                if (IsPasoStarted(pasoNum) == false)
                {
                    parent.SetNarrativaInfo("Casa4_PresentacionFin", ((int)evprueba.Payed).ToString());

                    if (evprueba.Payed == 1)
                    {
                        parent.AddMoney(100); // idolcoins
                    }

                    parent.EmpezarPaso(pasoNum);
                }

                YoutuberController yController = Narrativa.GetYoutuberController();
                DAO.Friend_data datosAmigo = parent.GetFriend(yController.GetID());

                float fPrice = 0f;
                Technology_item ti = DAOExcel.Technology_item.getByid(70);

                if (ti != null)
                {
                    fPrice = (float)ti.Price;

                    if (parent.CanDiscountIPhone())
                    {
                        fPrice -= DAOExcel.Game_balance_narrativa.IPhone_PresentationDiscount.Value;
                    }
                }

                string moneyString = LocaleManager.formatMoney(fPrice, 0);
                string narrativetext = LocaleManager.getLiteral("narrativa_present_end_iphone_discount", "money", moneyString);

                // With a Hater friend, the friend visits and removes one removable instrument, and
                // the step completes only in that popup callback. If GetOneRemovableInstrument
                // returns null, no visit is scheduled and the step stays started.
                if (datosAmigo.Relation == (int)FriendData.EFriendRelation.Hater)
                {
                    TGenericInstrument instr = parent.GetOneRemovableInstrument();
                    if (instr != null)
                    {
                        string nombreInstrumento = InstrumentDAO.GetInstrumentName(instr.instrument);

                        parent.StartFriendComeHome(pasoNum, () => {
                            parent.ShowPopupHomo(string.Empty, LocaleManager.getLiteral("narrativa_present_appeal_music_hater_2", "name", parent.GetYoutuberName(), "instrumento_name", nombreInstrumento),
                                (bool ok) => {
                                    parent.RemoveOneInstrument(instr);
                                    parent.CompletarPaso(pasoNum); // primero completar paso y luego mostrar lo del instrumento
                                    AI_Talk aiTalk = parent.GetAITalk();
                                    if (aiTalk != null) aiTalk.CancelTalk();

                                    parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), narrativetext, (bool ok3) =>
                                    {

                                    });
                                });
                        });
                    }
                }
                else
                {
                    parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), narrativetext, (bool ok3) =>
                    {

                    });
                    // Without a Hater, completion does not wait for the popup to be closed.
                    parent.CompletarPaso(pasoNum);
                }

                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_ComprarMovil, true);
            }

        }
        else if (paso == EPaso.Casa4_IPhoneBuy)
        {
            // Triggered by configuring the iPhone. It completes on popup close and starts the
            // selfie tutorial, whose count Casa4_IPhoneSelfies checks.
            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_iphone_buy"), (bool ok2) => {

                parent.CompletarPaso(pasoNum);
                parent.StartPostTutorial(TutorialManager.PostTutorial.Selfie);

                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_PublicacionesMobil, true);
            });
        }
        else if (paso == EPaso.Casa4_IPhoneSelfies)
        {
            parent.CompletarPaso(pasoNum);

            // Completed before the popup. The top-network objective is flagged only after the
            // popup closes.
            parent.ShowPopupHomo(LocaleManager.getLiteral("presentacion"), LocaleManager.getLiteral("narrativa_network_objetivo", "name", parent.GetYoutuberName()), (bool ok) =>
            {
                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetworkTop, true);
            });            
        }
        else if (paso == EPaso.Casa4_Cambiar)
        {
            parent.CompletarPaso(pasoNum);
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa4_EntrarNetworkTop, true);
            
            parent.ShowPopupRival(LocaleManager.getLiteral(string.Empty), LocaleManager.getLiteral("narrativa_network_objetivo_cumplido"), (bool ok2) => {
                
                parent.ShowDoorHighlight();
            });
        }

        else if (paso == EPaso.Casa5_Inicio)
        {
            // Completion does not wait for this popup. CheckEmpezarPaso uses Casa5_Inicio as a
            // prerequisite for the presentation and for reaching number one.
            parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_rank1"), (bool ok2) => {
    
            });

            parent.CompletarPaso(pasoNum);

            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5NumeroUno, true);
        }
        else if (paso == EPaso.Casa5_Presentacion)
        {
            // Always passes "X" as the youtuber id and uses Casa4's day offset with Casa5's cost.
            // Its timing comes from the five-day wait in CheckEmpezarPaso.
            parent.CreatePresentationMobile(TechnologyDAO.EMobiles.Samsung, "X", (int)DAOExcel.Game_balance_narrativa.Casa5_CostPresentacion.Value, (int)DAOExcel.Game_balance_narrativa.Casa4_PresentacionSumaDias.Value);
            parent.CompletarPaso(pasoNum);
        }
        else if (paso == EPaso.Casa5_PresentacionFin)
        {            
            DAO.Event evprueba = parent.GetEvent(5);
            if (evprueba != null)
            {
                // Stores the event's Payed flag under its own key and completes. Completion is
                // what CanAccessSamsung checks.
                parent.SetNarrativaInfo("Casa5_PresentacionFin", ((int)evprueba.Payed).ToString());
                parent.CompletarPaso(pasoNum);
            }
        }
        else if (paso == EPaso.Casa5_NumeroUno)
        {
            parent.CompletarPaso(pasoNum);

            parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_rank1_objetivo_cumplido"), (bool ok) => {
            });
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5_Festival, true);

            // Tries the festival step at once; its only gate is this step being complete.
            CheckEmpezarPaso(EPaso.Casa5_Festival);

        }
        else if (paso == EPaso.Casa5_Festival)
        {
            YoutuberController friendNow = Narrativa.GetYoutuberController();
            YoutuberController friendSecond = parent.GetYoutuberAtRanking(2);


            Dictionary<string, string> literalKeys = new Dictionary<string, string>();
            literalKeys.Add("name", parent.GetYoutuberName());
            // Falls back to a fixed name when no youtuber is ranked second.
            literalKeys.Add("name_youtuber_2", friendSecond == null? "Rivalix" : friendSecond.name);
            
            // Creates the festival concert with the Casa5 score to beat and the house 1 concert
            // cost. Casa5_FestivalFin later judges this concert's data.
            parent.CreateConcierto(EventDAO.EType.Concierto3, 5, -1, -1, string.Empty, (int)DAOExcel.Game_balance_narrativa.Casa1_CostConcierto.Value, (int)DAOExcel.Game_balance_narrativa.Casa5_ConciertoDiasDelay.Value, DAOExcel.Game_balance_narrativa.Casa5_ConciertoScoreToBeat.Value);
            parent.CompletarPaso(pasoNum);

            parent.StartFriendComeHome(pasoNum, () => {
                // Palabras del amigo o hater, después las del jugador
                DAO.Friend_data datosAmigo = parent.GetFriend(friendNow.GetID());
                // Any relation other than Hater counts as friendly when choosing texts.
                bool friendRelation = datosAmigo.Relation != (int)FriendData.EFriendRelation.Hater;

                string firstText = string.Empty;
                string secondText = string.Empty;
                string titleText = LocaleManager.getLiteral("_title_casa_5_music");
                if (friendRelation)
                {
                    firstText = LocaleManager.getLiteral("narrativa_rank1_amigo_music_1", literalKeys);
                    secondText = LocaleManager.getLiteral("narrativa_rank1_amigo_music_2", literalKeys);
                }
                else
                {
                    firstText = LocaleManager.getLiteral("narrativa_rank1_hater_music_1", literalKeys);
                    secondText = LocaleManager.getLiteral("narrativa_rank1_hater_music_2", literalKeys);
                }

                parent.ShowPopupHomo(titleText, firstText, (bool ok) => {

                    parent.ShowPopupHomo(titleText, secondText, (bool ok3) => {

                        AI_Talk aiTalk = parent.GetAITalk();
                        if (aiTalk != null) aiTalk.CancelTalk();

                    });
                });
            });
        }
        else if (paso == EPaso.Casa5_FestivalFin)
        {
            // On failure the step is not completed. A new festival concert with the same score to
            // beat is created, and its data is what a later check can judge.
            if (extraSuccess)
            {
                parent.ShowPopupHomo(LocaleManager.getLiteral("_title_casa_5_music"), LocaleManager.getLiteral("narrativa_espacio_music_100k"), null);
                parent.CompletarPaso(pasoNum);
                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa5Espacio, true);
            }
            else
            {
                parent.CreateConcierto(EventDAO.EType.Concierto3, 5, -1, -1, string.Empty, (int)DAOExcel.Game_balance_narrativa.Casa1_CostConcierto.Value, (int)DAOExcel.Game_balance_narrativa.Casa5_ConciertoDiasDelay.Value, DAOExcel.Game_balance_narrativa.Casa5_ConciertoScoreToBeat.Value);
                parent.ShowPopupHomo(LocaleManager.getLiteral("_title_casa_5_music"), LocaleManager.getLiteral("narrativa_superar_puntuacion_festival_KO"), null);
            }
        }
        else if (paso == EPaso.Casa5_Cambiar)
        {
            parent.CompletarPaso(pasoNum);
            parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_espacio_music_100k_objetivo_cumplido"), (bool ok)=>
            {
                parent.ShowDoorHighlight();
            });
        }
        else if (paso == EPaso.Casa6_Inicio)
        {
            parent.CompletarPaso(pasoNum);
            parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_concierto_espacio_1"), null);
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa6GrupoCompleto, true);
        }
        else if (paso == EPaso.Casa6_GrupoCompleto)
        {
            parent.CompletarPaso(pasoNum);
            parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_concierto_espacio_2"), null);
            parent.UpdateObjetivos(Narrativa.EObjetivo.Casa6ConciertoEspacial, true);
        }
        else if (paso == EPaso.Casa6_ConciertoEspacial)
        {
            // Needs both a score above the Casa6 threshold and at least five players, where
            // extraNum carries Min_players. Failing either leaves the step incomplete. The message
            // depends on the player count: five or more players means the score fell short. This
            // branch creates no new concert.
            if(extraSuccess && extraNum >= 5)
            {
                parent.CompletarPaso(pasoNum);
                parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral("narrativa_concierto_espacio_3_OK"), null);
                // Unlocks the music completion achievement alongside the final objective.
                Logros.Unlock(Logros.LogroID.ACH_YOU_COMPLETE_MUSIC);
                parent.UpdateObjetivos(Narrativa.EObjetivo.Casa6ConciertoEspacial, true);
            }
            else
            {
                string literalId = string.Empty;
                if (extraNum >= 5) {
                    literalId = "narrativa_concierto_espacio_3_KO";
                }
                else {
                    literalId = "narrativa_concierto_espacio_3_falta_gente";
                }
                parent.ShowPopupRival(string.Empty, LocaleManager.getLiteral(literalId), null);
            }
        }
    }

    /// <summary>
    /// Runs after each scene load. It tries every house intro, each gated on the current house,
    /// then re-checks wrap-up steps whose prerequisite is already complete, so a step left started
    /// can run again.
    /// </summary>
    public override void OnLoadSceneEvent()
    {
        CheckEmpezarPaso(EPaso.Casa1_Inicio);
        CheckEmpezarPaso(EPaso.Casa2_Inicio);
        CheckEmpezarPaso(EPaso.Casa3_ContrataColaborador);
        CheckEmpezarPaso(EPaso.Casa4_Inicio);
        CheckEmpezarPaso(EPaso.Casa5_Inicio);
        CheckEmpezarPaso(EPaso.Casa6_Inicio);

        DAO.Events events1 = parent.GetPastEvents((long)DAOExcel.Game_balance_narrativa.Casa1_ConciertoId.Value);
        if (events1.Count > 0)
        {
            // When a past first-concert event exists, its Payed flag becomes extraSuccess.
            // Otherwise the step is tried with success true once the errand wrap-up is complete.
            CheckEmpezarPaso(EPaso.Casa1_ConciertoFin, events1[0].Payed == 1);
        }
        else if (IsPasoCompleted(EPaso.Casa1_EncargoFin))
        {
            CheckEmpezarPaso(EPaso.Casa1_ConciertoFin);
        }

        CheckEmpezarPaso(EPaso.Casa1_Cambiar);

        CheckEmpezarPaso(EPaso.Casa3_ColaboradorContratado);
        CheckEmpezarPaso(EPaso.Casa3_NuevoPCComprado);

        // Each wrap-up is tried only when its opening step is complete. Their own gates then test
        // the event window, the current house or the unprocessed concert data.
        if (IsPasoCompleted(EPaso.Casa2_EventoblackBerry))
            CheckEmpezarPaso(EPaso.Casa2_EventoblackBerryFin);

        if(IsPasoCompleted(EPaso.Casa4_Presentacion))
        {
            CheckEmpezarPaso(EPaso.Casa4_PresentacionFin);
        }

        if (IsPasoCompleted(EPaso.Casa5_Presentacion))
        {
            CheckEmpezarPaso(EPaso.Casa5_PresentacionFin);
        }

        if (IsPasoCompleted(EPaso.Casa5_Festival))
        {
            CheckEmpezarPaso(EPaso.Casa5_FestivalFin);
        }

        if(IsPasoCompleted(EPaso.Casa6_Inicio))
        {
            CheckEmpezarPaso(EPaso.Casa6_GrupoCompleto);
        }

        if(IsPasoCompleted(EPaso.Casa6_GrupoCompleto))
        {
            CheckEmpezarPaso(EPaso.Casa6_ConciertoEspacial);
        }
    }

    /// <summary>
    /// Runs daily. It drives the time-based presentation checks for houses 4 and 5, and it tries
    /// each pending presentation wrap-up once event 5 is the matching device's presentation and
    /// more than three days old: with current day 20, the event day must be below 17.
    /// </summary>
    public override void OnNewDayEvent()
    {
        if(parent.ImInHouse(Loader.Escenario.Casa4))
        {
            CheckEmpezarPaso(EPaso.Casa4_Presentacion);
        }
        else if(parent.ImInHouse(Loader.Escenario.Casa5))
        {
            CheckEmpezarPaso(EPaso.Casa5_Presentacion);
        }

        if (IsPasoCompleted(EPaso.Casa2_EventoblackBerry) && IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin) == false)
        {
            DAO.Event evprueba = parent.GetEvent(5);
            DAO.Technology_item tech = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry);
            if (evprueba != null && evprueba.Is_game == 2 && evprueba.Param1 == tech.Id && evprueba.Day < (parent.GetCurrentDay() - 3)) // si ha pasado más de 3 días desde que atendió la presentación
            {
                CheckEmpezarPaso(EPaso.Casa2_EventoblackBerryFin);
            }
        }

        if (IsPasoCompleted(EPaso.Casa4_Presentacion) && IsPasoCompleted(EPaso.Casa4_PresentacionFin) == false)
        {
            DAO.Event evprueba = parent.GetEvent(5);
            DAO.Technology_item tech = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Iphone);
            if (evprueba != null && evprueba.Is_game == 2 && evprueba.Param1 == tech.Id && evprueba.Day < (parent.GetCurrentDay() - 3)) // si ha pasado más de 3 días desde que atendió la presentación
            {
                CheckEmpezarPaso(EPaso.Casa4_PresentacionFin);
            }
        }

        if (IsPasoCompleted(EPaso.Casa5_Presentacion) && IsPasoCompleted(EPaso.Casa5_PresentacionFin) == false)
        {
            DAO.Event evprueba = parent.GetEvent(5);
            DAO.Technology_item tech = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung);
            if (evprueba != null && evprueba.Is_game == 2 && evprueba.Param1 == tech.Id && evprueba.Day < (parent.GetCurrentDay() - 3)) // si ha pasado más de 3 días desde que atendió la presentación
            {
                CheckEmpezarPaso(EPaso.Casa5_PresentacionFin);
            }
        }
    }

    public override void OnNewHourEvent()
    {
    }

    /// <summary>
    /// The same subscriber-dependent list is re-checked in OnVideoEndEvent.
    /// </summary>
    public override void OnChannelStatsUpdateEvent() // cuando cambia el número de subscriptores, likes o dislikes
    {
        CheckEmpezarPaso(EPaso.Casa1_Encargo);
        CheckEmpezarPaso(EPaso.Casa2_EventoblackBerry);
        CheckEmpezarPaso(EPaso.Casa2_CrearConcierto);
        CheckEmpezarPaso(EPaso.Casa2_MasEspacio);
        CheckEmpezarPaso(EPaso.Casa4_Cambiar);
        CheckEmpezarPaso(EPaso.Casa5_NumeroUno);
    }

    public override void OnMoreThanOneCollaboratorEvent()
    {
        CheckEmpezarPaso(EPaso.Casa3_ColaboradorContratado);
        CheckEmpezarPaso(EPaso.Casa6_GrupoCompleto);
    }

    public override void OnAddMoneyEvent(float totalmoney)
    {
        CheckEmpezarPaso(EPaso.Casa1_Cambiar);
        CheckEmpezarPaso(EPaso.Casa5_Cambiar);
    }

    /// <summary>
    /// The payed flag becomes extraSuccess for each wrap-up tried here. Of these steps, only
    /// Casa1_ConciertoFin's InitPaso reads it, to choose its message.
    /// </summary>
    public override void OnEventNotGoingEvent(bool payed)
    {
        CheckEmpezarPaso(EPaso.Casa1_ConciertoFin, payed);
        if (IsPasoCompleted(EPaso.Casa2_EventoblackBerry))
            CheckEmpezarPaso(EPaso.Casa2_EventoblackBerryFin, payed);

        if(IsPasoCompleted(EPaso.Casa4_Presentacion))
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
        //Passes that depends on create/make a video ...
        CheckEmpezarPaso(EPaso.Casa1_Encargo);
        CheckEmpezarPaso(EPaso.Casa2_EventoblackBerry);
        CheckEmpezarPaso(EPaso.Casa2_CrearConcierto);
        CheckEmpezarPaso(EPaso.Casa2_MasEspacio);
        CheckEmpezarPaso(EPaso.Casa4_Cambiar);
        CheckEmpezarPaso(EPaso.Casa5_NumeroUno);

        // The collaborator and PC video targets are checked only while in house 3.
        if (parent.ImInHouse(Loader.Escenario.Casa3))
        {
            if (IsPasoCompleted(EPaso.Casa3_ContrataColaborador))
            {
                if(!IsPasoCompleted(EPaso.Casa3_NuevoPC))
                {
                    // Counts videos that collaborators made for the music channel with this
                    // youtuber. Reaching Casa3_MinVideosTo_NewPC tries the new-PC step.
                    List<DAO.Video> videos = parent.GetVideosDoneFromCollaborators(ChannelDAO.getChannel(ChannelDAO.ChannelType.Music).Id, parent.GetYoutuberID());
                    if (videos != null && videos.Count >= DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewPC.Value)
                    {
                        CheckEmpezarPaso(EPaso.Casa3_NuevoPC);
                    }
                }
            }

            if (IsPasoCompleted(EPaso.Casa3_NuevoPCComprado))
            {
                // 21 is the value of Casa3_NuevoPCComprado, so only music videos since that step's
                // date count toward Casa3_MinVideosTo_NewHouse.
                float time = parent.GetDateOfPaso(21);
                List<DAO.Video> videos = parent.GetVideosDoneSinceDate(ChannelDAO.getChannel(ChannelDAO.ChannelType.Music).Id, time);
                if (videos != null && videos.Count >= DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value)
                {
                    CheckEmpezarPaso(EPaso.Casa3_Cambiar);
                }
            }
        }
    }

    public override void OnJoinedNetworkEvent()
    {
        CheckEmpezarPaso(EPaso.Casa4_AlgunaNetwork);
        CheckEmpezarPaso(EPaso.Casa4_Cambiar);
    }

    public override void OnFinEncargoEvent(bool success, long idFriend)
    {
        // The friend id travels as extraNum, and success decides between the reward and the
        // relation penalty.
        CheckEmpezarPaso(EPaso.Casa1_EncargoFin, success, idFriend);
    }

    public override void OnChangeExperienceEvent()
    {
    }

    public override void OnCanGoWorkEvent()
    {
        // Casa1_Trabajar has no gate, so the first call completes it and CanAccessTrabajo then
        // returns true.
        CheckEmpezarPaso(EPaso.Casa1_Trabajar);
    }

    public override void OnNewPCPurchasedEvent()
    {
        CheckEmpezarPaso(EPaso.Casa3_NuevoPCComprado);
    }

    public override void OnExamDoneEvent(bool pass, int mark)
    {
        CheckEmpezarPaso(EPaso.Casa1_Examen, pass, mark);
    }

    public override void OnConfigureMobileEvent(TechnologyDAO.EMobiles device)
    {
        // Only the iPhone and the Blackberry start steps; configuring a Samsung starts none here.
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
        // Only index 1 triggers a step here: Casa2_Cambiar, the stay-or-leave dialogue.
        if (currentHouseNum == 1)
        {
            CheckEmpezarPaso(EPaso.Casa2_Cambiar);
        }
    }

    public override void OnNewInstrumentPurchasedEvent(InstrumentDAO.Instrument instrumentType)
    {
        // Only the first acoustic guitar type counts for the guitar objective.
        if (instrumentType == InstrumentDAO.Instrument.GuitarAcoustic1)
        {
            CheckEmpezarPaso(EPaso.Casa1_GuitarraComprada);            
        }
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
        // Tries the Blackberry presentation, whose gate needs Casa2_Inicio completed.
        CheckEmpezarPaso(EPaso.Casa2_EventoblackBerry);
    }

    /// <summary>
    /// The access queries below only read step state, so their answers follow saved progress.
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
        // The step is allowed either started or completed.
        return IsPasoStarted(EPaso.Casa2_CrearConcierto) || IsPasoCompleted(EPaso.Casa2_CrearConcierto);
    }

    public override bool CanAccessFerias()
    {
        return IsPasoCompleted(EPaso.Casa1_ConciertoFin);
    }

    public override bool CanAccessBlackBerry()
    {
        return IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin);
    }

    /// <summary>
    /// True only when the entry stored by InitPaso(Casa2_EventoblackBerryFin) is "1", meaning the
    /// presentation event's Assisted value was 1. A missing entry gives false.
    /// </summary>
    public override bool CanDiscountBlackBerry()
    {
        DAO.Player_data playerdata = parent.GetNarrativaInfo("Casa2_EventoblackBerryFin");
        return (playerdata != null && playerdata.Value_field == "1");
    }

    /// <summary>
    /// Same pattern keyed on Casa4_PresentacionFin, where the stored value is the event's Payed
    /// flag.
    /// </summary>
    public override bool CanDiscountIPhone()
    {
        DAO.Player_data playerdata = parent.GetNarrativaInfo("Casa4_PresentacionFin");
        return (playerdata != null && playerdata.Value_field == "1");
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
    /// numCurrentHouse is zero-based: 0 is house 1 and 4 is house 5. Leaving house 2 needs
    /// Casa2_MasEspacio rather than Casa2_Cambiar, and leaving house 5 needs the festival win. Any
    /// other index returns false.
    /// </summary>
    public override bool CanAccessChangeHouse(int numCurrentHouse)
    {
        if (numCurrentHouse == 0)
            return IsPasoCompleted(EPaso.Casa1_Cambiar);
        else if (numCurrentHouse == 1)
            return IsPasoCompleted(EPaso.Casa2_MasEspacio);
        else if (numCurrentHouse == 2)
            return IsPasoCompleted(EPaso.Casa3_Cambiar);
        else if (numCurrentHouse == 3)
            return IsPasoCompleted(EPaso.Casa4_Cambiar);
        else if(numCurrentHouse == 4)
            return IsPasoCompleted(EPaso.Casa5_FestivalFin);
        return false;
    }

    public override bool CanAccessWhenTutorial()
    {
        // Si has empezado el primer encargo, pero no lo has completado, no puedes entrar en nada.
        if (IsPasoStarted(EPaso.Casa1_Encargo) &&
            IsPasoCompleted(EPaso.Casa1_Encargo) == false)
            return false;


        return true;
    }
    /// <summary>
    /// An objective shows only between two steps: its opening step completed and its closing step
    /// not yet completed. For example, Casa2_ComprarMovil shows after the Blackberry wrap-up and
    /// hides once the Blackberry step completes. Objectives not tested here return false.
    /// </summary>
    public override bool IsVisualObjectiveActive(int objectiveNum)
    {
        Narrativa.EObjetivo objective = (Narrativa.EObjetivo)objectiveNum;

        if (objective == Narrativa.EObjetivo.Casa1Concierto &&
            IsPasoCompleted(EPaso.Casa1_ConciertoFin) == false &&
            IsPasoCompleted(EPaso.Casa1_Concierto))
        {
            return true;
        }
        else if (objective == Narrativa.EObjetivo.Casa1Guitarra)
        {
            // The guitar objective hides either when the guitar is bought or when the concert
            // wrap-up completes, whichever comes first.
            if (IsPasoCompleted(EPaso.Casa1_GuitarraComprada) == false &&
                IsPasoCompleted(EPaso.Casa1_Concierto) &&
                IsPasoCompleted(EPaso.Casa1_ConciertoFin) == false)
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa1CompartirPiso)
        {
            if (IsPasoCompleted(EPaso.Casa2_Inicio) == false &&
                IsPasoCompleted(EPaso.Casa1_ConciertoFin))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa2_AsistirPresentacion)
        {
            if (IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin) == false &&
                IsPasoCompleted(EPaso.Casa2_Inicio))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa2_ComprarMovil)
        {
            if (IsPasoCompleted(EPaso.Casa2_EventoblackBerryBuy) == false &&
                IsPasoCompleted(EPaso.Casa2_EventoblackBerryFin))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa2_PublicacionesMobil)
        {
            if (IsPasoCompleted(EPaso.Casa2_BlackberryPublicaciones) == false &&
                IsPasoCompleted(EPaso.Casa2_EventoblackBerryBuy))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa2_100KSubs)
        {
            if (IsPasoCompleted(EPaso.Casa2_MasEspacio) == false && IsPasoCompleted(EPaso.Casa2_BlackberryPublicaciones))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa3ContrataColaborador)
        {
            if (IsPasoCompleted(EPaso.Casa3_ColaboradorContratado) == false &&
                IsPasoCompleted(EPaso.Casa3_ContrataColaborador))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa3Colaborador_5videos)
        {
            if (IsPasoCompleted(EPaso.Casa3_NuevoPC) == false &&
                IsPasoCompleted(EPaso.Casa3_ColaboradorContratado))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa3NuevoPC)
        {
            if (IsPasoCompleted(EPaso.Casa3_NuevoPCComprado) == false &&
                IsPasoCompleted(EPaso.Casa3_NuevoPC))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa3NuevoPC_10videos)
        {
            if (IsPasoCompleted(EPaso.Casa3_Cambiar) == false &&
                IsPasoCompleted(EPaso.Casa3_NuevoPCComprado))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa4_EntrarNetwork)
        {
            if (IsPasoCompleted(EPaso.Casa4_AlgunaNetwork) == false &&
                IsPasoCompleted(EPaso.Casa4_Inicio))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa4_AsistirPresentacion)
        {
            if (IsPasoCompleted(EPaso.Casa4_PresentacionFin) == false &&
                IsPasoCompleted(EPaso.Casa4_Presentacion))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa4_ComprarMovil)
        {
            if (IsPasoCompleted(EPaso.Casa4_IPhoneBuy) == false &&
                IsPasoCompleted(EPaso.Casa4_PresentacionFin))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa4_PublicacionesMobil)
        {
            if (IsPasoCompleted(EPaso.Casa4_IPhoneSelfies) == false &&
                IsPasoCompleted(EPaso.Casa4_IPhoneBuy))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa4_EntrarNetworkTop)
        {
            if (IsPasoCompleted(EPaso.Casa4_Cambiar) == false &&
                IsPasoCompleted(EPaso.Casa4_IPhoneSelfies))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa5NumeroUno)
        {
            if (IsPasoCompleted(EPaso.Casa5_NumeroUno) == false &&
                IsPasoCompleted(EPaso.Casa5_Inicio))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa5_Festival)
        {
            if (IsPasoCompleted(EPaso.Casa5_FestivalFin) == false &&
                IsPasoCompleted(EPaso.Casa5_NumeroUno))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa5Espacio)
        {
            // Stays visible from the festival win until the house 6 intro completes.
            if (IsPasoCompleted(EPaso.Casa6_Inicio) == false &&
                IsPasoCompleted(EPaso.Casa5_FestivalFin))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa6GrupoCompleto)
        {
            if (IsPasoCompleted(EPaso.Casa6_GrupoCompleto) == false &&
                IsPasoCompleted(EPaso.Casa6_Inicio))
            {
                return true;
            }
        }

        else if (objective == Narrativa.EObjetivo.Casa6ConciertoEspacial)
        {
            if (IsPasoCompleted(EPaso.Casa6_ConciertoEspacial) == false &&
                IsPasoCompleted(EPaso.Casa6_GrupoCompleto))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Each of these returns the balance value used by the matching gate in this class, truncated
    /// by the int cast; for example, 99999.9 becomes 99999.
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
