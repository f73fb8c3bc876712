/*
 * Wraps the youtuber controller looked up by the given ID and exposes that youtuber's name.
 */
using UnityEngine;
using DAO;

public class SocialNetworkFriend
{

    public YoutuberController youtuber;

    public SocialNetworkFriend(int youtuberID)
    {
        this.youtuber = YoutuberDAO.GetYoutuberController(youtuberID);
    }

    public string GetName()
    {
        return this.youtuber.name;
    }
}
