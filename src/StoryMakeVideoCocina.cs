/*
 * Runs a cooking-channel order in which the player must publish a cooking video that uses a given
 * recipe, video type and utensil before a deadline. A story is first scheduled by the static
 * CheckCreateNewEvent. CreateStory then fills the saved story row, picking the recipe, utensil,
 * video type, rewards and deadline, or it restores them if they were already chosen. It then
 * offers the order in one of three ways: a network offer event, a talk with a company NPC, or a
 * talk with a friend. Offers that are accepted go through AcceptStory, which orders the recipe if
 * it isn't owned. Each finished cooking video is checked in CheckCompleteStory until the order is
 * completed, or until the deadline passes and it fails.
 */
using UnityEngine;
using System.Collections.Generic;
using DAO;

public class StoryMakeVideoCocina : Story
{
    /// <summary>
    /// Shared by every instance: the game day after which the next cooking order may be created. A
    /// value of zero or less means no day is scheduled yet, so the next qualifying event only
    /// schedules one.
    /// </summary>
    static float nextStory = 0;

    /// <summary>
    /// Set to the recipe's Valoracion divided by 10. It is stored on the finished video as its
    /// external like-ratio factor.
    /// </summary>
    float externalRatio;

    /// <summary>
    /// Restored from data.Param1 (the recipe id) and data.Param3 (the utensil id) whenever a story
    /// is created or loaded, because only those ids are kept in the saved row.
    /// </summary>
    Cocina_receta receta;
    Cocina_utensilio_data utensilio;

    public StoryMakeVideoCocina()
    {


    }

    public override void GenerateFirstTime(Story_data story_type, float duration)
    {
        // Only builds and saves a new row when none is attached, so calling CreateStory again on a
        // loaded story reuses the existing row.
        if (this.data == null)
        {
            data = new DAO.Story();
            data.Type = story_type.Id;
            data.Id_savegame = Engine.GetSavegame();
            Channel channel = ChannelDAO.getChannel();
            if (channel != null)
            {
                data.Id_channel = channel.Id;
            }
            data.Save();
        }
    }

    public override void CreateStory(Story_data story_type, float duration, bool cheatMode = false)
    {
        GenerateFirstTime(story_type, duration);

        Debug.Log("STORY MAKE VIDEO COCINA");

        // A network whose Encargos flag equals 1 changes this order in three ways: the deadline
        // gets five more days, the offer goes out as a network event, and completion depends on
        // the views in Min_views.
        bool isCompanyRanParrilla = false;
        Channel ch = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);
        Network network = NetworkDAO.GetNetwork(ch);
        if(network != null && network.Encargos == 1) {
            isCompanyRanParrilla = true;
        }

        bool comingFromCreation = false;
        bool isAlreadyOwnedReceta = false;
        VideoMaker.VideoType vt;
        // A Param1 of zero or less means no recipe has been stored yet, so all parameters are
        // generated now. Otherwise the stored recipe, type and utensil are read back in the else
        // branch.
        if (data.Param1 <= 0)
        {
            // A positive Param1 on the story type fixes the recipe. isAlreadyOwnedReceta decides
            // which message is shown, the one that mentions sending the recipe or the no_send one.
            if (story_type.Param1 > 0)
            {
                receta = CocinaLibraryDAO.GetRecetaForID(story_type.Param1);

                if (CocinaRecetaOwnedDAO.isRecetaOwned((int)receta.Id) == StoreDAO.PuchaseState.Purchased) {
                    isAlreadyOwnedReceta = true;
                }
            }
            if (receta == null) {

                
                List<Cocina_receta> recetas_owned = CocinaLibraryDAO.GetOwnedRecetas();
                // When no free recipe slot is left, a recipe the player already owns is reused, so
                // no new recipe is created. Sorting by Launch_date in descending order and drawing
                // from the first Min(count, 10) means only the ten newest owned recipes can be
                // picked. For example, with 25 owned recipes the index is 0–9.
                if (CocinaRecetaOwnedDAO.FreeRecetasSpace() < 1 && recetas_owned != null && recetas_owned.Count > 0) {
                    recetas_owned.Sort((o1, o2) => -o1.Launch_date.CompareTo(o2.Launch_date));
                    int maxRandom = Mathf.Min(recetas_owned.Count, 10);
                    receta = recetas_owned[Random.Range(0, maxRandom)];
                    isAlreadyOwnedReceta = true;
                } else {
                    // With a free slot, or with no owned recipes at all, a new random recipe is
                    // created. It is not owned, so AcceptStory will order its delivery.
                    receta = CocinaLibraryDAO.CreateRandomReceta();
                    isAlreadyOwnedReceta = false;
                }
            }

            // A Param3 of zero on the story type means any utensil may be picked. Chef-desk family
            // utensils are always excluded from the random choice.
            if (story_type.Param3 == 0)
            {

                // Below house 2 only utensils the player already owns can be asked for. From house
                // 2 on, active utensils the player doesn't own are added to the pool too, and the
                // owned ones are appended to that same list before a random one is drawn.
                if (Engine.Get().current_house < 2)
                {
                    //get random owned utensilio
                    Cocina_utensilio_datas utensilios = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
                    List<Cocina_utensilio_data> allUtensilios = utensilios.FindAll((ow) =>
                    {
                        return ow.Id_family != (int)UtensilioDAO.UtensilioFamilyType.ChefDesk;
                    });
                    utensilio = allUtensilios[Random.Range(0, allUtensilios.Count)];
                }
                else
                {
                    //get random rentable utensilio
                    Cocina_utensilio_datas utensiliosOwned = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
                    List<Cocina_utensilio_data> myUtensiliosoOwned = utensiliosOwned.FindAll((ow) =>
                    {
                        return ow.Id_family != (int)UtensilioDAO.UtensilioFamilyType.ChefDesk;
                    });
                    Cocina_utensilio_datas utensiliosNotOwned = UtensilioDAO.GetActiveNotOwnedUtensilios();
                    List<Cocina_utensilio_data> myUtensiliosNotOwned = utensiliosNotOwned.FindAll((ow) =>
                    {
                        return ow.Id_family != (int)UtensilioDAO.UtensilioFamilyType.ChefDesk;
                    });

                    for (int i = 0; i < myUtensiliosoOwned.Count; i++) {
                        myUtensiliosNotOwned.Add(myUtensiliosoOwned[i]);
                    }

                    utensilio = myUtensiliosNotOwned[Random.Range(0, myUtensiliosNotOwned.Count)];
                }
            }
            else
            {
                utensilio = UtensilioDAO.GetById(story_type.Param3);
            }

            // A Param2 of zero lets the type be picked at random. ConsejoCulinario is always
            // possible, and each other type is added only when its talent is unlocked.
            if (story_type.Param2 == 0)
            {
                List<VideoMaker.VideoType> options = new List<VideoMaker.VideoType>();
                options.Add(VideoMaker.VideoType.ConsejoCulinario);
                if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Receta)
                    && receta.Launch_date > (Engine.Get().current_day - 15)) //If recipe has more than 15 day it won't appear as option for new videos
                {
                    options.Add(VideoMaker.VideoType.Receta);
                }
                if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Kyaraben))
                {
                    options.Add(VideoMaker.VideoType.Kyaraben);
                }
                if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.SpeedCook))
                {
                    options.Add(VideoMaker.VideoType.SpeedCook);
                }
                if(Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Menu))
                {
                    options.Add(VideoMaker.VideoType.MenuDegustacion);
                }
                // Random.Range with int arguments excludes the upper bound, so every option in the
                // list has the same chance.
                vt = options[UnityEngine.Random.Range(0, options.Count)];
            }
            else
            {
                vt = (VideoMaker.VideoType)story_type.Param2;
            }
            data.Creation_date = Engine.Get().current_day;
            // Param1, Param2 and Param3 hold the recipe id, the video type and the utensil id.
            // CheckVideoCocina, LoadStory and GetBrief all read them back in this layout.
            data.Param1 = receta.Id;
            data.Param2 = (long)vt;
            data.Param3 = utensilio.Id;
            data.Experience = (long)GetReward();
            // The money reward grows with both the player level and the recipe rating. For
            // example, level 10 and Valoracion 7 give 3 × 10 × 7 = 210.
            data.Money = 3L * (Engine.Get().youtuber.GetLevel() * receta.Valoracion);
            data.Complete = 0;

            // Marks a freshly generated order, so that the company branch may double its rewards
            // only once and never for a resumed story.
            comingFromCreation = true;
        }
        else
        {
            receta = CocinaLibraryDAO.GetRecetaForID(data.Param1);
            vt = (VideoMaker.VideoType)data.Param2;
            utensilio = UtensilioDAO.GetById(data.Param3);
        }

        externalRatio = GetExternalRatio();

        // A negative duration asks for the default length stored on the story type.
        if (duration < 0)
            duration = story_type.Duration;

        // Adds the remaining fraction of the current day, so the deadline lands on a whole-day
        // boundary. For example, day 10.25 with a duration of 3 gives 10.25 + 3 + 0.75 = 14.0. On
        // an exact day such as 10.0 a full extra day is added, giving 14.0.
        data.Finish_date = Engine.Get().current_day + duration + (1f - Engine.Get().current_day % 1f);

        // Speed-cook orders get five extra days, and network orders get five more on top of that.
        // Both together add ten.
        if (vt == VideoMaker.VideoType.SpeedCook)
        {
            data.Finish_date += 5;
        }

        if (isCompanyRanParrilla) {
            data.Finish_date += 5;
        }

        // Unless narrative orders are unlocked, or cheatMode is set, no offer is shown at all.
        // Outside the network branch nothing in this method saves data, so the generated fields
        // reach storage when AcceptStory saves.
        if (Engine.Get().narrativa.CanAccessEncargos() || cheatMode)
        {
            string textTitle = string.Empty;
            string textcontent = string.Empty;

            Company_data companyData = CompanyDAO.GetCompanyById(utensilio.Id_companyia);


            if (utensilio != null && isCompanyRanParrilla)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("name", Engine.Get().youtuber.name);
                param.Add("player_name", Engine.Get().youtuber.name);
                param.Add("recipe_name", receta.Name);
                param.Add("utensilio", UtensilioDAO.GetUtensilioName(utensilio.Id));
                param.Add("platform_name", UtensilioDAO.GetUtensilioName(utensilio.Id));
                param.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
                param.Add("company_name", network.Name);
                param.Add("companyName", network.Name);

                textTitle = LocaleManager.getLiteral("story_cocina1_title_network");
                string companyName = network.Name;
                // Owned recipes use the no_send text, because AcceptStory only orders a delivery
                // for recipes that aren't owned.
                if (isAlreadyOwnedReceta)
                {
                    textcontent = LocaleManager.getLiteral("_company_offer_talk_video_cocina_network_no_send", param);
                }
                else
                {
                    textcontent = LocaleManager.getLiteral("_company_offer_talk_video_cocina_network", param);
                }

                Sprite news_card_sprite = NetworkDAO.GetNetworkSprite(network);

                // The view target is the integer average of the last five videos on the cooking
                // channel, never less than 1000. For example, views of 800, 1200 and 2500 give
                // 4500 / 3 = 1500. Views of 300 and 400 give 350, which is raised to 1000.
                List<Video> lastVideos = ChannelDAO.GetLastVideos(ch.Id,5);
                if (lastVideos.Count > 0)
                {
                    long media_views = 0;
                    for (int i = 0; i < lastVideos.Count; i++)
                    {
                        media_views += lastVideos[i].Views;
                    }
                    this.data.Min_views = (long)Mathf.Max(1000f, (float)(media_views / lastVideos.Count));
                }

                this.data.Network = network.Id;
                // Saving before the event is triggered is needed because the network story is
                // offered through an event rather than through a popup callback that leads to
                // AcceptStory.
                this.data.Save();   // the offer waits on the board with its recipe, type and rewards
                EventNetworkStory MyEvent = new EventNetworkStory(this, textTitle, textcontent, news_card_sprite);
                EventMessagingManager.TriggerEvent(MyEvent);

                ChannelDAO.UpdateMoral(ch, MoralSystemDAO.Action.encargo);



            }else if (utensilio != null && Engine.Get().youtuber.GetLevel() > 15)
            {
                // Makes sure the company has an NPC before it is looked up, because the spawn
                // below needs company.Id_npc.
                CompanyDAO.createCompanyNPC((int)companyData.Id);
                Company company = DAO.DAOExcel.Company.getById_company(companyData.Id);

                Youtuber companyNPC = YoutuberDAO.GetYoutuber(company.Id_npc);
                Game.instance.StartCoroutine(Game.instance.SpawnPlayer(companyNPC, typeof(AI_Talk), 1, 2, (psm2) =>
                {
                    AI_Talk ai = psm2.GetComponent<AI_Talk>();
                    // The spawn callback may return a different player. Only the matching NPC that
                    // has an AI_Talk component gets the offer.
                    if (psm2.youtuberID == companyNPC.Id && ai != null)
                    {
                        ai.isNarrativa = false;
                        ai.callback = () =>
                        {
                            Dictionary<string, string> param = new Dictionary<string, string>();
                            param.Add("name", Engine.Get().youtuber.name);
                            param.Add("player_name", Engine.Get().youtuber.name);
                            param.Add("recipe_name", receta.Name);
                            param.Add("utensilio", UtensilioDAO.GetUtensilioName(utensilio.Id));
                            param.Add("platform_name", UtensilioDAO.GetUtensilioName(utensilio.Id));
                            param.Add("video_type", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
                            companyData = CompanyDAO.GetCompanyById(this.utensilio.Id_companyia);


                            param.Add("company_name", companyData.Name);
                            param.Add("companyName", companyData.Name);

                            // Rewards are doubled only for a newly generated order from a company
                            // at level 4 or higher. These doubled values are written when
                            // AcceptStory saves data.
                            if (comingFromCreation && CompanyDAO.getCompanyLevel((int)companyData.Id) >= 4)
                            {
                                this.data.Experience *= 2;
                                this.data.Money *= 2;
                            }

                            textTitle = LocaleManager.getLiteral("story_cocina1_title");
                            if (isAlreadyOwnedReceta)
                            {
                                textcontent = LocaleManager.getLiteral("_company_offer_talk_video_cocina_no_send", param);
                            }
                            else
                            {
                                textcontent = LocaleManager.getLiteral("_company_offer_talk_video_cocina", param);
                            }

                            Sprite currentSprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
                            // Accepting opens the mission brief, and declining deletes the story
                            // through CancelStory. In both cases the NPC's talk is ended
                            // afterwards.
                            UIController.instance.ShowGenericPopupBi(textTitle, textcontent, currentSprite, (ok) =>
                            {
                                if (ok)
                                {
                                    UIController.instance.ShowMissionBrief(this);
                                }
                                else
                                {
                                    this.CancelStory();
                                }
                                if (ai != null)
                                {
                                    ai.CancelTalk();
                                }
                            }, 0);
                        };
                    }
                }));

                ChannelDAO.UpdateMoral(ch, MoralSystemDAO.Action.encargo);
                 
            }
            else
            {
                Friend_data fdata;
                // A positive Id_youtuber means a friend was already chosen, for example for a
                // loaded story, so the same friend is asked again. Otherwise a random friend who
                // can take orders is picked and stored.
                if (this.data.Id_youtuber <= 0)
                {
                    fdata = FriendData.GetRandomKnownOrders();
                    if (fdata == null)
                    {
                        Debug.Log("No se han encontrado amigos para encargo de cocina");
                        // With no friend available the order is dropped and its row is deleted
                        // before anything is spawned.
                        this.CancelStory();
                        return;
                    }
                    this.data.Id_youtuber = fdata.Youtuber;
                }
                else
                {
                    fdata = FriendData.GetByYoutuber((int)this.data.Id_youtuber);
                }

                Game.instance.StartCoroutine(Game.instance.SpawnPlayer(YoutuberDAO.GetYoutuber(this.data.Id_youtuber), typeof(AI_Talk), -1, -1, (psm2) =>
                {
                    AI_Talk ai = psm2.GetComponent<AI_Talk>();
                    if (psm2.youtuberID == data.Id_youtuber && ai != null)
                    {
                        ai.isNarrativa = false;
                        ai.callback += () =>
                        {
                            Dictionary<string, string> param = new Dictionary<string, string>();
                            param.Add("name", Engine.Get().youtuber.name);
                            param.Add("player_name", Engine.Get().youtuber.name);
                            param.Add("recipe_name", receta.Name);
                            param.Add("utensilio", UtensilioDAO.GetUtensilioName(utensilio.Id));
                            param.Add("platform_name", UtensilioDAO.GetUtensilioName(utensilio.Id));
                            param.Add("video_type", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));

                            textTitle = LocaleManager.getLiteral("narrativa_encargo_1_title");
                            // Picks one of four message variants, 1 to 4, because the int
                            // Random.Range excludes its upper bound.
                            int number = UnityEngine.Random.Range(1, 5);
                            if (isAlreadyOwnedReceta)
                            {
                                textcontent = LocaleManager.getLiteral("narrativa_encargo_1_" + number + "_cocina_no_send", param);
                            }
                            else
                            {
                                textcontent = LocaleManager.getLiteral("narrativa_encargo_1_" + number + "_cocina", param);
                            }
                            YoutuberController gobj = YoutuberDAO.GetYoutuberController((int)fdata.Youtuber);

                            // The friend's photo is produced asynchronously, so the accept/decline
                            // popup is only opened from inside the photo callback.
                            Game.instance.youtubeGen.GetPhoto(gobj, (sp, data2) =>
                            {
                                UIController.instance.ShowGenericPopupBi(textTitle, textcontent, sp, (ok) =>
                                {
                                    if (ok)
                                    {
                                        UIController.instance.ShowMissionBrief(this);
                                    }
                                    else
                                    {
                                        this.CancelStory();
                                    }
                                    if (ai != null)
                                    {
                                        ai.CancelTalk();
                                    }
                                }, 0);

                            }, null);
                        };
                    }

                }));
            }
        }
    }

    public override void AcceptStory()
    {
        base.AcceptStory();

        // A story without a row has nothing to accept beyond the base handling.
        if (data == null)
        {
            return;
        }
        data.Save();


        // Reloads the recipe from the stored id rather than using the field, so a recipe id that
        // no longer resolves ends the acceptance here.
        Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID(data.Param1);

        if (receta == null)
        {
            return;
        }


        //check purchase


        bool isOwned = CocinaRecetaOwnedDAO.isRecetaOwned((int)data.Param1) != StoreDAO.PuchaseState.NotOwned;

        if (!isOwned)
        {
            
            // The recipe arrives after the delivery system's delivery time, and the agenda row
            // below is set for the same day and linked to the recipe by the "receta_" plus id key.
            DeliveryDataDAO.AddRecetaDelivery(receta, Engine.Get().current_day + Engine.Get().deliverySystem.GetDeliveryTime());

            //Add to library and add delivery
            Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + Engine.Get().deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day),
                 "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "receta_" + receta.Id);

            // Uses the first sprite of the story icon sheet, or no sprite if the sheet yields
            // none.
            Sprite[] spriteIcon = Resources.LoadAll<Sprite>("MiniHistorias/icons_historias");
            Sprite sprite = spriteIcon != null && spriteIcon.Length > 0 ? spriteIcon[0] : null;
            if (Engine.Get().narrativa.CanAccessEncargos())
            {
                // The level split matches the offer branches: above level 15 the recipe comes from
                // a company, and otherwise from a friend.
                if (Engine.Get().youtuber.GetLevel() > 15)
                {
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("history_receta_coming_title"), LocaleManager.getLiteral("history_receta_coming_des"), sprite, null);
                }
                else
                {
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("history_receta_coming_friend_title"), LocaleManager.getLiteral("history_receta_coming_friend_des"), sprite, null);
                }
            }


            // Marking the recipe as Delivering is what later makes the ownership check above treat
            // it as owned.
            CocinaRecetaOwnedDAO.AddPurchasedReceta((int)receta.Id, StoreDAO.PuchaseState.Delivering);

            Engine.Get().save();

            if (Engine.Get().gamesShelf)
                Engine.Get().gamesShelf.InitShelves();
        }


        // Reports this order's money reward to the life objective before the story factory records
        // the acceptance.
        Engine.Get().lifeObjectives.SetValueObjective("obj_accion_marca", data.Money);
        Engine.Get().storyFactory.AcceptStory(this);
    }

    public override void CancelStory()
    {
        // The stored row is deleted first. The utensil id in Param3 is then still read from the
        // in-memory data to record the refusal.
        data.Delete();

        if (Engine.Get().youtuber.GetLevel() > 15)
        {
            Cocina_utensilio_data cud = UtensilioDAO.GetById(data.Param3);
            CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseOrder, (int)cud.Id);
        }

    }

    public override void UpdateStory()
    {

    }

    /// <summary>
    /// Returns true only when this video fulfils the order. In that case it also calls Complete.
    /// The early false returns log which input was missing, except that a missing recipe on a
    /// RepasandoTecnica video is not logged.
    /// </summary>
    bool CheckVideoCocina(VideoMakerCocina vm)
    {
        if (vm == null)
        {
            Debug.Log("CheckVideoCocina vm is null");
            return false;
        }
        if (vm.data == null)
        {
            Debug.Log("CheckVideoCocina vm.data is null");
            return false;
        }
        if (vm.receta == null)
        {
            if (vm.videoType != VideoMaker.VideoType.RepasandoTecnica)
                Debug.Log("CheckVideoCocina vm.receta is null");
            return false;
        }
        if (this.data == null)
        {
            Debug.Log("CheckVideoCocina data is null");
            return false;
        }

        bool corresnederUt = false;
        // The utensil matches when the order accepts any utensil (Param3 of 0), or when either
        // utensil in the video is the requested one.
        if(this.data.Param3 == 0 || (vm.utensilio1 != null && vm.utensilio1.Id == this.data.Param3) || (vm.utensilio2 != null && vm.utensilio2.Id == this.data.Param3)) {
            corresnederUt = true;
        } else if(vm.utensilio1 != null) {
            List<Cocina_utensilio_data> familyUtensils = UtensilioDAO.GetUtensiliosByFamily((UtensilioDAO.UtensilioFamilyType)vm.utensilio1.Id_family);
            corresnederUt |= familyUtensils.Exists((u) => {
                return u.Id == this.data.Param3;
            });
        } else if (vm.utensilio2 != null) {
            List<Cocina_utensilio_data> familyUtensils = UtensilioDAO.GetUtensiliosByFamily((UtensilioDAO.UtensilioFamilyType)vm.utensilio2.Id_family);
            corresnederUt |= familyUtensils.Exists((u) => {
                return u.Id == this.data.Param3;
            });
        }

        // The recipe id, the video type and the utensil must all match. A video that misses any of
        // them leaves the order open.
        if (vm.receta.Id == this.data.Param1 && vm.videoType == (VideoMaker.VideoType)this.data.Param2 && corresnederUt)
        {
            Channel ch = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);
            if (ch != null)
            {
                Network network = NetworkDAO.GetNetwork(ch);
                if(network != null && network.Encargos == 1) {
                    // Network orders are judged by views against the Min_views target set in
                    // CreateStory. Other orders are finished as soon as the video is published or
                    // has reached the comments state.
                    if(vm.data.Views >= this.data.Min_views) {
                        _finished = true;
                    }
                } else if (vm.status == VideoMaker.EState.Published || vm.status == VideoMaker.EState.Comments)
                {
                    _finished = true;
                }

                if (_finished)
                {
                    this.Complete(vm.data);
                }
            }

            // Returns the inherited finished flag, so once a video has satisfied the order every
            // later check also reports finished.
            return _finished;
        }

        return false;
    }

    public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess)
    {
        // Outside the house nothing is checked and the order stays open.
        if (!Loader.IsInHouse())
        {
            return false;
        }
        if (data == null)
        {
            // A story without a row is reported as finished so that it gets removed.
            return true;
        }

        if (refObject != null && refObject is VideoMakerCocina)
        {
            return CheckVideoCocina((VideoMakerCocina)refObject);
        }

        //If story time is end
        if (eventTrigger == StoryEvent.HourlyUpdate && data.Finish_date < Game.instance.GetEngine().current_day)
        {
            // Reached on an hourly update once the deadline has passed. The failure message
            // follows the same three branches as the offer: network, company above level 15, or
            // friend.
            if (Engine.Get().narrativa.CanAccessEncargos())
            {
                string title = string.Empty;
                string content = string.Empty;

                Sprite currentSprite = null;

                Channel ch = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);
                Network network = NetworkDAO.GetNetwork(ch);
                if(network != null && network.Encargos == 1) {
                    currentSprite = NetworkDAO.GetNetworkSprite(network);
                    title = LocaleManager.getLiteral("story_cocina1_title_network");
                    content = LocaleManager.getLiteral("story_cocina1_incomplete_network");
                    UIController.instance.ShowGenericPopupHomo(title, content, currentSprite, (ok) =>
                    {

                    }, -1);
                } else if (Engine.Get().youtuber.GetLevel() > 15)
                {
                    currentSprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
                    title = LocaleManager.getLiteral("story_cocina1_title");
                    content = LocaleManager.getLiteral("story_cocina1_incomplete");
                    UIController.instance.ShowGenericPopupHomo(title, content, currentSprite, (ok) =>
                    {

                    }, -1);
                }
                else
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("name", Engine.Get().youtuber.name);
                    param.Add("player_name", Engine.Get().youtuber.name);
                    param.Add("recipe_name", receta.Name);
                    param.Add("utensilio", UtensilioDAO.GetUtensilioName(utensilio.Id));
                    param.Add("platform_name", UtensilioDAO.GetUtensilioName(utensilio.Id));
                    param.Add("video_type", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));

                    // Picks one of three bad-ending variants, 1 to 3.
                    int number = UnityEngine.Random.Range(1, 4);
                    title = LocaleManager.getLiteral("narrativa_encargo_1_title_cocina");
                    content = LocaleManager.getLiteral("narrativa_encargo_bad_" + number, param);

                    //Bad Friendship
                    Friend_data friend = FriendData.GetByYoutuber((int)this.data.Id_youtuber);
                    if (friend != null)
                    {
                        // A failed order adds 60 to the friend's Orders_failed count and saves it.
                        // This happens only on the friend branch.
                        friend.Orders_failed += 60;
                        friend.Save();
                    }
                    YoutuberController ggo = YoutuberDAO.GetYoutuberController((int)this.data.Id_youtuber);
                    UIController.instance.ShowGenericPopupHomoYoutuber(title, content, ggo, (ok) =>
                    {
                    }, -1);
                }
            }

            // The order is closed as a failure whether or not a message was shown, and the
            // narrative is told which youtuber's order failed.
            _finished = true;
            isSuccess = false;

            Engine.Get().narrativa.OnFinEncargoEvent(false, data.Id_youtuber);
            //Failed
        }

        return _finished;
    }

    public void Complete(Video video)
    {
        Sprite currentSprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
        bool isCompanyRanParrilla = false;
        Channel ch = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);
        Network network = NetworkDAO.GetNetwork(ch);
        if(network != null && network.Encargos == 1) {
            isCompanyRanParrilla = true;
            currentSprite = NetworkDAO.GetNetworkSprite(network);
        } else {
            currentSprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
        }

        // The deadline is strict. With Finish_date 14.0, a video on day 13.9 completes the order,
        // but one on day 14.0 does not, and then no rewards or messages are given.
        if (data.Finish_date > Engine.Get().current_day)
        {
            data.Complete = 1;
            data.Save();

            // Stores the recipe-based factor on the video and saves it, which ties the recipe
            // rating into the video's like ratio.
            video.Like_ratio_external_factor = externalRatio;
            video.Save();

            if (Engine.Get().narrativa.CanAccessEncargos())
            {
                string title = string.Empty;
                string content = string.Empty;

                if (isCompanyRanParrilla)
                {
                    // Counts one more completed order for this month on the channel's network
                    // record.
                    Network_user network_user = NetworkDAO.GetNetworkChannel(ch.Id);
                    network_user.Month_encargos += 1;
                    network_user.Save();

                    title = LocaleManager.getLiteral("story_cocina1_title_network");
                    content = LocaleManager.getLiteral("story_cocina1_complete_network");
                    UIController.instance.ShowGenericPopupHomo(title, content, currentSprite, (ok) =>
                    {
                        // Money, a possible card reward and experience are only granted when the
                        // player closes the popup.
                        Game.instance.GetEngine().AddMoney(this.data.Money);
                        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
                        Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
                    }, -1);
                }
                else if (Engine.Get().youtuber.GetLevel() > 15)
                {
                    Company_data companyData = CompanyDAO.GetCompanyById(utensilio.Id_companyia);

                    // A completed company order unlocks that company and records an AcceptOrder
                    // action for it.
                    CompanyDAO.UnlockCompany((int)companyData.Id);
                    CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.AcceptOrder, (int)(companyData.Id));


                    title = LocaleManager.getLiteral("story_cocina1_title");
                    content = LocaleManager.getLiteral("story_cocina1_complete");
                    UIController.instance.ShowGenericPopupHomo(title, content, currentSprite, (ok) =>
                    {
                        Game.instance.GetEngine().AddMoney(this.data.Money);
                        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
                        Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
                    }, -1);
                }
                else
                {
                    int number = Random.Range(1, 4);
                    title = LocaleManager.getLiteral("narrativa_encargo_1_title_cocina");
                    // Picks one of three good-ending texts, 1 to 3, filled with the player's name.
                    content = LocaleManager.getLiteral("narrativa_encargo_good_" + number, "name", Engine.Get().youtuber.name);

                    YoutuberController ggo = YoutuberDAO.GetYoutuberController((int)this.data.Id_youtuber);
                    UIController.instance.ShowGenericPopupHomoYoutuber(title, content, ggo, (ok) =>
                    {
                        Game.instance.GetEngine().AddMoney(this.data.Money);
                        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
                        Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
                    }, -1);
                }
            }
        }

        // These two steps run even when the deadline has passed, so the narrative is told of a
        // successful order in both cases.
        _success = true;


        Engine.Get().narrativa.OnFinEncargoEvent(true, data.Id_youtuber);
        
    }

  

    public override void SaveStory()
    {
        
    }

    /// <summary>
    /// Rebuilds the recipe and utensil fields from the stored ids and recalculates externalRatio,
    /// because these are not saved with the story.
    /// </summary>
    public override void LoadStory(DAO.Story s)
    {
        base.LoadStory(s);
        data = s;
        receta = CocinaLibraryDAO.GetRecetaForID(data.Param1);
        utensilio = UtensilioDAO.GetById(data.Param3);

        externalRatio = GetExternalRatio();
    }

    float GetExternalRatio()
    {
        // The rating is cast to float before dividing, so Valoracion 7 gives 0.7 and not 0.
        float reward = (float)receta.Valoracion / 10;
        return reward;
    }

    public override string GetBrief()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        // Fills the parameters the brief text may use, including the formatted deadline as
        // fechafin.
        param.Add("fechafin", LocaleManager.formatDate(data.Finish_date, "default", false));
        param.Add("video_type", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
        param.Add("recipe_name", receta.Name);
        param.Add("utensilio", UtensilioDAO.GetUtensilioName(utensilio.Id));
        param.Add("platform_name", UtensilioDAO.GetUtensilioName(utensilio.Id));
        param.Add("name", Engine.Get().youtuber.name);
        param.Add("player_name", Engine.Get().youtuber.name);

        Channel ch = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);
        Network network = null;

        if (ch != null)
        {
            network = NetworkDAO.GetNetwork(ch);
        }

        // The brief uses the same three-way split as the offer and the failure messages: network,
        // level above 15, or friend.
        if (network != null && network.Encargos == 1)
        {
            return LocaleManager.getLiteral("story_cocina1_brief_network", param);
        }
        else if (Engine.Get().youtuber.GetLevel() > 15)
        {
            return LocaleManager.getLiteral("story_cocina1_brief", param);
        }
        else
        {
            return LocaleManager.getLiteral("story_cocina1_brief_friend", param);
        }
    }

    public override string GetAgendaTitle()
    {
        // The agenda entry is titled with the recipe's name.
        return LocaleManager.getLiteral("story_cocina_agenda", "recipe_name", receta.Name);
    }

    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day)
    {
        // New cooking orders are only scheduled or created while the player is in the house.
        if (!Loader.IsInHouse())
        {
            return;
        }

        // Only the end or publication of a video and the daily update can drive the scheduling.
        if (eventTrigger != StoryEvent.VideoEnd
            && eventTrigger != StoryEvent.VideoPublish
            && eventTrigger != StoryEvent.DailyUpdate)
        {
            return;
        }

        if (nextStory <= 0)
        {
            // Stretches the wait by one to three days as the level rises from 0 to 30. For
            // example, level 15 gives 15 / 30 = 0.5, which gives 2 days. Mathf.Lerp clamps, so
            // level 30 and above stays at 3.
            float ExtraTime = Mathf.Lerp(1, 3, Engine.Get().youtuber.GetLevel() / 30.0f);

            Channel ch = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);
            Network network = null;

            if (ch != null)
            {
                network = NetworkDAO.GetNetwork(ch);
            }

            if (network != null && network.Encargos == 1)
            {
                // With a network on the cooking channel a new order comes after 1 to 2 days.
                // Otherwise it takes 6 to 10 days plus ExtraTime, for example day 20 + 8 + 2 = day
                // 30 at level 15.
                nextStory = current_day + Random.Range(1f, 2f);
            }
            else
            {
                nextStory = current_day + Random.Range(6.0f, 10.0f) + ExtraTime;
            }
        }
        else if (Loader.IsInHouse() && Game.instance.player[0] != null && Game.instance.player[0].gameObject.activeInHierarchy && current_day > nextStory)
        {
            // Gathers the type of every stored story, so that non-repeatable types already present
            // are skipped.
            Storys stories = new Storys();
            stories.GetAll();

            List<long> stids = new List<long>();
            foreach (DAO.Story story in stories)
            {
                stids.Add(story.Type);
            }

            Story_datas allsds = new Story_datas();
            // Only MakeVideoCocina types are kept, either repeatable ones or non-repeatable ones
            // that aren't among the stored stories.
            allsds.FillData(o => ((o.Can_repeat == 0 && !stids.Contains(o.Id)) || o.Can_repeat == 1) && o.Name == "MakeVideoCocina");

            if (allsds != null && allsds.Count > 0)
            {
                Story_data sd = allsds[Random.Range(0, allsds.Count)];
                Engine.Get().storyFactory.createStory(sd);
            }
            // Setting the value to -1 clears the schedule whether or not a story was created, so
            // the next qualifying event schedules a new day.
            nextStory = -1;
        }
    }
}
