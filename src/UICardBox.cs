/*
 * Renders one action card as a UI tile, either in the album or in the cards game, and turns its
 * clicks and hovers into callbacks and animations. Fill must run first. It stores the card, the
 * callbacks and the mode flags, looks up ownership in album mode, loads the artwork and skill
 * icons, and wires the button to CardClicked. In the album, CardClicked asks the album whether the
 * owned card may change and, if so, toggles and saves its active flag. In the game, AnimAddCard,
 * EnableCard and DisableCard drive the animator and the button. While isAnimatingSelected is set,
 * the hover handlers leave the AddCard clip alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DAO;

public class UICardBox : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public Action_card card;
    /// <summary>
    /// Ownership record for the card, fetched only in album mode. CardClicked writes its Active
    /// flag and saves it, so it must be non-null whenever an album tile has isOwned set.
    /// </summary>
    private Action_card_owned owned;

    public Image marco;
    public Text energyPoints;
    public Image skill;
    public Text skillPoints;
    public Image skill2;
    public Text skill2Points;
    public Text desc;
    /// <summary>
    /// skillIcons and skillColor are indexed by a 1-based skill number minus one: a card with Skill
    /// 3 uses element 2. Both arrays need at least as many entries as the highest skill id in use.
    /// </summary>
    public Sprite[] skillIcons;
    /// <summary>
    /// Element 0 is the frame behind the first skill and element 1 the frame behind the second;
    /// Fill and both colour methods rely on exactly these two slots.
    /// </summary>
    public Image[] skillImageColor;
    public Sprite[] skillColor;
    public Image cardIcon;
    public Text numCard;
    public Color color_energy_normal;
    public Color color_energy_disabled;
    public Image energy_icon;
    public Sprite energy_icon_normal;
    public Sprite energy_icon_disabled;
    public Text cardLevelReq;

    public GameObject copyrightGO;

    public GameObject isNewImage;
    public bool isFriendGiven;

    public delegate void Callback_OnCardClicked();
    /// <summary>
    /// callbackClick runs on every click, whatever the mode; clickCallbackEnd runs only through
    /// EndCardDestroy.
    /// </summary>
    private Callback_OnCardClicked callbackClick;
    private Callback_OnCardClicked clickCallbackEnd;

    public GameObject blockerNotAvailable;
    public GameObject lockImage;
    public GameObject objDisabled;

    public Animator anim;
    UnityEngine.UI.Outline outline;
    private bool isAlbum;
    private bool isPopupNew;

    public bool isOwned;
    public bool isAvailable;
    public bool isActive;
    public bool isNew;

    [HideInInspector]
    public UIAlbum album;

    private UIVideoCardsGame cardsGame;
    Button myButton;
    Color bgTitleColor = new Color(0.235f, 0.31f, 0.345f);

    /// <summary>
    /// True from AnimAddCard until EnableCard. While it is set, pointer enter and exit leave the
    /// animator alone, so the AddCard clip is not replaced by Selected or Idle.
    /// </summary>
    bool isAnimatingSelected = false;

    public static Color[] marco_colors = { new Color(0f, 0.72f, 1f), new Color(1f, 0.4f, 0f),new Color(0.83f, 0.38f, 0.94f),new Color(0.1f, 0.72f, 0.094f)};

    // Use this for initialization

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Fill(Action_card _card,Callback_OnCardClicked _callback, bool _isAlbum=false, bool _isPopupNew=false, int cardNum=0, Callback_OnCardClicked _callbackEndClick=null, UIVideoCardsGame _cardsGame=null)
    {
        System.Text.StringBuilder SB = new System.Text.StringBuilder();
        // Fetched on every fill. The interactable settings below assume the object carries a
        // Button.
        myButton = GetComponent<Button>();

        card = _card;
        isAlbum = _isAlbum;
        isPopupNew = _isPopupNew;
        callbackClick = _callback;
        clickCallbackEnd = _callbackEndClick;

        // Reset on every fill, so a refilled tile does not keep the previous card's badge state or
        // animation lock.
        isNew = false;
        isAnimatingSelected = false;

        if (isAlbum)
        {
            outline = this.GetComponent<UnityEngine.UI.Outline>();
            if (outline != null)
                outline.enabled = false;

            isNewImage.SetActive(false);
            // The card is available once the player's level reaches its minimum. For example,
            // Min_level 5 is available at level 5 but not at level 4.
            isAvailable = _card.Min_level <= Engine.Get().youtuber.GetLevel();
            owned = CardsDAO.GetIfCardOwned(card);
            if (owned != null)
            {
                isOwned = true;

                if (owned.Active > 0)
                {
                    isActive = true;
                }
                else
                {
                    isActive = false;
                }

                // An unread owned card is marked read at once, so the new badge shows only on the
                // first album fill after the card is obtained.
                if (owned.Card_read <= 0)
                {
                    CardsDAO.markCardAsRead(owned);
                    isNewImage.SetActive(true);
                    isNew = true;
                }
            }
            else
            {
                isOwned = false;
            }

            // Unowned cards are covered by the blocker, and the text says why: a level requirement
            // while the card is still locked, otherwise a not-found message. Owned cards leave the
            // text untouched.
            blockerNotAvailable.SetActive(!isOwned);

            if (!isAvailable)
            {
                lockImage.SetActive(true);
                cardLevelReq.text = LocaleManager.getLiteral("card_back_bloq","level",card.Min_level.ToString());
            }
            else if (!isOwned)
            {
                lockImage.SetActive(false);
                cardLevelReq.text = LocaleManager.getLiteral("_card_not_found");
            }
        }

        SB.Length=0;
        // The resource path is built from the card id, so Id 12 gives Cards/action_card_12. The
        // first sprite in that resource becomes the icon; if none loads, the previous sprite
        // stays.
        SB.Append("Cards/action_card_").Append(card.Id);
        Sprite[] sprites = Resources.LoadAll<Sprite>(SB.ToString());

        if (sprites != null && sprites.Length>0) 
        {
            cardIcon.sprite = sprites[0];
        }

        cardsGame = _cardsGame;
        this.energyPoints.text = card.Energy_cost.ToString();

        desc.text = CardsDAO.GetCardName(card.Id);
        if(card.Copyright > 0)
        {
            copyrightGO.SetActive(true);
        }
        else
        {
            copyrightGO.SetActive(false);
        }
        
        if(numCard!=null)
            numCard.text = cardNum.ToString();

        // Only popup tiles and owned album tiles are clickable. In every other case interactable
        // is turned off, while the Button's enabled state is left as it was.
        if (isPopupNew) 
        {
            myButton.interactable=true;
            myButton.enabled=true;
        }
        else if (isAlbum && isOwned) 
        {
            myButton.interactable=true;
            myButton.enabled=true;
        } 
        else 
        {
            myButton.interactable=false;
        }

        if (myButton != null) 
        {
            // Clearing first keeps repeated fills from stacking CardClicked listeners.
            myButton.onClick.RemoveAllListeners ();
            myButton.onClick.AddListener (CardClicked);
        }

        // A positive Skill picks the icon and frame by Skill-1, and unowned album cards get a
        // half-transparent black frame. A value of zero or less hides the skill, its frame and its
        // points.
        if (card.Skill > 0) {
            skill.gameObject.SetActive (true);
            skill.sprite = skillIcons [card.Skill-1];
            skillPoints.text = LocaleManager.formatNumber(card.Skill_points);
            skillImageColor [0].sprite = skillColor[card.Skill-1];

            if (isAlbum && !isOwned) 
            {
                skillImageColor [0].color = new Color (0f,0f,0f,0.5f);
            } else {
                skillImageColor [0].color = Color.white;
            }

        } 
        else 
        {
            skillImageColor [0].gameObject.SetActive (false);
            skill.gameObject.SetActive (false);
            skillPoints.text = string.Empty;

            skillImageColor [0].color = new Color32 (239, 239, 239, 255);
        }

        if (card.Skill2 > 0) {
            skill2.gameObject.SetActive (true);
            skill2.sprite = skillIcons [card.Skill2-1];
            skill2Points.text = LocaleManager.formatNumber(card.Skill2_points);
            skillImageColor [1].sprite = skillColor[card.Skill2-1];

            if (isAlbum && !isOwned) 
            {
                skillImageColor [1].color = new Color (0f,0f,0f,0.5f);
            } else {
                skillImageColor [1].color = Color.white;
            }
        } 
        else 
        {
            skillImageColor [1].gameObject.SetActive (false);
            skill2.gameObject.SetActive (false);
            skill2Points.text = string.Empty;

            skillImageColor [1].color = new Color32 (239, 239, 239, 255);
        }

        // Runs last, so owned album cards get the active palette over the tints set above.
        ChangeColorsAlbum();
    }

    void ChangeColorsAlbum()
    {
        if (isAlbum && isOwned) 
        {
            SetColorsActive();
        }
    }

    void SetColorsActive()
    {
        energyPoints.color = color_energy_normal;
        energy_icon.sprite = energy_icon_normal;

        if (card.Skill > 0) 
        {
            skillImageColor [0].sprite = skillColor[card.Skill-1];
            skillImageColor [0].color = Color.white;
        }
        else
        {
            // Alpha 0 makes the frame fully transparent, where Fill used an opaque light grey.
            skillImageColor [0].color = new Color32 (239, 239, 239, 0);
        }

        if (card.Skill2 > 0) 
        {
            skillImageColor [1].sprite = skillColor[card.Skill2-1];
            skillImageColor [1].color = Color.white;
        }
        else
        {
            skillImageColor [1].color = new Color32 (239, 239, 239, 0);
        }
    }

    /// <summary>
    /// Counterpart to SetColorsActive. It applies the disabled energy colour and icon, and
    /// half-transparent black frames for the skills the card has.
    /// </summary>
    void SetColorsInactive()
    {
        energyPoints.color = color_energy_disabled;
        energy_icon.sprite = energy_icon_disabled;
        if (card.Skill > 0) 
        {
            skillImageColor [0].color = new Color (0f,0f,0f,0.5f);
        }
        else
        {
            skillImageColor [0].color = new Color32 (239, 239, 239, 0);
        }

        if (card.Skill2 > 0) 
        {
            skillImageColor [1].color = new Color (0f,0f,0f,0.5f);
        }
        else
        {
            skillImageColor [1].color = new Color32 (239, 239, 239, 0);
        }
    }

    public void DisableCard()
    {
        myButton.interactable=false;
        objDisabled.SetActive(true);
    }

    /// <summary>
    /// Also clears the animation lock, so hover animations resume after AnimAddCard.
    /// </summary>
    public void EnableCard()
    {
        isAnimatingSelected=false;
        myButton.interactable=true;
        objDisabled.SetActive(false);
    }

    /// <summary>
    /// Only blocks input; unlike DisableCard, it does not show the disabled overlay.
    /// </summary>
    public void RenoveCard()
    {
        myButton.interactable=false;

    }

    public void AnimAddCard()
    {
        // A tile made non-interactable by DisableCard, RenoveCard or Fill ignores the request, so
        // it cannot start the AddCard clip.
        if (!myButton.interactable)
            return;
        
        // cardsGame is set only when Fill received one; without it, the animation still plays.
        if(cardsGame != null)
            cardsGame.DisableCards();

        anim = GetComponent<Animator> ();
        anim.Play("AddCard");

        isAnimatingSelected = true;
    }

	/// <summary>
	/// In the album an owned card goes in or out of the deck, as far as the album's limits allow; all branches then call the
	/// same callback, and the new badge is cleared after any click.
	/// </summary>
	public void CardClicked() {
        if (isAlbum && isOwned)
        {
            // Only a permitted change is persisted: owned.Active stores 1 for active and 0 for
            // inactive, and it is saved at once. album must be assigned before an owned album tile
            // is clicked.
            if (album.canChangeActive(this))
            {
                isActive = !isActive;
                owned.Active = isActive ? 1 : 0;
                owned.Save();
            }
            if (callbackClick != null)
            {
                callbackClick();
            }
        }
        else if (isPopupNew)
        { 
            if (callbackClick != null)
            {
                callbackClick();
            }
        }
        else
        {
            if (callbackClick != null)
            {
                callbackClick();
            }
        }

        if(isNewImage!=null)
            isNewImage.SetActive(false);
    }

    /// <summary>
    /// Invokes the end callback passed to Fill, when one was given.
    /// </summary>
    public void EndCardDestroy()
    {
        if (clickCallbackEnd != null)
        {
            clickCallbackEnd();
        }           
    }

    void OnPointerEnterCardsGame()
    {
        if (isAnimatingSelected)
            return;

        anim.Play("Selected");
    }
    void OnPointerExitCardsGame()
    {
        if (isAnimatingSelected)
            return;

        anim.Play("Idle");
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover animations are only for the game; album tiles ignore pointer enter and exit.
        if (!isAlbum)
        {
            OnPointerEnterCardsGame();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isAlbum)
        {
            OnPointerExitCardsGame();
        }
    }
}
