/*
 * Shows a ranked list of youtubers as friend rows, each with a chat button that queues a chat
 * order for the local player. UIFriendsScreen builds a pool of 100 row objects once in Start.
 * FillData then hides every row, gathers the other youtubers plus the player's own data, sorts
 * them with YoutuberSort and fills one pooled row per entry through UIFriendElement.Fill. The
 * layout group is enabled while rows are filled, and one frame later it is disabled so
 * ScrollOptimizer can take over. Clicking an item in either filter popup re-runs FillData without
 * passing the chosen index on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DAO;
using System.Linq;

using System.Linq;

/// <summary>
/// One pooled row. Fill sets its widgets from the youtuber and friendship records and keeps the id
/// so the chat button can find the same friend later.
/// </summary>
public class UIFriendElement : MonoBehaviour
{
    public GameObject goButtonChat;
    public Text textNum;

    public Image imageFace;
    public Text textName;

    public Text textRol;
    public Text textLevel;

    public Image friendBar;
    public Text textRelation;
    public Image[] relationImages;

    /// <summary>
    /// Youtuber index from the last Fill call, read by OnButtonChatPressed.
    /// </summary>
    int id;

    /// <summary>
    /// youIndex is the youtuber id and pos is the 1-based rank shown in textNum. An index of -1
    /// hides the chat button.
    /// </summary>
    public void Fill(int youIndex , int pos)
    {
        this.id = youIndex;
        textNum.text = pos.ToString();
        YoutuberController y = YoutuberDAO.GetYoutuberController(id);
        if (youIndex == -1)
        {
            goButtonChat.SetActive(false);
        }
        else
        {
            goButtonChat.SetActive(true);

        }

        textName.text = y.name;
        // A negative channel index hides the role text. Otherwise the index is cast to ChannelType
        // and lowercased into a locale key of the form "channel_<type>".
        if (y.currentChannelIndex >= 0)
        {
            textRol.enabled = true;
            textRol.text = LocaleManager.getLiteral("channel_" + ((ChannelDAO.ChannelType)y.currentChannelIndex).ToString().ToLower());
        }
        else
            textRol.enabled = false;


        textLevel.text = y.GetLevel().ToString();

        imageFace.sprite = AssetsLoader.Instance.GetImage("youtuber_sprite_" + id.ToString()).sprite;

        Friend_data f = FriendData.GetByYoutuber(youIndex);

        // Progress shows only for a friendship record whose relation is above zero. A missing
        // record, or relation 0, leaves the bar empty and the label set to "Unknown".
        if (f != null && f.Relation > 0)
        {
            double progress = f.Level / FriendData.GetNextLevel(f);

            Debug.Log("("+youIndex + " Level:"+ f.Level + " Relation:"+f.Relation + " factor:" + f.Factor);

            friendBar.fillAmount = (float)progress;
            string rel = f.Relation.ToString();
            // Relation 3 has one locale key per sex of the friend's avatar, so the sex name is
            // appended, giving keys of the form "3_<sex>".
            if (f.Relation == 3)
                rel = rel + "_" + YoutuberDAO.GetYoutuberController((int)f.Youtuber).avatar.sex.ToString() ; 
            this.textRelation.text = LocaleManager.getLiteral(rel);

            // Image 0 is hidden and the image at the relation index is shown, so relationImages
            // needs at least Relation+1 entries.
            relationImages[0].gameObject.SetActive(false);
            relationImages[f.Relation].gameObject.SetActive(true);
        }
        else
        {
            friendBar.fillAmount = 0;
            this.textRelation.text = LocaleManager.getLiteral("Unknown");
        }
    }
    /// <summary>
    /// Reuses the friendship record for the stored id or creates one, queues a chat action for
    /// player 0 with it, then hides every screen.
    /// </summary>
    public void OnButtonChatPressed()
    {
        Friend_data f = FriendData.GetByYoutuber( id);

        Debug.Log("YoutuberIndex:"+ id);
        if (f == null)
            f = FriendData.NewFriendData(id);




        Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_ChatWithFriend, Game.instance.player[0], null, f));


        UIController.instance.HideAllScreens();
    }

}


/// <summary>
/// Comparer handed to List.Sort in FillData. When desc is set, the sign of whatever the comparison
/// yields is flipped.
/// </summary>
public class YoutuberSort : IComparer<DAO.Youtuber>
{
    bool _desc;

    public YoutuberSort(bool desc = false)
    {
        _desc = desc;
    }

    public int Compare(DAO.Youtuber a, DAO.Youtuber b)
    {
        int result = 0;
        return _desc ? -1 * result : result;
    }
}


public class UIFriendsScreen : UIGenericScreen, IScrollable
{
    public GameObject prefab;

    public Transform content;
    /// <summary>
    /// Fixed pool of rows. Slot 0 is the prefab itself and the rest are clones, so at most 100
    /// youtubers are ever shown.
    /// </summary>
    List<UIFriendElement> instances;

    public UIPopupList popuplist_friend_channel;
    public UIPopupList popuplist_friend_relation;
    public ScrollOptimizer scrollOpti;

    List<DAO.Youtuber> ranking;
    void Start()
    {
        this.ranking = new List<DAO.Youtuber>();

        this.instances = new List<UIFriendElement>();

        this.instances.Add(this.prefab.GetComponent<UIFriendElement>());

        // The loop starts at 1 because the prefab already fills slot 0. Clones are parented with
        // worldPositionStays true, so their scale and position are reset afterwards.
        for (int i = 1; i < 100; i++)
        {
            GameObject go = GameObject.Instantiate(this.prefab, Vector3.zero, Quaternion.identity);

            this.instances.Add(go.GetComponent<UIFriendElement>());

            go.transform.SetParent(this.content, true);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.SetActive(false);
        }

        // The prefab row starts hidden like the clones, so FillData's search for inactive rows can
        // pick it too.
        instances[0].gameObject.SetActive(false);


        //Filter Channel
        dataPopupFriend_channel = new List<UIPopupItemData>();
        // Undefined is skipped so it never appears as a channel option. Each item carries the
        // enum's int value.
        foreach (ChannelDAO.ChannelType ct in System.Enum.GetValues(typeof(ChannelDAO.ChannelType)))
        {
            if (ct == ChannelDAO.ChannelType.Undefined)
                continue;
            dataPopupFriend_channel.Add(new UIPopupItemData(LocaleManager.getLiteral("channel_" + ct.ToString().ToLower()) , (int)ct));
        }

        //Filter Relation
        dataPopupFriend_relation = new List<UIPopupItemData>();
        foreach (FriendData.EFriendRelation rel in System.Enum.GetValues(typeof(FriendData.EFriendRelation)))
        {
            dataPopupFriend_relation.Add(new UIPopupItemData(LocaleManager.getLiteral(rel.ToString()), (int)rel));
        }
        popuplist_friend_channel.SetData(dataPopupFriend_channel.ToArray());
        popuplist_friend_relation.SetData(dataPopupFriend_relation.ToArray());
    }

    protected override void FillData()
    {
        if (Game.instance.loading)
        {
            return;
        }

        // The optimizer is paused and the layout group switched on so the rows activated below are
        // placed by the layout. cOptimize reverses both a frame later.
        scrollOpti.run = false;
        content.GetComponent<LayoutGroup>().enabled = true;

        foreach(UIFriendElement e in this.instances)
        {
            e.gameObject.SetActive(false);
        }

        ranking.Clear();
        ranking.AddRange(YoutuberDAO.GetOtherYoutubers().ToArray());
        // The player's own youtuber is ranked together with the others.
        ranking.Add(Game.instance.GetEngine().youtuber.data);

        DAO.Youtuber[] aux = ranking.ToArray();
        ranking.Clear();
        ranking.AddRange(aux);

        ranking.Sort(new YoutuberSort(true));

        for (int i = 0; i < ranking.Count; i++)
        {
            // Takes the first inactive row. Once all 100 rows are active, any remaining youtubers
            // are skipped.
            UIFriendElement el = instances.Find(fr => fr.gameObject.activeSelf == false);
            if (el == null)
                continue;

            DAO.Youtuber y = ranking[i];
                
            
            // Rank is i+1, so the first sorted entry shows 1.
            el.Fill((int)y.Id, i + 1);
            el.gameObject.SetActive(true);
        }

        StartCoroutine(cOptimize());
    }


    List<UIPopupItemData> dataPopupFriend_relation;
    List<UIPopupItemData> dataPopupFriend_channel;

    /// <summary>
    /// Both popups use this handler. The clicked index is ignored and the whole list is rebuilt.
    /// </summary>
    void ChanneltFilterChanged(int index)
    {
        FillData();
    }

    

    /// <summary>
    /// Subscribed here and removed in OnDisable, so popup clicks only rebuild the list while the
    /// screen is enabled and handlers do not pile up across openings.
    /// </summary>
    void OnEnable()
    {
        popuplist_friend_channel.eventClickedItem += ChanneltFilterChanged;
        popuplist_friend_relation.eventClickedItem += ChanneltFilterChanged;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        popuplist_friend_channel.eventClickedItem -= ChanneltFilterChanged;
        popuplist_friend_relation.eventClickedItem -= ChanneltFilterChanged;
    }



    /// <summary>
    /// Waits one frame so the layout group can place the rows before it is disabled and
    /// ScrollOptimizer takes over positioning.
    /// </summary>
    IEnumerator cOptimize()
    {
        yield return null;

        content.GetComponent<LayoutGroup>().enabled = false;
        scrollOpti.run = true;
    }

    public void OnButtonClose()
    {
        Out();
    }

    /// <summary>
    /// IScrollable members with no behaviour on this screen.
    /// </summary>
    public void ScrollDown()
    {
    }

    public void ScrollUp()
    {
    }

    /// <summary>
    /// Data is refilled on every open, and the callback runs right after FillData.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In();
        FillData();
         if(callback!= null) callback();
    }
    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        if (callback != null) callback();
    }
}
