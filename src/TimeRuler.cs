/*
 * Scrolls a time ruler by the fraction of the current day. On each day change it places flags for
 * a nearby story deadline and the next agenda entry. Flag positions are measured in day_width
 * units from the current day, so a flag one day ahead sits one day_width to the right.
 */
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class TimeRuler : MonoBehaviour
{

    public RectTransform timeRuler;
    public Sprite blueFlag;
    public Sprite yellowFlag;
    public Image movingFlag;
    public Image encargoFlag;
    public Image staticFlag;

    /// <summary>
    /// Pixels per day on the ruler.
    /// </summary>
    public float day_width = 300f;

    public float offset = 170f;


    /// <summary>
    /// Last whole day the flags were placed for; the value -1 forces placement on the first frame.
    /// </summary>
    private long last_day = -1;

    // Use this for initialization
    void Start()
    {
        movingFlag.gameObject.SetActive(false);
        staticFlag.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.instance == null || Game.instance.loading) return;

        // Mover la regla dependiendo de la hora del día
        float percentage = Engine.Get().current_day;
        // Keeps only the fraction: 12.25 gives 0.25, so with the defaults the ruler sits at
        // -0.25*300+170 = 95.
        percentage = percentage - Mathf.Floor(percentage);
        Vector3 pos = timeRuler.anchoredPosition;
        pos.x = (-percentage * day_width) + offset;
        timeRuler.anchoredPosition = pos;

        // Buscar las banderas si el día ha cambiado
        if (last_day != (long)Engine.Get().current_day)
        {
            last_day = (long)Engine.Get().current_day;
            encargoFlag.gameObject.SetActive(false);
           
            // Monstrar la bandera de encargos
            for (int j = 0; j < Engine.Get().storyFactory.activeStories.Count; j++)
            {
                Story s = Engine.Get().storyFactory.activeStories[j];

                if (s is StoryEventCinemaParty) continue;
                if (s is StoryMakeVideoOutside) continue;

                // Deadlines within one day either side of now qualify, apart from the two skipped
                // story types, and if several qualify the last one in the list keeps the flag. On
                // day 12.4, dates above 11.4 up to 13.4 are accepted, and a date of 13 is placed
                // at (13-12)*300 = 300.
                if (s.data.Finish_date <= (Engine.Get().current_day + 1) && s.data.Finish_date > (Engine.Get().current_day - 1))
                {
                    encargoFlag.gameObject.SetActive(true);
                    pos = encargoFlag.rectTransform.anchoredPosition;
                    float dayOffset = s.data.Finish_date - last_day;
                    pos.x = dayOffset * day_width;
                    encargoFlag.rectTransform.anchoredPosition = pos;
                }
            }

            // Mostrar la bandera de mejoras si toca este día o mañana
            Agenda a = Game.instance.GetEngine().agendaDAO.GetNext();
            if (a != null)
            {
                // The agenda flag shows only once the entry has appeared and its day is today or
                // tomorrow; in every other case it is hidden.
                if (a.Appear_day <= Engine.Get().current_day)
                {
                    if (a.Day == last_day || a.Day == last_day+1)
                    {
                        movingFlag.gameObject.SetActive(true);
                        movingFlag.sprite = yellowFlag;
                        pos = movingFlag.rectTransform.anchoredPosition;
                        float dayOffset = a.Day - last_day;
                        pos.x = dayOffset * day_width;
                        movingFlag.rectTransform.anchoredPosition = pos;
                    }
                    else
                    {
                        movingFlag.gameObject.SetActive(false);
                    }
                }
                else
                {
                    movingFlag.gameObject.SetActive(false);
                }
            }
            else
            {
                movingFlag.gameObject.SetActive(false);
            }
        }        
    }

}
