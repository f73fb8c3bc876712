/*
 * Base for modal popups, with a nested Data class that carries what a popup shows. In activates
 * the object, pauses the engine when StopsTime is set and nothing has paused it yet, and registers
 * the panel with the gamepad controller. Out unregisters the panel and resumes time when the UI
 * controller allows it. The result, in-animation and out-animation callbacks are stored by In and
 * Out and fired later by subclasses or by animation ends. OnDisable calls Out when the object is
 * disabled without one, so the pause and the gamepad panel are still released.
 */
using UnityEngine;
using DAO;

public class UIGenericPopup : MonoBehaviour
{
    public enum EType
    {
        HOMO,
        BI,

        RELATION_CHANGE,

        EXAM,

        LEVELUP,

        VIDEO_END,

        RIVAL,

        VIDEO_RESULT,
        VIDEO_COMMENTS,
        MINI_HISTORIAS,
        MARKET_HOMO,
        MARKET_BI,
    };

    /// <summary>
    /// Each constructor fills only the fields its popup kind reads. The rest keep their field
    /// defaults (null, 0, false, or the initializers shown) unless a constructor overwrites them.
    /// </summary>
    public class Data
    {
        public string namenpc;
        public string title;        // Titulo de la noti
        public string des;          // Cuerpo del texto de la noti
        public Sprite sprite;       // Imagen de la noti
        /// <summary>
        /// The default of 8 holds only for constructors that leave it alone. The
        /// title/message/type/sprite/callback constructor always overwrites it, with 0 when no wait
        /// time is passed.
        /// </summary>
        public float waitTime = 8;   // Segundos para que desaparezca la noti

        public DataLevelUpItem[] datalevelupItems;
        public EType type;
        public int fromRelation;
        public int toRelation;
        public bool isIncrease = false;
        public int mark = 0;
        public int timesWeek = 0;
        public int timeMonth = 0;

        /// <summary>
        /// UIGenericPopupBi hands this to In and calls it with true on OK and with false on cancel
        /// or timeout.
        /// </summary>
        public delegate_Result callbackResult;

        public class DataLevelUpItem
        {
            public Sprite sprite;
            public enum IconTypes
            {
                Comida,
                Consolas,
                Arcade,
                Ropa,
                Decoracion,
                Ordenadores,
                Clips,
                Cartas,
                Bombillas,
                Talent,
                Skill,
                Instruments,
                None
            }
            public IconTypes iconType;
            public string sUp;
            public string sDown;
            public int numItems;
            public string extraText;
            public string extraTitle;
        }

        public int level;

        public DAO.Video video;
        public YoutuberController youtuber;

        public Data(EType _type, DAO.Action_cards _cards)
        {
            cards = _cards;
            type = _type;
        }

        public string des2;
        public Sprite spriteMarket;

        public DAO.Action_cards cards;

        public Data(string _title, string _message, EType _type, Sprite _sprite, delegate_Result _callback, float _waitTime = 0)
        {
            title = _title;
            des = _message;
            type = _type;
            sprite = _sprite;
            callbackResult = _callback;
            // Example: passing no wait time gives waitTime 0, which UIGenericPopupBi treats as no
            // automatic close.
            waitTime = _waitTime;
        }

        public Data(string _title, string _message, string _message2, string _stringButtonOk, EType _type, Sprite _sprite, Sprite _spriteMarket, delegate_Result _callback)
        {
            title = _title;
            des = _message;
            des2 = _message2;
            type = _type;
            sprite = _sprite;
            spriteMarket = _spriteMarket;
            callbackResult = _callback;

            // A null or empty button text leaves textOK null, so the OK label keeps whatever text
            // it already shows.
            if (!string.IsNullOrEmpty(_stringButtonOk))
            {
                textOK = _stringButtonOk;
            }
        }

        public Data(string _title, string _message, EType _type, Sprite _sprite, int _from, int _to, bool _isIncrease, string _namenpc, delegate_Result _callback)
        {
            title = _title;
            des = _message;
            type = _type;
            sprite = _sprite;
            callbackResult = _callback;
            fromRelation = _from;
            toRelation = _to;
            namenpc = _namenpc;
            isIncrease = _isIncrease;
        }

        /// <summary>
        /// Exam popups carry only the mark; the type is fixed to EXAM rather than passed in.
        /// </summary>
        public Data(int _mark,  delegate_Result _callback)
        {
            mark = _mark;
            type = EType.EXAM;
            callbackResult = _callback;
        }

        public Data(string _message, EType _type, int _level, DataLevelUpItem[] _data, delegate_Result _callback)
        {
            des = _message;
            type = _type;
            level = _level;
            datalevelupItems = _data;
            callbackResult = _callback;
        }

        public Data(EType _type, DAO.Video vid)
        {
            type = _type;
            video = vid;
        }

        /// <summary>
        /// No constructor sets this, so the cancel button in UIGenericPopupBi stays hidden unless
        /// it is assigned after construction.
        /// </summary>
        public bool hasCancel;

        /// <summary>
        /// Null means the matching button label is not replaced when the popup is shown.
        /// </summary>
        public string textOK = null;
        public string textNO = null;
        public Data(EType _type, string _title, string _question, string _textOK, string _textNO, Sprite _sprite, delegate_Result _callback)
        {
            type = _type;
            title = _title;
            des = _question;

            textOK = _textOK;
            textNO = _textNO;

            sprite = _sprite;
            callbackResult = _callback;
        }

        public Data(EType _type, string _question, string _des, YoutuberController _yout, delegate_Result _callback)
        {
            type = _type;
            title = _question;
            des = _des;
            youtuber = _yout;
            callbackResult = _callback;
        }

    };

    public delegate void delegate_InFinished();
    public delegate void delegate_OutFinished();
    public delegate void delegate_Result(bool ok);
    
    public bool StopsTime;          // Indica si la pantalla pausa el juego
    public bool isVisible;
    private delegate_InFinished callbackIn;
    private delegate_OutFinished callbackOut;
    protected delegate_Result callbackResult;

    /// <summary>
    /// True from Out until the next In. OnDisable checks it, so a deactivation that follows Out
    /// does not run Out a second time.
    /// </summary>
    private bool hasCalledOut = false;

    /// <summary>
    /// Runs whenever the object is deactivated, including through OutSilent, which skips Out. This
    /// way the pause and the gamepad panel are still released.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (!hasCalledOut)
        {
            Out();
        }
    }

    public virtual void In(delegate_InFinished callback = null, delegate_Result _callbackResult = null)
    {
        callbackIn = callback;
        callbackResult = _callbackResult;

        gameObject.SetActive(true);
        isVisible = true;

        // Pauses only if the engine exists and is not already paused, so a popup opened over
        // another paused screen does not pause twice.
        if (StopsTime)
        {
            if (Engine.Get() != null && !Engine.Get().game_paused)
            {
                Engine.Get().pause();
                Debug.Log("pausando por popup");
            }
        }

        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.StartPanel(gameObject);
        else
            Debug.LogError("GamepadGUIController NULL! en "+ this.gameObject.name);

        // Cleared on each showing, so a later deactivation without Out triggers Out again through
        // OnDisable.
        hasCalledOut = false;
    }

    public void OutSilent()
    {
        isVisible = false;

        gameObject.SetActive(false);
    }

    public virtual void Out( delegate_OutFinished callback = null)
    {
        callbackOut = callback;
        isVisible = false;
        
        // Resumes only when the engine is paused and the UI controller reports that time may
        // resume. It does not check whether this popup was the one that paused it.
        if (Engine.Get() != null && Engine.Get().game_paused)
        {
            if (UIController.instance.canResumeTime())
            {
                Engine.Get().resume();
                Debug.Log("resume por popup");
            }
        }
        if (GamepadGUIController.instance != null)
            GamepadGUIController.instance.EndPanel(gameObject);
        else
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);

        // Base Out does not deactivate the object; subclasses or OnAnimationOutEnded do that.
        hasCalledOut = true;
    }

    public void OnAnimationInEnded()
    {
        if (callbackIn != null)
            callbackIn();
    }

    /// <summary>
    /// Called at the end of the out animation. It hides the object first, then fires the callback
    /// given to Out.
    /// </summary>
    public void OnAnimationOutEnded()
    {
        isVisible = false;
        gameObject.SetActive(false);

        if (callbackOut != null)
            callbackOut();
    }
}
