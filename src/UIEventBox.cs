/*
 * Shows one scheduled event as a card and handles paying for it and picking friends for its slots.
 * FillData is a coroutine that reads the DAO.Event record and its Event_data template and then
 * sets the date, the participant avatars, the friend slot buttons, the minimum relation icon, the
 * title art, the cost, the duration and the dress code widgets. FillData also stores the record in
 * eventReference, which buttonPay and buttonFriendClicked later read, so it must run before either
 * button is used. buttonFriendClicked records the chosen slot in buttonFriend, and
 * buttonAddFriendClicked reads that slot when the photo arrives.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DAO;
using static DAO.DAOExcel;

public class UIEventBox : MonoBehaviour
{
    [Header("Title")]
    public Text titleText;
    public Image titleImage;
    public Button payButton;
    public Sprite[] eventImages;

    [Header("Conditions")]
    public Text dayText;
    public GameObject[] relationIcons;
    public HoverRelations hoverRelations;
    public Text durationText;
    public Text costText;
    public Text dressCodeText;
    public Text dressCodeText2;
    public Image dressCodeImage;
    public Image dressCodeImage2;
    
    public Sprite[] dressCodes;
    public Sprite[] dressColors;
    
    [Header("Friends")]
    public GameObject friendsBox;
    public Button friend1Button;
    public Button friend2Button;
    public Button friend3Button;
    public GameObject friendsGObject;
    public Transform friendsparent;    

    public List<Image> avatarFriend;
    public List<Text> plusFriends;

    public DAO.Event eventReference;

    /// <summary>
    /// Created on the first FillData call, with the friendsGObject template as its first entry.
    /// </summary>
    List<GameObject> friendsList;

    /// <summary>
    /// Slot index of the last clicked friend button. buttonFriendClicked sets it and the photo
    /// callback in buttonAddFriendClicked reads it.
    /// </summary>
    int buttonFriend;
    public GameObject boxMarcoTutorial;

    public IEnumerator FillData(DAO.Event eventToSet)
    {

        // While the game is loading, or when no event is given, the card is left unchanged and
        // keeps what the previous fill showed.
        if (Game.instance.loading == true)
            yield break;

        if (eventToSet == null)
            yield break;

        #region poolfriends

        if (friendsList == null)
        {
            friendsList = new List<GameObject>();
            friendsList.Add(friendsGObject);
        }

        #endregion

        eventReference = eventToSet;

        DAO.Event_data oneEvent = DAO.DAOExcel.Event_data.getByid(eventToSet.Id_event);

        // Only a Payed value of 1 counts as paid. Any other value leaves the button clickable.
        if (eventToSet.Payed == 1)
        {
            payButton.interactable = false;
        }
        else
        {
            payButton.interactable = true;
        }
        

        dayText.text = LocaleManager.formatDate(eventToSet.Day);

        friend1Button.gameObject.SetActive(false);
        friend2Button.gameObject.SetActive(false);
        friend3Button.gameObject.SetActive(false);

        string friendsIDS = eventToSet.Friends_ids;

        int pos = 0;
        // Friends_ids is split on '_', and entries that contain "x" are empty slots. For example,
        // "12_x_7" gives oneFriend = [controller 12, controller 7, null]. More than three numeric
        // entries would overrun the three-element array, and a non-numeric entry without "x" makes
        // int.Parse throw.
        string[] participantes = friendsIDS.Split(new char[] { '_' });
        YoutuberController[] oneFriend = new YoutuberController[3];
        for (int i = 0; i < participantes.Length; ++i)
        {

            if (!participantes[i].Contains("x"))
            {
                oneFriend[pos] = YoutuberDAO.GetYoutuberController(int.Parse(participantes[i]));
                pos++;
            }



        }
        // Clears every avatar and shows every plus marker before the photos arrive, so slots with
        // no friend keep the plus marker.
        avatarFriend[0].sprite = null;
        avatarFriend[1].sprite = null;
        avatarFriend[2].sprite = null;

        plusFriends[0].gameObject.SetActive(true);

        plusFriends[1].gameObject.SetActive(true);

        plusFriends[2].gameObject.SetActive(true);

        // The callbacks share ImgPos. Each callback fills the next free slot in the order the
        // callbacks run, not by loop index.
        int ImgPos = 0;
        for (int i = 0; i < oneFriend.Length; ++i)
        {
            // oneFriend is filled from the front, so the first null marks the end of the
            // participants.
            if (oneFriend[i] == null)
                break;
            Game.instance.youtubeGen.GetPhoto(oneFriend[i], delegate (Sprite s, Object d) {
                
                if (avatarFriend != null && avatarFriend.Count>ImgPos && avatarFriend[ImgPos] != null)
                    avatarFriend[ImgPos].sprite = s;
                    // Only the sprite assignment depends on the first check. The plus marker is
                    // hidden and ImgPos advances on every callback.
                    if ( plusFriends != null && plusFriends.Count > ImgPos && plusFriends[ImgPos] != null)
                        plusFriends[ImgPos].gameObject.SetActive(false);
                ImgPos++;
            });
        }
        // Shows one button per allowed friend. For example, Num_friends 2 shows the first and
        // second buttons and leaves the third hidden.
        if (oneEvent.Num_friends > 0)
        {

            friend1Button.gameObject.SetActive(true);
        }
        if (oneEvent.Num_friends > 1)
        {

            friend2Button.gameObject.SetActive(true);
        }
        if (oneEvent.Num_friends > 2)
        {

            friend3Button.gameObject.SetActive(true);
        }

        // Hides all relation icons, then shows only the one for Min_relation 0 to 7. Any other
        // value leaves them all hidden. relationIcons needs eight entries for the value 7.
        for (int i = 0; i < relationIcons.Length; i++)
        {
            relationIcons[i].SetActive(false);
        }

        hoverRelations.relationYoutuber = (int)oneEvent.Min_relation;
        if (oneEvent.Min_relation == 0)
        {
            relationIcons[0].SetActive(true);
        }
        else if (oneEvent.Min_relation == 1)
        {
            relationIcons[1].SetActive(true);
        }
        else if (oneEvent.Min_relation == 2)
        {
            relationIcons[2].SetActive(true);
        }
        else if (oneEvent.Min_relation == 3)
        {
            relationIcons[3].SetActive(true);
        }
        else if (oneEvent.Min_relation == 4)
        {
            relationIcons[4].SetActive(true);
        }
        else if (oneEvent.Min_relation == 5)
        {
            relationIcons[5].SetActive(true);
        } else if (oneEvent.Min_relation == 6)
        {
            relationIcons[6].SetActive(true);
        } else if (oneEvent.Min_relation == 7)
        {
            relationIcons[7].SetActive(true);
        }
        titleText.text = eventToSet.Name;

        // A type that has no case here leaves titleImage showing the sprite from the previous
        // fill.
        EventDAO.EType type = (EventDAO.EType)(int)oneEvent.Type;
        switch (type)
        {
            case EventDAO.EType.Cine:
                titleImage.sprite = eventImages[0];
                break;
            case EventDAO.EType.Fiesta:
                // Party art is chosen by dress code, starting at eventImages[5]. Dresscode -1 and
                // 0 both use index 5, and Dresscode 2 uses eventImages[7].
                if (eventToSet.Dresscode == -1L)
                    titleImage.sprite = eventImages[5];
                else
                    titleImage.sprite = eventImages[5 + eventToSet.Dresscode];
                break;
            case EventDAO.EType.Feria1:
                titleImage.sprite = eventImages[2];
                break;
            case EventDAO.EType.Feria2:
                titleImage.sprite = eventImages[3];
                break;
            case EventDAO.EType.Feria3:
                titleImage.sprite = eventImages[4];
                break;
        }

        // Only the displayed price is scaled. For example, a perk powerup of 0.1 gives mod 1.1, so
        // a Cost of 200 shows as 220.
        float mod = 1f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
       costText.text = LocaleManager.formatMoney(eventToSet.Cost * mod, 0);
        
        // The template Time is divided by 24 before formatting. For example, 36 is passed as 1.5.
        durationText.text = LocaleManager.formatTime(oneEvent.Time/24f);
        // Dress code values 0 and -1 both hide the widgets. Any other value indexes dressCodes
        // directly.
        if (eventToSet.Dresscode == 0 || eventToSet.Dresscode == -1)
        {
            dressCodeText.gameObject.SetActive(false);
            dressCodeImage.gameObject.SetActive(false);
        }
        else
        {
            dressCodeText.gameObject.SetActive(true);
            dressCodeImage.gameObject.SetActive(true);
            dressCodeText.text = LocaleManager.getLiteral("_dress_code_" + eventToSet.Dresscode);
            dressCodeImage.sprite = dressCodes[eventToSet.Dresscode];
        }

        if (eventToSet.Dresscode_color == 0 || eventToSet.Dresscode_color == -1) {
            dressCodeText2.gameObject.SetActive(false);
            dressCodeImage2.gameObject.SetActive(false);
        } else if (dressColors.Length > eventToSet.Dresscode_color) {
            dressCodeText2.gameObject.SetActive(true);
            dressCodeImage2.gameObject.SetActive(true);
            dressCodeText2.text = LocaleManager.getLiteral("_dress_code_" + eventToSet.Dresscode_color);
            dressCodeImage2.sprite = dressColors[eventToSet.Dresscode_color];
        } else {
            dressCodeText2.gameObject.SetActive(false);
            dressCodeImage2.gameObject.SetActive(false);
        }

        // The tutorial frame is only switched on here. buttonPay hides it again.
        if (Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.ComprarEvento))
        {
            boxMarcoTutorial.SetActive(true);
        }
        

    }

    /// <summary>
    /// Reloads the record by Id, applies two narrative blocks, then marks the event as paid, saves
    /// it, and advances or cancels tutorial steps. Both blocks fire between narrative step 4
    /// completing and step 7 completing, and only for the same Casa1_ConciertoId event. One applies
    /// to the Music channel and the other to the Cocina channel. Each block returns before Payed is
    /// touched.
    /// </summary>
    public void buttonPay()
    {
        eventReference = DAO.DAOExcel.Event.getByid(eventReference.Id);

        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music && Engine.Get().narrativa.IsPasoCompleted(4) && !Engine.Get().narrativa.IsPasoCompleted(7) && eventReference.Id_event == Game_balance_narrativa.Casa1_ConciertoId.Value)
        {

            UIController.instance.ShowGenericPopupRival(LocaleManager.getLiteral("narrativa_no_concierto_sin_guitarra_title"), LocaleManager.getLiteral("narrativa_no_concierto_sin_guitarra_text"), Narrativa.GetOldMeController());
            return;
        }
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina && Engine.Get().narrativa.IsPasoCompleted(4) && !Engine.Get().narrativa.IsPasoCompleted(7) && eventReference.Id_event == Game_balance_narrativa.Casa1_ConciertoId.Value)
        {
            UIController.instance.ShowGenericPopupRival(LocaleManager.getLiteral("narrativa_no_restaurante_sin_utensilio_title"), LocaleManager.getLiteral("narrativa_no_restaurante_sin_utensilio_text"), Narrativa.GetOldMeController());
            return;
        }

        // The record is marked and saved before any tutorial effect runs, so the payment persists
        // even if a later step fails.
        eventReference.Payed = 1;

        eventReference.Save();

        payButton.interactable = false;
        

        // The 50-point motivation bonus is granted only while the buy-event tutorial objective is
        // active.
        if (Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.ComprarEvento))
        {
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ComprarEvento);
            Game.instance.GetEngine().youtuber.motivationIncrease(50);
        }

        DAO.Event_data eventData = EventDAO.GetEventData((int)eventReference.Id_event);
        // Type 1 cancels the cinema post-tutorial and type 0 cancels the party one. Other types
        // cancel nothing.
        if (eventData.Type == 1)
        {
            Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Cine);
        }
        else if ((int)eventData.Type == 0)
        {
            Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Fiesta);
        }

        boxMarcoTutorial.SetActive(false);
    }


    public void buttonAddFriendClicked(YoutuberController youtuber)
    {

        // Only the avatar changes here; buttonFriend holds the slot index of the last clicked
        // friend button.
        Game.instance.youtubeGen.GetPhoto(youtuber, delegate (Sprite s, Object d) {
            if (avatarFriend != null && avatarFriend.Count > buttonFriend && avatarFriend[buttonFriend] != null)
                avatarFriend[buttonFriend].sprite = s;
        });

        // The box closes at once, but the sprite lands later in the callback. That callback uses
        // buttonFriend as it is when the photo arrives, not when the friend was picked.
        friendsBox.SetActive(false);
    }

    /// <summary>
    /// Reads eventReference.Id, so FillData must have run first. The popup coroutine runs on this
    /// component and stops if this object is disabled.
    /// </summary>
    public void buttonFriendClicked(int numButton)
    {
        buttonFriend = numButton;
        UIEventScreen eventScreen = (UIEventScreen)UIController.instance.GetScreen(UIController.EPopup.Party);
       
        StartCoroutine(eventScreen.openFriendsPopup(eventReference.Id, numButton));


    }
}
