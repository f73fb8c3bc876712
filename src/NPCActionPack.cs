/*
 * Bundles a friend record, a chosen proactive action, and the youtuber record looked up from that
 * friend's youtuber id.
 */
using UnityEngine;
using DAO;

public class NPCActionPack
{
    public Youtuber youtuber;
    public Friend_data friend;
    public Npc_proactive_actions proactive;

    public NPCActionPack(Friend_data _friend, Npc_proactive_actions _proactive)
    {
        friend = _friend;
        proactive = _proactive;
        youtuber = YoutuberDAO.GetYoutuber( (int) friend.Youtuber );
    }
}
