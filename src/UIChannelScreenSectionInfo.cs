/*
 * Fills the info tab for one channel. FillData adds up the money of the channel's videos and shows
 * stats and a status icon. It lists a window of the channel ranking around the player's rank, then
 * fills penalties, best video and network, and finally resets the gamepad panel. Avatars and
 * covers arrive later through callbacks. Strike rows keep their video ids in video_ids_strike,
 * which ButtonResolveClicked uses; the penalties are refilled after the popup reports back. The
 * ranking controllers are kept in row order for ButtonVerPerfil.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIChannelScreenSectionInfo : UIChannelScreenSection
{

    public Text subs, views, money;
    public Image subs_status;
    public Sprite[] status_icons;
    public Text[] rankingAlias;
    public Text[] rankingChannel;
    public Text[] rankingNumber;
    public Text[] rankingLevel;
    public Text[] rankingSubs;
    public Image[] rankingAvatar;

    public Text[] strikeResolveVideoTitles;
    public GameObject[] strikeResolveButtons;
    public Image[] strikeResolveImages;
    /// <summary>
    /// Holds the id of each struck video, at the same index as its resolve button. It is sized to
    /// the full strike count.
    /// </summary>
    long[] video_ids_strike;
    public GameObject no_penalties;

    DAO.Channel channel;

    public Image best_video_image;
    public Text best_video_title;
    public Text best_video_type;
    public Text best_video_views;
    public Text best_video_subs;
    public Text best_video_money;
    public GameObject goBoxBestVideo;

    // NETWORK
    [Header("Network data")]
    public GameObject has_network;
    public GameObject do_not_has_network;
    public Text no_network_message;
    public Sprite[] network_icons;
    public Image icon;
    public Text title;
    public Text cpm;
    public Text strike_protection;
    public GameObject events;
    public GameObject encargos;
    public GameObject cond_views;
    public Text cond_views_num;
    public GameObject cond_subs;
    public Text cond_subs_num;
    public GameObject cond_events;
    public Text cond_events_num;
    public GameObject cond_encargos;
    public Text cond_encargos_num;

    /// <summary>
    /// Built in the same order as the ranking rows, so a row index from ButtonVerPerfil picks that
    /// row's youtuber.
    /// </summary>
    List<YoutuberController> youtubers_ranking;


    public GameObject xbutton_info;
    public Text xbutton_text;

    static Comparison<DAO.Video> grw;

    public override void FillData(DAO.Channel _channel)
    {
        channel = _channel;

        DAO.Videos vid = new DAO.Videos();
        // Loads all videos and keeps those whose Id_channel matches this channel. Their Money
        // values are then summed.
        vid.FillData((DAO.Video o) =>
        {
            return o.Id_channel == channel.Id;
        }
        );

        float money = 0.0f;
        foreach (DAO.Video item in vid)
        {
            money += item.Money;            
        }

        subs.text = LocaleManager.formatNumberShortDigits(channel.Subscribers);
        views.text = LocaleManager.formatNumberShortDigits(channel.Views);
        this.money.text = LocaleManager.formatMoneyShortDigits(money);

        // Maps Status on a 0–100 scale to an icon. With 4 icons, Status 50 gives floor(2.0) = 2,
        // and Status 100 gives 4, which is clamped to 3.
        int status_index = Mathf.Clamp((int)Mathf.Floor(channel.Status / 100f * status_icons.Length), 0, status_icons.Length - 1);
        if(channel.Subscribers == 0)
        {
            // A channel with no subscribers always gets the last icon, whatever its Status.
            status_index = status_icons.Length - 1;
        }
        subs_status.sprite = status_icons[status_index];

        // start is the player's rank minus one, raised to at least 2. The list begins at index
        // start−2, and rows are numbered i+start−1. For rank 10, start is 9, the list begins at
        // index 7, and the rows read 8, 9, 10…, so the player is in the third row. Ranks 1 to 3
        // all start the list at index 0.
        int start = YoutuberDAO.GetRanking(Engine.Get().youtuber.data) - 1;

        youtubers_ranking = new List<YoutuberController>();

        if (start <= 1)
        {
            start = 2;
        }
        List<DAO.Channel> lc = ChannelDAO.GetBestChannelsList(start - 2, rankingAlias.Length);
        for (int i = 0; i < rankingAlias.Length; i++)
        {
            DAO.Channel c = lc[i];

            DAO.Youtuber y = DAO.DAOExcel.Youtuber.getByid(c.Id_youtuber);

            rankingNumber[i].text = (i + start -1).ToString();
            rankingChannel[i].text = c == null ? string.Empty : c.Name;
            rankingAlias[i].text = y.Name;
            rankingLevel[i].text = "" + y.Main_level;
            rankingSubs[i].text = LocaleManager.formatNumberShort(c.Subscribers, 2);

            YoutuberController _yc = new YoutuberController();
            _yc.Init(y);
            youtubers_ranking.Add(_yc);

            // The for-loop variable is shared by all closures, so a per-iteration copy makes each
            // callback write to its own avatar slot.
            int newindex = i;
            Game.instance.youtubeGen.GetPhoto(_yc, (Sprite s, UnityEngine.Object d) =>
            {
                // If the slot is gone by the time the photo arrives, the sprite is dropped.
                if (rankingAvatar != null && rankingAvatar[newindex] != null)
                {
                    rankingAvatar[newindex].sprite = s;
                }
            });

        }

        if (xbutton_info != null)
        {
            // The X button hint starts hidden on each fill; UpdateResolveInfo and UpdateSeeInfo
            // only change its label.
            xbutton_info.SetActive(false);
        }

        FillPenalties();
        FillBestVideo();
        FillNetwork();

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
        }
    }


    void FillBestVideo()
    {
        DAO.Videos v = new DAO.Videos();
        // The channel's videos are sorted by Views in descending order (p2 is compared with p1),
        // so v[0] is the most viewed.
        v.FillData(
          (DAO.Video o) => { return o.Id_channel == channel.Id; },
          (DAO.Video p1, DAO.Video p2) =>
          {
              int ret = p2.Views.CompareTo(p1.Views);
              return ret;
          }
          );

        if (v.Count > 0)
        {
            best_video_title.text = LocaleManager.Truncate(v[0].Title, 30, "...");
            best_video_type.text = LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(v[0].Video_type));
            best_video_subs.text = LocaleManager.formatNumberShort(v[0].Subscribers);
            best_video_views.text = LocaleManager.formatNumberShort(v[0].Views);
            best_video_money.text = LocaleManager.formatMoneyShort(v[0].Money);
            DAO.Video_type vt = VideoMaker.getVideoType((VideoMaker.VideoType)v[0].Video_type);
            YoutuberController yc = YoutuberDAO.GetYoutuberController((int)v[0].Id_youtuber);
            // Only Gaming, Music and Cocina types request a cover, and the box appears when it
            // arrives. For other types goBoxBestVideo keeps whatever state it had.
            if (vt.Channel_type == (int)ChannelDAO.ChannelType.Gaming)
            {
                DAO.Gaming_game game = GamingGameLibraryDAO.GetGameForID(v[0].Extra_id);

                VideoCaratulaGenerator.Instance.GetCaratulaForVideo(yc, v[0], this, (Texture tex, System.Object data) =>
                {
                    // For type 0 (Gaming), the box is made visible only once the cover arrives.
                    this.goBoxBestVideo.SetActive(true);
                    Sprite _s = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    best_video_image.sprite = _s;
                });
              
            }

            if (vt.Channel_type == (int)ChannelDAO.ChannelType.Music)
            {
                VideoCaratulaGenerator.Instance.GetCaratulaForVideo(yc, v[0], this, (Texture tex, System.Object data) =>
                {
                    this.goBoxBestVideo.SetActive(true);
                    Sprite _s = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    best_video_image.sprite = _s;
                });
            }

            if (vt.Channel_type == (int)ChannelDAO.ChannelType.Cocina)
            {
                VideoCaratulaGenerator.Instance.GetCaratulaForVideo(yc, v[0], this, (Texture tex, System.Object data) =>
                {
                    this.goBoxBestVideo.SetActive(true);
                    Sprite _s = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    best_video_image.sprite = _s;
                });
            }
        }
        else
        {
            // A channel with no videos hides the best-video box.
            this.goBoxBestVideo.SetActive(false);
        }
    }

    void FillPenalties()
    {
        // Only as many strikes as there are rows get a row; any rows left over are hidden. Extra
        // strikes still count in video_ids_strike and num_strikes.
        DAO.Videos v = ChannelDAO.GetStrikedVideos(channel.Id);


        video_ids_strike = new long[v.Count];
        for (int i = 0; i < strikeResolveButtons.Length; i++)
        {
            if (i >= v.Count)
            {
                strikeResolveButtons[i].SetActive(false);
            }
            else
            {
                strikeResolveButtons[i].SetActive(true);
                video_ids_strike[i] = v[i].Id;
                strikeResolveVideoTitles[i].text = v[i].Title;
                
                
                YoutuberController yc = YoutuberDAO.GetYoutuberController((int)v[i].Id_youtuber);
                YoutuberController coverYoutuber = YoutuberDAO.GetYoutuberController((int)v[i].Id_youtuber);
                // Copied per iteration so each cover callback fills its own row's image.
                int imageIndex = i;
                VideoCaratulaGenerator.Instance.GetCaratulaForVideo(coverYoutuber, v[i], this, (Texture tex, System.Object data) =>
                {
                    Sprite _s = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    strikeResolveImages[imageIndex].sprite = _s;
                });
            }
        }

        if (v.Count > 0)
        {
            no_penalties.SetActive(false);
        }
        else
        {
            no_penalties.SetActive(true);
        }
       
        // Publishes the full strike count on ChannelDAO.num_strikes, not just the number of rows
        // shown.
        ChannelDAO.num_strikes = v.Count;
    }


    void FillNetwork()
    {
        DAO.Network_user nu = NetworkDAO.GetNetworkChannel(channel.Id);
        // Exactly one of the two panels is shown, depending on whether the channel belongs to a
        // network.
        has_network.SetActive(nu != null);
        do_not_has_network.SetActive(nu == null);
        if (nu != null)
        {
            DAO.Network n = NetworkDAO.GetNetwork(nu.Id_network);
            title.text = n.Name;
            // Network ids are used here as 1-based indexes into network_icons.
            icon.sprite = network_icons[n.Id - 1];
            cpm.text = LocaleManager.formatMoney(n.Cpm);
            strike_protection.text = n.Strike_protection + "%";
            events.SetActive(n.Events > 0);
            encargos.SetActive(n.Encargos > 0);
            // Each monthly condition appears only when the network requires more than 0, shown as
            // "current / required".
            if (n.Cond_views_month > 0)
            {
                cond_views.SetActive(true);
                cond_views_num.text = LocaleManager.formatNumberShort(nu.Month_views) + " / " + LocaleManager.formatNumberShort(n.Cond_views_month);
            }
            else
            {
                cond_views.SetActive(false);
            }
            if (n.Cond_events_month > 0)
            {
                cond_events.SetActive(true);
                cond_events_num.text = LocaleManager.formatNumberShort(nu.Month_events) + " / " + LocaleManager.formatNumberShort(n.Cond_events_month);
            }
            else
            {
                cond_events.SetActive(false);
            }
            if (n.Cond_encargos_month > 0)
            {
                cond_encargos.SetActive(true);
                cond_encargos_num.text = LocaleManager.formatNumberShort(nu.Month_encargos) + " / " + LocaleManager.formatNumberShort(n.Cond_encargos_month);
            }
            else
            {
                cond_encargos.SetActive(false);
            }
        }
        else
        {
            // Without a network, the message depends on whether current_house is below 3.
            if (Engine.Get().current_house < 3)
            {
                no_network_message.text = LocaleManager.getLiteral("_networks_hasta_casa4");
            }
            else
            {
                no_network_message.text = LocaleManager.getLiteral("_actualmente_no_perteneces");
            }
        }
    }

    public void ButtonResolveClicked(int index)
    {
        // Opens the resolve popup for the row's video, and refills the penalty list when the popup
        // reports back, whether or not the strike was fixed.
        UIController.instance.popup_resolve.Fill(video_ids_strike[index], index, (bool is_fixed) =>
        {
            FillPenalties();        
        });
    }

    public void ButtonVerPerfil(int idx)
    {
        // idx is the ranking row, matching the order in which youtubers_ranking was built.
        Game.instance.ShowProfile(youtubers_ranking[idx], false, false);
    }

    public void UpdateResolveInfo()
    {
        if (xbutton_text != null)
        {
            // Sets the X button label to the resolve text, in upper case.
            xbutton_text.text = LocaleManager.getLiteral("_resolver_button").ToUpper();
        }
    }

    public void UpdateSeeInfo()
    {
        if (xbutton_text != null)
        {
            // Sets the X button label to the view-profile text, in upper case.
            xbutton_text.text = LocaleManager.getLiteral("_ver_perfil").ToUpper();
        }
    }
}
