/*
 * Fills one course card: stars, level label, duration, up to three attribute slots, price and a
 * start button. SetData stores the id, the callback and the price text. While the card is enabled,
 * it listens for money-change events and reprints the price on each one. The price color follows
 * the button's interactable state, which SetData sets before it calls UpdatePrice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICourseItem : MonoBehaviour
{

    public Image imageIcon;
    public Text labelTitle;
    public Text labelDuration;
    public Image[] imageAttributes;
    public Image[] iconFrameImage;
    public Text[] labelAttributes;
    public Text labelPrice;
    public Button buttonStartCourse;
    public Text buttonLabel;
    public GameObject[] stars;
    public Text labelStars;

    public Image[] BgAttributes;
    public Color32[] colorAttributes;
    public Color32[] colorAttributesFrame;

    public Color colorNormal;
    public Color colorAlert;

    /// <summary>
    /// Passed back to the callback when the button is clicked.
    /// </summary>
    private int id;

    public delegate void OnButtonClick(int id);

    /// <summary>
    /// Kept so that money-change events can reprint the same text.
    /// </summary>
    private string priceText;
    private OnButtonClick callback;

    void OnEnable()
    {
        EventMessagingManager.AddListener<EventMoneyChange>(OnMoneyChange);
    }

    void OnDisable()
    {
        EventMessagingManager.RemoveListener<EventMoneyChange>(OnMoneyChange);
    }

    private void OnMoneyChange(EventMoneyChange ev)
    {
        UpdatePrice();
    }

    /// <summary>
    /// Shows the alert color whenever the start button is not interactable.
    /// </summary>
    void UpdatePrice()
    {
        labelPrice.text = priceText;
        if(buttonStartCourse.interactable){
            labelPrice.color = colorNormal;
        }else{
            labelPrice.color = colorAlert;
        }
    }

    public void SetData(string title, int level, int duration, string _priceText, UICorusesScreen.AttributeCourse[] attributes, string buttonText, bool buttonInteractable, int _id, OnButtonClick _callback)
    {
        id = _id;
        callback = _callback;
        labelTitle.text = title;

        // Level 0 is shown as 1. The first level stars are shown, so level 2 with three stars
        // shows two of them. Levels above 3 leave the level label unchanged.
        if(level==0) level=1;
        for(int i=0; i<stars.Length;i++){
            if(i<level){
                stars[i].SetActive(true);
            }else{
                stars[i].SetActive(false);
            }
        }
        if(level==1)labelStars.text = LocaleManager.getLiteral("_course_basic");
        if(level==2)labelStars.text = LocaleManager.getLiteral("_course_med");
        if(level==3)labelStars.text = LocaleManager.getLiteral("_course_adv");

        labelDuration.text = LocaleManager.getLiteral("_duration_days_n","n",duration.ToString());

        priceText = _priceText;

        //attribute 1
        Sprite img1 = null;
        int points1 = 0;
        // Each slot is filled only when its attribute exists. bgColor indexes both colorAttributes
        // and colorAttributesFrame.
        if (attributes.Length > 0)
        {
            img1 = attributes[0].sprite;
            points1 = attributes[0].num;
            BgAttributes[0].color = colorAttributes[attributes[0].bgColor];
            iconFrameImage[0].color = colorAttributesFrame[attributes[0].bgColor];
        }

        //attribute 2
        Sprite img2 = null;
        int points2 = 0;
        if (attributes.Length > 1)
        {
            img2 = attributes[1].sprite;
            points2 = attributes[1].num;
            BgAttributes[1].color = colorAttributes[attributes[1].bgColor];
            iconFrameImage[1].color = colorAttributesFrame[attributes[1].bgColor];
        }

        //attribute 3
        Sprite img3 = null;
        int points3 = 0;
        if (attributes.Length > 2)
        {
            img3 = attributes[2].sprite;
            points3 = attributes[2].num;
            BgAttributes[2].color = colorAttributes[attributes[2].bgColor];
            iconFrameImage[2].color = colorAttributesFrame[attributes[2].bgColor];
        }

        //set data
        if(img1!=null){
            labelAttributes[0].text = points1.ToString();
        }else{
            labelAttributes[0].text = string.Empty;
        }
        imageAttributes[0].sprite = img1;
        if (imageAttributes[0].sprite == null) BgAttributes[0].gameObject.SetActive(false);
        else BgAttributes[0].gameObject.SetActive(true);

        if(img2!=null){
            labelAttributes[1].text = points2.ToString();
        }else{
            labelAttributes[1].text = string.Empty;
        }
        imageAttributes[1].sprite = img2;
        if (imageAttributes[1].sprite == null) BgAttributes[1].gameObject.SetActive(false);
        else BgAttributes[1].gameObject.SetActive(true);


        if(img3!=null){
            labelAttributes[2].text = points3.ToString();
        }else{
            labelAttributes[2].text = string.Empty;
        }
        imageAttributes[2].sprite = img3;
        if (imageAttributes[2].sprite == null) BgAttributes[2].gameObject.SetActive(false);
        else BgAttributes[2].gameObject.SetActive(true);

        //button
        buttonStartCourse.interactable = buttonInteractable;

        UpdatePrice();
    }

    /// <summary>
    /// Calls the callback only if no collaborator is currently taking a course. A null callback is
    /// ignored.
    /// </summary>
    public void ButtonClick(){
        List<YoutuberController> listaYoutubers = Engine.Get().collaborators.Get();
        bool estudiando = listaYoutubers.Find((YoutuberController yc) =>
        {
            return yc.action == YoutuberController.YoutuberAction.Coursing;
        }) != null;

        if(!estudiando){
            if (callback != null) callback(id);
        }
    }

    public void RemovePrice()
    {
    }
}
