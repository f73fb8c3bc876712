/*
 * Shows one video type as a button with slots for possible and completed videos, in a normal,
 * selected or disabled look. The counts must be set before setActive or setSelected, which use
 * them to decide whether the type is used up.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICreativityVideoType : MonoBehaviour
{

    public Color normal;
    public Color selected;
    public Color grey;
    public float alpha_disabled;
    public Button button;
    public Image imgItem;
    public Image background;
    public Text title;
    public Image icon;
    public GameObject blocker;

    public Image[] videos_possibles;
    public Image[] videos_done;


    private int num_possibles;
    private int num_done;

    /// <summary>
    /// Shows the first num slots and hides the rest; for example, num 2 with four slots shows slots
    /// 0 and 1.
    /// </summary>
    public void setNumPosibleVideos(int num)
    {
        num_possibles = num;
        for (int i = 0; i < videos_possibles.Length; i++)
        {
            if (num > i)
            {
                videos_possibles[i].gameObject.SetActive(true);
            }else{
                videos_possibles[i].gameObject.SetActive(false);
            }
        }
    }

    public void setNumCompletedVideos(int num)
    {
        num_done = num;
        for (int i = 0; i < videos_done.Length; i++)
        {
            if (num > i)
            {
                videos_done[i].gameObject.SetActive(true);
            }else{
                videos_done[i].gameObject.SetActive(false);
            }
        }

        
    }

    /// <summary>
    /// Falls back to the disabled look when the completed count reaches the possible count,
    /// including 3 of 3 and 0 of 0.
    /// </summary>
    public void setActive()
    {
        if(num_done>=num_possibles){
            setDisabled();
            return;
        }

        
        setTextAlpha(title, 1f);
        background.color = normal;
        icon.color = Color.white;
        for (int i = 0; i < videos_possibles.Length; i++)
        {
            videos_possibles[i].color = Color.white;
        }

        for (int i = 0; i < videos_done.Length; i++)
        {
            videos_done[i].color = normal;
        }
        button.interactable = true;
    }

    private void setImageAlpha(Image img, float a)
    {
        Color o = img.color;
        o.a = a;
        img.color = o;
    }
    private void setTextAlpha(Text txt, float a)
    {
        Color o = txt.color;
        o.a = a;
        txt.color = o;
    }

    /// <summary>
    /// Changes only alpha, so each element keeps its hue.
    /// </summary>
    public void setDisabled()
    {
        setImageAlpha(background, alpha_disabled);
        setImageAlpha(icon, alpha_disabled);
        setTextAlpha(title, alpha_disabled);
        for (int i = 0; i < videos_possibles.Length; i++)
        {
            setImageAlpha(videos_possibles[i], alpha_disabled);
        }
        for (int i = 0; i < videos_done.Length; i++)
        {
            setImageAlpha(videos_done[i], alpha_disabled);
        }
        button.interactable = false;
    }

    /// <summary>
    /// Same check as setActive, but uses the selected color instead of normal.
    /// </summary>
    public void setSelected()
    {
        if(num_done>=num_possibles){
            setDisabled();
            return;
        }

        setTextAlpha(title, 1f);
        background.color = selected;
        icon.color = Color.white;
        for (int i = 0; i < videos_possibles.Length; i++)
        {
            videos_possibles[i].color = Color.white;
        }

        for (int i = 0; i < videos_done.Length; i++)
        {
            videos_done[i].color = selected;
        }
        button.interactable = true;
    }

    /// <summary>
    /// When unavailable, the type is disabled, covered by the blocker and greyed.
    /// </summary>
    public void SetAvailable(bool ava)
    {
        if(ava){
            setActive();
            blocker.SetActive(false);
        }else{
            setDisabled();
            blocker.SetActive(true);
            imgItem.color = grey;
        }
    }
}
