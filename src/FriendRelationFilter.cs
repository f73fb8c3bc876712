/*
 * Narrows arrays of friend records or youtuber controllers to those whose relation matches any
 * toggled-on popup item, reading each item's index as a relation value. The working lists are
 * fields that are cleared at the start of each call, so nothing carries over from one call to the
 * next, and the result is returned as a new array. With no toggle on, the input comes back
 * unfiltered.
 */
using System.Collections.Generic;

public class FriendRelationFilter
{
    private List<FriendData.EFriendRelation> lFilter;
    private List<DAO.Friend_data> lDelete;
    private List<DAO.Friend_data> toReturn;

    private List<YoutuberController> lYoutuberDelete;
    private List<YoutuberController> toYoutuberReturn;

    public FriendRelationFilter()
    {
        this.lFilter = new List<FriendData.EFriendRelation>();
        this.lDelete = new List<DAO.Friend_data>();
        this.toReturn = new List<DAO.Friend_data>();

        this.lYoutuberDelete = new List<YoutuberController>();
        this.toYoutuberReturn = new List<YoutuberController>();
    }

    public DAO.Friend_data[] FilterData(DAO.Friend_data[] input, UIPopupItem[] selected)
    {
        this.lDelete.Clear();
        this.lFilter.Clear();
        this.toReturn.Clear();

        this.toReturn.AddRange(input);
        for (int i = 0; i < selected.Length; i++)
        {
            // Null slots are skipped. The item's index is cast straight to a relation, so index 2
            // selects relation value 2.
            if (selected[i] == null) continue;
            if (selected[i].toggle.isOn)
            {
                this.lFilter.Add((FriendData.EFriendRelation)selected[i].index);
            }
        }
        // ahora comprueba los que se quedan
        if (this.lFilter.Count > 0)
        {
            // Entries to drop are collected first and removed in one pass afterwards, so the loop
            // never removes items from the list it is indexing.
            for (int i = 0; i < this.toReturn.Count; i++)
            {
                DAO.Friend_data f = this.toReturn[i];
                if (!this.lFilter.Contains((FriendData.EFriendRelation)f.Relation))
                {
                    this.lDelete.Add(f);
                }
            }
            if (this.lDelete.Count > 0)
            {
                this.toReturn.RemoveAll(f => this.lDelete.Contains(f));
            }
        }
        return this.toReturn.ToArray();
    }

    public YoutuberController[] FilterData(YoutuberController[] input, UIPopupItem[] selected)
    {
        this.lYoutuberDelete.Clear();
        this.lFilter.Clear();
        this.toYoutuberReturn.Clear();

        this.toYoutuberReturn.AddRange(input);
        for (int i = 0; i < selected.Length; i++)
        {
            if (selected[i] == null) continue;
            if (selected[i].toggle.isOn)
            {
                this.lFilter.Add((FriendData.EFriendRelation)selected[i].index);
            }
        }
        // ahora comprueba los que se quedan
        if (this.lFilter.Count > 0)
        {
            // The player's own youtuber is always dropped once any filter is on, whatever its
            // relation.
            this.lYoutuberDelete.Add(Game.instance.GetEngine().youtuber);
            for (int i = 0; i < this.toYoutuberReturn.Count; i++)
            {
                YoutuberController f = this.toYoutuberReturn[i];
                // A youtuber with no friend record counts as Unknown, so it is kept only when the
                // Unknown toggle is on.
                DAO.Friend_data fd = FriendData.GetByYoutuber(f.GetID());
                if (fd != null)
                {
                    if (!this.lFilter.Contains((FriendData.EFriendRelation)fd.Relation))
                    {
                        this.lYoutuberDelete.Add(f);
                    }
                } else
                {
                    if (!this.lFilter.Contains(FriendData.EFriendRelation.Unknown))
                    {
                        this.lYoutuberDelete.Add(f);
                    }
                }
            }
            if (this.lYoutuberDelete.Count > 0)
            {
                this.toYoutuberReturn.RemoveAll(y => this.lYoutuberDelete.Contains(y));
            }
        }
        return this.toYoutuberReturn.ToArray();
    }
}
