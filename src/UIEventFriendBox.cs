/*
 * Fills one selectable friend row with the youtuber's name, relation bar, relation icon and photo.
 * Pressing add passes that youtuber to uievent.buttonAddFriendClicked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIEventFriendBox : MonoBehaviour
{
    public Image imageFace;
    public Text textName;
    public Image friendBar;
    public Image[] relationImages;
    public UIEventScreen uievent;

    int id;
    YoutuberController youtuber;

    public IEnumerator Fill(int youIndex)
    {
        id = youIndex;

        youtuber = YoutuberDAO.GetYoutuberController(id);
        textName.text = youtuber.name;

        DAO.Friend_data data = FriendData.GetByYoutuber(youIndex);
        // A positive relation fills the bar with Level over the next-level threshold and shows the
        // icon at index Relation. Zero or lower empties the bar and leaves the icons as they were.
        if (data.Relation > 0)
        {
            double aux = data.Level / FriendData.GetNextLevel(data);
            friendBar.fillAmount = (float)aux;
            string Relation = data.Relation.ToString();
            if (data.Relation == 3)
            {
                Relation = Relation + "_" + YoutuberDAO.GetYoutuberController((int)data.Youtuber).avatar.sex;
            }
            foreach (Image img in relationImages)
            {
                img.gameObject.SetActive(false);
            }
            relationImages[(int)data.Relation].gameObject.SetActive(true);
        }
        else
            friendBar.fillAmount = 0;

        Game.instance.youtubeGen.GetPhoto(youtuber, delegate (Sprite s, Object d) {
           
            if (imageFace != null)
                imageFace.sprite = s;
        });
        // The body runs synchronously. The yield only lets the method be started as a coroutine.
        yield break;
    }

    public void OnclickButtonAdd()
    {
        uievent.buttonAddFriendClicked(youtuber);
    }

}
