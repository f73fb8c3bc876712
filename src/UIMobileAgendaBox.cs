/*
 * Shows one agenda row on the mobile agenda screen and handles its taps. Init must run first: it
 * reads the DAO.Agenda record, loads the related records for the row's type (game, console,
 * delivered item, exam, event or story), and sets the texts, colours, icons and friend slots. For
 * event rows it keeps eventReference, evRef, eventData, concertData and desafioData in fields that
 * Update, toggleDetail, toggleAssistEvent and the friend and promote handlers then share. Those
 * handlers change the event's Read, Payed and Friends_ids values and save them. The parent list's
 * asistirIcon is switched on or off to match the paid state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

public class UIMobileAgendaBox : MonoBehaviour {
    /// <summary>
    /// Set to true on the first Init; nothing else in this class reads it.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// Agenda record set by Init; Update and toggleDetail return early while it is null.
    /// </summary>
    private DAO.Agenda entry;
    public UIMobileEventFriends eventFriendsScreen;

    public Color ExamColor;
    public Color NewConsoleColor;
    public Color NewGameColor;
    public Color EventColor;
    public Color MissionColor;

    public Color NewEventColor;
    public Color AssistEventColor;
    public Color NotAssistEventColor;

    public Text dayText;
    public Text monthText;

    public Text message;
    public Text second_line_message;
    public Image backgroundImage;
    public Image icon;


    [Header("Event")]
    public Sprite[] eventImages;
    public GameObject eventDetails;
    public GameObject eventRewardsWithRequeriments;
    public GameObject InfoBox;
    public Toggle eventAssistToggle;
    public Toggle eventNotAssistToggle;
    public Sprite[] relationIcons;
	public Text[] hoverRelations;

    public GameObject friendsBox;
    public Text titleFriends;
    public Button friend1Button;
    public Button friend2Button;
    public Button friend3Button;
    public Image friend1Relation;
    public Image friend2Relation;
    public Image friend3Relation;

    public GameObject friendsGObject;
    public Transform friendsparent;
    public List<Image> avatarFriend;
    public List<Text> plusFriends;

    public Text durationText;
    public Text costText;
    public Text dressCodeText;
    public Text dressCodeText2;
    public Image dressCodeImage;
    public Image dressCodeImage2;
    public Sprite[] dressCodes;
    public Sprite[] dressColors;
    public Button buyButton;


    [Header("ConcertPlay")]
    public GameObject eventConcertPlay;
    public Button promoteButton;
    public Text promoteButtonText;
    public Text taquillaPrice;
    public Text anticipatedPrice;
    public Text entradasSold;


    [Header("Exam")]
    public GameObject examDetails;
    public Text examMonth;
    public Slider examSlider;

    /// <summary>
    /// Run-time event instance from the engine's event list, looked up with the row's Extra_data;
    /// its Read, Payed and Friends_ids values are saved back from this class.
    /// </summary>
    DAO.Event eventReference;
    /// <summary>
    /// Static event definition matching eventReference.Id_event; supplies the type, duration,
    /// friend count and minimum relation. activatefriendsButtons reloads it.
    /// </summary>
    DAO.Event_data evRef;
    /// <summary>
    /// Event type taken from evRef.Type when Init runs; Update uses it to pick out concert events.
    /// </summary>
    EventDAO.EType type;
    DAO.Exam examReference;
    /// <summary>
    /// Event record read through EventDAO from the same Extra_data; its Param1 is the id used to
    /// look up both concertData and desafioData, so both can be non-null at once.
    /// </summary>
    DAO.Event eventData;
    DAO.Concert_data concertData;
    DAO.Cocina_desafio_data desafioData;

    /// <summary>
    /// Friends already saved on the event, packed from index 0 with no gaps by Init; the photo loop
    /// stops at the first null entry.
    /// </summary>
    public YoutuberController[] youtcontrollers;
    /// <summary>
    /// Friend slot (0 to 2) chosen by the last buttonFriendClicked; buttonAddFriendClicked writes
    /// the chosen friend into this slot.
    /// </summary>
    private int buttonFriend;

    private UIMobileAgendaBoxList abl;
    /// <summary>
    /// Cost text colour captured in Init so that Update and toggleDetail can restore it after
    /// turning the text red.
    /// </summary>
    private Color originalEventColorCost;

    /// <summary>
    /// Cleared at the start of Init and set at its end; toggleAssistEvent does nothing while it is
    /// false.
    /// </summary>
    private bool initToggles = false;

    /// <summary>
    /// Countdown in seconds; once it drops below zero the cost colour and ticket count are
    /// refreshed and it is reset to one second.
    /// </summary>
    float timeCount = 0;

    private void Update() {
        // Nothing is refreshed while the game is loading or before Init has given this row both an
        // agenda entry and an event.
        if (Game.instance.loading || eventReference == null || entry == null) {
            return;
        }

        
        // Runs about once a second, not every frame: timeCount is reset to 1 inside this block and
        // reduced by frame time below.
        if(timeCount < 0) { 
            if ((YoutubersEnums.AgendaDAORowType)entry.Type == YoutubersEnums.AgendaDAORowType.evento) {
                // Compares against the raw event Cost, not calculateEventCost; during the tutorial
                // or post-tutorial the cost never turns red.
                if (Engine.Get().Money < eventReference.Cost && !Engine.Get().tutorial.istutorialActive && !Engine.Get().tutorial.isPostTutorial) {
                   
                costText.color = Color.red;
            } else {
                costText.color = originalEventColorCost;
            }

            if (evRef != null) {
                if(type == EventDAO.EType.Concierto1 || type == EventDAO.EType.Concierto2 || type == EventDAO.EType.Concierto3) {
                    if (concertData != null) {
                       // An organizer id of -1 marks a concert that the player runs, which is the
                       // only case that shows a live count of advance tickets sold.
                       if(concertData.Id_organizer == -1) {
                                entradasSold.text = ConcertDAO.GetAmountAnticipatedTicketsSold(concertData).ToString();
                        }
                    }
                    else {
                        Debug.LogError("Hemos perdido la entrada del concierto... no la encuentro en la BBDD");
                    }
                }
            }
        }
            timeCount = 1f;
        }

        timeCount -= Time.deltaTime;
    }

    /// <summary>
    /// Opens or closes the row's detail panel; which panel depends on the row type and on whether
    /// the player runs the concert or cooking challenge.
    /// </summary>
    public void toggleDetail() {
        if (entry == null) {
            return;
        }
        if ((YoutubersEnums.AgendaDAORowType)entry.Type == YoutubersEnums.AgendaDAORowType.evento) {
            // Player-run concert: only the eventConcertPlay panel is toggled here.
            if(concertData != null && concertData.Id_organizer == -1) {
                if (eventConcertPlay.activeSelf) {
                    eventConcertPlay.SetActive(false);
                    Debug.Log("ENTRA IF");

                } else {
                    Debug.Log("ENTRA ELSE");
                    eventConcertPlay.SetActive(true);

                    // Opening a detail panel marks the event as read and saves it, so
                    // UpdateSecondLineEvent will no longer show the new-event label.
                    eventReference.Read = 1;
                    eventReference.Save();
                    buyButton.interactable = false;
                    // The buy button is enabled only when the player can afford the perk-adjusted
                    // cost (or a tutorial is running) and the event is unpaid.
                    if (Game.instance.GetEngine().Money < calculateEventCost() && !Game.instance.GetEngine().tutorial.istutorialActive && !Game.instance.GetEngine().tutorial.isPostTutorial) {
                        costText.color = Color.red;
                    } else {
                        if (eventReference.Payed == 0) buyButton.interactable = true;
                        costText.color = originalEventColorCost;
                    }

                }
            } else if (desafioData != null &&
                desafioData.Id_organizador == -1) {
                Debug.Log("NO TENDRIAMOS QUE ENTRAR AQUI");

            } else {
                if (eventDetails.activeSelf) {
                    eventDetails.SetActive(false);
                } else {

                    // For a game-type event that has a concert, once the Dibujar_Negocios step is
                    // done, opening the row also opens the Concert popup with this concert already
                    // filled in.
                    if(concertData != null && eventData.Is_game == 1 && Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Dibujar_Negocios)) {
                        UIConcert screen = (UIConcert)UIController.instance.GetScreen(UIController.EPopup.Concert);
                        screen.setPredefinedConcert(concertData);
                        UIController.instance.ShowScreen(UIController.EPopup.Concert);
                    }

                    else if (desafioData != null && Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Dibujar_Negocios)) {

                        UIDesafioCocina screen = (UIDesafioCocina)UIController.instance.GetScreen(UIController.EPopup.DesafioCocina);
                        screen.setPredefinedDesafio(desafioData);
                        UIController.instance.ShowScreen(UIController.EPopup.DesafioCocina);
                    }
                    
                    eventDetails.SetActive(true);
                   
                    eventReference.Read = 1;
                    eventReference.Save();
                    buyButton.interactable = false;
                    if (Game.instance.GetEngine().Money < calculateEventCost() && !Game.instance.GetEngine().tutorial.istutorialActive && !Game.instance.GetEngine().tutorial.isPostTutorial) {
                        costText.color = Color.red;
                    } else {
                        if (eventReference.Payed == 0) buyButton.interactable = true;
                        costText.color = originalEventColorCost;
                    }
                }
            }

            // This objective is completed each time an event row is toggled, whether it opens or
            // closes.
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreEvento);

        } else if ((YoutubersEnums.AgendaDAORowType)entry.Type == YoutubersEnums.AgendaDAORowType.exam) {
            if (examDetails.activeSelf) {
                examDetails.SetActive(false);
            } else {
                examDetails.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills the row from an agenda record and the list that owns it; abl must be set because
    /// UpdateSecondLineEvent and toggleAssistEvent use its asistirIcon.
    /// </summary>
    public void Init(DAO.Agenda ag, UIMobileAgendaBoxList _abl) {
        initToggles = false;
        abl = _abl;
        if (!initialized) {
            initialized = true;
        }
        // All detail panels start closed, so a reused row never keeps the panels of its previous
        // entry open.
        eventDetails.SetActive(false);
        examDetails.SetActive(false);
        eventConcertPlay.SetActive(false);
        entry = ag;
        originalEventColorCost = costText.color;
        dayText.text = LocaleManager.formatDate(entry.Day, "dd", false);
        int month = Game.instance.GetEngine().agendaDAO.GetMonthFromDate(entry.Day);
        int year = Game.instance.GetEngine().agendaDAO.GetYearFromDate(entry.Day);
        // Builds month literal + " '" + optional leading zero + (year - 2000) and keeps only the
        // first three characters of that string. For a month literal of three or more characters,
        // the visible text is therefore the start of the month name.
        monthText.text = (LocaleManager.getLiteral(LocaleManager.months[month - 1]) + " '" + (year < 10 ? "0" : string.Empty) + ((LocaleManager.formatDate(1, year).Year - 2000))).Substring(0,3);
		
		string txt = string.Empty;
		if ((YoutubersEnums.AgendaDAORowType)entry.Type == YoutubersEnums.AgendaDAORowType.release_game) {
			// For game releases, Extra_data holds a JSON int with the game id; if no game matches,
			// the message stays empty.
			DAO.Gaming_game game = GamingGameLibraryDAO.GetGameForID(Utils.GetFromJson<int>(entry.Extra_data));
			if (game != null) {
				txt = LocaleManager.getLiteral(entry.Literal, "game", game.Name);
			}
		}
		else if ((YoutubersEnums.AgendaDAORowType)entry.Type == YoutubersEnums.AgendaDAORowType.release_platform) {

			// Console releases use the same JSON int in Extra_data, resolved to a platform and
			// shown by its full console name.
			DAO.Gaming_platform console = GamingPlatformDAO.GetPlatformById(Utils.GetFromJson<int>(entry.Extra_data));
			if (console != null) {
				txt = LocaleManager.getLiteral(entry.Literal, "console", GamingGameLibraryDAO.getConsoleFullName(console.Name));
			}
		}
        else if ((YoutubersEnums.AgendaDAORowType)entry.Type == YoutubersEnums.AgendaDAORowType.evento) {
            eventData = EventDAO.GetEvent(int.Parse(entry.Extra_data));
            // Both references are cleared before the lookup so a reused row cannot keep the
            // concert or challenge of an earlier event.
            concertData = null;
            desafioData = null;
            if (eventData != null) {
                concertData = ConcertDAO.GetConcertById(eventData.Param1);
                desafioData = DesafioDAO.GetDesafioById(eventData.Param1);
            }
			txt = LocaleManager.getLiteral(entry.Literal);
		}
		else {
			txt = LocaleManager.getLiteral(entry.Literal);
		}
		message.text = txt;
        // Default icon for rows whose case below does not set one, including delivery rows whose
        // Extra_data has no underscore.
        icon.sprite = eventImages[1];

        switch ((YoutubersEnums.AgendaDAORowType)entry.Type) {
            case YoutubersEnums.AgendaDAORowType.release_platform:
                backgroundImage.color = NewConsoleColor;
                second_line_message.text = string.Empty;
                break;
            // Notice rows share the console-release colour and have no second line.
            case YoutubersEnums.AgendaDAORowType.aviso:
                backgroundImage.color = NewConsoleColor;
                second_line_message.text = string.Empty;
                break;

            case YoutubersEnums.AgendaDAORowType.release_game:
                backgroundImage.color = NewGameColor;
                second_line_message.text = string.Empty;
                break;

            case YoutubersEnums.AgendaDAORowType.wedding:
                // Wedding rows hide the second line instead of clearing it; delivery rows switch
                // it back on.
                second_line_message.gameObject.SetActive(false);
                icon.sprite = eventImages[15];
                break;

            case YoutubersEnums.AgendaDAORowType.delivery:

                second_line_message.gameObject.SetActive(true);
                // Delivery Extra_data is "<kind>_<id>", e.g. "deco_12" gives kind "deco" and id
                // 12; with no underscore the case ends before the icon is set.
                string[] numeroIntroduccion = entry.Extra_data.Split('_');
                if (numeroIntroduccion.Length == 0 || numeroIntroduccion.Length == 1) {
                    break;
                }

                int numeroExtra = int.Parse(numeroIntroduccion[1]);

                if (numeroIntroduccion[0] == "game") {
                    DAO.Gaming_game game = GamingGameLibraryDAO.GetGameForID(numeroExtra);
                    if (game == null) {
                        second_line_message.text = string.Empty;
                    } else {
                        second_line_message.text = LocaleManager.getLiteral("agenda_delivery_game_name", "game", game.Name);
                    }
                } else if (numeroIntroduccion[0] == "console") {
                    // Console deliveries are named from the platform enum by id; unlike the other
                    // kinds, there is no null check.
                    string consoleName = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(numeroExtra));
                    second_line_message.text = LocaleManager.getLiteral("agenda_delivery_console_name", "console", consoleName);
                } else if (numeroIntroduccion[0] == "deco") {
                    DAO.Decoration_item decor = DecorationDAO.GetItem(numeroExtra);
                    if (decor == null) {
                        second_line_message.text = string.Empty;
                    } else {
                        second_line_message.text = LocaleManager.getLiteral("agenda_delivery_deco_name", "deco", DecorationDAO.GetItemName(decor));
                    }
                } else if (numeroIntroduccion[0] == "tech") {
                    DAO.Technology_item tech = TechnologyDAO.GetTechById(numeroExtra);
                    if (tech == null) {
                        second_line_message.text = string.Empty;
                    } else {
                        second_line_message.text = LocaleManager.getLiteral("agenda_delivery_tech_name", "tech", TechnologyDAO.GetItemName(tech));
                    }
                } else if (numeroIntroduccion[0] == "song") {
                    DAO.Music_song song = MusicLibraryDAO.GetSongForID(numeroExtra);
                    if (song == null) {
                        second_line_message.text = string.Empty;
                    } else {
                        second_line_message.text = LocaleManager.getLiteral("agenda_delivery_song_name", "name", song.Name);
                    }
                } else if (numeroIntroduccion[0] == "instrument") {
                    DAO.Instrument_data instrument = InstrumentDAO.GetInstrument(numeroExtra);
                    if (instrument == null) {
                        second_line_message.text = string.Empty;
                    } else {
                        second_line_message.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id);
                    }
                } else if (numeroIntroduccion[0] == "receta") {
                    DAO.Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID(numeroExtra);
                    if (receta == null) {
                        second_line_message.text = string.Empty;
                    } else {
                        second_line_message.text = CocinaLibraryDAO.GetRecetaName(receta.Id);
                    }
                } else if (numeroIntroduccion[0] == "utensilio") {
                    DAO.Cocina_utensilio_data utensilio = UtensilioDAO.GetUtensilio(numeroExtra);
                    if (utensilio == null) {
                        second_line_message.text = string.Empty;
                    } else {
                        second_line_message.text = UtensilioDAO.GetUtensilioName(utensilio.Id);
                    }
                }
                // Set after the if-chain, so an unknown kind still gets the delivery icon but
                // keeps whatever second-line text the row had.
                icon.sprite = eventImages[14];
                break;

            case YoutubersEnums.AgendaDAORowType.exam:
                backgroundImage.color = ExamColor;

                // The mark of the next exam is cast to int and divided by 10 for the slider, e.g.
                // a mark of 75 sets the slider to 7.5.
                int Mark = (int) ExamDAO.GetMark(ExamDAO.GetNext(), true);

                float Last_mark = (Mark) / 10f;

                examSlider.value = Last_mark;

                int months = (int) ExamDAO.GetNext().Times_study_month;
                examMonth.text = months.ToString();

                second_line_message.gameObject.SetActive(false);
                icon.sprite = eventImages[12];
                break;
            case YoutubersEnums.AgendaDAORowType.evento:
                long evID = 0;
                // If Extra_data is not a number, evID stays 0 and event 0 is looked up.
                long.TryParse(ag.Extra_data, out evID);
                eventReference = Game.instance.GetEngine().events.GetEvent((int)evID);
                if (eventReference != null) {
                    backgroundImage.color = EventColor;

                    evRef = DAO.DAOExcel.Event_data.getByid(eventReference.Id_event);
                    type = (EventDAO.EType)evRef.Type;


                    // Must run after evRef and eventReference are set, because it reads Read and
                    // Payed and calls into activatefriendsButtons.
                    UpdateSecondLineEvent();

                    if (type == EventDAO.EType.Cine) {
                        icon.sprite = eventImages[0];
                    } else if (type == EventDAO.EType.Normal || type == EventDAO.EType.Yate) {
                        // Dress code -1 and 4 have their own icons; any other code uses index 4 +
                        // code, e.g. code 2 gives eventImages[6].
                        if (eventReference.Dresscode == -1) {
                            icon.sprite = eventImages[5];
                        }
                        else if (eventReference.Dresscode == 4) {
                            icon.sprite = eventImages[17];
                        } else {
                            icon.sprite = eventImages[4 + eventReference.Dresscode];
                        }
                    } else if (type == EventDAO.EType.Feria1) {
                        icon.sprite = eventImages[2];
                    } else if (type == EventDAO.EType.Feria2) {
                        icon.sprite = eventImages[3];
                    } else if (type == EventDAO.EType.Feria3) {
                        icon.sprite = eventImages[4];
                    } else if (type == EventDAO.EType.Presentacion) {
                        icon.sprite = eventImages[13];

                    }else if (type == EventDAO.EType.Concierto1 || type == EventDAO.EType.Concierto2 || type == EventDAO.EType.Concierto3) {
                     
                        if (concertData != null) {
                           // Player-run concert: the box-office price comes from eventData.Cost
                           // and the friends area is hidden, since friends are not invited to the
                           // player's own concert.
                           if(concertData.Id_organizer == -1) {
                                taquillaPrice.text = LocaleManager.formatMoney(eventData.Cost, 0);
                                titleFriends.gameObject.SetActive(false);
                                friendsBox.SetActive(false);
                               // A concert that already has a marketing type cannot be promoted
                               // again; otherwise the button shows the promotion price.
                               if (concertData.Marketing_type != 0) {
                                    promoteButton.interactable = false;
                                } else {
                                    float promoPrice = ConcertDAO.calculateMarketingPrice(concertData);
                                    promoteButtonText.text = LocaleManager.getLiteral("video_promote") + ": " + LocaleManager.formatMoney(promoPrice, 0);
                                }
                            }
                        } else {
                            Debug.LogError("Hemos perdido la entrada del concierto... no la encuentro en la BBDD");
                        }

                    } else if (type == EventDAO.EType.Restaurante1 || type == EventDAO.EType.Restaurante2 || type == EventDAO.EType.Restaurante3) {

                        icon.sprite = eventImages[16];
                    }

                    // The displayed cost includes the shop-price perk, so it can differ from the
                    // raw Cost that Update compares against.
                    costText.text = LocaleManager.formatMoney(calculateEventCost(), 0);

                    // evRef.Time is divided by 24 before formatting, e.g. a Time of 6 is passed as
                    // 0.25.
                    durationText.text = LocaleManager.formatTime(evRef.Time / 24f);
                    // Dress codes 0 and -1 mean no requirement, so the requirement block and its
                    // image are hidden.
                    if (eventReference.Dresscode == 0 || eventReference.Dresscode == -1) {
                        eventRewardsWithRequeriments.SetActive(false);
                        dressCodeText.gameObject.SetActive(false);
                        dressCodeImage.gameObject.SetActive(false);
                    } else {
                        eventRewardsWithRequeriments.SetActive(true);
                        dressCodeText.gameObject.SetActive(true);
                        dressCodeImage.gameObject.SetActive(true);
                        dressCodeText.text = LocaleManager.getLiteral("_dress_code_" + eventReference.Dresscode.ToString());
                        // Code n uses dressCodes[n - 1]; if the array is too short, the text is
                        // shown but the image keeps its earlier sprite.
                        if (dressCodes.Length > (eventReference.Dresscode - 1)) {
                            dressCodeImage.sprite = dressCodes[eventReference.Dresscode - 1];
                        }
                    }

                    if (eventReference.Dresscode_color == 0 || eventReference.Dresscode_color == -1) {
                        dressCodeText2.gameObject.SetActive(false);
                        dressCodeImage2.gameObject.SetActive(false);
                    } else if (dressColors.Length > (eventReference.Dresscode_color - 1)) {
                            dressCodeText2.gameObject.SetActive(true);
                            dressCodeImage2.gameObject.SetActive(true);
                            dressCodeText2.text = LocaleManager.getLiteral("_dress_code_color_" + eventReference.Dresscode_color.ToString());
                            dressCodeImage2.sprite = dressColors[eventReference.Dresscode_color - 1];
                        }
                    else {
                            dressCodeText2.gameObject.SetActive(false);
                            dressCodeImage2.gameObject.SetActive(false);
                        
                    }

                    friend1Button.gameObject.SetActive(false);
                    friend2Button.gameObject.SetActive(false);
                    friend3Button.gameObject.SetActive(false);
                    string txtFriends = eventReference.Friends_ids;
                    // Friends_ids holds one entry per slot separated by '_', with "x" marking an
                    // empty slot, e.g. "15_x_x" has friend 15 in slot 0.
                    string[] friendSlots = txtFriends.Split('_');

                    youtcontrollers = new YoutuberController[3];
                    int i = 0;
                    for (int j = 0; j < friendSlots.Length; j++) {

                        // Empty slots are skipped and filled friends are packed into
                        // youtcontrollers from index 0; an id that fails to parse becomes 0.
                        if (!friendSlots[j].ToLower().Contains("x")) {
                            int frID = 0;
                            int.TryParse(friendSlots[j], out frID);
                            youtcontrollers[i] = YoutuberDAO.GetYoutuberController(frID);
                            i++;
                        }
                    }

                    // Avatars are cleared and every plus marker is shown before the photos load,
                    // so empty slots show the add marker.
                    avatarFriend[0].sprite = null;
                    avatarFriend[1].sprite = null;
                    avatarFriend[2].sprite = null;
                    plusFriends[0].gameObject.SetActive(true);
                    plusFriends[1].gameObject.SetActive(true);
                    plusFriends[2].gameObject.SetActive(true);

                    activatefriendsButtons();
                    // imgPos is captured by every photo callback and increased by each one, so
                    // avatars fill slots 0, 1, 2 in the order the callbacks run.
                    int imgPos = 0;
                    for (int k = 0; k < youtcontrollers.Length; k++) {

                        if (youtcontrollers[k] == null)
                            break;
                        Game.instance.youtubeGen.GetPhoto(
                            youtcontrollers[k],
                            delegate (Sprite s, UnityEngine.Object ud) {
                                if (avatarFriend != null && avatarFriend.Count > imgPos)
                                {
                                    if (avatarFriend[imgPos] != null)
                                    {
                                        avatarFriend[imgPos].sprite = s;
                                    }
                                }
                                if (plusFriends != null && plusFriends.Count > imgPos)
                                {
                                    if (plusFriends[imgPos] != null)
                                    {
                                        plusFriends[imgPos].gameObject.SetActive(false);
                                    }
                                }
                                // A slot that already has a friend hides and disables its add
                                // button, so it cannot be filled twice.
                                if (imgPos == 0)
                                {
                                    friend1Button.gameObject.SetActive(false);
                                    friend1Button.enabled = false;
                                }
                                else if (imgPos == 1)
                                {
                                    friend2Button.gameObject.SetActive(false);
                                    friend2Button.enabled = false;
                                }
                                else if (imgPos == 2)
                                {
                                    friend3Button.gameObject.SetActive(false);
                                    friend3Button.enabled = false;
                                }
                                ++imgPos;
                            },
                            null
                        );
                    }

                    Debug.Log("a ver el evRef: " + evRef.Num_friends);
                    // All three slots share the event's minimum relation; getRelationIcon supports
                    // values 0 to 8 and returns null for anything else.
                    friend1Relation.sprite = getRelationIcon(evRef.Min_relation);
                    friend2Relation.sprite = getRelationIcon(evRef.Min_relation);
                    friend3Relation.sprite = getRelationIcon(evRef.Min_relation);
					// The same minimum relation indexes the description table for each slot's
					// hover text.
					hoverRelations[0].text = LocaleManager.getLiteral(FriendData.SFriendRelationDescriptions[evRef.Min_relation]);
					hoverRelations[1].text = LocaleManager.getLiteral(FriendData.SFriendRelationDescriptions[evRef.Min_relation]);
					hoverRelations[2].text = LocaleManager.getLiteral(FriendData.SFriendRelationDescriptions[evRef.Min_relation]);

                }

                break;
            case YoutubersEnums.AgendaDAORowType.mision:
                backgroundImage.color = MissionColor;
                second_line_message.text = LocaleManager.getLiteral("_in_progress");
                DAO.Storys stories = new DAO.Storys();
                // Loads the story whose Id, as text, equals Extra_data; the row reads
                // "_in_progress" unless the first match has Complete == 1.
                stories.FillData(o => o.Id.ToString() == ag.Extra_data, null, -1, false);
                if (stories == null || stories.Count <= 0) {

                } else {
                    DAO.Story story = stories[0];
                    if (story.Complete == 1) {
                        second_line_message.text = LocaleManager.getLiteral("_completed");
                    }
                }
                break;
        }
        // From here on, toggleAssistEvent is allowed to act.
        initToggles = true;

        this.gameObject.SetActive(true);
        
        GamepadGUIController.instance.ResetPanel();
    }

    /// <summary>
    /// Maps a minimum-relation value to its icon by index; e.g. 3 gives relationIcons[3], and
    /// values outside 0 to 8 give null.
    /// </summary>
    private Sprite getRelationIcon(long min_relation) {
        switch (min_relation) {
            case 0:
                return relationIcons[0];
            case 1:
                return relationIcons[1];
            case 2:
                return relationIcons[2];
            case 3:
                return relationIcons[3];
            case 4:
                return relationIcons[4];
            case 5:
                return relationIcons[5];
            case 6:
                return relationIcons[6];
            case 7:
                return relationIcons[7];
            case 8:
                return relationIcons[8];
        }
        return null;
    }

    /// <summary>
    /// Sets the second line and button states from the event's read and paid flags. Unread shows
    /// "_new_event"; read and paid shows "_assist_event" and enables the friend buttons; read but
    /// unpaid shows "_not_assist_event".
    /// </summary>
    private void UpdateSecondLineEvent() {

        // Everything is reset to the unpaid state first, so only the paid branch turns the friend
        // buttons back on.
        buyButton.interactable = true;
        friend1Button.interactable = false;
        friend2Button.interactable = false;
        friend3Button.interactable = false;
        friend1Button.gameObject.SetActive(false);
        friend2Button.gameObject.SetActive(false);
        friend3Button.gameObject.SetActive(false);

        if (eventReference.Read == 0) {
            second_line_message.text = LocaleManager.getLiteral("_new_event");
            second_line_message.color = NewEventColor;
            abl.asistirIcon.SetActive(false);

        } else {
            if (eventReference.Payed == 1) {
                buyButton.interactable = false;
                friend1Button.interactable = true;
                friend2Button.interactable = true;
                friend3Button.interactable = true;
                activatefriendsButtons();
                abl.asistirIcon.SetActive(true);
                second_line_message.text = LocaleManager.getLiteral("_assist_event");
                second_line_message.color = AssistEventColor;
            } else {
                second_line_message.text = LocaleManager.getLiteral("_not_assist_event");
                second_line_message.color = NotAssistEventColor;
                abl.asistirIcon.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Called back from the friends screen with the chosen youtuber; buttonFriendClicked must have
	/// set buttonFriend first, and Friends_ids must have at least that many slots.
	/// </summary>
	public void buttonAddFriendClicked(YoutuberController youtuber, Button b) {

		Debug.Log("addddddd!!!!!!!!!!!!!!!!!!!!!!!!!!!" + b.name);

        string txtFriends = eventReference.Friends_ids;
        string[] friendSlots = txtFriends.Split('_');

        // Compares against each saved slot as text, so a friend already on the event is not added
        // to a second slot.
        bool isAlreadyIn = Array.Exists(friendSlots, element => element == youtuber.GetID().ToString());

        if (!isAlreadyIn) { 
            // The photo goes into the slot picked by buttonFriend rather than the next free one.
            Game.instance.youtubeGen.GetPhoto(youtuber,
                        delegate (Sprite s, UnityEngine.Object ud) {
                            if (avatarFriend != null && avatarFriend.Count > buttonFriend) {
                              if(avatarFriend[buttonFriend] != null) {
                                        avatarFriend[buttonFriend].sprite = s;
                                }
                            }

							if (plusFriends != null && plusFriends.Count > buttonFriend)
							{
                                if (plusFriends[buttonFriend] != null)
                                {
                                    plusFriends[buttonFriend].gameObject.SetActive(false);
                                }
							}
                        },null);

        // Replaces only the chosen slot and saves the joined string, e.g. slot 1 with id 42 turns
        // "x_x_x" into "x_42_x".
        friendSlots[buttonFriend] = youtuber.GetID().ToString();
        txtFriends = string.Join("_", friendSlots);
        eventReference.Friends_ids = txtFriends;
        eventReference.Save();
        }

		// These run even when the friend was already in a slot: the screen closes, the pressed
		// button is disabled and the info box appears.
		eventFriendsScreen.gameObject.SetActive(false);
		b.interactable = false;

		Debug.Log("desactivamos el boton");

		InfoBox.SetActive(true);
    }

    /// <summary>
    /// Enables as many friend buttons as evRef.Num_friends allows, up to three, and makes them
    /// visible only when the event is paid; e.g. Num_friends 2 enables buttons 1 and 2, and button
    /// 3 keeps its current state.
    /// </summary>
    private void activatefriendsButtons() {
        // evRef is reloaded here so the friend count matches the current eventReference.
        evRef = DAO.DAOExcel.Event_data.getByid(eventReference.Id_event);
        if (evRef.Num_friends > 0) {
            friend1Button.enabled = true;
            if (eventReference.Payed == 1) {
                friend1Button.gameObject.SetActive(true);
            } else {
                friend1Button.gameObject.SetActive(false);
            }
        }
        if (evRef.Num_friends > 1) {
            if (eventReference.Payed == 1) {
                friend2Button.gameObject.SetActive(true);
            } else {
                friend2Button.gameObject.SetActive(false);
            }
            friend2Button.enabled = true;
        }
        if (evRef.Num_friends > 2) {
            if (eventReference.Payed == 1) {
                friend3Button.gameObject.SetActive(true);
            } else {
                friend3Button.gameObject.SetActive(false);
            }
            friend3Button.enabled = true;
        }
    }

    /// <summary>
    /// Handler for the attend toggle; it tries to pay for the event and mark it as attended.
    /// </summary>
    public void toggleAssistEvent() {

        if (!initToggles) {
            return;
        }

        // Events on a day before the current day cannot be bought, and the buy button is switched
        // off.
        if(eventReference == null || eventReference.Day < Engine.Get().current_day) {
            buyButton.interactable = false;
            return;
        }

        float costo = calculateEventCost();

        // The buy button is disabled before any branch runs, so a failed purchase also leaves it
        // off.
        buyButton.interactable = false;
        if (eventReference.Payed == 0) {
            // On a music channel between the Componer_Musica and Dibujar_Negocios steps, only the
            // Casa1 concert can be bought through this toggle; any other event does nothing,
            // because the paying branch below is an else-if.
            if(Engine.GetChannelType() == ChannelDAO.ChannelType.Music && Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Componer_Musica) && !Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Dibujar_Negocios)) {
                if (eventReference.Id_event == DAO.DAOExcel.Game_balance_narrativa.Casa1_ConciertoId.Value) {

                    // Before Cambiar_Base is done, a popup explains the concert cannot go ahead;
                    // after it, the concert is filled in and marked paid without spending money.
                    if (!Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Cambiar_Base)) {
                        UIController.instance.ShowGenericPopupRival(LocaleManager.getLiteral("narrativa_no_concierto_sin_guitarra_title"), 
                            LocaleManager.getLiteral("narrativa_no_concierto_sin_guitarra_text"), Narrativa.GetOldMeController(), null);
                    }
                    else {
                        PopulateNarrativaConcertAutomatic();
                        abl.asistirIcon.SetActive(true);
                        eventReference.Payed = 1;
                        eventReference.Save();

                        second_line_message.text = LocaleManager.getLiteral("_assist_event");
                        second_line_message.color = AssistEventColor;
                    }
                }

            }
            else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina && Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Componer_Musica) && !Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Dibujar_Negocios)) {
                if (eventReference.Id_event == DAO.DAOExcel.Game_balance_narrativa.Casa1_RestauranteId.Value) {

                    if (!Engine.Get().narrativa.IsPasoCompleted(Narrativa.Paso.Cambiar_Base)) {
                        UIController.instance.ShowGenericPopupRival(LocaleManager.getLiteral("narrativa_no_restaurante_sin_utensilio_title"),
                            LocaleManager.getLiteral("narrativa_no_restaurante_sin_utensilio_text"), Narrativa.GetOldMeController(), null);
                    } else {
                        PopulateNarrativaRestauranteAutomatic();
                        abl.asistirIcon.SetActive(true);
                        eventReference.Payed = 1;
                        eventReference.Save();

                        second_line_message.text = LocaleManager.getLiteral("_assist_event");
                        second_line_message.color = AssistEventColor;
                    }
                }
            }
            else if (costo == 0 || Game.instance.GetEngine().SpendMoney((int)costo)) {
                eventReference.Payed = 1;
                eventReference.Save();
                second_line_message.text = LocaleManager.getLiteral("_assist_event");
                second_line_message.color = AssistEventColor;
                friend1Button.interactable = true;
                friend2Button.interactable = true;
                friend3Button.interactable = true;
                activatefriendsButtons();
                abl.asistirIcon.SetActive(true);

                // Buying a cinema or normal event cancels the matching post-tutorial hint, and
                // completing the buy objective adds 50 motivation.
                DAO.Event_data tempEvRef = EventDAO.GetEventData((int)eventReference.Id_event);
                if ((EventDAO.EType)(tempEvRef.Type) == EventDAO.EType.Cine) {
                    Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Cine);
                } else if ((EventDAO.EType)(tempEvRef.Type) == EventDAO.EType.Normal) {
                    Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Fiesta);
                }
                if (Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.ComprarEvento)) {
                    Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ComprarEvento);
					Game.instance.GetEngine().youtuber.motivationIncrease(50);
                }
            }
        }
    }


    /// <summary>
    /// Multiplies the event's base cost by one plus the shop-price perk, e.g. a Cost of 200 with a
    /// perk of -0.1 gives 180.
    /// </summary>
    private float calculateEventCost() {
        float regular = 1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        return eventReference.Cost * regular;
    }

    /// <summary>
    /// Remembers the slot and opens the friends screen with this row's current icon, texts and
    /// colour; the screen later calls buttonAddFriendClicked on this row.
    /// </summary>
    public void buttonFriendClicked(int numButton) {
        buttonFriend = numButton;
        eventFriendsScreen.FillData(eventReference.Id, numButton, icon.sprite, message.text, second_line_message.text, dayText.text, backgroundImage.color, this);
    }

    public void buttonPromoteClicked() {
        // The marketing price is truncated to int for payment; if the money cannot be spent,
        // nothing is promoted and the button stays enabled.
        if (!Game.instance.GetEngine().SpendMoney((int)ConcertDAO.calculateMarketingPrice(concertData))) {
            return;
        }
        ConcertDAO.promoteConcert(concertData);
        promoteButton.interactable = false;
    }

    /// <summary>
    /// Auto-fills the Casa1 narrative concert with the player's youtuber as performer and the first
    /// owned song.
    /// </summary>
    public void PopulateNarrativaConcertAutomatic() {
        if(Engine.GetChannelType() != ChannelDAO.ChannelType.Music) {
            return;
        }

        if (eventReference == null || concertData == null)
        {
            return;
        }
        // Checkeo explicito contra el Id del concierto de Casa1
        if (eventReference.Id_event != DAO.DAOExcel.Game_balance_narrativa.Casa1_ConciertoId.Value) {
            return;
        }

        List<DAO.Music_song> songs = MusicLibraryDAO.GetOwnedSongs();

        // With no owned songs the concert data is left unchanged.
        if(songs.Count > 0) {
            DAO.Music_song sng = songs[0];

            ConcertDAO.UpdateConcertData(concertData, new int[] { Engine.Get().youtuber.GetID() }, null, sng);
        }
    }

    /// <summary>
    /// Auto-fills the Casa1 narrative cooking challenge with the player's youtuber as the only
    /// participant.
    /// </summary>
    public void PopulateNarrativaRestauranteAutomatic() {
        if(Engine.GetChannelType() != ChannelDAO.ChannelType.Cocina) {
            return;
        }

        if(eventReference == null || desafioData == null) {
            return;
        }
        // Only the Casa1 restaurant event is filled in; any other event id returns without
        // changes.
        if (DAO.DAOExcel.Game_balance_narrativa.Casa1_RestauranteId.Value != eventReference.Id_event)
        {
            return;
        }

                DesafioDAO.UpdateDesafioData(desafioData, new int[] { Engine.Get().youtuber.GetID() }, new int[] {0,-1,-1}, false, 0);
    }
}
