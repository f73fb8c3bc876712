/*
 * Base class for event scenes. cSetup marks the player's future party as attended and loads its
 * event data. It then works out how many NPC slots are open and how they split between
 * professionals and non-professionals, prepares an optional company NPC, sets the player's need
 * rates from the event and unlocks fair achievements. Subclasses call it first and then spawn NPCs
 * through GetRandomYoutuber, which uses up the quotas and skips anyone already in people. Update
 * gives the dresscode score once after a short unpaused delay. cEnd shows a popup, and confirming
 * it runs Place.cEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaceEvent : Place
{
    /// <summary>
    /// Static, so it outlives the scene; cEnd sets it back to false.
    /// </summary>
    public static bool AskedToGoToYatch = false;
    /// <summary>
    /// Everyone placed at the event. Both GetRandomYoutuber overloads use it to avoid picking the
    /// same NPC twice.
    /// </summary>
    protected System.Collections.Generic.List<DAO.Youtuber> people;
    protected System.Collections.Generic.List<DAO.Youtuber> peopleProfessional;
    protected System.Collections.Generic.List<DAO.Youtuber> peopleNoProfessional;
    protected DAO.Youtuber companyNPC;
    protected DAO.Event_data eventData;
    protected int dresscode = 0;
    protected int dresscode_color = 0;
    /// <summary>
    /// Number of NPC slots, counted in cSetup from numPositions, action positions or spawns.
    /// </summary>
    protected int totalOpenPositions;
    protected int totalProfessionals = 0;
    protected int totalNoProfessionals = 0;
    /// <summary>
    /// How many of each kind GetRandomYoutuber has handed out so far. cSetup resets them to zero.
    /// </summary>
    protected int currentnumProfessionals = 0;
    protected int currentnumNoProfessionals = 0;
    private bool givenDresscodeExp = false;
    /// <summary>
    /// Seconds of unpaused play before the dresscode score is given.
    /// </summary>
    private float initialDelay = 1;
    /// <summary>
    /// A positive value overrides the computed slot count.
    /// </summary>
    protected int numPositions = 0;

    /// <summary>
    /// Place.cEnd only starts from the popup callback, so the completion screen and the scene load
    /// wait for the player to confirm. If UIController.instance or Game.instance is null, the base
    /// end never starts.
    /// </summary>
    public override IEnumerator cEnd()
    {
        _hasended = true;
        UIController.instance.uiGame.uiTopEvents.CheckHasToShow();

        if (UIController.instance != null && Game.instance != null)
        {
            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_event_finished_homo_title"), LocaleManager.getLiteral("_event_finished_homo_message"), Engine.Get().youtuber, (bool ok) =>
            {
                StartCoroutine(base.cEnd());
            });
        }
            


        // This runs as soon as the popup is shown, not after it is confirmed.
        if (this is Concierto)
            (this as Concierto).EndConcert();


        PlaceEvent.AskedToGoToYatch = false;

        MiniGameController.CloseCurrentMinigame();
        yield return null;
    }

    public override IEnumerator cSetup()
    {
        companyNPC = null;

        peopleProfessional = new List<DAO.Youtuber>();
        // Only professionals go into this pool.
        peopleProfessional.AddRange(YoutuberDAO.GetOtherYoutubers().FindAll((y) => { return y.Is_professional == 1; })); // only fames, not the other no professional 

        List<DAO.Youtuber> toRemove = new List<DAO.Youtuber>();
        // For a photocall, only professionals ranked 20 to 50 inclusive are kept; ranks 19 or 51
        // are removed.
        if (this is Photocall)
        {
            for (int i = 0; i < peopleProfessional.Count; i++)
            {
                int ranking=YoutuberDAO.GetRanking(peopleProfessional[i]);
                if (ranking < 20 || ranking > 50)
                {
                    toRemove.Add(peopleProfessional[i]);
                }
            }

            if (toRemove.Count > 0)
            {
                peopleProfessional.RemoveAll((p) => { return toRemove.Contains(p); });
            }

        }

        peopleNoProfessional = new List<DAO.Youtuber>(); 
        peopleNoProfessional.AddRange(YoutuberDAO.GetOtherYoutubers().FindAll((y) => { return y.Is_professional == 0; }));

        people = new List<DAO.Youtuber>();
        // Clearing friends means that the last entry later refers to an NPC spawned in this scene.
        Game.instance.friends.Clear();

        DAO.Event input_event = Game.instance.GetEngine().youtuber.GetFutureParty();
        // The attendance is saved on the event before the event data is read.
        input_event.Assisted = 1;
        input_event.Save();
        Game.instance.GetEngine().events.PlayerAssistedToEvent((int)input_event.Id);

        this.eventData = EventDAO.GetEventData((int)Game.instance.GetEngine().youtuber.GetFutureParty().Id_event);
        this.dresscode = (int)eventData.Dresscode;
        this.dresscode_color = (int)eventData.Dresscode_color;

        // The slot count falls back in order. For example, with no numPositions, 3 idle spots plus
        // 5 dance-floor spots give 8 slots.
        if (numPositions > 0)
            totalOpenPositions = numPositions;
        else if (Game.instance.actionPositions != null)
            totalOpenPositions = Game.instance.actionPositions.trDiscoIdle.Length + Game.instance.actionPositions.trDanceFloor.Length;
        else if (Game.instance.spawns != null)
            totalOpenPositions = Game.instance.spawns.FindAll((s) => { return s.isMainPlayer == false; }).Count;
        else
            totalOpenPositions = 1;

        // The cast truncates. With 30 percent professionals and 8 slots, 240 / 100 = 2.4 becomes 2
        // professionals, and the other 6 slots go to non-professionals.
        totalProfessionals = (int)((float)eventData.Percent_professional * totalOpenPositions / 100f);
        totalNoProfessionals = totalOpenPositions - totalProfessionals;
        currentnumProfessionals = 0;
        currentnumNoProfessionals = 0;
        givenDresscodeExp = false;
        initialDelay = 1;

        // A random company NPC is prepared first. For a gaming-channel presentation in a
        // photocall, the company linked to the game or platform replaces it.
        prepareCompanyNPC();
        if (eventData.Type == (long)EventDAO.EType.EventoPresentacion)
        {
            DAO.Event currentEvent = Game.instance.GetEngine().youtuber.GetFutureParty();
            if (currentEvent != null && Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming && this is Photocall)
            {
                int idCompanyLinked = 0;
                // When Is_game is positive, Param1 is read as a game id; otherwise it is read as a
                // platform id.
                if (currentEvent.Is_game > 0)
                {
                    DAO.Gaming_game game = GamingGameLibraryDAO.GetGameForID(currentEvent.Param1);
                    if (game != null)
                    {
                        idCompanyLinked = (int)game.Id_company;
                    }
                }
                else
                {
                    DAO.Gaming_platform platform = GamingPlatformDAO.GetPlatformById(currentEvent.Param1);
                    if (platform != null)
                    {
                        idCompanyLinked = (int)platform.Id_company;
                    }
                }
                if (idCompanyLinked > 0)
                {
                    prepareCompanyNPC(idCompanyLinked);
                    CompanyDAO.UnlockCompany(idCompanyLinked);
                    CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.AssistToEvent, idCompanyLinked);
                }
            }
        }

        Game.instance.GetEngine().eventController.SetEvent(Game.instance.GetEngine().youtuber.GetFutureParty(), Game.instance.GetEngine().youtuber.data);
        // Per-hour rates are multiplied by 24 to get per-day speeds; for example, 2 per hour
        // becomes 48.
        Game.instance.GetEngine().youtuber.base_energy_speed = eventData.Energy_per_hour *24f;
        Game.instance.GetEngine().youtuber.base_social_speed = eventData.Social_per_hour * 24f;
        Game.instance.GetEngine().youtuber.base_motivation_speed = eventData.Motivation_per_hour * 24f;
        Game.instance.GetEngine().youtuber.base_hunger_speed = eventData.Hunger_per_hour *24f;

        Game.instance.GetEngine().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.InicioEvento);

        if (eventData.Type == (long)EventDAO.EType.EventosFeria)
            Logros.Unlock(Logros.LogroID.ACH_FERIA1);
        else if (eventData.Type == (long)EventDAO.EType.EventosFeria2)
            Logros.Unlock(Logros.LogroID.ACH_FERIA2);
        else if (eventData.Type == (long)EventDAO.EType.EventosFeria3)
            Logros.Unlock(Logros.LogroID.ACH_FERIA3);

        yield break;
    }
    protected void prepareCompanyNPC()
    {
        DAO.Event fiesta = Engine.Get().youtuber.GetFutureParty();
        // A single roll is shared by every check. It must be under 10 for a red carpet event
        // (photocall only) or a party, and under 30 for any of the three fairs. Game stands and
        // developer visits match whenever the event is not a game.
        int percVLog = MathFuncs.RandomRange(0, 100);
        bool matchForCompany = false;
        if (((EventDAO.EType)eventData.Type) == EventDAO.EType.EventoRedAlfombra && percVLog < 10 && this is Photocall)
        {
            matchForCompany = true;
        }
        else if (((EventDAO.EType)eventData.Type) == EventDAO.EType.EventoFiesta && percVLog < 10)
        {
            matchForCompany = true;
        }

        if (((EventDAO.EType)eventData.Type) == EventDAO.EType.EventosFeria || ((EventDAO.EType)eventData.Type) == EventDAO.EType.EventosFeria2 || ((EventDAO.EType)eventData.Type) == EventDAO.EType.EventosFeria3)
        {
            if (percVLog < 30)
            {
                matchForCompany = true;
            }
        }

        if(((EventDAO.EType)eventData.Type) == EventDAO.EType.EventoVideojuegoStand || ((EventDAO.EType)eventData.Type) == EventDAO.EType.EventoVisitaDesarrolladora)
        {
            if(fiesta.Is_game==0)
                matchForCompany = true;
        }

        if (matchForCompany && CompanyDAO.UnlockedCompanies.Count > 0)
        {
            var companyIndex = Random.Range(0, CompanyDAO.UnlockedCompanies.Count);
            DAO.Company company =CompanyDAO.UnlockedCompanies[companyIndex];
            // Id_npc 0 means the company has no NPC yet. One is created, and the entry at the same
            // index is read again to get the new Id_npc.
            if (company.Id_npc==0)
            {
                CompanyDAO.createCompanyNPC((int)company.Id_company);
                company = CompanyDAO.UnlockedCompanies[companyIndex];
            }
            companyNPC = YoutuberDAO.GetYoutuber(company.Id_npc);
        }
    }

    /// <summary>
    /// Creates the NPC for the given company and then looks that company up among the unlocked
    /// ones. If it is not found, companyNPC keeps its earlier value.
    /// </summary>
    protected void prepareCompanyNPC(int idCompany)
    {
        CompanyDAO.createCompanyNPC(idCompany);
        DAO.Company company = CompanyDAO.getUnlockedCompanyById(idCompany);
        if (company != null)
        {
            companyNPC = YoutuberDAO.GetYoutuber(company.Id_npc);
        }

    }

    /// <summary>
    /// Picks one NPC while keeping to the quotas. When both kinds still have room, a coin flip
    /// decides. Otherwise professionals are used while their quota lasts, and after that
    /// non-professionals, even past their total. The counter goes up even when no candidate is left
    /// and null is returned. With 2 professionals and 6 non-professionals, every pick after the
    /// second professional is non-professional.
    /// </summary>
    protected DAO.Youtuber GetRandomYoutuber(ref int currentnumpro,ref int currentnumnopro,int totalpro,int totalnopro)
    {
        DAO.Youtuber npc = null;
        List<DAO.Youtuber> auxlist;
        if (currentnumpro < totalpro && currentnumnopro < totalnopro)
        {
            if (Random.Range(0, 2) == 0)
            {
                auxlist = peopleProfessional;
                currentnumpro++;
            }
            else
            {
                auxlist = peopleNoProfessional;
                currentnumnopro++;
            }
        }
        else if (currentnumpro < totalpro)
        {
            auxlist = peopleProfessional;
            currentnumpro++;
        }
        else
        {
            auxlist = peopleNoProfessional;
            currentnumnopro++;
        }
        // Leaves out anyone whose Id already appears in people.
        DAO.Youtuber[] possibleNPCs = auxlist.FindAll((y) => { return people.Find((p) => { return p.Id == y.Id; }) == null; }).ToArray();
        if (possibleNPCs.Length > 0)
        {
            npc = possibleNPCs[Random.Range(0, possibleNPCs.Length)];
        }
        return npc;
    }

    /// <summary>
    /// Returns early while loading or paused, so initialDelay counts only unpaused time before
    /// AddDresscodeScore runs once.
    /// </summary>
    public virtual void Update()
    {
        if (Game.instance == null || Game.instance.loading || Game.instance.GetEngine().game_paused)
            return;

        initialDelay -= Time.deltaTime;
        if (!givenDresscodeExp && initialDelay < 0)
        {
            givenDresscodeExp = true;
            Game.instance.GetEngine().eventController.AddDresscodeScore();
        }
    }
    /// <summary>
    /// A wait that respects pausing: time is subtracted only on unpaused frames. The loop runs
    /// until t drops below zero, so a wait of 0 still lasts at least one frame.
    /// </summary>
    protected IEnumerator cWaitForSeconds(float _time)
    {
        float t = _time;

        while (t >= 0)
        {
            if (Game.instance.GetEngine().game_paused)
            {
                yield return null;
            }
            else
            {
                t -= Time.deltaTime;
            }
            yield return null;
        }

        yield break;
    }
    /// <summary>
    /// Picks from every other youtuber whose Is_professional is not 2, ignoring the quotas, and
    /// skips those already in people by reference. Returns null when none are left.
    /// </summary>
    protected DAO.Youtuber GetRandomYoutuber()
    {
        DAO.Youtuber npc = null;
        List<DAO.Youtuber> possibleNPCs = new List<DAO.Youtuber>(YoutuberDAO.GetOtherYoutubers().FindAll((y) => { return y.Is_professional != 2; }).ToArray());

        DAO.Youtuber[] selectedNPCs = possibleNPCs.FindAll((y) => { return !people.Contains(y); }).ToArray();
        if (selectedNPCs.Length > 0)
        {
            npc = selectedNPCs[Random.Range(0, selectedNPCs.Length)];
        }

        return npc;
    }
}
