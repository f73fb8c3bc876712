/*
 * Popup for resolving a struck video in one of three ways: deleting it, paying a fine, or relying
 * on the channel's network. Fill loads the video, computes the fine, configures the buttons,
 * stores the callback, shows the popup and pauses the game. A resolution that succeeds sets the
 * strike's state, lowers ChannelDAO.num_strikes, reports true through the callback and closes.
 * Close resumes time only when the game is loaded, paused and UIController allows it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIStrikeResolvePopup : MonoBehaviour {

    public Text video_title;
    public Button button_delete_video;
    public Button button_pay;
    public Button button_network;

    public GameObject text_network_fail;
    public Text text_info;
    public Text text_multa;

    OnVideoStrikeResolved callback;
    Video video;
    int multa;

    private void OnEnable()
    {
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.StartPanel(this.gameObject);
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }

        // Subscribing here and unsubscribing in OnDisable keeps exactly one Close handler
        // registered while the popup is active.
        InputEventManager.OnCancel += Close;
    }

    private void OnDisable()
    {
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.EndPanel(this.gameObject);
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }

        InputEventManager.OnCancel -= Close;
    }

    public void Fill(long id_video, int _index, OnVideoStrikeResolved _callback)
    {
        video = DAOExcel.Video.getByid(id_video);
        multa = NetworkDAO.CalcularMulta(video);
        // Deletion is offered only for videos whose Video_age is below 0.5.
        if (video.Video_age < 0.5f)
        { button_delete_video.gameObject.SetActive(true); }
        else
        { button_delete_video.gameObject.SetActive(false); }
        text_multa.text = LocaleManager.getLiteral("price") + ": " + LocaleManager.formatMoney((float)multa, 0);
        // This only sets the button's state. ButtonPay still checks SpendMoney before acting.
        if (Game.instance.GetEngine().Money >= multa)
        { button_pay.interactable = true; }
        else
        { button_pay.interactable = false; }

        button_network.gameObject.SetActive(true);
        Network_user network = NetworkDAO.GetNetworkChannel(video.Id_channel);
        // The network button stays visible but is dimmed to 0.6 when the channel has no network or
        // a network attempt already failed (Strike_fixed 2).
        if (network != null && video.Strike_fixed != 2) {
            button_network.GetComponent<CanvasGroup>().alpha = 1f;
        } else {
            button_network.GetComponent<CanvasGroup>().alpha = 0.6f;
        }

        text_network_fail.SetActive(false);
        video_title.text = video.Title;
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            text_info.text = LocaleManager.getLiteral("_resolve_striker_description_music");
        }
        else
        {
            text_info.text = LocaleManager.getLiteral("_resolve_striker_description");
        }
        callback = _callback;
        gameObject.SetActive(true);
        // Pauses only if the game is not already paused.
        if(Engine.Get()!= null && !Engine.Get().game_paused)
        { Engine.Get().pause(); }
    }

    public void Close()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
        { return; }

        gameObject.SetActive(false);
        if (Game.instance.loaded && Engine.Get() != null && Engine.Get().game_paused && UIController.instance.canResumeTime())
        { Engine.Get().resume(); }
    }

    public void ButtonDelete()
    {
        // Uses the engine's in-progress video data when one exists for this id. Otherwise it
        // reloads the stored record.
        VideoMaker video_maker = Game.instance.GetEngine().GetVideoInProgressByID(video.Id);
        if (video_maker != null) {
            video = video_maker.data;
        } else {
            video = DAOExcel.Video.getByid(video.Id);
        }
        video.Delete();
        ChannelDAO.num_strikes--;
        // Also removes the in-progress maker, so the engine no longer holds the deleted video.
        if(video_maker != null)
        { Game.instance.GetEngine().videoMaker.Remove(video_maker);  }
        UIController.instance.uiGame.uiBoxVideos.CleanDirtyVideos();
        if (callback != null)
        { callback(true); }
        Close();
    }

    public void ButtonPay()
    {
        if(Game.instance.GetEngine().SpendMoney(multa))
        {
            VideoMaker video_maker = Game.instance.GetEngine().GetVideoInProgressByID(video.Id);
            if (video_maker != null) {
                video = video_maker.data;
            } else {
                video = DAOExcel.Video.getByid(video.Id);
            }
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            {
                Music_song_owned song_owned = MusicSongsOwnedDAO.GetSongOwnedById((int)video.Extra_id);
                // The licence is refreshed only for owned songs whose Composed flag is 0.
                if(song_owned != null && MusicLibraryDAO.GetSongForID(video.Extra_id).Composed == 0)
                { MusicSongsOwnedDAO.refreshSongLicence((int)video.Extra_id); }                
            }
            
            // 3 is the resolved state, the same value a successful network attempt sets.
            video.Strike_fixed = 3;
            video.Save();
            ChannelDAO.num_strikes--;
            if (callback != null)
            { callback(true); }
            Close();
        }
    }

    public void ButtonNetwork()
    {
        Network_user network = NetworkDAO.GetNetworkChannel(video.Id_channel);
        if (network != null) {
            Network network_parent = NetworkDAO.GetNetwork(network.Id_network);
            // Success marks the strike resolved (3). Failure stores 2 and reveals the failure
            // text. Either way the network button is hidden and the video saved, but only success
            // lowers the strike count and closes the popup.
            if (MathFuncs.CheckProbability((int)network_parent.Strike_protection)) {
                video.Strike_fixed = 3;
            } else {
                video.Strike_fixed = 2;
                text_network_fail.gameObject.SetActive(true);
            }
            button_network.gameObject.SetActive(false);
            video.Save();
            if (video.Strike_fixed == 3)
            {
                ChannelDAO.num_strikes--;
                if (callback != null) { callback(true); }
                Close();
            }
            GamepadGUIController.instance.ResetPanel();
        }
    }

    #region delegates
    /// <summary>
    /// Every call site here passes true.
    /// </summary>
    public delegate void OnVideoStrikeResolved(bool is_fixed);
    #endregion

}
