/*
 * Shows one video as a card. Init stores the video and the screen objects passed in, then asks for
 * a cover image, which arrives later through a callback. It fills in shortened stats, lets the
 * card be clicked only when Status is 9, and shows the strike button while the video has strikes
 * and fewer than 3 are fixed. Hovering over the card checks the strike state again; when the
 * button is visible, it shows the gamepad hint and hooks OnStrikeButtonClick to Alt1. Leaving the
 * card unhooks it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBoxVideo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image photo;
    public Text videoName;
    public Text views;
    public Text subscriptors;
    public Text money;
    public Text thumbsup;
    public Text thumbsdown;
    public GameObject strikeButton;
    public Button buttonVideo;
    private DAO.Video video;
    private UIStrikeResolvePopup popup_resolve;
    private UIGenericScreen uiParent;
    private GameObject resolve_strike_pad_info;
    private GameObject details_text;
    public void Init(DAO.Video vid, UIStrikeResolvePopup _popup_resolve, UIGenericScreen _uiParent, GameObject _resolve_strike_pad_info, GameObject _details_text)
    {
        video = vid;
        popup_resolve = _popup_resolve;
        uiParent = _uiParent;
        resolve_strike_pad_info = _resolve_strike_pad_info;
        details_text = _details_text;
        YoutuberController yc = YoutuberDAO.GetYoutuberController((int)video.Id_youtuber);

        // The cover comes back asynchronously, so photo keeps whatever sprite it had until the
        // callback runs. The texture is cast to Texture2D before the sprite is built, with its
        // pivot at the centre.
        VideoCaratulaGenerator.Instance.GetCaratulaForVideo(yc, video, this, (Texture tex, System.Object data) =>
        {
            Sprite _s = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            photo.sprite = _s;
        });

        float money = video.Money;


        videoName.text = LocaleManager.Truncate(video.Title, 20, "...");
        views.text = LocaleManager.formatNumberShort(video.Views);
        subscriptors.text = LocaleManager.formatNumberShort(video.Subscribers);
        this.money.text = LocaleManager.formatMoneyShort(money);
        thumbsup.text = LocaleManager.formatNumberShort(video.Likes);
        thumbsdown.text = LocaleManager.formatNumberShort(video.Dislikes);

        // Only status 9 makes the card clickable; any other status disables buttonVideo, so
        // OnVideoClick cannot fire.
        if (video.Status != 9)
        {
            buttonVideo.interactable = false;
        }
        else
        {
            buttonVideo.interactable = true;
        }


        // For example, Strike 2 with Strike_fixed 1 shows the button, while Strike 2 with
        // Strike_fixed 3, or Strike 0, hides it.
        if (video.Strike > 0 && video.Strike_fixed < 3)
        {
            strikeButton.SetActive(true);
        }
        else
        {
            strikeButton.SetActive(false);
        }
    }

    public void OnStrikeButtonClick()
    {


        // A successful resolve hides the button and drops the Alt1 handler that a hover added for
        // it. The stats on the card are not refreshed here.
        popup_resolve.Fill(video.Id, 0, (bool is_fixed) =>
        {
            if (is_fixed)
            {
                strikeButton.SetActive(false);
                InputEventManager.OnAlt1 -= OnStrikeButtonClick;
            }                        
        });

    }

    public void OnVideoClick()
    {
        // Closes the active popup first, then opens the detail view. uiParent is recorded as
        // lastPopup only after that.
        UIController.instance.activePopup.Out();
        UIController.instance.ShowVideoDetail(video);
        UIController.instance.lastPopup = uiParent;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Same test as in Init, run again on each hover so the button follows the video's current
        // Strike and Strike_fixed values.
        if(video.Strike > 0 && video.Strike_fixed < 3)
        {
            strikeButton.SetActive(true);
        }
        else
        {
            strikeButton.SetActive(false);
        }

        if (strikeButton.activeSelf)
        {
            resolve_strike_pad_info.SetActive(true);
            // Each enter with a visible button adds the handler once. OnPointerExit removes it
            // under the same visibility test.
            InputEventManager.OnAlt1 += OnStrikeButtonClick;
        }
        else
        {         
           resolve_strike_pad_info.SetActive(false);
            
        }



    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // If a resolve hid the button while the pointer was over the card, the resolve has already
        // removed the Alt1 handler.
        if (strikeButton.activeSelf)
        {
            // The handler is removed only while the button is visible, matching the condition
            // under which OnPointerEnter added it.
            InputEventManager.OnAlt1 -= OnStrikeButtonClick;
        }

    }
}
