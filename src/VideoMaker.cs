/*
 * Tracks one video from idea to final reward, and holds the scoring, audience and money formulas
 * used along the way. CreateVideo resets the DAO.Video record, calculateEditionScore turns the
 * chosen clips and effects into attribute scores, and getVideoTreding turns trends and
 * collaborators into Interest. NextStep moves the EState machine through the production steps.
 * From Rendering onward, UpdateCurrentState advances timed phases each tick: rendering, then
 * uploading (which sets like ratio, strikes and the view curve), then published view growth until
 * UpdateEndedState closes the video. Save and Load write and read the shared data record, and
 * subclasses fill in channel-specific trending, comments and talent modifiers through the abstract
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DAO;
using Random = UnityEngine.Random;

/// <summary>
/// Base for channel-specific video makers; each instance owns one DAO.Video record in data and
/// keeps its runtime state in the fields below.
/// </summary>
public abstract class VideoMaker {
    /// <summary>
    /// The numeric order matters: Save treats every value up to Editing as pre-production and skips
    /// persisting it, and the value is stored as a long in data.Status.
    /// </summary>
    public enum EState {
        None=-1,Thinking, Recording, Editing, Rendering, Uploading, Pending, Published, Ended, Reward, Finish,
        Comments,
        WaitingNeeds
    }
    public enum VideoResolutions { Off, Low_Resolution, Standard_resolution, FullHD, Video_2K, Video_4K, Video_360, Video_3D_true, Holocam }
    public enum MicFilters { Off, No_filter, Pop_filter, Pop_filter_pro, Ambient_noise_reduction, Exterior_recording }
    /// <summary>
    /// Numbering starts at 1, so the stored Mic_recording level for Monodirectional is 1;
    /// GetMicDirectionBonus compares this level with the video type's Best_sound_set.
    /// </summary>
    public enum MicRecording { Monodirectional = 1, Bidirectional, Omnidirectional, Cardiod_mode, Stereo_recording }
    // Other names of EState used where the saved Video.Status is filtered.
    public enum VideoStatus { Published = EState.Published, End = EState.Ended, Watching = EState.Published }
    /// <summary>
    /// Idea and View share Thinking's value, so they are the same number.
    /// </summary>
    public enum StepState { Idea = EState.Thinking, Pending = EState.Pending, View = EState.Thinking, WaitingNeeds = EState.WaitingNeeds }
    public enum StrikeResolutionStatus {
        Pending      = 0,
        Ignored      = 1,
        NetworkTried = 2,
        Resolved     = 3,
    }
    public enum VideoAttribute { Script, Acting, Audio, Video, Edition }
    /// <summary>
    /// Only the first three values are explicit; the rest count up from Interview, so Gameplay is
    /// 4, Cover 11, ConsejoCulinario 17 and RepasandoTecnica 23. These numbers double as Video_type
    /// row ids in getVideoType and GetVideoTypeDAO.
    /// </summary>
    public enum VideoType {
        AllVideoTypes = 0,
        Vlog = 1,
        TAG = 2,
        Interview = 3,
        //gaming
        Gameplay,
        FirstImpressions,
        Review,
        Tutorial,
        Live_GamingWFriends,
        Proeza,
        Game_Unboxing,

        //music
        Cover,
        OriginalSong,
        Music_Lessons,
        VideoClip,
        Concert,
        Duet,

        //cooking
        ConsejoCulinario,
        Receta,
        Kyaraben,
        SpeedCook,
        MenuDegustacion,
        CocinandoCon,
        RepasandoTecnica
    }

    /// <summary>
    /// Live_GamingWFriends is not in this list, though it sits in the gaming block of the enum.
    /// </summary>
    public static VideoType[] GamingVideoTypes = new VideoType[] {   VideoType.Gameplay,  //gaming videotypes
        VideoType.FirstImpressions,
        VideoType.Review,
        VideoType.Tutorial,
        VideoType.Proeza,
        VideoType.Game_Unboxing
    };

    /// <summary>
    /// Lists three of the six music types; OriginalSong, Music_Lessons and Duet are not included.
    /// </summary>
    public static VideoType[] MusicVideoTypes = new VideoType[] {    VideoType.Cover,  //music videotypes
        VideoType.VideoClip,
        VideoType.Concert,
    };

    /// <summary>
    /// CocinandoCon and RepasandoTecnica are not in this list.
    /// </summary>
    public static VideoType[] CocinaVideoTypes = new VideoType[] {
        VideoType.ConsejoCulinario,  //cooking videotypes
        VideoType.Receta,
        VideoType.Kyaraben,
        VideoType.SpeedCook,
        VideoType.MenuDegustacion
    };
    /// <summary>
    /// Filled lazily by GetVideotypeArray.
    /// </summary>
    private static VideoType[] videoTypeArray = null;
    /// <summary>
    /// Base value for the numbered cooking locale keys in GetVideoTypeName.
    /// </summary>
    private static VideoType firstCookVideo = VideoType.ConsejoCulinario;
    public static string GetVideoTypeName(VideoType vt) {
        // On a cooking channel every type except the three generic ones gets a two-digit key
        // counted from ConsejoCulinario, e.g. Receta (18) gives 18 - 17 + 1 =
        // "cook_video_type_02"; other channels use the lowercased enum name, e.g.
        // "video_type_gameplay".
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina && vt != VideoType.Vlog && vt != VideoType.TAG && vt != VideoType.Interview)
            return LocaleManager.getLiteral("cook_video_type_" + ((int)vt - (int)firstCookVideo + 1).ToString("00"));
        else
            return LocaleManager.getLiteral("video_type_" + vt.ToString().ToLower());
    }
    /// <summary>
    /// The long id is cast through int before it becomes a VideoType.
    /// </summary>
    public static string GetVideoTypeName(long vt_id) { return GetVideoTypeName((VideoType)(int)vt_id); }

    public static Sprite GetVideoTypeIcon(long type) {
        // Ids 1 to 3 (Vlog, TAG, Interview) load from the generic folder on every channel. Other
        // ids use a folder and file pattern chosen by channel type, and a channel type not named
        // here falls back to one fixed gaming icon.
        if (type == 1 || type == 3 || type == 2)
            return Resources.Load<Sprite>("GUI2.0/VideoTypes/Generic/icon_128_tipo_" + ((VideoType)(int)type).ToString().ToLower());

        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
            return Resources.Load<Sprite>("GUI2.0/VideoTypes/Gaming/icon_128_tipo_" + ((VideoType)(int)type).ToString().ToLower());
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            return Resources.Load<Sprite>("GUI2.0/VideoTypes/Musica/" + ((VideoType)(int)type).ToString().ToLower());
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            return Resources.Load<Sprite>("GUI2.0/VideoTypes/Cocina/icon_tipovideo_" + ((VideoType)(int)type).ToString().ToLower() + "_128");
        else
            return Resources.Load<Sprite>("GUI2.0/VideoTypes/Gaming/icon_128_tipo_firstimpressions");
    }
    /// <summary>
    /// Built once, so every later call returns the same array instance.
    /// </summary>
    public static VideoType[] GetVideotypeArray() { if (videoTypeArray == null) videoTypeArray = (VideoType[])EnumUtil.GetValues<VideoType>(); return videoTypeArray; }
    /// <summary>
    /// Static, so subscribers hear every video; raised through FireEvent_VideoStart and
    /// FireEvent_VideoNextStep.
    /// </summary>
    public static event Action event_VideoStart;
    public static event Action event_VideoNextStep;

    /// <summary>
    /// Cleared when setPromoPercent applies a promotion, or when Load finds a stored Promo_factor
    /// other than 0 or 1.
    /// </summary>
    public bool isPromobable = true;
    /// <summary>
    /// Multiplies organic views in UpdatePublishedState; 1 means no promotion. Saved as
    /// Promo_factor.
    /// </summary>
    protected float promote = 1f;
    /// <summary>
    /// Multiplier in CalculateVideoMoney, set by LoadNetworkCPM; stays 1 when the channel belongs
    /// to no network.
    /// </summary>
    private float network_cpm = 1f;

    /// <summary>
    /// Reads the row straight from DAOExcel and does not use the cache that GetVideoTypeDAO builds.
    /// </summary>
    public static DAO.Video_type getVideoType(VideoType type) {
        return DAOExcel.Video_type.getByid((long)type);
    }

    protected PlayerStateManager _playerManager;
    public PlayerStateManager PlayerManager {
        get {
            // A null result is not kept, so the lookup repeats on the next access until a player
            // is found.
            if (_playerManager == null) {
                _playerManager = Game.instance.GetPlayerFromId(data.Id_youtuber, true);
            }
            return _playerManager;
        }
    }

    protected float PercentualScore {
        get {
            // -1 marks "not yet computed". The value is taken once from the scores at first read,
            // and later score changes do not refresh it.
            if (_percentualScore == -1f) {
                _percentualScore = getPercentualScore();
            }
            return _percentualScore;
        }
    }

    /// <summary>
    /// Every instance starts with a fresh record tagged with the current scene, empty clip and
    /// score lists, and status None.
    /// </summary>
    public VideoMaker() {
        data = new DAO.Video();
        data.Scene = (long)Loader.ActualScene;
        clips = new List<ClipData>();
        scores = new List<float>();
        status = EState.None;
    }

    /// <summary>
    /// The data ids must be set before the channel, type and youtuber lookups below, because those
    /// lookups read them. VideoComments is created last so it gets the filled record.
    /// </summary>
    public VideoMaker(VideoType vType, int id_chanel, long yt_id) : this() {
        videoType = vType;
        status = EState.None;
        Debug.Log("cambiando status:" + status);
        data.Id_channel = id_chanel;
        data.Video_type = (long)videoType;

        channel = ChannelDAO.getChannel(data.Id_channel);
        vTypeDAO = GetVideoTypeDAO(videoType);
        channelType = (ChannelDAO.ChannelType)channel.Type;

        data.Id_youtuber = yt_id;
        youtuber = YoutuberDAO.GetYoutuber(data.Id_youtuber);

        videoComments = new VideoComments(data);
    }

    /// <summary>
    /// Filled by addClip and cleared by ResetClips.
    /// </summary>
    public List<ClipData> clips;
    public List<float> scores;

    public float clip_stars;
    /// <summary>
    /// Sum of the effects' Render_points; recomputed from zero in calculateEditionScore.
    /// </summary>
    public int render_points_used;
    /// <summary>
    /// -1 sentinel for PercentualScore.
    /// </summary>
    private float _percentualScore = -1;
    public DAO.Video data;
    public VideoType videoType;
    public DAO.Video_type vTypeDAO;

    public ChannelDAO.ChannelType channelType;
    public DAO.Channel channel;

    /// <summary>
    /// Value returned by TechnologyDAO.GetPCGroupOwned for the chosen PC group. It divides the
    /// render time and is copied to Render_points, and calculateEditionScore raises it to at least
    /// 1.
    /// </summary>
    private long pc_data;

    public EState status;
    /// <summary>
    /// Curve whose current_value scales organic views while published; Save writes it as a string
    /// in Views_graf, or as an empty string when it is null.
    /// </summary>
    protected JumpingSharkGrafData views_graf;

    /// <summary>
    /// Views gained in each progress slot of the published phase; Save writes them as a comma list
    /// before "#", with the subscriber-view list after it.
    /// </summary>
    public List<int> progress_values;
    public List<int> progress_values_subs;

    /// <summary>
    /// Set by loadAudience.
    /// </summary>
    protected float default_audience;
    /// <summary>
    /// loadTrending keeps this at least 5, while trending_uncapped keeps the raw value used by the
    /// end-of-life test.
    /// </summary>
    public float trending;
    protected float trending_uncapped;
    /// <summary>
    /// Five entries, one per MarketData reference segment, filled when uploading finishes.
    /// </summary>
    protected TargetPublic[] target_calc;
    protected TComputer relatedComputer;
    protected Youtuber youtuber;
    public YoutuberController collaborator;
    protected DAO.Network network;
    protected VideoComments videoComments;

    /// <summary>
    /// Static cache for GetVideoTypeDAO, keyed by the row id cast to VideoType.
    /// </summary>
    private static Dictionary<VideoType, DAO.Video_type> videoTypesDAO;
    /// <summary>
    /// Views added during the current four-hour block of the game day.
    /// </summary>
    private long num_views_last_three_hours;
    /// <summary>
    /// -1 means no block has been seen yet, so the first block change cannot trigger a reset.
    /// </summary>
    private int last_tree_hours_block = -1;

    /// <summary>
    /// Cap for Video_age. Subscriber views taper linearly to zero as the age nears it.
    /// </summary>
    protected const float default_video_life_time = 4f;
    /// <summary>
    /// Divisor applied to each weighted view count in CalculateVideoMoney.
    /// </summary>
    protected const float factor_video_life_time = 1000f;
    /// <summary>
    /// Per-clip time bases for the render and upload timers; both are scaled by 100 /
    /// Engine.seconds_per_day_default.
    /// </summary>
    protected const float time_render_per_clip = 0.5f;
    protected const float time_upload_per_clip = 0.1f;

    /// <summary>
    /// Countdown for the periodic save in UpdatePublishedState. Starting at 5, the first save
    /// happens on the seventh published tick and then every ninth tick.
    /// </summary>
    protected int timeSaveCount = 5;

    public abstract void SaveSpecific();
    public abstract void LoadSpecific();
    public abstract void generateBadInterestComment();
    public abstract void generateGoodInterestComment();
    public abstract void generateTooMuchVideosComment();
    public abstract void generateTrendingComments();
    public abstract void generateSpecificComments();
    /// <summary>
    /// Its result becomes trending in loadTrending.
    /// </summary>
    public abstract float loadSpecificTrending(float current_date);
    public abstract float GetModifyPercentTalent();
    public abstract void RetroAlimentarTrending();
    public abstract float CalculeTalentSubsModifier();
    public abstract float CalculeTalentLikeModifier();
    public abstract float getInterestSpecific();
    public abstract Sprite getItemIconSpecific();
    public abstract void loadTarget();
    public abstract void loadBaseTrending(float current_time);

    /// <summary>
    /// SaveSpecific and the collaborator id run on every call. For statuses None through Editing
    /// nothing else is written, and data.Save is not reached.
    /// </summary>
    public void Save() {
        SaveSpecific();
        if (collaborator != null) {
            data.Id_interviewed = collaborator.GetID();
        }

        // Relies on EState order; WaitingNeeds (12) and every later status are saved.
        if (status <= EState.Editing) return;

        if (views_graf == null) {
            data.Views_graf = "";
        } else {
            data.Views_graf = views_graf.ToString();
        }

        data.Status = (long)status;
        // Produces "views#subs", e.g. progress 12,30,5 and subs 1,2,0 give "12,30,5#1,2,0".
        StringBuilder sb = new StringBuilder();
        if (progress_values != null) {
            for (int i = 0; i < progress_values.Count; ++i) {
                if (i != 0) sb.Append(",");
                sb.Append(progress_values[i]);
            }
        }
        // The separator is always written, so two null lists give "#".
        sb.Append("#");
        if (progress_values_subs != null) {
            for (int i = 0; i < progress_values_subs.Count; ++i) {
                if (i != 0) sb.Append(",");
                sb.Append(progress_values_subs[i]);
            }
        }

        data.Progress_values = sb.ToString();
        data.Promo_factor = promote;

        data.Save();
    }

    /// <summary>
    /// Rebuilds runtime state from a stored record. LoadSpecific runs before the status is restored
    /// and before loadTrending, so subclass trending can use whatever it loaded.
    /// </summary>
    public void Load(DAO.Video _video, float current_date) {
        data = _video;
        channel = ChannelDAO.getChannel(data.Id_channel);
        channelType = (ChannelDAO.ChannelType)data.Channel_type;
        videoType = (VideoType)data.Video_type;
        vTypeDAO = GetVideoTypeDAO(videoType);
        videoComments = new VideoComments(data);

        if (data.Id_interviewed > 0) {
            collaborator = YoutuberDAO.GetYoutuberController(data.Id_interviewed);
        }

        // An empty string means no curve was saved; UpdatePublishedState builds a random one if
        // the video is published.
        if (data.Views_graf == "") {
            views_graf = null;
        } else {
            views_graf = JumpingSharkGrafData.Parse(data.Views_graf);
        }

        LoadSpecific();
        status = (EState)data.Status;
        loadTrending(current_date);
        loadAudience();

        // A stored 0 or 1 both restore promote to 1 and leave the video promotable; any other
        // value counts as an applied promotion.
        if (data.Promo_factor != 0 && data.Promo_factor != 1f) {
            promote = data.Promo_factor;
            isPromobable = false;
        } else {
            promote = 1;
        }

        progress_values = new List<int>();
        progress_values_subs = new List<int>();
        if (!string.IsNullOrEmpty(data.Progress_values)) {
            // "12,30#" splits into "12,30" and "", and the empty parts are skipped; a non-numeric
            // part makes int.Parse throw.
            string[] arrays = data.Progress_values.Split("#".ToCharArray());
            if (arrays.Length >= 1) {
                string[] pv = arrays[0].Split(",".ToCharArray());
                foreach (string value in pv) {
                    if (!string.IsNullOrEmpty(value)) {
                        progress_values.Add(int.Parse(value));
                    }
                }
            }
            if (arrays.Length >= 2) {
                string[] pv = arrays[1].Split(",".ToCharArray());
                foreach (string value in pv) {
                    if (!string.IsNullOrEmpty(value)) {
                        progress_values_subs.Add(int.Parse(value));
                    }
                }
            }
        }
        pc_data = TechnologyDAO.GetPCGroupOwned(data.Id_group_pc);
        youtuber = YoutuberDAO.GetYoutuber(data.Id_youtuber);
        // Left as five nulls until the upload finishes and fills them.
        target_calc = new TargetPublic[5];
        LoadNetworkCPM();
        videoComments.LoadComments();
    }

    /// <summary>
    /// The network and multiplier are reset first, so a channel with no network row drops back to a
    /// multiplier of 1.
    /// </summary>
    protected void LoadNetworkCPM() {
        network = null;
        network_cpm = 1f;
        var net_user = NetworkDAO.GetNetworkChannel(channel.Id);
        if (net_user != null) {
            network = NetworkDAO.GetNetwork(net_user.Id_network);
            network_cpm = network.Cpm;
        }
    }

    /// <summary>
    /// The null check covers the case where nothing has subscribed.
    /// </summary>
    public static void FireEvent_VideoStart() {
        if (event_VideoStart != null)
            event_VideoStart();
    }
    public static void FireEvent_VideoNextStep() {
        if (event_VideoNextStep != null)
            event_VideoNextStep();
    }

    /// <summary>
    /// Prepares a fresh record: all counters and scores are zeroed, and the equipment levels given
    /// here are stored for the bonus methods. Energy_points holds raw energy points until
    /// finishPublish turns it into a percentage.
    /// </summary>
    public void CreateVideo(float like_external, int id_group_pc, int cam_res, int mic_fil, int mic_rec, int croma) {
        data.Id_savegame = Game.instance.GetEngine().savegameData.Id;
        data.Views = 0;
        data.Subscribers = 0;
        data.Likes = 0;
        data.Dislikes = 0;
        data.Money = 0f;
        data.Money_crowdfunding = 0f;
        data.Publish_asap = 0;
        data.Score_script = 0f;
        data.Score_acting = 0f;
        data.Score_audio = 0f;
        data.Score_video = 0f;
        data.Score_edition = 0f;
        data.Render_time = 0f;
        data.Upload_time = 0f;
        data.Id_group_pc = id_group_pc;
        channel = ChannelDAO.getChannel(data.Id_channel);
        data.Channel_type = (long)channelType;
        data.Video_type = (long)videoType;
        data.Like_ratio_external_factor = like_external;
        data.Cam_resolution = cam_res;
        data.Mic_filter = mic_fil;
        data.Mic_recording = mic_rec;
        data.Croma = croma;

        pc_data = TechnologyDAO.GetPCGroupOwned(data.Id_group_pc);
        youtuber = YoutuberDAO.GetYoutuber(data.Id_youtuber);

        // Raised before target_calc and the energy and render values below are set, so listeners
        // see only the fields filled above.
        FireEvent_VideoStart();

        target_calc = new TargetPublic[5];
        // Uses the player's youtuber controller found through PlayerManager, not the youtuber
        // record loaded above.
        data.Energy_points = GetCurrentEnergyYoutuber(PlayerManager.youtuber);

        data.Render_points = pc_data;

        LoadNetworkCPM();
    }

    /// <summary>
    /// Levels below 1 are raised to 1 before the cast.
    /// </summary>
    public static long getAnyYoutuberChannelLevel(Youtuber _you) {
        return (int)Mathf.Max(1f, _you.Main_level);
    }

    public long getYoutuberChannelLevel() {
        return (int)Mathf.Max(1f, youtuber.Main_level);
    }
    public virtual int getChannelSpecificFilter() { return 0; }

    public static int GetMaxClipsMyChannel() {
        var channel_level = Engine.Get().youtuber.mainLevel;
        return GetMaxClips(channel_level);
    }
    /// <summary>
    /// level / 2 + 2 with integer division, clamped to 2..12: level 1 gives 2, level 7 gives 5,
    /// level 20 and above gives 12.
    /// </summary>
    public static int GetMaxClips(int channel_level) {
        int max_clips = (channel_level / 2) + 2;
        max_clips = Mathf.Clamp(max_clips, 2, 12);
        return max_clips;
    }
    /// <summary>
    /// Same formula, using this video's youtuber level.
    /// </summary>
    public int GetMaxClips() {
        int max_clips = (int)getYoutuberChannelLevel() / 2 + 2;
        max_clips = Mathf.Clamp(max_clips, 2, 12);
        return max_clips;
    }

    public int GetResolutionCost(int level) {
        if (level < 0) return 0;
        // Quadratic cost, e.g. level 3 costs 9; negative levels cost 0.
        return level * level;
    }
    /// <summary>
    /// Every bonus method below clamps max clips to 1..7. Here (level - 1) × clips / 2 with integer
    /// division: level 3 with 5 clips gives 5, and level 0 gives -5 / 2 = -2.
    /// </summary>
    public int GetResolutionBonus(int level) {
        if (level < 0) return 0;
        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        return (level - 1) * max_clips / 2;
    }

    /// <summary>
    /// Like the resolution bonus but divided by 3: level 4 with 6 clips gives 6.
    /// </summary>
    public int GetMicFilterBonus(int level) {
        if (level < 0) return 0;
        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        return (level - 1) * max_clips / 3;
    }

    /// <summary>
    /// Table lookup by croma level, so levels must stay between 1 and 5 for the six-entry table; 0
    /// or less returns 0. Level 3 with 5 clips gives 2 × 5 = 10.
    /// </summary>
    public int GetCromaScriptBonus(int level) {
        if (level <= 0) return 0;
        int[] bonusByLevel = new int[] { 0, 1, 2, 2, 3, 3 };
        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        return bonusByLevel[level] * max_clips;
    }

    /// <summary>
    /// Same shape as the script bonus with its own table: level 2 with 5 clips gives 1 × 5 = 5.
    /// </summary>
    public int GetCromaActingBonus(int level) {
        if (level <= 0) return 0;
        int[] bonusByLevel = new int[] { 1, 2, 1, 3, 2, 3 };
        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        return bonusByLevel[level] * max_clips;
    }

    public int GetMicDirectionBonus(int level) {
        if (level < 0) return 0;
        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        // An exact match with the type's Best_sound_set gives 1, a level one step away gives 0,
        // and two steps away gives -1. With 6 clips that is +3, 0 or -3 points.
        int diff = 1 - Mathf.Abs((int)vTypeDAO.Best_sound_set - level);
        if (videoType == VideoType.Vlog) diff = 0;  //En el vlog no se notan estos cambios

        return diff * max_clips / 2;
    }

    public static float getMaxEnergyPoints(float current_channel_level) {
        // floor(10 × (level / 2)^0.7): level 10 gives floor(30.85) = 30 and level 1 gives 6. The
        // cap of 100 is reached near level 54.
        float max_energy = Mathf.Floor(10f * Mathf.Pow((current_channel_level * 0.5f), 0.7f));

        if (max_energy > 100) max_energy = 100;
        return max_energy;
    }

    public static long GetCurrentEnergyYoutuber(YoutuberController ytb) {
        // Energy and hunger are averaged and passed as a 0..1 fraction.
        float ener_per = (ytb.energy + ytb.hunger) / 2;

        var final_energy = getEnergyPoints(ytb.mainLevel, ener_per / 100);

        return final_energy;
    }

    /// <summary>
    /// The first argument is passed to getMaxEnergyPoints as a level. The result goes from 2 at 0%
    /// to the maximum at 90% or more, e.g. max 30 at 45% gives Lerp(2, 30, 0.5) = 16.
    /// </summary>
    public static long getEnergyPoints(float current_energy, float percent) {
        float max_energy = getMaxEnergyPoints(current_energy);
        float min_energy = 2f;
        float max_percent = 0.9f;
        float min_percent = 0;
        if (percent > max_percent) percent = max_percent;

        return (long)Mathf.Lerp(min_energy, max_energy, (percent - min_percent) / (max_percent - min_percent));
    }

    /// <summary>
    /// When a VideoEnd story matches this video, the commissioned-content moral value is returned.
    /// Otherwise the free-video value is returned, positive when interest reaches high_value and
    /// negated below it.
    /// </summary>
    private long ContentMod(int interest, long low_value, long high_value) {
        if (Engine.Get().storyFactory.CheckSomeStories(Story.StoryEvent.VideoEnd, this)) {
            var _value = MoralSystemDAO.GetMoralAction(MoralSystemDAO.Type.content, MoralSystemDAO.Action.encargo, channel.Subscribers);
            return _value.Add;
        } else {
            Debug.Log("Video Libre!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!+  INTERES:" + interest + " high value=" + high_value);
            var _value = MoralSystemDAO.GetMoralAction(MoralSystemDAO.Type.content, MoralSystemDAO.Action.video, channel.Subscribers);
            if (interest >= high_value) {
                return _value.Add;
            } else {
                return -_value.Add;
            }
        }
    }

    /// <summary>
    /// Pushes this video's interest, computed by getVideoTreding, to the channel along with a
    /// Video_needed of 100.
    /// </summary>
    public void readyToPublish() {
        int trending = getVideoTreding();

        channel = ChannelDAO.getChannel(data.Id_channel);

        channel.Video_needed = 100f;
        channel.Trending = trending;
        channel.Save();
    }
    /// <summary>
    /// Advances the state machine. Vlog and Interview go None → Recording → Thinking → Editing;
    /// Concert goes None → Thinking → Editing; other types go None → Thinking → Recording →
    /// Editing. Then Editing → Pending, Uploading → Comments → Published, and Ended → Reward →
    /// Finish. Pending, Rendering and Published are left for finishPublish and the update methods
    /// to move.
    /// </summary>
    public void NextStep() {
        var y = YoutuberDAO.GetYoutuberController(data.Id_youtuber);
        // With no youtuber controller nothing changes and no event fires.
        if (y == null) return;
        if (status == EState.None) {
            if (videoType == VideoType.Vlog || videoType == VideoType.Interview) {
                status = EState.Recording;
            } else {
                status = EState.Thinking;
            }
        } else if (status == EState.WaitingNeeds) {
            status = EState.Thinking;
        } else if (status == EState.Thinking) {
            if (videoType == VideoType.Vlog || videoType == VideoType.Interview || videoType == VideoType.Concert) {
                status = EState.Editing;
            } else {
                status = EState.Recording;
            }
        } else if (status == EState.Recording) {
            if (videoType == VideoType.Vlog || videoType == VideoType.Interview) {
                status = EState.Thinking;
            } else {
                status = EState.Editing;
            }
        } else if (status == EState.Editing) {
            status = EState.Pending;
        } else if (status == EState.Uploading) {
            status = EState.Comments;
        } else if (status == EState.Comments) {
            status = EState.Published;
        } else if (status == EState.Ended) {
            status = EState.Reward;
        } else if (status == EState.Reward) {
            status = EState.Finish;
        }

        // The side effects key on the resulting status, so a call that leaves the status
        // unchanged, such as one made while Pending, runs that status's block again.
        if (status == EState.Recording) {
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Bombillas);
        } else if (status == EState.Pending) {
            // An automatic video gets an AutomaticVideoCreator; when it belongs to someone other
            // than the player, the collaborator post-tutorial also starts.
            if (data.Automatic > 0) {
                if (Engine.Get().youtuber.GetID() != data.Id_youtuber) {
                    //Caso de colaboracion o protagonista automatizados
                    new AutomaticVideoCreator(this);
                    Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.ColaboradorVideoEnd);
                } else {
                    new AutomaticVideoCreator(this);
                }
            }

            startPublish(Game.instance.GetEngine().current_day);
            y.AddVideoSkills(this);

            if (data != null) {
                // Links the TComputer whose group matches the chosen PC group; initHealthStatus is
                // called on the result with no null check, so such a computer must exist.
                relatedComputer = (TComputer)Game.instance.tObjects.Find((TObject o) => {
                    return (o is TComputer) && o.GetGroup() == data.Id_group_pc;
                });
                relatedComputer.initHealthStatus();
            }
            // Clears the phase timers that UpdateRenderingState and UpdateUploadingState add to.
            data.Rendered_time = 0;
            data.Uploaded_time = 0;
            setVideoCompanyRewards();
        } else if (status == EState.Comments) {
            // Reached after the upload, so the computer's health is stored once the
            // post-production phase ends.
            if (relatedComputer != null) {
                relatedComputer.saveNewHealthStatus(true);
            }

            Engine.Get().storyFactory.CheckStories(Story.StoryEvent.VideoEnd, this);
        } else if (status == EState.Published) {
            Statistics.UpdateStats("NumVideos", 1);
            Logros.Unlock(Logros.LogroID.ACH_VIDEO);
            if (videoType == VideoType.Live_GamingWFriends || videoType == VideoType.Duet) {
                Logros.Unlock(Logros.LogroID.ACH_COLAB);
            }
        } else if (status == EState.Reward) {
            // With a player object present, the reward is applied in the XP effect's completion
            // callback; otherwise it is applied at once. The effect's position comes from
            // player[0].
            PlayerStateManager p = Game.instance.GetPlayerFromId(data.Id_youtuber, false);
            if (p != null) {
                UISpawner.StartExpFX(Game.instance.player[0].GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, () => {
                    RewardAndEndUploading();
                }, YoutubersEnums.FXType.xp, null);
                var tuto_box = UIController.instance.uiGame.uiBoxVideos.FindBoxVideo(data.Id);
                if (tuto_box != null) {
                    UISpawner.StartGUIExpFX(tuto_box.finishedMoney.gameObject, UIController.instance.uiGame.uiMoneyBox, YoutubersEnums.FXType.money, null);
                    UISpawner.StartGUIExpFX(tuto_box.finishedViews.gameObject, UIController.instance.uiGame.uiRec.views.gameObject, YoutubersEnums.FXType.views, null);
                    UISpawner.StartGUIExpFX(tuto_box.finishedSubs.gameObject, UIController.instance.uiGame.uiRec.subscribers.gameObject, YoutubersEnums.FXType.subs, null);
                }
            } else {
                RewardAndEndUploading();
            }
        } else if (status == EState.Finish) {
            // Save also ends in data.Save after it has serialized the curve and progress lists.
            data.Save();
            Save();
        }
        FireEvent_VideoNextStep();
    }

    protected virtual void setVideoCompanyRewards() {

    }
    /// <summary>
    /// Pays out a finished video and moves Reward to Finish through the NextStep call at the end,
    /// so it expects to run while the status is Reward.
    /// </summary>
    public void RewardAndEndUploading() {
        //El video estaba publicado pero la escena paro durante un loading,
        if (Game.instance == null || Game.instance.loading) return;

        YoutuberController y = YoutuberDAO.GetYoutuberController(data.Id_youtuber);
        if (y == null) return;
        int num_strikes = ChannelDAO.GetStrikedVideos(data.Id_channel).Count;

        // Any strike on the channel wipes ad money, but crowdfunding is still paid.
        if (num_strikes > 0) data.Money = 0;
        Engine.Get().AddMoney((int)(data.Money + data.Money_crowdfunding));
        Engine.Get().lifeObjectives.SetValueObjective("obj_caja", data.Money);
        // Subscriber counts that would push the channel below zero, that exceed the views, or that
        // pass 100 million are dropped to 0 before they are added to the channel.
        if (data.Subscribers < -channel.Subscribers)
            data.Subscribers = 0;
        if (data.Subscribers > data.Views  || data.Subscribers>100000000) {
            data.Subscribers = 0;
        }

        ChannelDAO.IncreaseChannelViews(channel, data.Views);
        ChannelDAO.IncreaseChannelSubscribers(channel, data.Subscribers);
        ChannelDAO.checkChannelScores(channel);
        // Video XP is granted only until the MaxHome progress element is reached.
        if (!Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.MaxHome)) {
            y.AddVideoExp(this);
        }
        NetworkDAO.UpdateNetworkMemberStats(data.Id_channel, data.Views, data.Subscribers, data.Money);
        Game.instance.GetEngine().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.FinVideo, this, false);
        NextStep();
    }

    /// <summary>
    /// (100 - 0.00009 × skill³) clamped to 10..100, as a fraction: skill 50 gives 0.8875, and skill
    /// 100 or more gives the floor of 0.1.
    /// </summary>
    protected float getSkillIncrementFactor(float skill) {
        float f = 100 - 0.00009f * Mathf.Pow(skill, 3);
        f = Mathf.Clamp(f, 10, 100) / 100f;
        return f;
    }

    /// <summary>
    /// Calls GetBestSkillScore for levels 1 to 19 and discards the results.
    /// </summary>
    public static void testSkills() {
        for (int i = 1; i < 20; i++) {
            int max_clips = VideoMaker.GetMaxClips(i);
            max_clips = Mathf.Clamp(max_clips, 1, 7);
            CardsDAO.GetBestSkillScore(i, max_clips);
        }
    }
    /// <summary>
    /// Growth = skill factor × score share of the best possible score × interest / 100 × adjust ×
    /// 2. Factor 0.8875, score 50 of 100, interest 60 and adjust 1 give 0.5325.
    /// </summary>
    public float getSkillIncrement(float skill_value, float youtuber_skill, float interest, float adjust) {
        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        int channel_level = (int)getYoutuberChannelLevel();
        float max_points = CardsDAO.GetBestSkillScore(channel_level, max_clips);
        return getSkillIncrementFactor(youtuber_skill) * (skill_value / max_points) * (interest / 100f) * adjust * 2f;
    }
    
    /// <summary>
    /// Each of the five increments subtracts the equipment bonus calculateEditionScore started
    /// from, so only card points count, and weighs the attribute by its own adjust value.
    /// </summary>
    public float getSkillIncrementScripting() {
        float v = data.Score_script - GetCromaScriptBonus((int)data.Croma);
        return getSkillIncrement(v, youtuber.Scripting, data.Interest, 0.9f);
    }
    public float getSkillIncrementActing() {
        float v = data.Score_acting - GetCromaActingBonus((int)data.Croma);
        return getSkillIncrement(v, youtuber.Acting, data.Interest, 1f);
    }
    public float getSkillIncrementEditing() {
        return getSkillIncrement(data.Score_edition, youtuber.Editing, data.Interest, 0.5f);
    }
    public float getSkillIncrementSound() {
        // Both microphone bonuses are taken off before the sound growth.
        float v = data.Score_audio - (GetMicFilterBonus((int)data.Mic_filter) + GetMicDirectionBonus((int)data.Mic_recording));

        return getSkillIncrement(v, youtuber.Sound, data.Interest, 1.5f);
    }
    public float getSkillIncrementEffects() {
        float v = data.Score_video - GetResolutionBonus((int)data.Cam_resolution);
        return getSkillIncrement(v, youtuber.Effects, data.Interest, 1.5f);
    }

    public void ResetClips() {
        clips.Clear();
        scores.Clear();
    }

    public void addClip(ClipData card) {
        clips.Add(card);
    }

    /// <summary>
    /// Skill ids 1 to 5 map to script, acting, video, audio and edition; any other id adds nothing.
    /// </summary>
    protected void AddCardPoints(long skill, long points) {
        if (skill == 1) {
            data.Score_script += points;
        } else if (skill == 2) {
            data.Score_acting += points;
        } else if (skill == 3) {
            data.Score_video += points;
        } else if (skill == 4) {
            data.Score_audio += points;
        } else if (skill == 5) {
            data.Score_edition += points;
        }
    }

    /// <summary>
    /// Scores the clip data first, then labels the ClipMakers with the same adjacency rules: the
    /// first clip gets starting labels, each clip gets combination labels with its successor, and
    /// the last gets ending labels. A single clip gets both starting and ending labels.
    /// </summary>
    public void setEditionScore(List<ClipMaker> clips, List<DAO.Video_editor_effects> effects) {
        List<ClipData> list = new List<ClipData>();
        foreach (var c in clips) {
            list.Add(c.data);
        }
        calculateEditionScore(list, effects);
        for (int i = 0; i < clips.Count; ++i) {
            if (i == 0) {
                clips[i].applyStartingLabels();
            }
            if (clips.Count > (i + 1)) {
                clips[i].applyCombinationLabels(clips[i + 1]);
            } else {
                clips[i].applyEndingLabels();
            }
        }
    }

    public void calculateEditionScore(List<ClipData> clips, List<DAO.Video_editor_effects> effects) {
        int puzzle_points = 0;

        render_points_used = 0;

        data.Score_acting = GetCromaActingBonus((int)data.Croma);
        data.Score_audio = GetMicFilterBonus((int)data.Mic_filter) + GetMicDirectionBonus((int)data.Mic_recording);
        data.Score_edition = 0;
        data.Score_script = GetCromaScriptBonus((int)data.Croma);
        data.Score_video = GetResolutionBonus((int)data.Cam_resolution);

        data.Copyright = 0;

        for (int i = 0; i < clips.Count; ++i) {
            if (i == 0) {
                puzzle_points += clips[i].getStartingClipPoints();
            }
            if (clips.Count > (i + 1)) {
                puzzle_points += clips[i].getCombinationPoints(clips[i + 1]);
            } else {
                puzzle_points += clips[i].getEndingClipPoints();
            }

            AddCardPoints(clips[i].card.Skill, clips[i].Skill_points);
            AddCardPoints(clips[i].card.Skill2, clips[i].Skill2_points);
            data.Copyright += clips[i].card.Copyright;
        }

        int render_points = 0;
        for (int i = 0; i < effects.Count; ++i) {
            render_points += (int)effects[i].Render_points;
            render_points_used += (int)effects[i].Render_points;
            AddCardPoints(effects[i].Skill, effects[i].Improvement);
        }
        // A negative puzzle total counts as 0.
        if (puzzle_points < 0) {
            puzzle_points = 0;
        }

        // Guards the division below.
        if (pc_data < 1L) pc_data = 1;

        // Clips × (0.5 + effect render points / 25) / PC value, scaled to days: 4 clips with 50
        // render points on a PC value of 2 give 4 × 2.5 / 2 = 5 before the scale.
        data.Render_time = (clips.Count * ((time_render_per_clip) + (render_points / 25f))) / pc_data * (100 / Engine.seconds_per_day_default);
        // Upload time is divided by the internet speed of the current house.
        data.Upload_time = (clips.Count * time_upload_per_clip) * (100 / Engine.seconds_per_day_default) / HouseData.internet[Game.instance.GetEngine().current_house];

        Videos all_videos = new Videos();
        all_videos.GetAll();
        // When the saved video table is empty, both timers are cut to 20%.
        if (all_videos.Count == 0) {
            data.Render_time *= 0.2f;
            data.Upload_time *= 0.2f;
        }
        data.Video_effects = 0;
        data.Audio_effects = 0;
        data.Num_clips = clips.Count;
        data.Puntos_puzzle_edicion = puzzle_points;
        data.Score_edition += puzzle_points;
        // Equipment bonuses such as resolution level 0 can be negative, so each raw score is
        // floored at 0 before weighting.
        if(data.Score_script < 0) {
            data.Score_script = 0;
        }
        if(data.Score_acting < 0) {
            data.Score_acting = 0;
        }
        if(data.Score_video < 0) {
            data.Score_video = 0;
        }
        if(data.Score_audio < 0) {
            data.Score_audio = 0;
        }
        if(data.Score_edition < 0) {
            data.Score_edition = 0;
        }
        // The totals weigh each raw score by the matching skill of the player-side youtuber
        // controller.
        float Score_script = data.Score_script * PlayerManager.youtuber.scripting;
        float Score_acting = data.Score_acting * PlayerManager.youtuber.acting;
        float Score_video = data.Score_video * PlayerManager.youtuber.effects;
        float Score_audio = data.Score_audio * PlayerManager.youtuber.sound;
        float Score_edition = data.Score_edition * PlayerManager.youtuber.editing;
        data.Total_score_contents = (Score_acting + Score_script);
        data.Total_score_quality = (Score_video + Score_audio);
        data.Total_score_edition = Score_edition;
        data.Absolute_score = getAbsoluteScore(data);

        // Music videos also check their licences once the score is known.
        if(Engine.GetChannelType() == ChannelDAO.ChannelType.Music && this is VideoMakerMusic) {
            ((VideoMakerMusic)this).checkLicenceEnded();
        }
    }

    /// <summary>
    /// Weights contents 40%, edition 30% and quality 30%: contents 100, edit 50 and quality 80 give
    /// 40 + 15 + 24 = 79.
    /// </summary>
    public static float getAbsoluteScore(float _Score_script, float _Score_acting, float _Score_video, float _Score_audio, float _Score_edition, YoutuberController youtuber) {
        float Score_script = _Score_script * youtuber.scripting;
        float Score_acting = _Score_acting * youtuber.acting;
        float Score_video = _Score_video * youtuber.effects;
        float Score_audio = _Score_audio * youtuber.sound;
        float Score_edition = _Score_edition * youtuber.editing;
        float TotalContentsScore = (Score_acting + Score_script);
        float TotalQualityScore = (Score_video + Score_audio);
        float TotalEditScore = Score_edition;
        return (TotalContentsScore * 0.4f + TotalEditScore * 0.3f + TotalQualityScore * 0.3f);
    }

    /// <summary>
    /// Uses the skill-weighted totals already stored on the record.
    /// </summary>
    public static float getAbsoluteScore(DAO.Video video) {
        return (video.Total_score_contents * 0.4f + video.Total_score_edition * 0.3f + video.Total_score_quality * 0.3f);
    }

    /// <summary>
    /// Each raw score is divided by its attribute maximum and clamped to 0..1, then the five are
    /// averaged; scores of 1, 0.5, 0.5, 1 and 0.5 of their maxima give 0.7.
    /// </summary>
    public float getPercentualScore() {
        long max_points = getMaxPoints();
        float scripting = Mathf.Clamp01(data.Score_script / getMaxPointsAttribute(max_points, VideoAttribute.Script));
        float acting = Mathf.Clamp01(data.Score_acting / getMaxPointsAttribute(max_points, VideoAttribute.Acting));
        float audio = Mathf.Clamp01(data.Score_audio / getMaxPointsAttribute(max_points, VideoAttribute.Audio));
        float video = Mathf.Clamp01(data.Score_video / getMaxPointsAttribute(max_points, VideoAttribute.Video));
        float editing = Mathf.Clamp01(data.Score_edition / getMaxPointsAttribute(max_points, VideoAttribute.Edition));
        return Mathf.Clamp01(((scripting + acting + audio + video + editing) / 5f));
    }

    public long getMaxPoints() {
        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        int channel_level = (int)getYoutuberChannelLevel();
        long skill_test = CardsDAO.GetBestSkillScore(channel_level, max_clips);
        // A zero best score becomes 1 so callers can divide by it.
        if (skill_test == 0) skill_test = 1;
        return skill_test;
    }

    /// <summary>
    /// Returns 0 when the video type is missing and 1 when the type's factor is 0.
    /// </summary>
    public long getMaxPointsAttribute(long max_points, VideoAttribute attr) {
        if (vTypeDAO == null) return 0;

        long factor = 0;
        if (attr == VideoAttribute.Script) {
            factor = vTypeDAO.Script;
        } else if (attr == VideoAttribute.Acting) {
            factor = vTypeDAO.Acting;
        } else if (attr == VideoAttribute.Audio) {
            factor = vTypeDAO.Audio;
        } else if (attr == VideoAttribute.Video) {
            factor = vTypeDAO.Video;
        } else if (attr == VideoAttribute.Edition) {
            factor = 80;
        }
        if (factor == 0) return 1;
        // 2 × max × factor × 1.5 / 100, so factor 40 with max 100 gives 120. Edition always uses
        // factor 80, i.e. 2.4 × max.
        max_points = (long)((2 * max_points * factor * 1.5f) / 100f);
        if (max_points < 1) max_points = 1;
        return max_points;
    }

    /// <summary>
    /// Sets promote from a score-based range: type 1 is 20–40%, type 2 is 40–60% and any other type
    /// 10–20%. Type 1 at a percentual score of 0.5 gives 1.3.
    /// </summary>
    public void setPromoPercent(int promotype, int price) {

        int percent_promo_min = 10;
        int percent_promo_max = 20;
        if (promotype == 1) { percent_promo_min = 20; percent_promo_max = 40; }
        if (promotype == 2) { percent_promo_min = 40; percent_promo_max = 60; }
        float promote_percentage = Mathf.Lerp(1 + percent_promo_min / 100f, 1 + percent_promo_max / 100f, PercentualScore);

        // The no-argument channel lookup is used here, and the local hides the channel field.
        Channel channel = ChannelDAO.getChannel();
        float mod_desire = 100f;
        // PublicationDesire above 66 uses the high value (100 if unset), above 33 the medium value
        // (50 if unset), otherwise the low value (10 if unset). With the fallbacks, 1.3 × 0.5
        // gives 0.65.
        if (channel.PublicationDesire > 33) {
            if (channel.PublicationDesire > 66) {
                mod_desire = DAOExcel.Game_balance.socialmedia_publish_promo_high == null ? 100: DAO.DAOExcel.Game_balance.socialmedia_publish_promo_high.Value;
            } else {
                mod_desire = DAOExcel.Game_balance.socialmedia_publish_promo_medium == null ? 50:  DAO.DAOExcel.Game_balance.socialmedia_publish_promo_medium.Value;
            }
        } else {
            mod_desire = DAOExcel.Game_balance.socialmedia_publish_promo_low == null ? 10: DAO.DAOExcel.Game_balance.socialmedia_publish_promo_low.Value;
        }
        promote_percentage *= mod_desire / 100f;
        data.Money_spent += price;

        promote = promote_percentage;
        isPromobable = false;
        // Save writes the new promote and spent money only once the video is past Editing.
        Save();
    }

    public float getInterest() {
        float split;

        // The subclass interest is clamped to 0..100 and stored as Trending_video_type, then
        // blended 3:1 with channel status: 80 and 40 give (240 + 40) / 4 = 70.
        split = getInterestSpecific();
        split = Mathf.Clamp(split, 0f, 100f);
        data.Trending_video_type = split;
        split = (split * 3f + channel.Status) / 4f;
        split = Mathf.Clamp(split, 0f, 100f);

        return split;
    }

    /// <summary>
    /// Returns 0 unless the type is a collaboration type and a collaborator is set.
    /// </summary>
    public float getFriendInterest() {
        if (!IsWithFriend())
            return 0f;

        if (vTypeDAO.Channel_type != -1) {
            int collabRanking = YoutuberDAO.GetRanking(collaborator.data);
            int collabedRanking = YoutuberDAO.GetRanking(youtuber);

            // A rank of 0 counts as 100.
            if (collabRanking == 0)
                collabRanking = 100;

            // The difference (own rank number minus collaborator's) is clamped to -5..10 and times
            // 5, so it ranges from -25 to 50. Only a positive result is kept on this path.
            int rankingDif = collabedRanking - collabRanking;
            float interest = Mathf.Clamp(rankingDif, -5, 10) * 5f;
            if(interest > 0) {
                var max_videos = vTypeDAO.Max_videos_per_item;
                int numVideos = ChannelDAO.GetNumberVideosDone(data.Id_channel, (int)data.Extra_id, videoType);
                // Repeated collaborations fade: below the type's video limit the multiplier falls
                // from 1 to 0.7, and past it from 0.35 to 0.1 over two extra videos. Ranks 8 and 3
                // give 25, and 2 of 4 videos gives × 0.85 = 21.25.
                if (max_videos > numVideos) {
                    interest *= Mathf.Lerp(1f, 0.7f, (numVideos) / (float)max_videos);
                } else {
                    interest *= Mathf.Lerp(0.35f, time_upload_per_clip, (numVideos - max_videos) / 2f);
                }
            } else {
                interest = 0;
            }
            return interest;
        } else {
            float interest = 0;

            // For types with no channel, a company collaborator gives half its company's
            // popularity, and a professional gets the rank formula without the positive-only rule.
            // Anyone else gives 0 and sets Starting_trending_2 to 20.
            if(collaborator.data.Is_professional == (long)Youtuber.YoutuberProfessionalType.Empresas) {
                DAO.Company_data company = CompanyDAO.GetCompanyByRepresentant(collaborator.data.Id);
                if(company != null) {
                    interest = company.Popularity / 2;
                }
            } else if(collaborator.data.Is_professional == (long)Youtuber.YoutuberProfessionalType.Profesional) {
                int collabRanking = YoutuberDAO.GetRanking(collaborator.data);
                int collabedRanking = YoutuberDAO.GetRanking(youtuber);

                if(collabRanking == 0)
                    collabRanking = 100;

                int rankingDif = collabedRanking - collabRanking;
                interest = Mathf.Clamp(rankingDif, -5, 10) * 5f;
            } else {
                data.Starting_trending_2 = 20;
            }
            return interest;
        }
    }

    /// <summary>
    /// Interest = channel-adjusted type interest + collaborator interest + the channel buff while
    /// it lasts, then scaled by the average of the two starting trendings. A total of 70 with
    /// trendings 60 and 80 gives 49.
    /// </summary>
    public int getVideoTreding() {
        var low_value = DAO.DAOExcel.Game_balance.moral_trendeing_low_value.Value;
        var high_value = DAO.DAOExcel.Game_balance.moral_trendeing_high_value.Value;

        // Runs first so the starting trendings are current; getFriendInterest may still overwrite
        // Starting_trending_2 before it is read below.
        loadBaseTrending(Game.instance.GetEngine().current_day);
        float value_game_interest = getInterest();
        float freind_interest = getFriendInterest();
        data.Colab_interest = (int)freind_interest;
        float buf_mod = 0;
        Channel j = ChannelDAO.getChannel();
        if (j.Bufduration > 0) {
            buf_mod = j.Bufmodificator;
        }

        float interest_video = value_game_interest + freind_interest + buf_mod;
        // The three comment hooks key on different sums: the too-many comment on type interest
        // alone (never for Music_Lessons), and the bad and good comments on the full total against
        // the balance thresholds.
        if (videoType != VideoType.Music_Lessons && value_game_interest < low_value)
            generateTooMuchVideosComment();
        var average_level_interest = ((data.Starting_trending_1 + data.Starting_trending_2) / 2f);
        data.Interest = interest_video * (average_level_interest / 100f);
        data.Bufmodificator = buf_mod;
        if (data.Interest < 0) {
            data.Interest = 0;
        }
        if (interest_video < low_value) {
            generateBadInterestComment();
        }

        // Music_Lessons skips the trending scale and the floor at 0.
        if(videoType == VideoType.Music_Lessons) {
            data.Interest = interest_video;
        }

        if (interest_video > high_value) {
            generateGoodInterestComment();
        }
        return (int)data.Interest;
    }

    /// <summary>
    /// Records the best absolute score on the channel.
    /// </summary>
    public void startPublish(float current_time) {
        status = EState.Pending;
        channel.Record_creativity = (long)Mathf.Max(data.Absolute_score, channel.Record_creativity);
        Engine.Get().storyFactory.CheckCreateStories(Story.StoryEvent.VideoPublish);
    }

    /// <summary>
    /// Starts rendering. Energy_points is turned from raw points into a percentage of the level's
    /// maximum, e.g. 15 of 30 becomes 50; the maximum is at least 6 because levels are at least 1.
    /// </summary>
    public virtual void finishPublish(float current_time) {
        data.Start_phase_time = current_time;
        float max_energy = getMaxEnergyPoints(getYoutuberChannelLevel());
        float factor_reduction = data.Energy_points / max_energy;
        data.Energy_points = (long)(factor_reduction * 100f);
        status = EState.Rendering;

        Game.instance.GetEngine().lifeObjectives.CheckObjective("obj_videos");
        float TrendingType = 1f;
        if(data != null) {
            TrendingType = data.Trending_video_type / 100f;
        }

        // The moral update is weighted by the type interest as a fraction.
        ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.video, TrendingType);
        Save();
    }

    /// <summary>
    /// Only Rendering, Uploading and Published advance with time; other statuses do nothing here.
    /// </summary>
    public void UpdateCurrentState(float current_time, float delta_time) {
        if (status == EState.Rendering) {
            UpdateRenderingState(current_time, delta_time);
        } else if (status == EState.Uploading) {
            UpdateUploadingState(current_time, delta_time);
        } else if (status == EState.Published) {
            UpdatePublishedState(current_time, delta_time);
        }
    }

    protected void UpdateRenderingState(float current_time, float delta_time) {
        // While running, a linked computer with health below 0.0001 blocks the whole tick.
        // Otherwise its health moves by the engine delta times its rate, clamped to -0.01..100.
        // When the game is paused this block is skipped but render time still accrues.
        if (Engine.Get()!=null && !Engine.Get().game_paused) {
            if (relatedComputer != null) {
                int pc = relatedComputer.GetUniqueID();
                if(Game.instance.GetEngine().techHealth.objects[pc] < 0.0001f) {
                    //Comprueba si el pc esta roto, para ver si puede renderizar
                    return;
                }

                float new_health = Game.instance.GetEngine().techHealth.objects[pc];
                new_health += Game.instance.GetEngine().delta_time * relatedComputer.GetComputerHealthRate();
                new_health = Mathf.Clamp(new_health, -0.01f, 100);
                Game.instance.GetEngine().techHealth.objects[pc] = new_health;
            }
        }

        data.Rendered_time += delta_time;
        // Once the render time is reached the upload starts, with a fresh phase start time.
        if (data.Rendered_time >= data.Render_time) {
            status = EState.Uploading;
            Debug.Log("cambiando status:" + status);
            data.Start_phase_time = current_time;
            Save();
        }
    }
    protected void loadAudience() {
        // Potential audience of the channel's language minus one per 10,000 subscribers, at least
        // 50: 300 with 1,000,000 subscribers gives 200.
        default_audience = MarketData.PotentialAudience[(int)channel.Language] - channel.Subscribers / 10000f;
        if (default_audience < 50) default_audience = 50;
    }

    /// <summary>
    /// Same broken-computer and health logic as rendering, with a key check before the health
    /// lookup. When the upload completes, the video's published stats are initialised.
    /// </summary>
    protected void UpdateUploadingState(float current_time, float delta_time) {
        if (data == null) return;

        if (relatedComputer != null && !Engine.Get().game_paused) {
            int pc = relatedComputer.GetUniqueID();
            if (!Engine.Get().techHealth.objects.ContainsKey(pc) || Engine.Get().techHealth.objects[pc] < 0.0001f) {
                //Comprueba si el pc esta roto, para ver si puede renderizar
                return;
            }
            float new_health = Engine.Get().techHealth.objects[pc];
            new_health += Engine.Get().delta_time * relatedComputer.GetComputerHealthRate();
            new_health = Mathf.Clamp(new_health, -0.01f, 100);
            Engine.Get().techHealth.objects[pc] = new_health;
        }

        data.Uploaded_time += delta_time;

        // Resets counters, dates the publication and refreshes trending before computing audience
        // fit, like ratio and the view curve.
        if (data.Uploaded_time >= data.Upload_time) {
            channel = ChannelDAO.getChannel(data.Id_channel);
            if (channel == null) return;
            loadAudience();

            progress_values = new List<int>();
            progress_values_subs = new List<int>();
            data.Video_age = 0;
            data.Subscribers = 0;
            data.Views = 0;
            data.Subscribers_views = 0f;
            data.Virality = 0f;

            data.Publish_date = Engine.Get().current_day;
            data.Save();
            loadBaseTrending(current_time);

            data.Target_adequation = 0f;
            for (int i = 0; i < 5; ++i) {
                // For each segment, closeness (1 - distance from the segment's reference) on each
                // axis is multiplied by the channel's share of that segment.
                target_calc[i] = new TargetPublic((1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_serious_humour)) * ChannelDAO.getChannelSerious(channel, i),
                                                  (1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_knowledge_entertainment)) * ChannelDAO.getChannelKnow(channel, i),
                                                  (1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_age)) * ChannelDAO.getChannelAge(channel, i),
                                                  (1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_sex)) * ChannelDAO.getChannelSex(channel, i)
                                                  );
                data.Target_adequation += target_calc[i].serious_humour + target_calc[i].knowledge_entertainment + target_calc[i].age + target_calc[i].sex;
            }
            // The sum over five segments and four axes is divided by 4.
            data.Target_adequation /= 4;

            if (data.Interest < 0f) {
                data.Like_ratio = 0;
            } else {
                // (Interest / 100)^0.4 × external factor, capped at 1: interest 50 gives about
                // 0.758.
                data.Like_ratio = Mathf.Pow(data.Interest / 100f, 0.4f) * data.Like_ratio_external_factor;
            }

            if (data.Like_ratio > 1) {
                data.Like_ratio = 1;
            }
            data.Absolute_score = getAbsoluteScore(data);
            data.Percent_score = getPercentualScore();
            // (2 + absolute score / 500) × 0.4, capped at 2: a score of 500 gives 1.2, and the cap
            // is reached at a score of 1500.
            data.Published_time = (2f + (
                2f * getAbsoluteScore(data) / 1000f)
            ) * 0.4f;
            if (data.Published_time > 2f) data.Published_time = 2f;

            // A flat placeholder curve so the Save below writes a non-empty Views_graf.
            views_graf = new JumpingSharkGrafData(0f, 0f, 0f, 0f);

            //Strikes test
            if(data.Copyright > 0 && MathFuncs.CheckProbability(60 + (int)data.Copyright * 2) 
                && ChannelDAO.num_strikes < 3) {
                if (data.Strike == 0) {
                    ChannelDAO.num_strikes++;
                }

                data.Strike = 1;
                data.Strike_fixed = 0;
            }



            Save();
            generateTrendingComments();
            generateSpecificComments();
            var num_likes = videoComments.generateComments();
            // Five comment likes give norm_fac 1. Mathf.Lerp clamps its factor, but the last curve
            // argument uses norm_fac directly.
            float norm_fac = num_likes / 5f;
            views_graf = new JumpingSharkGrafData(
                Random.Range(30, 40) + Mathf.Lerp(0, 40, norm_fac),
                Random.Range(10, 20) + Mathf.Lerp(0, 20, norm_fac),
                Random.Range(30, 50) + Mathf.Lerp(0, 10, 1f-norm_fac),
                data.Published_time * (0.3f + norm_fac * 0.4f)
            );

            data.Num_likes_comments = num_likes;
            data.Save();

            // Moves Uploading to Comments.
            NextStep();
        }
    }

    protected virtual void loadTrending(float current_date) {
        trending = loadSpecificTrending(current_date);
        trending_uncapped = trending;
        // Floors trending at 5 for the view formulas.
        if (trending < 5) trending = 5;
    }

    protected float levelFactor(float lev) {
        // lev^0.8, e.g. level 10 gives about 6.31.
        return Mathf.Pow(lev, 0.8f);
    }

    /// <summary>
    /// Rebuilt from total views on each call. For each axis: views × CPM weight of the axis segment
    /// × country CPM / 1000. The four are averaged and scaled by network CPM, perk power and a
    /// level factor. The result is at least 1 and cut to a whole number.
    /// </summary>
    public float CalculateVideoMoney() {
        float cpm_country = MarketData.MarketCPM[channel.Language];
        float serious = (data.Views * MarketData.cpm_weight[MarketData.getReferenceSegment(data.Target_serious_humour)].serious_humour * cpm_country)
            / factor_video_life_time;
        float know = (data.Views * MarketData.cpm_weight[MarketData.getReferenceSegment(data.Target_knowledge_entertainment)].knowledge_entertainment * cpm_country)
            / factor_video_life_time;
        float age = (data.Views * MarketData.cpm_weight[MarketData.getReferenceSegment(data.Target_age)].age * cpm_country)
            / factor_video_life_time;
        float sex = (data.Views * MarketData.cpm_weight[MarketData.getReferenceSegment(data.Target_sex)].sex * cpm_country)
            / factor_video_life_time;

        float powerFactor = 1f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.VideoRewrds);

        long level = youtuber.Main_level;
        if (level < 1) level = 1;
        // Works out to 2 × level^-0.225: level 1 gives 2 and level 10 about 1.19.
        float factor_influence = 2f * Mathf.Pow(1f / Mathf.Pow((float)(level), 1.5f), 0.15f);
        data.Money = (int)Mathf.Max((network_cpm * factor_influence) * powerFactor * (serious + know + age + sex) / 4f, 1);
        return data.Money;
    }

    public float getPhaseElapsedTime(float current_time) {
        return current_time - data.Start_phase_time;
    }

    protected float getNewSubscribersPerViewsFactor() {
        float f_subs = 0.9f;
        float f_level = 0.6f;
        float f_audience = 1f;
        float Y = getYoutuberChannelLevel();
        // 0.9 × level^0.6: level 10 gives about 3.58.
        return f_subs * Mathf.Pow(Y * f_audience, f_level);
    }

    /// <summary>
    /// One published tick: views, likes, subscribers and money grow while the curve, trend and
    /// recent activity allow; otherwise the video ends.
    /// </summary>
    protected void UpdatePublishedState(float current_time, float delta_time) {

        loadTrending(current_time);

        // Covers a video that was loaded with no saved curve.
        if (views_graf == null) {
            Debug.Log("**************** genero aqui el views graf");
            views_graf = new JumpingSharkGrafData(Random.Range(30, 80), Random.Range(10, 40), Random.Range(30, 60), Random.Range(data.Published_time * 0.1f, data.Published_time * 0.7f));
        }
        bool doReset = false;
        // The fraction of the game day × 24 / 4 gives blocks 0..5. A block change after a block
        // with zero added views sets doReset, which ends the video.
        int timeblock = (int)Mathf.Floor(Game.instance.GetEngine().current_day);
        float subTimeblock = Game.instance.GetEngine().current_day - timeblock;
        subTimeblock *= 24;
        int hours_block = (int)subTimeblock / 4; //Grupos de 4 horas
        if(hours_block != last_tree_hours_block) {
            if (num_views_last_three_hours == 0 && last_tree_hours_block >= 0) 
                doReset = true;
            num_views_last_three_hours = 0;
            last_tree_hours_block = hours_block;
        }

        //Si falta trender, pero no tiene añadido views en la ultima hora, se considera ganador
        if (views_graf.current_value > 1f && trending_uncapped > 1f && !doReset || data.Video_age < 1f) {
            // Because && binds tighter than ||, a video younger than age 1 stays here whatever the
            // curve, trend or reset say. The channel is fetched by type, not by id.
            channel = ChannelDAO.getChannel(channelType);
            data.Video_age += delta_time;
            if (data.Video_age > default_video_life_time) data.Video_age = default_video_life_time;

            // Remaining subscriber-view budget: audience fit × percentual score minus what was
            // already counted.
            float total_subscribers_views = data.Target_adequation * PercentualScore - data.Subscribers_views;
            long value_channeldesired = 100;
            // ContentDesire bands match those in setPromoPercent, using the visualization balance
            // values.
            if (channel.ContentDesire > 33) {
                if (channel.ContentDesire > 66) {
                    value_channeldesired = DAO.DAOExcel.Game_balance.moral_content_visualizaction_high.Value;
                } else {
                    value_channeldesired = DAO.DAOExcel.Game_balance.moral_content_visualizaction_mid.Value;
                }
            } else {
                value_channeldesired = DAO.DAOExcel.Game_balance.moral_content_visualizaction_low.Value;
            }
            // Each factor is a floor plus a share: type interest, score, remaining life (0 at the
            // cap of 4), trend and content desire.
            total_subscribers_views *= (0.3f + 0.7f * data.Trending_video_type / 100f)
            * (0.5f + 0.5f * PercentualScore)
            * ((default_video_life_time - data.Video_age) / default_video_life_time)
            * (0.75f + 0.25f * trending / 100f)
            * (0.25f + 0.75f * value_channeldesired / 100);

            float new_subscribers_views = (total_subscribers_views * (delta_time));
            data.Subscribers_views += new_subscribers_views;

            loadAudience();
            // Audience × level^0.8 × trend × 0.002: audience 200 at level 10 with trend 50 gives
            // about 126 a day.
            float potential_views_day = default_audience * levelFactor(Game.instance.GetEngine().youtuber.getChannelLevel((ChannelDAO.ChannelType)channel.Type))
            * trending * 0.002f;
            // One minus the average distance from the market weights on the four axes.
            float target_factor = Mathf.Abs(data.Target_serious_humour - MarketData.market_weight.serious_humour) +                  //Cuanto mas diferencia del publico objetivo, menos visualizacion
                           Mathf.Abs(data.Target_knowledge_entertainment - MarketData.market_weight.knowledge_entertainment) + Mathf.Abs(data.Target_age - MarketData.market_weight.age) + Mathf.Abs(data.Target_sex - MarketData.market_weight.sex);
            target_factor /= 4;
            target_factor = 1 - target_factor;

            float powerFactor = 1f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.PercentageVideoViews);
            // Views also grow with the square root of the absolute score, times 5 and the talent
            // modifier.
            float new_views = powerFactor * (potential_views_day * target_factor * delta_time) * Mathf.Pow(getAbsoluteScore(data), 0.5f) * 5f;
            float talent_views_modifier = GetModifyPercentTalent();
            new_views *= talent_views_modifier;
            // Organic views are scaled by promote and the curve percentage, and each part is cut
            // to a whole number, so fractions are dropped every tick.
            long added_views = (long)(promote * new_views * (views_graf.current_value / 100f)) + (long)new_subscribers_views;
            data.Views_organic += (long)(promote * new_views * (views_graf.current_value / 100f));
            data.Views_subcribers += (long)new_subscribers_views;

            num_views_last_three_hours += added_views;
            data.Views += added_views;

            // a = like ratio^0.2, and the scale runs from 0.5 to 1 with a's distance from 0.5.
            // Ratio 0.758 gives a ≈ 0.946 and scale ≈ 0.946, so 10,000 views give about 71 likes
            // and 5 dislikes before comment votes.
            float aff = 0.2f;
            float a = 0;
            if(data.Like_ratio >= 0)
                a = Mathf.Pow(data.Like_ratio, aff);
            float d = 1 - a;
            if (d < 0) d = 0;
            float scalar_increment = Mathf.Abs(a - 0.5f) * 2f * 0.5f + 0.5f;
            data.Likes = (int)(scalar_increment * data.Like_ratio * data.Views * 0.01f) + videoComments.comment_likes;
            data.Dislikes = (int)Mathf.Max(0, scalar_increment * d * data.Views * 0.01f) + videoComments.comment_dislikes;
            float TalentLikeModifier = CalculeTalentLikeModifier();
            data.Likes += (int)(data.Likes * TalentLikeModifier);

            // Subscribers are recomputed from total organic views each tick, and a like ratio
            // under 0.5 makes them negative.
            float tmp_ratio = data.Like_ratio - 0.5f;
            float tmp_subs_v = data.Views_organic * tmp_ratio / getNewSubscribersPerViewsFactor();
            //Calculo de subscriptores totales
            
            float TalentSubsModifier = CalculeTalentSubsModifier();
            tmp_subs_v *= TalentSubsModifier;

            data.Subscribers = (long)(tmp_subs_v);
            CalculateVideoMoney();
            
            if (progress_values == null) {
                progress_values = new List<int>();
            }
            // Six slots per unit of elapsed phase time. A new slot starts at 0 and snapshots the
            // baseline views and subscriber views; the slot then holds growth since that baseline.
            int index_progress = (int)(getPhaseElapsedTime(current_time) * 6);//cada 10 min meto un valor
            if (progress_values.Count < (index_progress + 1)) {
                data.Last_total_views = data.Views;
                progress_values.Add(0);

                data.Last_subscribers_views = (long)data.Subscribers_views;
                if (progress_values_subs != null) {
                    progress_values_subs.Add(0);
                }

            }
            if (index_progress < progress_values.Count && index_progress >= 0) {
                progress_values[index_progress] = (int)(data.Views - data.Last_total_views);
                if (progress_values_subs != null) {
                    progress_values_subs[index_progress] = (int)(data.Subscribers_views - data.Last_subscribers_views);
                }
            }

            // Advances the curve whose current_value scales the next tick's organic views.
            views_graf.Update(delta_time);

            if(timeSaveCount < 0) {
                Save();
                channel.Save();
                timeSaveCount = 8;
            }
            timeSaveCount--;
        } else {
            // Any failed condition closes the video.
            UpdateEndedState(current_time);
        }
    }

    /// <summary>
    /// Closes the video: final money, subscribers spread over the channel's audience segments,
    /// channel totals, and crowdfunding.
    /// </summary>
    private void UpdateEndedState(float current_time) {
        status = EState.Ended;
        Debug.Log("cambiando status:" + status);
        channel = ChannelDAO.getChannel(data.Id_channel);
        CalculateVideoMoney();
        float tatal_serious = 0f;
        float total_know = 0f;
        float total_age = 0f;
        float total_sex = 0f;
        // Sums each axis's closeness over the five segments, which divide each segment's share
        // below.
        for (int i = 0; i < 5; i++) {
            tatal_serious += (1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_serious_humour));
            total_know += (1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_knowledge_entertainment));
            total_age += (1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_age));
            total_sex += (1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_sex));
        }
        for (int i = 0; i < 5; i++) {
            // Each segment gets subscribers in proportion to its closeness. The zero check skips
            // an axis with no closeness at all.
            if (tatal_serious > 0)
                ChannelDAO.incChannelSerious(channel, i, (long)Mathf.Round((1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_serious_humour)) * data.Subscribers / tatal_serious));
            if (total_know > 0)
                ChannelDAO.incChannelKnow(channel, i, (long)Mathf.Round((1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_knowledge_entertainment)) * data.Subscribers / total_know));
            if (total_age > 0)
                ChannelDAO.incChannelAge(channel, i, (long)Mathf.Round((1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_age)) * data.Subscribers / total_age));
            if (total_sex > 0)
                ChannelDAO.incChannelSex(channel, i, (long)Mathf.Round((1f - Mathf.Abs(MarketData.reference_values[i] - data.Target_sex)) * data.Subscribers / total_sex));
        }

        channel.Last_video_date = current_time;
        channel.Last_video_views = data.Views;
        channel.Num_videos++;
        channel.Save();

        if (Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadParaLaCaridad)) {
            float status_factor = channel.Status / 100f;
            // total_subscribers^0.2 × status / 100 × 2.5: 100,000 subscribers at status 80 give 10
            // × 0.8 × 2.5 = 20.
            data.Money_crowdfunding = Mathf.Pow(ChannelDAO.total_subscribers, 0.2f) * status_factor * 2.5f;
        } else {
            data.Money_crowdfunding = 0;
        }
        Save();
        // Subclass trending feedback runs after the ended record is saved.
        RetroAlimentarTrending();
        
        EventUpdateNewNetwork eventNetwork = new EventUpdateNewNetwork();
        EventMessagingManager.TriggerEvent(eventNetwork);
    }

    public float getRenderProgress(float current_time) {
        // Any status other than Rendering reports 1, including those before rendering.
        if (status == EState.Rendering) {
            float progress = data.Rendered_time / data.Render_time;
            progress = Mathf.Clamp01(progress);
            return progress;
        } else {
            return 1f;
        }
    }

    public float getUploadingProgress(float current_time) {
        // 0 while rendering, the upload ratio while uploading, and 1 otherwise.
        if (status == EState.Rendering) {
            return 0f;
        } else if (status == EState.Uploading) {
            float progress = data.Uploaded_time / data.Upload_time;
            progress = Mathf.Clamp01(progress);
            return progress;
        } else {
            return 1f;
        }
    }

    public static DAO.Video_type GetVideoTypeDAO(VideoType type) {
        // The cache is built from every Video_types row and rebuilt if found empty. A duplicate id
        // keeps its first row, and an unknown type returns null.
        if (videoTypesDAO == null || videoTypesDAO.Count == 0) {
            videoTypesDAO = new Dictionary<VideoType, DAO.Video_type>();
            DAO.Video_types _videoTypes = new DAO.Video_types();
            _videoTypes.GetAll();
            for (int i = 0; i < _videoTypes.Count; i++) {
                if (!videoTypesDAO.ContainsKey((VideoType)_videoTypes[i].Id)) {
                    videoTypesDAO.Add((VideoType)_videoTypes[i].Id, _videoTypes[i]);
                }
            }
        }

        if (videoTypesDAO.ContainsKey(type)) {
            return videoTypesDAO[type];
        }
        return null;
    }

    /// <summary>
    /// Ids 1 and 3 give "_events" and 2 gives "subscribers". Other ids use the channel type, with
    /// an empty result for RepasandoTecnica, Music_Lessons and channel types not named here.
    /// </summary>
    public static string getNameTrending1(long type) {
        if (type == 1) {
            return "_events";
        } else if (type == 2) {
            return "subscribers";
        } else if (type == 3) {
            return "_events";
        } else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {
            if(type == (long)VideoType.RepasandoTecnica)
                return string.Empty;

            return "_receta";
        } else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming) {
            return "_juego";
        } else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music) {
            if (type == (long)VideoType.Music_Lessons)
                return string.Empty;

            return "_song";
        }
        return string.Empty;
    }

    /// <summary>
    /// Second trending key: empty for ids 1 and 2, "_character" for 3, otherwise a key chosen by
    /// channel type.
    /// </summary>
    public static string getNameTrending2(long type) {
        if (type == 1) {
            return string.Empty;
        } else if (type == 2) {
            return string.Empty;
        } else if (type == 3) {
            return "_character";
        } else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {
            return "game_genre_cocina";
        } else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming) {
            return "game_genre_gamingplatform";
        } else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music) {
            return "_instrument";
        }
        return string.Empty;
    }

    public static bool IsVideoPublished(VideoMaker v) {
        if (v == null) return false;
        // Any status other than None, Thinking, Recording and Editing counts, so Pending and
        // WaitingNeeds also count.
        return (v.status != VideoMaker.EState.None && (v.status != VideoMaker.EState.Thinking && (v.status != VideoMaker.EState.Recording && (v.status != VideoMaker.EState.Editing))));
    }

    /// <summary>
    /// False only for Thinking, Recording, Editing and WaitingNeeds.
    /// </summary>
    public static bool CanCreateNewVideo(EState _state) {
        return _state == EState.None || _state == EState.Uploading || _state == EState.Rendering || _state == EState.Pending
            || _state == EState.Published || _state == EState.Ended || _state == EState.Reward || _state == EState.Finish || _state == EState.Comments;
    }

    public static bool IsVideoPostProducing(EState _state) {
        return _state == EState.Rendering || _state == EState.Uploading;
    }

    /// <summary>
    /// Needs both a collaboration type and a collaborator set.
    /// </summary>
    public bool IsWithFriend() {
        return (videoType == VideoType.Duet || videoType == VideoType.Live_GamingWFriends
            || videoType == VideoType.CocinandoCon || videoType == VideoType.Interview) && collaborator != null;
    }

    #region CALCULADORA VIDEO PARA AUTOMATIZACION
    public float GetTimeRecordingAutomatic() {
        return 0.5f;
    }
    public float GetTimeEditionAutomatic() {
        return 0.5f;
    }

    /// <summary>
    /// Fills in a plausible score for a video made automatically. Clip count is the mean of the
    /// player's level and this youtuber's level × 0.5..0.8, with a minimum of 3; levels 10 and 6
    /// with a roll of 0.65 give 5.
    /// </summary>
    public void SetScoreVideoAutomatic() {
        YoutuberController y = YoutuberDAO.GetYoutuberController(data.Id_youtuber);

        int max_clips = GetMaxClips();
        max_clips = Mathf.Clamp(max_clips, 1, 7);
        int channel_level = (int)getYoutuberChannelLevel();
        float max_points = CardsDAO.GetBestSkillScore(channel_level, max_clips);

        float ylvl = Engine.Get().youtuber.mainLevel;
        float revi_lvl = y.mainLevel;
        data.Num_clips = (int)Mathf.Min((ylvl + revi_lvl) / 2f * UnityEngine.Random.Range(0.5f, 0.8f));
        if (data.Num_clips < 3) data.Num_clips = 3;
        float lvl_modificator = (ylvl + revi_lvl) / 2f;
        float audio_modificator = GetMicFilterBonus((int)data.Mic_filter) + GetMicDirectionBonus((int)data.Mic_recording);
        float video_modificator = GetResolutionBonus((int)data.Cam_resolution);

        //Estudiado con el mini-editor
        data.Puntos_puzzle_edicion = (int)GetAutoRandom(lvl_modificator, 15f);
        // Each raw score is a random share of the best possible score; video and audio add their
        // equipment bonuses.
        data.Score_script = max_points * UnityEngine.Random.Range(0.5f, 1.1f);
        data.Score_acting = max_points * UnityEngine.Random.Range(0.5f, 1.1f);
        data.Score_video = max_points * UnityEngine.Random.Range(0.4f, 1f) + video_modificator;
        data.Score_audio = max_points * UnityEngine.Random.Range(0.4f, 1f) + audio_modificator;
        data.Score_edition = max_points * UnityEngine.Random.Range(0.5f, 1.1f);

        float Score_script = y.scripting * data.Score_script;
        float Score_acting = y.acting * data.Score_acting;
        float Score_video = y.effects * data.Score_video;
        float Score_audio = y.sound * data.Score_audio;
        float Score_edition = y.editing * data.Score_edition;
        data.Total_score_contents = (Score_acting + Score_script);
        data.Total_score_quality = (Score_video + Score_audio);
        data.Total_score_edition = Score_edition;

        // Energy lands between 60 and 100; the render time here has no effects term.
        data.Energy_points = (int)GetAutoRandom(80f, 20f);
        data.Render_time = (data.Num_clips * time_render_per_clip) / pc_data * (100f / Engine.seconds_per_day_default);
        data.Upload_time = (data.Num_clips * time_upload_per_clip) * (100f / Engine.seconds_per_day_default) / HouseData.internet[Game.instance.GetEngine().current_house];
        data.Status = (int)status;
    }

    protected float GetAutoRandom(float b, float d) {
        // A uniform value in [max(b - d, 0), b + d]; 80 and 20 give 60..100.
        return UnityEngine.Random.Range((Mathf.Max(b - d, 0)), (b + d));
    }


    /// <summary>
    /// Videos of the channel with a publish date, newest id first because the comparer swaps its
    /// arguments. A maxResults of zero or less passes -1.
    /// </summary>
    public static Videos GetVideosDone(long channelId, int maxResults = -1) {
        int max_results = -1;
        if (maxResults > 0) {
            max_results = maxResults;
        }

        var list = new Videos();
        list.FillData(delegate (DAO.Video _video) {
            return _video.Id_channel == channelId && _video.Publish_date > 0;
        }, delegate (DAO.Video p1, DAO.Video p2) {
            var pts1 = p2.Id;
            var pts2 = p1.Id;

            var c = pts1.CompareTo(pts2);

            return c;
        }, max_results, false);

        return list;
    }
    /// <summary>
    /// Published strictly after minDate, with the same newest-first ordering and no result limit.
    /// </summary>
    public static Videos GetVideosDoneSinceDate(long channelId, float minDate) {
        var list = new Videos();
        list.FillData(delegate (DAO.Video _video) {
            return _video.Id_channel == channelId && _video.Publish_date > minDate;
        }, delegate (DAO.Video p1, DAO.Video p2) {
            var pts1 = p2.Id;
            var pts2 = p1.Id;

            var c = pts1.CompareTo(pts2);

            return c;
        }, -1, false);

        return list;
    }


    /// <summary>
    /// Published videos of the channel made by anyone other than the given youtuber, newest id
    /// first.
    /// </summary>
    public static Videos GetVideosDoneFromCollaborators(long channelId, long youtuberId) {
        var list = new Videos();
        list.FillData(delegate (DAO.Video _video) {
            return _video.Id_channel == channelId && _video.Id_youtuber != youtuberId && _video.Publish_date > 0;
        }, delegate (DAO.Video p1, DAO.Video p2) {
            var pts1 = p2.Id;
            var pts2 = p1.Id;

            var c = pts1.CompareTo(pts2);

            return c;
        }, -1, false);

        return list;
    }

    /// <summary>
    /// Runs the narrative and story checks tied to a video's end.
    /// </summary>
    public static void CheckEngineStuff_EndVideo() {
        Engine.Get().narrativa.OnVideoEndEvent();
        Engine.Get().storyFactory.CheckCreateStories(Story.StoryEvent.VideoEnd);
    }

    public static void DeleteVideoFromDatabase(long idVideo) {
        // Removes every row whose Id matches.
        DAOExcel.Video.DeleteData(delegate (DAO.Video _video) {
            return _video.Id == idVideo;
        });
    }
    #endregion
}
