/*
 * Tracks which network each channel belongs to in the current savegame, and handles joining and
 * leaving, monthly goals and the cleanup of banned members. Network definitions are loaded once
 * and cached. Membership rows (Network_user) are queried fresh on each call, filtered by the
 * current savegame and mostly by Banned == 0. Joining either saves a new row at once or, when the
 * player's own youtuber leaves another network, waits for a confirm popup that bans the old row
 * and charges a fine. Monthly play adds to the active row's counters. ResetMonthlyStats bans
 * members who missed the goal NetworkCondition picks, then zeroes the counters, and DeleteBanneds
 * later removes banned rows older than seven days.
 */
using System;
using DAO;
using UnityEngine;

public class NetworkDAO
{
    // Monthly goals returned by NetworkCondition.
    public static class ECondition { public const int VIEWS_MONTH = 0, EVENTS_MONTH = 1, ENCARGOS_MONTH = 2; }
    /// <summary>
    /// Cache filled on the first GetNetworks call and kept for the life of the process, so network
    /// definitions are never reloaded afterwards.
    /// </summary>
    static Networks _staticNetworks = null;

    /// <summary>
    /// Every lookup by network id goes through this cached list.
    /// </summary>
    public static Networks GetNetworks()
    {
        if (_staticNetworks == null)
        {
            _staticNetworks = new Networks();
            _staticNetworks.GetAll();
        }
        return _staticNetworks;
    }

    /// <summary>
    /// Returns null when no cached network has this id.
    /// </summary>
    public static Network GetNetwork(long idn)
    {
		Network found = NetworkDAO.GetNetworks().Find(delegate(Network n) {
            return n.Id == idn;
        });

        if (found != null)
            return found;
        return null;
    }

    /// <summary>
    /// Resolves the channel through its active (unbanned) membership row, so a channel that was
    /// banned or never joined gives null.
    /// </summary>
    public static Network GetNetwork(Channel channel)
    {
        Network_user netuser = GetNetworkChannel(channel.Id);
        if (netuser != null)
        {
            Network found = NetworkDAO.GetNetworks().Find(delegate (Network n) {
				return n.Id == netuser.Id_network;
			});
            if (found != null)
                return found;
        }
        return null;
    }
    /// <summary>
    /// All network icons, loaded once from the Networks/icons_networks resource on first use.
    /// </summary>
    static Sprite[] textures;
    public static Sprite GetNetworkSprite(Network network)
    {

        if(textures == null)
        {
            textures = Resources.LoadAll<Sprite>("Networks/icons_networks");
        }
        // Network ids map one-based onto the sprite array: id 1 uses textures[0]. An id larger
        // than the number of sprites gives null.
        if (network.Id > textures.Length)
        {
            return null;
        }
        return textures[ network.Id-1];
    }
    /// <summary>
    /// Returns every membership row in the current savegame, banned rows included.
    /// </summary>
    public static Network_users GetAllNetworkUsers()
    {
        Network_users users = new Network_users();
        users.FillData(o =>
        o.Id_savegame == Engine.GetSavegame()

            );
        return users;
    }
    /// <summary>
    /// Looks up the channel's current unbanned row and hands it, or null when there is none, to the
    /// overload that decides how to move the channel.
    /// </summary>
    public static void JoinNetwork(long id_youtuber, long id_channel, long id_network, UIBoxNetwork.OnNetworkJoined _callback = null)
    {
        Network_users users = new Network_users();
        users.FillData(o =>
        o.Id_savegame == Engine.GetSavegame() &&
        o.Id_channel == id_channel &&
        o.Banned ==0

            );
        if (users.Count > 0)
        {
            JoinNetwork(users[0], id_channel, id_youtuber, id_network, _callback);
        }
        else
        {
            JoinNetwork(null, id_channel, id_youtuber, id_network, _callback);
        }        
    }
    /// <summary>
    /// If the channel is already in id_network, nothing happens and the callback is not called. A
    /// row that is active in another network is either replaced after a confirmation (player's
    /// youtuber) or deleted at once (any other youtuber). In every other case the new row is saved
    /// straight away.
    /// </summary>
    public static void JoinNetwork(Network_user user,long id_channel, long id_youtuber, long id_network, UIBoxNetwork.OnNetworkJoined _callback = null)
    {
        
        if (user != null)
        {
            if (id_network == user.Id_network)
                return;
            if(user.Banned == 0 && user.Id_network > 0)
            {
                //esta metido en otra cadena
                if (id_youtuber == Engine.Get().youtuber.GetID())
                {
                    // The fine depends on the old network's flags, with Encargos checked first. A
                    // network with both flags set costs 5000, one with only Events costs 2000, and
                    // one with neither costs nothing, so the indemnity sentence is left out of the
                    // message.
                    int moneyMulta = 0;
                    string sMulta = string.Empty;

                    Network net = DAOExcel.Network.getByid(user.Id_network);
                    if (net.Encargos == 1)
                        moneyMulta = 5000;
                    else if (net.Events == 1)
                        moneyMulta = 2000;

                    sMulta = LocaleManager.getLiteral("_confirm_change_network");
                    if (moneyMulta > 0)
                        sMulta = sMulta +" "+ LocaleManager.getLiteral("_confirm_change_network_indemnizacion", "money", LocaleManager.formatMoney(moneyMulta));

                    UIController.instance.ShowConfirmPopup(sMulta
                        , LocaleManager.getLiteral("_aceptar")
                        , LocaleManager.getLiteral("_cancelar")
                        , ok => 
                    {
                        // The old row is kept but marked banned, with today's date, so
                        // DeleteBanneds can remove it a week later. Cancelling leaves the
                        // membership unchanged and skips the callback.
                        if (ok)
                        {
                            user.Banned = 1;
                            user.Date_banned = Engine.Get().current_day; //date to delete band
                            user.Save();
                            if (moneyMulta > 0)
                                Engine.Get().SpendMoney(moneyMulta);

                            InternalJoinNetwork(id_channel, id_youtuber, id_network);

                            if (_callback != null)
                                _callback();
                        }
                    });
                    // The join happens only inside the popup callback, so returning here keeps the
                    // unconditional join below from running before the player answers.
                    return;
                }
                else
                {
                    // Other youtubers switch networks with no fine and no popup, and their old row
                    // is removed rather than banned.
                    user.Delete();                    
                }                    
            }
            else if(user.Id_network == id_network)
            {
                Debug.Log ("si esta baneado y es la misma netw");
                return;
            }
        }

        InternalJoinNetwork(id_channel, id_youtuber, id_network);
        if (_callback != null)
            _callback();
    }

    /// <summary>
    /// Saves a fresh membership row with every monthly counter at zero and today's day as
    /// Join_date. ResetMonthlyStats uses that date to skip the goal check for 15 days.
    /// </summary>
    static void InternalJoinNetwork(long id_channel, long id_youtuber, long id_network)
    {
        Network_user newuser = new Network_user();
        newuser.Id_channel = id_channel;
        newuser.Id_network = id_network;
        newuser.Id_youtuber = id_youtuber;
        newuser.Banned = 0;
        newuser.Date_banned = 0;
        newuser.Month_money = 0;
        newuser.Month_subs = 0;
        newuser.Month_videos = 0;
        newuser.Month_views = 0;
        newuser.Month_events = 0;
        newuser.Month_encargos = 0;
        newuser.Join_date = Engine.Get().current_day;

        newuser.Id_savegame = (long)Engine.GetSavegame();
        newuser.Save();

        // The narrative hook fires for any youtuber, while story cleanup and the UI refresh event
        // are only for the player's youtuber.
        Engine.Get().narrativa.OnJoinedNetworkEvent();
        if (id_youtuber == Engine.Get().youtuber.GetID())
        {
            Engine.Get().storyFactory.RemovePendingNetworkStories();
            EventUpdateNewNetwork ev = new EventUpdateNewNetwork();
            EventMessagingManager.TriggerEvent(ev);
        }
    }

    /// <summary>
    /// Removes banned rows whose ban is more than seven days old. With current_day 20, a row banned
    /// on day 12 is deleted, while one banned on day 13 is kept, since 13 &lt; 13 is false.
    /// </summary>
    public static void DeleteBanneds()
    {
        DAOExcel.Network_user.DeleteData(o =>
        o.Banned > 0 &&
        o.Date_banned < Engine.Get().current_day - 7f
        && o.Id_savegame == Engine.GetSavegame()
        );
    }
    public static int NetworkCondition(Network net)
    {
        if (net == null)
            return 0;

        int mes = Engine.Get().agendaDAO.GetMonthFromDate(Engine.Get().current_day);
        int c = 0;
        if (net.Cond_views_month > 0)
            c++;
        if (net.Cond_events_month > 0)
            c++;
        if (net.Cond_encargos_month > 0)
            c++;

        // The monthly goal rotates by month number over the goals this network sets. With views,
        // events and encargos all set, c is 3, so month 4 gives 4 % 3 = 1, the events goal.
        // Results map 0 to views, 1 to events and 2 to encargos, and only goals the network sets
        // come out. With no goal set, -1 comes out.
        if (c == 0)
            return -1;
        int idx = mes % c;
        // idx counts down once for each goal the network sets, in the order views, events,
        // encargos. With only events and encargos set, c is 2 and month 5 gives idx 1. Views is
        // skipped, events takes idx down to 0, and encargos is returned.
        if (net.Cond_views_month > 0)
        {
            if (idx == 0)
                return 0;
            idx--;
        }
        if (net.Cond_events_month > 0)
        {
            if (idx == 0)
                return 1;
            idx--;
        }
        return 2;
    }

    /// <summary>
    /// getTitle, getDesc and getProgress pick a localized text for the goal chosen this month and
    /// give an empty string when the network sets no goal (-1).
    /// </summary>
    public static string getTitle(Network net)
    {
        switch (NetworkCondition(net))
        {
            case 0: return LocaleManager.getLiteral("Network_views_month_title", "visualizations", LocaleManager.formatNumberShort(net.Cond_views_month));
            case 1: return LocaleManager.getLiteral("Network_events_month_title", "events", LocaleManager.formatNumberShort(net.Cond_events_month));
            case 2: return LocaleManager.getLiteral("Network_encargos_month_title", "encargos", LocaleManager.formatNumberShort(net.Cond_encargos_month));
        }
        return string.Empty;        
    }
    public static string getDesc(Network net)
    {
        switch (NetworkCondition(net))
        {
            case 0: return LocaleManager.getLiteral("Network_views_month_desc", "visualizations", LocaleManager.formatNumberShort(net.Cond_views_month));
            case 1: return LocaleManager.getLiteral("Network_events_month_desc", "events", LocaleManager.formatNumberShort(net.Cond_events_month));
            case 2: return LocaleManager.getLiteral("Network_encargos_month_desc", "encargos", LocaleManager.formatNumberShort(net.Cond_encargos_month));
        }
        return string.Empty;
    }

    public static string getProgress(Network net)
    {
        switch (NetworkCondition(net))
        {
            case 0: return LocaleManager.getLiteral("Network_views_month_progress");
            case 1: return LocaleManager.getLiteral("Network_events_month_progress");
            case 2: return LocaleManager.getLiteral("Network_encargos_month_progress");
        }
        return string.Empty;
    }

    /// <summary>
    /// The member counts as completed when its counter for the chosen goal reaches the target. A
    /// network with no goal (-1) always counts as completed.
    /// </summary>
    public static bool isCompleted(Network_user member)
    {
        Network net =  GetNetwork(member.Id_network);
        switch (NetworkCondition(net))
        {
            case 0: if (net.Cond_views_month > member.Month_views)return false; break;
            case 1: if (net.Cond_events_month > member.Month_events) return false; break;
            case 2: if (net.Cond_encargos_month > member.Month_encargos) return false; break;
        }

        return true;        
    }

    /// <summary>
    /// Runs through the player's youtuber's unbanned memberships. Rows joined more than 15 days ago
    /// are banned if they fall short of the month's goal. Newer rows only get a warning popup.
    /// </summary>
    public static void ResetMonthlyStats()
    {
        Network_users users = new Network_users();
        users.FillData(o =>
        o.Id_youtuber == Engine.Get().youtuber.GetID() &&
        o.Id_savegame == Engine.GetSavegame() &&
        o.Banned == 0
            );

        foreach (Network_user u in users)
        {
            if (u.Join_date < Engine.Get().current_day - 15f)
            {
                Network net = GetNetwork(u.Id_network);

                switch (NetworkCondition(net))
                {
                    case 0: if (net.Cond_views_month > u.Month_views) banned(u, net); break;
                    case 1: if (net.Cond_events_month > u.Month_events) banned(u, net); break;
                    case 2: if (net.Cond_encargos_month > u.Month_encargos) banned(u, net); break;
                }
            }
            else
            {
                Network net = GetNetwork(u.Id_network);
                UIController.instance.ShowGenericPopupHomo(
                    LocaleManager.getLiteral("_atention"), 
                    LocaleManager.getLiteral("_alert_1mes_from_network"), 
                    GetNetworkSprite(net), null, 0f);
            }
        }
        
        //reset all
        DAOExcel.Network_user.UpdateData(o =>
        {
            o.Month_money = 0;
            o.Month_subs = 0;
            o.Month_videos = 0;
            o.Month_views = 0;
            o.Month_events = 0;
            o.Month_encargos = 0;
        }
        , o =>
        o.Id_savegame == Engine.GetSavegame()
        );

        EventUpdateNewNetwork ev = new EventUpdateNewNetwork();
        EventMessagingManager.TriggerEvent(ev);
    }
    /// <summary>
    /// Marks the row banned with today's date and saves it, so DeleteBanneds removes it a week
    /// later, then shows the ban popup with the network's icon.
    /// </summary>
    static void banned(Network_user member, Network net)
    {
        member.Banned = 1;
        member.Date_banned = Game.instance.GetEngine().current_day; //date to delete band
        member.Save();
        Sprite spriteNet = GetNetworkSprite(net);
        UIController.instance.ShowGenericPopupHomo(net.Name, LocaleManager.getLiteral("_banned_from_network"), spriteNet, ok =>
        {
            //banned popup ok
        }, -1f);
        if (member.Id_youtuber == Engine.Get().youtuber.GetID())
        {
            Engine.Get().storyFactory.RemovePendingNetworkStories();
        }
    }

    /// <summary>
    /// Picks the network with the highest Req_min_subs that is strictly below subs, and the first
    /// one wins on ties. With subs 1000 and requirements 0, 500 and 1000, the network needing 500
    /// is chosen. With no network below subs, null comes back.
    /// </summary>
    public static Network FindBestNetwork(long subs)
    {
        Networks nets = NetworkDAO.GetNetworks();
        Network best = null;
        long bestSub = -1;
        for (int i = 0; i < nets.Count; i++)
        {
            if (nets[i].Req_min_subs < subs)
            {
                if (nets[i].Req_min_subs > bestSub)
                {
                    best = nets[i];
                    bestSub = best.Req_min_subs;
                }
            }
        }
        return best;
    }
    /// <summary>
    /// Returns the first unbanned row for the channel in this savegame, or null. ImInAnyNetwork,
    /// GetNetwork(Channel), JoinNetwork and UpdateNetworkMemberStats all rely on this lookup.
    /// </summary>
    public static Network_user GetNetworkChannel(long id_channel)
    {
        Network_users users = new Network_users();
        users.FillData(o =>
        o.Id_savegame == Engine.GetSavegame() &&
        o.Id_channel == id_channel &&
        o.Banned == 0

            );
        if (users.Count > 0)
        {
            return users[0];
        }
        return null;
    }
    /// <summary>
    /// Unlike GetNetworkChannel, this matches banned rows too, but only for the given network.
    /// </summary>
    public static Network_user GetNetworkChannelEvenIfBanned(long id_network, long id_channel)
    {
        Network_users users = new Network_users();
        users.FillData(o =>
        o.Id_savegame == Engine.GetSavegame() &&
        o.Id_channel == id_channel &&
        o.Id_network == id_network

            );
        if (users.Count > 0)
        {
            return users[0];
        }
        return null;
    }
    /// <summary>
    /// Returns every member of the network in this savegame, banned rows included, sorted by
    /// Month_views from highest to lowest (p2 is compared against p1).
    /// </summary>
    public static Network_users GetNetworkMembers(long id_network)
    {
        Network_users users = new Network_users();
        users.FillData(o =>
        o.Id_savegame == Engine.GetSavegame() &&
        o.Id_network == id_network
        , delegate (Network_user p1, Network_user p2)
        {
            int r = p2.Month_views.CompareTo(p1.Month_views);
            return r;
        });
        return users;
    }
    public static bool ImInTheBestNetwork(long id_channel)
    {
        var myNetwork = GetNetworkChannel(id_channel);
        if (myNetwork != null)
        {
            // True only when the channel's active row is in the network whose Id is 5.
            if (myNetwork.Id_network == 5)
            {
                return true;
            }
        };

        return false;
    }

    public static bool ImInAnyNetwork(long id_channel)
    {
        return (GetNetworkChannel(id_channel) != null);
    }


    /// <summary>
    /// Builds an unsaved Network_user whose monthly counters are the totals over every row of the
    /// network in this savegame.
    /// </summary>
    public static Network_user GetNetworkStats(long id_network)
    {
        Network_users users = new Network_users();
        users.FillData(o =>
        o.Id_savegame == Engine.GetSavegame() &&
        o.Id_network == id_network
        , delegate (Network_user p1, Network_user p2)
        {
            int r = p2.Month_views.CompareTo(p1.Month_views);
            return r;
        });
        Network_user sum = new Network_user();
        foreach (Network_user um in users)
        {
            sum.Month_views += um.Month_views;
            sum.Month_subs += um.Month_subs;
            sum.Month_videos += um.Month_videos;
            sum.Month_money += um.Month_money;
            sum.Month_events += um.Month_events;
            sum.Month_encargos += um.Month_encargos;
        }
        return sum;
    }

    /// <summary>
    /// Each call counts as one video. Views, subs and money are added, the row is saved and the UI
    /// refresh event fires. A channel with no active row gets null back and nothing changes.
    /// </summary>
    public static Network_user UpdateNetworkMemberStats(long id_channel, long views, long subs, float money)
    {
        Network_user user = GetNetworkChannel(id_channel);
        if (user != null)
        {
            user.Month_views += views;
            user.Month_subs += subs;
            user.Month_videos += 1;
            user.Month_money += money;
            user.Save();
            EventMessagingManager.TriggerEvent(new EventUpdateNewNetwork());
        }
        return user;
    }

    /// <summary>
    /// Copies the views, subs, videos and money counters of each given row onto the stored row with
    /// the same Id. Events and encargos counters are not copied.
    /// </summary>
    public static void SaveOtherNetworkChanges(Network_users netUsers)
    {
        Network_user nu = null;
        
        for (int i = 0; i < netUsers.Count; i++)
        {
            nu = netUsers[i];

            DAOExcel.Network_user.UpdateData(o =>
            {
                o.Month_views = nu.Month_views;
                o.Month_subs = nu.Month_subs;
                o.Month_videos = nu.Month_videos;
                o.Month_money = nu.Month_money;
            }
            ,o => 
            o.Id == nu.Id
            );
        }
    }

    const int BanMainYoutuberAgainstNetwork = 4;
    public static int CalcularMulta(Video video)
    {
        float multa = BanMainYoutuberAgainstNetwork * video.Copyright * Game.instance.GetEngine().youtuber.mainLevel;
        return (int)multa;
    }
}
