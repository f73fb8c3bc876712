/*
 * Single toast that shows one notification at a time for its manager. Show fills the title, text,
 * picture, date and icons from a Data, activates the object and schedules Hide after the wait
 * time. Hide fires the animator's "Out" trigger, and AnimGoDisabled deactivates the toast and asks
 * the manager for the next queued item. For relation changes, it shows the old relation icon first
 * and swaps to the new one halfway through the display time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotification : MonoBehaviour
{
    public enum EType
    {
        RELATION_CHANGE,
        CHANNEL_ALERT,
        SOCIAL_NETWORK_POST,
        SOCIAL_NETWORK_ALERT,
        AGENDA,
        NEWS,
        MONEY,
        SYSTEM_ALERT,
        YOUTUBER_THOUGHT,
        WARNING,
        MISSION_COMPLETED,
        COMMENT_ALERT
    };

    /// <summary>
    /// Only the type is set by the constructor. Other fields default to null text, no sprite, an
    /// 8-second wait and zero resting days.
    /// </summary>
    public class Data
    {
        public string title = null;
        public string des = null; 
        public Sprite sprite = null;                        // Imagen de la noti
        public float waitTime = 8;   // Segundos para que desaparezca la noti
        public EType type;
        public int fromRelation;
        public int toRelation;
        public float resting = 0;
        public float deliveryDate = 0;
        public bool good_comment = false;

        public Data(EType _type)
        {
            type = _type;
        }
    }

    public UINotificationsManager manager;

    public GameObject imageBox;
    public Image image;                 // Imagen de la noti
    public Text textTitle;              // Texto principal de la noti
    public Text textDes;                // Segundo texto de la noti
    public Text textDate;               // texto donde ira el resting o cualquier fecha asociada a la noti
    public GameObject[] relations;
    public Image good_comment;
    public Image bad_comment;

    
    public float timeToHide;
    int nextRelation;
 
    

    public void Show(Data _data)
    {
        // Returns without showing or scheduling Hide while a tutorial runs. It does the same in
        // the three concert scenes when the current event is a game.
        if (Engine.Get().tutorial.istutorialActive)
            return;
        if (Loader.ActualScene == Loader.Escenario.Conciertos1 || Loader.ActualScene == Loader.Escenario.Conciertos2 || Loader.ActualScene == Loader.Escenario.Conciertos3)
        {
            if (Concierto.musicBand.evento.Is_game == 1)
                return;
        }

        textDes.text = _data.des;
        if (_data.sprite != null)
        {
            imageBox.SetActive(true);
            image.sprite = _data.sprite;
        }
        else
        {
            imageBox.SetActive(false);
        }

        // Read by the relation swap and the hide timer below. With 8 seconds, the icon swaps at 4
        // and Hide runs at 8.
        timeToHide = _data.waitTime;

        if (!string.IsNullOrEmpty(_data.title))
        {
            textTitle.text = _data.title;
            textTitle.gameObject.SetActive(true);
        }
        else
        {
            textTitle.gameObject.SetActive(false);
        }

        // Clears all relation icons so none from the previous notification remain.
        for (int i = 0; i < relations.Length; i++)
        {
            relations[i].SetActive(false);
        }

        if (textDate != null)
        {
            textDate.text = LocaleManager.getLiteral("today");
            // Values of 1 or more replace "today" with an "in N days" text formatted with no
            // decimals; for example, 2.6 goes to formatNumber with 0 decimals.
            if (_data.resting >= 1)
            {
                textDate.text = LocaleManager.getLiteral("in_days_number", "n", LocaleManager.formatNumber(_data.resting, 0)); 
            }
        }

        // Social posts always get this fixed title, overriding any title in the data.
        if (_data.type == EType.SOCIAL_NETWORK_POST)
        {
            textTitle.text = LocaleManager.getLiteral("_ui_notification_new_post_title");
            textTitle.gameObject.SetActive(true);
        }

        gameObject.SetActive(true);
            
         
        for (int i = 0; i < relations.Length; i++)
        {
            relations[i].SetActive(false); 
        }

        

        if (_data.type == EType.RELATION_CHANGE)
        { 
            // Indexes are used only when below relations.Length. The swap is scheduled only when
            // the target index also fits.
            if (_data.fromRelation < relations.Length)
            {
                relations[_data.fromRelation].SetActive(true);
                if (_data.toRelation < relations.Length)
                {
                    StartCoroutine(Utils.DelayedFunction(delegate 
                    {
                        relations[_data.fromRelation].SetActive(false);
                        relations[_data.toRelation].SetActive(true);
                    }, timeToHide / 2));
                }
            }
            // This indexes relations with the same length check done above.
            if (_data.fromRelation < relations.Length)
                relations[_data.fromRelation].SetActive(true);
            nextRelation = _data.toRelation;
        }
            

        if (_data.type == EType.COMMENT_ALERT)
        {
            // For comment alerts, exactly one of the two comment icons shows. All other types hide
            // both.
            good_comment.gameObject.SetActive(_data.good_comment);
            bad_comment.gameObject.SetActive(!_data.good_comment);
        }
        else
        {
            good_comment.gameObject.SetActive(false);
            bad_comment.gameObject.SetActive(false);
        }

        // Scheduled after everything is filled, so the delay counts from this point.
        StartCoroutine(Utils.DelayedFunction(Hide, timeToHide));
    }

    public void Hide()
    {

        gameObject.GetComponent<Animator>().SetTrigger("Out");
    }

    /// <summary>
    /// Hands control back so the manager shows the next queued item, if any.
    /// </summary>
    public void AnimGoDisabled()
    {
        gameObject.SetActive(false);
        manager.ShowNextNotification();
    }
}
