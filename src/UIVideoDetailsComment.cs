/*
 * Holds the widgets of one comment on a video-details screen. verPerfil hides all screens, opens
 * the commenter's profile and records the parent screen as the last popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVideoDetailsComment : MonoBehaviour {
    
    public Text comment;
    public Image photo;
    public Image imageComment;
    public Sprite imageGood;
    public Sprite imageBad;

    public Text user;

    public YoutuberController youtuber;

    public UIVideoDetailsScreen parentScreen;

    
    public void verPerfil()
    {
        UIController.instance.HideAllScreens ();
        Game.instance.ShowProfile ( youtuber, false, false);
        UIController.instance.lastPopup = parentScreen;
    }
}
