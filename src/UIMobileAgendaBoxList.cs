/*
 * Renders one agenda row on the mobile screen. Init takes an Agenda entry and fills the day and
 * month labels. It builds the main message from the entry's literal, inserting a game or console
 * name where the row type needs one, then sets the background color, icon sprite, detail button
 * and second text line for each row type. Event rows also fetch the event record and its table
 * data, and UpdateSecondLineEvent uses them to show the new-event text and the attending marker.
 * ShowInfoBox reuses the entry stored by Init, so Init must run first.
 */
using UnityEngine.UI;
using DAO;
using UnityEngine;
using System;

public class UIMobileAgendaBoxList : MonoBehaviour
{

  private bool initialized;
  /// <summary>
  /// Agenda row from the last Init call; ShowInfoBox passes it on to the info box.
  /// </summary>
  private Agenda entry;
  /// <summary>
  /// Background tints picked per row type in the second switch of Init; rows with no case there
  /// keep whatever tint the image already had.
  /// </summary>
  public Color ExamColor;
  public Color NewConsoleColor;
  public Color NewGameColor;
  public Color EventColor;
  public Color MissionColor;
  public Color NewEventColor;
  public Color AssistEventColor;
  public Color NotAssistEventColor;

  //Text
  public Text dayText;
  public Text monthText;
  public Text message;
  public Text second_line_message;
  public GameObject asistirIcon;
  public Image backgroundImage;
  public Image icon;
  public Button detailButton;

  [HeaderAttribute("Event")]
  public Sprite[] eventImages;

  [HeaderAttribute("Exam")]
  public GameObject topExam;
  /// <summary>
  /// The exam case turns on as many of these as half the exam mark, rounded, so the array must be
  /// at least that long.
  /// </summary>
  public Image[] topExamLevel;

  /// <summary>
  /// Filled only in the evento case of the second switch; UpdateSecondLineEvent reads it and
  /// expects it non-null.
  /// </summary>
  private DAO.Event eventReference;
  private DAO.Event_data evRef;

  [SerializeField]
  private EventDAO.EType type;

  /// <summary>
  /// Set by the first switch for evento rows; concertData and desafioData are looked up from its
  /// Param1.
  /// </summary>
  private DAO.Event eventData;

  private DAO.Concert_data concertData;
  /// <summary>
  /// Reset to null for each evento row before the lookup, so a row whose event is missing cannot
  /// keep the previous row's challenge; the restaurant branch reads it to hide the detail button.
  /// </summary>
  private DAO.Cocina_desafio_data desafioData;

  // Use this for initialization
  public void Init(Agenda ag)
  {
    if (!initialized)
    {
      initialized = true;
    }
    asistirIcon.SetActive(false);
    entry = ag;

    dayText.text = LocaleManager.formatDate(entry.Day, "dd", false);
    // Month is 1-based, hence months[month - 1] below.
    int month = Game.instance.GetEngine().agendaDAO.GetMonthFromDate(entry.Day);
    int year = Game.instance.GetEngine().agendaDAO.GetYearFromDate(entry.Day);
    monthText.text = LocaleManager.getLiteral(LocaleManager.months[month - 1]) + " '" + (year < 10 ? "0" : string.Empty) + (int)(LocaleManager.formatDate(1, year).Year - 2000);
    // Keeps only the first three characters, so "March '07" becomes "Mar"; the joined string
    // always has at least three characters, so Substring cannot throw.
    monthText.text = monthText.text.Substring(0, 3);
    string finalText = string.Empty;
    // First pass: only the main message text.
    switch ((YoutubersEnums.AgendaDAORowType)entry.Type)
    {
      case YoutubersEnums.AgendaDAORowType.release_game:
        // Extra_data holds the game id as JSON; if no game matches, finalText stays empty.
        int idGame = Utils.GetFromJson<int>(entry.Extra_data);
        Gaming_game game = GamingGameLibraryDAO.GetGameForID(idGame);

        if (game != null)
        {
          finalText = LocaleManager.getLiteral(entry.Literal, "game", game.Name);
        }
        break;
      case YoutubersEnums.AgendaDAORowType.release_platform:
        int idConsole = Utils.GetFromJson<int>(entry.Extra_data);
        Gaming_platform console = GamingPlatformDAO.GetPlatformById(idConsole);

        if (console != null)
        {
          finalText = LocaleManager.getLiteral(entry.Literal, "console",
            GamingGameLibraryDAO.getConsoleFullName(console.Name));
        }
        break;
      case YoutubersEnums.AgendaDAORowType.evento:
        // Extra_data must be a plain integer here, because int.Parse throws otherwise, before the
        // TryParse in the second switch is reached.
        int idEvent = int.Parse(entry.Extra_data);
        desafioData = null;
        eventData = EventDAO.GetEvent(idEvent);

        if (eventData != null)
        {
          concertData = ConcertDAO.GetConcertById(eventData.Param1);
          desafioData = DesafioDAO.GetDesafioById(eventData.Param1);
        }

        finalText = LocaleManager.getLiteral(entry.Literal);
        break;
      default:
        finalText = LocaleManager.getLiteral(entry.Literal);
        break;
    }
    message.text = finalText;
    // Hidden by default; only exam rows and evento rows whose event is found turn it back on.
    detailButton.gameObject.SetActive(false);

    //Default event icon
    icon.sprite = eventImages[1];
    topExam.SetActive(false);
    switch ((YoutubersEnums.AgendaDAORowType)entry.Type)
    {
      case YoutubersEnums.AgendaDAORowType.release_platform:
        backgroundImage.color = NewConsoleColor;
        second_line_message.text = string.Empty;
        break;
      case YoutubersEnums.AgendaDAORowType.aviso:
        backgroundImage.color = NewConsoleColor;
        second_line_message.text = string.Empty;
        break;
      case YoutubersEnums.AgendaDAORowType.release_game:
        backgroundImage.color = NewGameColor;
        second_line_message.text = string.Empty;
        break;
      case YoutubersEnums.AgendaDAORowType.wedding:
        // Wedding rows change neither the background nor the second line text; they only hide the
        // line.
        second_line_message.gameObject.SetActive(false);
        icon.sprite = eventImages[15];
        break;
      case YoutubersEnums.AgendaDAORowType.delivery:
        second_line_message.gameObject.SetActive(true);
        // Extra_data has the form "<kind>_<id>", e.g. "song_12" gives ["song", "12"] and a lookup
        // of song 12. With fewer than two parts the case exits early and the icon stays the
        // default.
        string[] parts = entry.Extra_data.Split('_');
        if (parts.Length == 0 || parts.Length == 1) { break; }
        int gameID = 0;
        // parts[1] must be numeric or int.Parse throws.
        gameID = int.Parse(parts[1]);

        if (parts[0] == "game")
        {
          Gaming_game GAME = GamingGameLibraryDAO.GetGameForID(gameID);
          if (GAME == null)
          {
            second_line_message.text = string.Empty;
          }
          else { second_line_message.text = LocaleManager.getLiteral("agenda_delivery_game_name", "game", GAME.Name); }
        }
        else if (parts[0] == "console")
        {
          // Console names are resolved through the platform's enum name, and this branch has no
          // not-found check.
          string consoleName = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(gameID));
          second_line_message.text = LocaleManager.getLiteral("agenda_delivery_console_name", "console", consoleName);
        }
        else if (parts[0] == "deco")
        {
          Decoration_item item = DecorationDAO.GetItem(gameID);
          if (item == null)
          {
            second_line_message.text = string.Empty;
          }
          else
          { second_line_message.text = LocaleManager.getLiteral("agenda_delivery_deco_name", "deco", DecorationDAO.GetItemName(item)); }
        }
        else if (parts[0] == "tech")
        {
          Technology_item item = TechnologyDAO.GetTechById(gameID);
          if (item == null)
          {
            second_line_message.text = string.Empty;
          }
          else
          { second_line_message.text = LocaleManager.getLiteral("agenda_delivery_tech_name", "tech", TechnologyDAO.GetItemName(item)); }
        }
        else if (parts[0] == "song")
        {
          Music_song SONG = MusicLibraryDAO.GetSongForID(gameID);
          if (SONG == null)
          {
            second_line_message.text = string.Empty;
          }
          else { second_line_message.text = LocaleManager.getLiteral("agenda_delivery_song_name", "name", SONG.Name); }
        }
        else if (parts[0] == "instrument")
        {
          Instrument_data REF = InstrumentDAO.GetInstrument(gameID);
          if (REF == null)
          {
            second_line_message.text = string.Empty;
          }
          else { second_line_message.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)REF.Id); }
        }
        else if (parts[0] == "receta")
        {
          Cocina_receta REF = CocinaLibraryDAO.GetRecetaForID(gameID);
          if (REF == null)
          {
            second_line_message.text = string.Empty;
          }
          else { second_line_message.text = CocinaLibraryDAO.GetRecetaName(REF.Id); }
        }
        else if (parts[0] == "utensilio")
        {
          Cocina_utensilio_data REF = UtensilioDAO.GetUtensilio(gameID);
          if (REF == null)
          {
            second_line_message.text = string.Empty;
          }
          else { second_line_message.text = UtensilioDAO.GetUtensilioName(REF.Id); }
        }

        // Every delivery with two or more parts gets this icon, even when the kind matches no
        // branch and the second line keeps its old text.
        icon.sprite = eventImages[14];
        break;
      case YoutubersEnums.AgendaDAORowType.exam:
        detailButton.gameObject.SetActive(true);
        backgroundImage.color = ExamColor;
        topExam.SetActive(true);
        //Clear
        foreach (Image i in topExamLevel)
        {
          i.gameObject.SetActive(false);
        }
        // Example: a mark of 7 gives 3.5, and Mathf.RoundToInt rounds halves to even, so 4 level
        // images show; a mark of 5 gives 2.5 and shows 2.
        int mark = (int)ExamDAO.GetMark(ExamDAO.GetNext(), true);
        for (int i = 0; i < Mathf.RoundToInt(mark / 2.0F); i++)
        {
          topExamLevel[i].gameObject.SetActive(true);
        }
        second_line_message.gameObject.SetActive(false);
        icon.sprite = eventImages[12];
        break;
      case YoutubersEnums.AgendaDAORowType.evento:
        long idEvent = 0;
        // If parsing fails idEvent stays 0 and event 0 is requested.
        long.TryParse(ag.Extra_data, out idEvent);
        eventReference = Game.instance.GetEngine().events.GetEvent((int)idEvent);

        // A missing event leaves the default sprite, a hidden detail button and an untouched
        // second line.
        if (eventReference == null) break;

        detailButton.gameObject.SetActive(true);
        backgroundImage.color = EventColor;
        evRef = DAO.DAOExcel.Event_data.getByid(eventReference.Id_event);
        type = (EventDAO.EType)evRef.Type;
        UpdateSecondLineEvent();

        if (type == EventDAO.EType.Cine)
        {
          icon.sprite = eventImages[0];
        }
        else if (type == EventDAO.EType.Normal || type == EventDAO.EType.Yate)
        {
          // Dresscode -1 uses sprite 5 and 4 uses 17; any other value is an offset from 4, e.g. 2
          // gives sprite 6.
          if (eventReference.Dresscode == -1)
          {
            icon.sprite = eventImages[5];
          }
          else if (eventReference.Dresscode == 4)
          {
            icon.sprite = eventImages[17];
          }
          else
          {
            icon.sprite = eventImages[4 + eventReference.Dresscode];
          }
        }
        else if (type == EventDAO.EType.Feria1)
        {
          icon.sprite = eventImages[2];
        }
        else if (type == EventDAO.EType.Feria2)
        {
          icon.sprite = eventImages[3];
        }
        else if (type == EventDAO.EType.Feria3)
        {
          icon.sprite = eventImages[4];
        }
        else if (type == EventDAO.EType.Presentacion)
        {
          icon.sprite = eventImages[13];
        }
        else if (type == EventDAO.EType.Restaurante1 || type == EventDAO.EType.Restaurante2 || type == EventDAO.EType.Restaurante3)
        {
          icon.sprite = eventImages[16];
          // A challenge whose Id_organizador is -1 gets no detail button, even though the event
          // was found.
          if (desafioData != null && desafioData.Id_organizador == -1)
          { detailButton.gameObject.SetActive(false); }
        }
        break;
      case YoutubersEnums.AgendaDAORowType.mision:
        backgroundImage.color = MissionColor;
        second_line_message.text = LocaleManager.getLiteral("_in_progress");

        Storys storys = new Storys();
        // Matches stories by comparing the id as text with Extra_data; the row reads "_completed"
        // only when the first match has Complete == 1.
        storys.FillData(o => o.Id.ToString() == ag.Extra_data);
        if (storys != null && storys.Count > 0)
        {
          DAO.Story s = storys[0];
          if (s.Complete == 1)
          {
            second_line_message.text = LocaleManager.getLiteral("_completed");
          }
        }
        break;
      default:
        break;
    }

    // The row becomes visible only after every label and sprite is set.
    this.gameObject.SetActive(true);
  }

  /// <summary>
  /// Unread events get the "_new_event" text in NewEventColor. Read events keep the current second
  /// line text and color. In both branches asistirIcon is shown exactly when Payed == 1.
  /// </summary>
  private void UpdateSecondLineEvent()
  {
    if (eventReference.Read == 0)
    {
      second_line_message.text = LocaleManager.getLiteral("_new_event");
      second_line_message.color = NewEventColor;
      asistirIcon.SetActive(false);
      if (eventReference.Payed == 1) asistirIcon.SetActive(true);
    }
    else
    {
      if (eventReference.Payed == 1)
      {
        asistirIcon.SetActive(true);
      }
      else
      {
        asistirIcon.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Swaps the mobile popup from the list view to the info view. It initializes the info box with
  /// this row's entry and the row itself, then calls toggleDetail, so the detail is toggled on a
  /// box that is already initialized.
  /// </summary>
  public void ShowInfoBox()
  {
    UIMobileDevice mobile = (UIMobileDevice)UIController.instance.GetScreen(UIController.EPopup.Mobile);

    mobile.agendaListBox.SetActive(false);
    mobile.agendaInfoBox.SetActive(true);
    mobile.uiMobileAgendaInfoBox.Init(entry, this);
    mobile.uiMobileAgendaInfoBox.toggleDetail();
  }
}
