/*
 * Builds 512 by 256 cover textures for videos: it arranges a background material, sprites and text
 * in front of this object's camera, renders one frame into a temporary render texture and copies
 * the pixels into a Texture2D. Each request first builds an entity key string, which
 * getUniqueIdVideo turns into a FileCacheManager key under "videos". The Video overload checks
 * that cache and hands back a stored texture if present; the game, song and recipe overloads go
 * straight to rendering. Engine's channel type decides which object group is shown and which
 * library supplies the title and background. Requests share one instance, reached through
 * Instance, and its single stringBuilder.
 */
using UnityEngine;
using System.Collections;
using System;
using DAO;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// Needs a Camera on the same GameObject, since both render paths fetch it with
/// GetComponent&lt;Camera&gt;() before drawing.
/// </summary>
public class VideoCaratulaGenerator : MonoBehaviour {

    /// <summary>
    /// Reassigned from GetComponent&lt;Camera&gt;() at the start of every render, so it is never
    /// read before a render path sets it.
    /// </summary>
    private Camera cam;
    /// <summary>
    /// Its materials are replaced with private copies in Awake. Every background change writes
    /// mainTexture on its first shared material.
    /// </summary>
    public Renderer bgRenderer;
    public SpriteRenderer avatar;
    public SpriteRenderer videoImg;
    [Space(5)]
    public Text videoNameText;
    public Text videotypeText;

    [Header("Especificos gaming")]
    public GameObject gamingGroup;
    [Header("Especificos musica")]
    public GameObject musicGroup;
    public Image instrumentImg;
    [Header("Especificos cocina")]
    public GameObject cocinaGroup;
    public SpriteRenderer cocina_ingrediente1;
    public SpriteRenderer cocina_ingrediente2;
    public SpriteRenderer cocina_ingrediente3;
    public SpriteRenderer cocina_ingrediente_special;

    public static int baseImageMesureX = 512;
    public static int baseImageMesureY = 256;

    /// <summary>
    /// Scratch buffer shared by all instance methods. Each user sets Length to 0 first and calls
    /// ToString before the next user can overwrite it.
    /// </summary>
    private StringBuilder stringBuilder = new StringBuilder();

    private static VideoCaratulaGenerator _instance;


    /// <summary>
    /// Buffer used only by the static getUniqueIdVideo, so key building does not disturb the
    /// instance buffer while an entity name is being built.
    /// </summary>
    static StringBuilder staticStringBuilder = new StringBuilder();


    /// <summary>
    /// Returns the scene's existing generator if one is found. Otherwise it spawns one from the
    /// Resources prefab, and that copy is kept in _instance for later calls.
    /// </summary>
    public static VideoCaratulaGenerator Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(VideoCaratulaGenerator)) as VideoCaratulaGenerator;

                // Object not found, let's create it
                if (_instance == null)
                {
                    // The clone is placed at (0, 0, 600). The instance is then read from the
                    // clone's own VideoCaratulaGenerator component.
                    GameObject clone = Instantiate(Resources.Load("Prefabs/VideoCaratulaGenerator")
                                            , Vector3.zero + Vector3.forward * 600, Quaternion.identity) as GameObject;

                    _instance = clone.GetComponent<VideoCaratulaGenerator>();
                }
            }

            return _instance;
        }

    }

    /// <summary>
    /// Copies every material on the background renderer. Assigning sharedMaterial.mainTexture
    /// during renders then changes only these copies, not the material assets that other renderers
    /// may share.
    /// </summary>
    void Awake()
    {
        var m = bgRenderer.sharedMaterials;
        Material[] newMats = new Material[m.Length];

        for (int i = 0; i < m.Length; i++)
        {
            newMats[i] = new Material(m[i]);
        }

        bgRenderer.sharedMaterials = newMats;
    }

    /// <summary>
    /// tex is either a texture read from the file cache or a freshly rendered Texture2D. data is
    /// handed back unchanged so the caller can match the result to its request.
    /// </summary>
    public delegate void OnGetCaratulaCompleted(Texture tex, object data);
    public void GetCaratulaForVideo(YoutuberController youtuber, Video _video, object data,
        OnGetCaratulaCompleted _callback)
    {
        // Looks the cover up in the cache first and renders only on a miss.
        StartCoroutine(cGetCaratula(youtuber, _video, data, _callback));
    }

    public void GetCaratulaForVideo(YoutuberController youtuber, Gaming_game _game
        , VideoMaker.VideoType videoType, object data, OnGetCaratulaCompleted _callback)
    {
        stringBuilder.Length = 0;
        // Example: youtuber ID 7, game 42, video type 2 gives the entity name "7_42_2_". This is
        // the same text the Video overload builds for a gaming video with those values, so both
        // paths share one cache entry.
        stringBuilder.Append(youtuber.GetID()).Append("_").Append(_game.Id).Append("_").Append((int)videoType)
            .Append("_");

        StartCoroutine(cGetCaratula(youtuber, _game.Id, videoType, stringBuilder.ToString(), string.Empty, data, _callback));
    }

    public void GetCaratulaForVideo(YoutuberController youtuber, Music_song _song
        , Instrument_data _instrument, VideoMaker.VideoType videoType, object data, OnGetCaratulaCompleted _callback)
    {
        stringBuilder.Length = 0;
        // Example: youtuber ID 7, song 12, instrument 3, type 5 gives "7_123_5_". With no
        // instrument, 0 is appended in place of the instrument id.
        stringBuilder.Append(youtuber.GetID()).Append("_").Append(_song.Id).Append(_instrument != null ? _instrument.Id : 0).Append("_")
            .Append((int)videoType)
            .Append("_");

        // A null extra path makes the music render disable instrumentImg. Otherwise the
        // instrument's image name is loaded from under Store/Musica/.
        if (_instrument == null)
        {
            StartCoroutine(cGetCaratula(youtuber, _song.Id, videoType, stringBuilder.ToString(), null, data, _callback));
        }else
            StartCoroutine(cGetCaratula(youtuber, _song.Id, videoType, stringBuilder.ToString(), _instrument.Image, data, _callback));
    }

    public void GetCaratulaForVideo(YoutuberController youtuber, Cocina_receta _receta
        , VideoMaker.VideoType videoType, object data, OnGetCaratulaCompleted _callback)
    {
        stringBuilder.Length = 0;
        // Recipe keys start with "_". For user-created recipes the four ingredient ids are
        // appended, so the same recipe id with different ingredients gets a different key and a
        // new render.
        stringBuilder.Append("_").Append(youtuber.GetID()).Append("_").Append(_receta.Id).Append("_").Append((int)videoType)
            .Append("_");

        if(_receta.User_created == 1)
        {
            stringBuilder.Append("_").Append(_receta.Id_ingrediente1).Append("_").Append(_receta.Id_ingrediente2).Append("_")
            .Append(_receta.Id_ingrediente3).Append("_").Append(_receta.Id_ingrediente4);
        }

        StartCoroutine(cGetCaratula(youtuber, _receta.Id, videoType, stringBuilder.ToString(),
            string.Empty, data, _callback));
    }

    /// <summary>
    /// Poses the scene for the current channel, renders it once, stores the texture under
    /// getUniqueIdVideo(youtuber, entityName, extraImagePath) and passes it to the callback. An
    /// empty entityName skips every channel branch and uses the plain dish background.
    /// </summary>
    IEnumerator cGetCaratula(YoutuberController youtuber, long idEntity
        , VideoMaker.VideoType videoType, string entityName, string extraImagePath, object data,
        OnGetCaratulaCompleted _callback)
    {
        // Exactly one group is shown for a gaming, music or cooking channel, and all three are
        // hidden for any other type.
        gamingGroup.SetActive(Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming);
        musicGroup.SetActive(Engine.GetChannelType() == ChannelDAO.ChannelType.Music);
        cocinaGroup.SetActive(Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina);
   
        cam = GetComponent<Camera>();
        int imageMesureX = 512;
        int imageMesureY = 256;

        // Matches the 512 by 256 read-back below, with a 16-bit depth buffer so sprites at
        // different depths sort correctly.
        RenderTexture renderTex = new RenderTexture(imageMesureX, imageMesureY, 16);

        if(!string.IsNullOrEmpty(entityName) && Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            Gaming_game game = GamingGameLibraryDAO.GetGameForID(idEntity);
            long idGameGenre = game.Id_genre;
            videoNameText.text = game.Name;

            // These text checks on entityName run before any genre test, so a match here overrides
            // the genre-based background.
            if (entityName.Contains("zombie"))
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_zombie_video", string.Empty)).sprite.texture;
            }
            else if (entityName.Contains("space") || entityName.Contains("flight"))
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_space_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 1)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_militar_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 2 || idGameGenre == 10)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_dungeons_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 11)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_candy_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 7)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_plataformas_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 12)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_tetris_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 9)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_carreras_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 3)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_piratas_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 8)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_sandbox_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 4)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_carreras_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 5)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_estadio_video", string.Empty)).sprite.texture;
            }
            else if (idGameGenre == 6)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_ejercitos_video", string.Empty)).sprite.texture;
            }
            else
            {
                // Any genre id not listed above falls back to the same ejercitos background that
                // genre 6 uses.
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/backgr_ejercitos_video", string.Empty)).sprite.texture;
            }

        }else if(!string.IsNullOrEmpty(entityName) && Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {

            // Unlike the gaming branch, a missing song is tolerated: the title is cleared and the
            // lessons background is used.
            Music_song music_Song = MusicLibraryDAO.GetSongForID(idEntity);

            if (music_Song != null)
            {
                long idMusicGenre = music_Song.Id_genre;
                videoNameText.text = music_Song.Name;

                if (idMusicGenre == 14)     //Rock
                {
                    // Two rock backgrounds alternate by song id: id 37 gives 37 % 2 = 1 and loads
                    // backgr_rock_01, while id 36 loads backgr_rock_00.
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_rock_0"+ idEntity % 2 +"_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 15)        //Pop
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_pop_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 16)        //Metal
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_metal_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 17)    //Punk
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_punk_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 18)    //HipHop/Rap
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_hip_hop_rap_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 19)    //Classic
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_classic_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 20)    //Jazz
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_jazz_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 21)    //Blues
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_blues_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 22)    //Dance
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_dance_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 23)    //Electronic
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_electronic_video", string.Empty)).sprite.texture;
                }
                else if (idMusicGenre == 24)    //Reggae
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_reggae_video", string.Empty)).sprite.texture;
                }
                else
                {
                    bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_pop_video", string.Empty)).sprite.texture;
                }
            }
            else
            {
                videoNameText.text = string.Empty;
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/backgr_lessons_video", string.Empty)).sprite.texture;
            }

            // If the image cannot be loaded, instrumentImg keeps whatever sprite and enabled state
            // the previous render left on it.
            if (!string.IsNullOrEmpty(extraImagePath))
            {
                stringBuilder.Length = 0;
                stringBuilder.Append("Store/Musica/").Append(extraImagePath);
                AssetsLoader.MyImage player = AssetsLoader.Instance.GetImage(stringBuilder.ToString(), string.Empty);
                if (player != null && player.sprite != null)
                {
                    instrumentImg.sprite = player.sprite;
                    instrumentImg.enabled = true;
                }
            }
            else
            {
                instrumentImg.enabled = false;
            }
        }
        else if (!string.IsNullOrEmpty(entityName) && Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID(idEntity);
            // Without a recipe record, the three ingredient slots are emptied and only the special
            // slot may be filled, from extraImagePath under Store/Cocina/.
            if (receta == null)
            {
                if (cocina_ingrediente1 != null)
                {
                    cocina_ingrediente1.sprite = null;
                }

                if (cocina_ingrediente2 != null)
                {
                    cocina_ingrediente2.sprite = null;
                }

                if (cocina_ingrediente3 != null)
                {
                    cocina_ingrediente3.sprite = null;
                }

                if (!string.IsNullOrEmpty(extraImagePath))
                {
                    stringBuilder.Length = 0;
                    stringBuilder.Append("Store/Cocina/").Append(extraImagePath);
                    AssetsLoader.MyImage player = AssetsLoader.Instance.GetImage(stringBuilder.ToString(), string.Empty);
                    if (player != null && player.sprite != null)
                    {
                        cocina_ingrediente_special.sprite = player.sprite;
                        cocina_ingrediente_special.enabled = true;
                    }
                }

                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Cocina/backgr_dish_video", string.Empty)).sprite.texture;
                videoNameText.text = string.Empty;
            }
            else
            {
                videoNameText.text = receta.Name;
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Cocina/backgr_dish_video", string.Empty)).sprite.texture;

                // A positive special image id replaces the three ingredient icons with one image
                // chosen by the special recipe's Nombre. "Pollo" is used when no special record is
                // found.
                if (receta.Special_image_id > 0){

                    if (cocina_ingrediente1 != null)
                    {
                        cocina_ingrediente1.sprite = null;
                    }

                    if (cocina_ingrediente2 != null)
                    {
                        cocina_ingrediente2.sprite = null;
                    }

                    if (cocina_ingrediente3 != null)
                    {
                        cocina_ingrediente3.sprite = null;
                    }

                    Cocina_receta_especial receta_especial = CocinaLibraryDAO.GetSpecialRecetaImage(receta);
                    string imageSufix = receta_especial != null ? receta_especial.Nombre : "Pollo";

                    if (cocina_ingrediente_special!=null)
                    {
                        Sprite sprIng1 = IngredienteDAO.GetIngredientRealSprite(imageSufix);
                        cocina_ingrediente_special.sprite = sprIng1;
                    }
                }
                else
                {
                    // Normal recipes draw one icon per ingredient slot. An id of 0 or less empties
                    // that slot, so icons from an earlier render never linger.
                    cocina_ingrediente_special.sprite = null;

                    if (cocina_ingrediente1!=null && receta.Id_ingrediente1 > 0)
                    {
                        Cocina_ingrediente_data ingrediente = IngredienteDAO.getById(receta.Id_ingrediente1);

                        // The ingredient's family id is cast to the IngredientFamily enum, and
                        // that enum member's name selects the sprite.
                        Sprite sprIng1 = IngredienteDAO.GetIngredientRealSprite(((IngredienteDAO.IngredientFamily)(int)ingrediente.Id_familia).ToString());
                        cocina_ingrediente1.sprite = sprIng1;
                    }
                    else if(cocina_ingrediente1 != null)
                    {
                        cocina_ingrediente1.sprite = null;
                    }

                    if (cocina_ingrediente2!=null && receta.Id_ingrediente2 > 0)
                    {
                        Cocina_ingrediente_data ingrediente = IngredienteDAO.getById(receta.Id_ingrediente2);

                        Sprite sprIng2 = IngredienteDAO.GetIngredientRealSprite(((IngredienteDAO.IngredientFamily)(int)ingrediente.Id_familia).ToString());
                        cocina_ingrediente2.sprite = sprIng2;
                    }
                    else if(cocina_ingrediente2!=null)
                    {
                        cocina_ingrediente2.sprite = null;
                    }

                    if (cocina_ingrediente3!=null && receta.Id_ingrediente3 > 0)
                    {
                        Cocina_ingrediente_data ingrediente = IngredienteDAO.getById(receta.Id_ingrediente3);

                        Sprite sprIng3 = IngredienteDAO.GetIngredientRealSprite(((IngredienteDAO.IngredientFamily)(int)ingrediente.Id_familia).ToString());
                        cocina_ingrediente3.sprite = sprIng3;
                    }
                    else if(cocina_ingrediente3 != null)
                    {
                        cocina_ingrediente3.sprite = null;
                    }
                }
            }
        }else
        {
            // Reached when entityName is empty or the channel is none of the three. The title and
            // ingredient icons are cleared and the dish background is used.
            videoNameText.text = string.Empty;
            if (cocina_ingrediente1 != null)
            {
                cocina_ingrediente1.sprite = null;
            }

            if (cocina_ingrediente2 != null)
            {
                cocina_ingrediente2.sprite = null;
            }

            if (cocina_ingrediente3 != null)
            {
                cocina_ingrediente3.sprite = null;
            }
            bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Cocina/backgr_dish_video", string.Empty)).sprite.texture;
        }
        
        // The icon and label come from the video type for every channel, after the
        // channel-specific setup above.
        avatar.sprite = VideoMaker.GetVideoTypeIcon((int)videoType);

        videotypeText.text = VideoMaker.GetVideoTypeName(videoType);

        // ReadPixels copies from RenderTexture.active, so the camera's target and the active
        // texture must both be the new render texture before Render and the copy.
        cam.targetTexture = renderTex;
        RenderTexture.active = renderTex;
        cam.enabled = true;
        cam.Render();

        // The texture is created with mipmaps. Apply(false) uploads the copied pixels without
        // recalculating the lower mip levels.
        Texture2D img = new Texture2D(renderTex.width, renderTex.height, TextureFormat.RGB24, true);
        img.ReadPixels(new Rect(0f, 0f, (float)imageMesureX, (float)imageMesureY), 0, 0);
        img.Apply(false);
        img.filterMode = FilterMode.Trilinear;
        img.anisoLevel = 4;
        img.wrapMode = TextureWrapMode.Clamp;

        // Undoing the setup in this order stops the camera drawing into, and later reads from, a
        // render texture that is then released and destroyed.
        cam.enabled = false;
        RenderTexture.active = null;
        cam.targetTexture = null;
        renderTex.Release();
        Destroy(renderTex);

        // Stores the texture under the same key the Video overload looks up, so the next request
        // for this cover is served from the cache.
        FileCacheManager.SetPhoto("videos", getUniqueIdVideo(youtuber, entityName, extraImagePath), img, true);

        if(_callback != null)
        {
            _callback(img, data);
        }

        // Nothing before this point yields, so the whole render and the callback finish inside the
        // StartCoroutine call that started it.
        yield break;
    }

    /// <summary>
    /// Picks a cover strategy from the video's fields. Each strategy builds an entity name, returns
    /// a cached texture when getUniqueIdVideo finds one, and otherwise renders. Interview and
    /// cloned videos are drawn here directly; music lessons and technique videos delegate to the
    /// render coroutine.
    /// </summary>
    IEnumerator cGetCaratula(YoutuberController youtuber, Video video, object data, OnGetCaratulaCompleted _callback)
    {
        // Types 1 and 3 are handled by the interview and clone block below, which keys on youtuber
        // and scene instead of Extra_id.
        if(video.Extra_id > 0 && video.Video_type != 1 && video.Video_type != 3)    //No hacer look up de caratulas para incecto ni clon
        {
            string entityName = string.Empty;
            string extraImage = string.Empty;
           
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
            {
                Gaming_game gamingGame = GamingGameLibraryDAO.GetGameForID(video.Extra_id);
                stringBuilder.Length = 0;
                stringBuilder.Append(youtuber.GetID()).Append("_").Append(gamingGame.Id).Append("_")
                    .Append(video.Video_type).Append("_");

                entityName = stringBuilder.ToString();

            }
            else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            {
                Music_song song = MusicLibraryDAO.GetSongForID(video.Extra_id);
                Instrument_data instrument = InstrumentDAO.GetInstrument(video.Extra_id2);

                stringBuilder.Length = 0;
                // Unlike the song overload, this key has a "_" between song and instrument ids and
                // no video type, so the two paths produce different cache keys.
                stringBuilder.Append(youtuber.GetID()).Append("_").Append(song.Id).Append("_").Append(instrument != null ? instrument.Id : 0);

                entityName = stringBuilder.ToString();

                if(instrument != null)
                {
                    extraImage = instrument.Image;
                }
            }else if(Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            {
                Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID(video.Extra_id);

                // If the recipe is missing, entityName stays empty and getUniqueIdVideo returns
                // "base", so all such videos share one cache entry.
                if(receta != null)
                {
                    stringBuilder.Length = 0;
                    stringBuilder.Append("_").Append(youtuber.GetID()).Append("_").Append(receta.Id).Append("_").Append(video.Video_type)
                        .Append("_");

                    if (receta.User_created == 1)
                    {
                        stringBuilder.Append("_").Append(receta.Id_ingrediente1).Append("_").Append(receta.Id_ingrediente2).Append("_")
                        .Append(receta.Id_ingrediente3).Append("_").Append(receta.Id_ingrediente4);
                    }

                    entityName = stringBuilder.ToString();
                }
            }

            Texture tex = FileCacheManager.GetPhoto("videos"
                ,getUniqueIdVideo(youtuber, entityName, extraImage));
            if(tex != null)
            {
                if (_callback != null)
                {
                    _callback(tex, data);
                }

                yield break;
            }

            // Waits for the render coroutine. That coroutine stores the result and invokes the
            // callback itself.
            yield return StartCoroutine(cGetCaratula(youtuber, video.Extra_id, (VideoMaker.VideoType)(int)video.Video_type,
                entityName, extraImage, data, _callback));
        }

        if (video.Video_type == 1 || video.Video_type == 3)         //VIDEO TYPE INTERVIEW AND TYPE CLONED
        {
            if(video.Video_type == 3)
            {
                // Cloned videos are drawn for the youtuber named by Id_interviewed, and that
                // youtuber also goes into the cache key below.
                youtuber = YoutuberDAO.GetYoutuberController((int)video.Id_interviewed);
            }

            // Here the roles of the two labels are swapped: the type name is the title and the
            // youtuber's name is the subtitle.
            videoNameText.text = VideoMaker.GetVideoTypeName(video.Video_type);
            videotypeText.text = youtuber.name;

            stringBuilder.Length = 0;
            stringBuilder.Append(youtuber.GetID()).Append("_").Append(((VideoMaker.VideoType)(int)video.Video_type).ToString());
            string entityName = stringBuilder.ToString();

            // The scene enum's name is the extra key part, so the same youtuber and type in
            // different scenes get separate cached covers.
            string extra = ((Loader.Escenario)(int)video.Scene).ToString();

            Texture tex = FileCacheManager.GetPhoto("videos"
                        ,getUniqueIdVideo(youtuber, entityName, extra));

            if(tex != null)
            {
                if (_callback != null)
                {
                    _callback(tex, data);
                }

                yield break;
            }

            cam = GetComponent<Camera>();
            int imageMesureX = 512;
            int imageMesureY = 256;

            RenderTexture renderTex = new RenderTexture(imageMesureX, imageMesureY, 16);

            // Scene values without a case here keep whatever background the previous render left
            // on the material.
            if (video.Scene == 15) //Entrevista en plató en PhotoCine,
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/fondo_photoCine", string.Empty)).sprite.texture;
            }
            else if (video.Scene == 16) //Entrevista en plató en PhotoPresenta,
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/fondo_photoPresenta", string.Empty)).sprite.texture;
            }
            else if (video.Scene == 8)  //Entrevista ferial en Albacmarkete, pabellón 1.
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/fondo_feria1", string.Empty)).sprite.texture;
            }
            else if (video.Scene == 9)  //Entrevista ferial en Albacmarkete, pabellón 2.
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/fondo_feria2", string.Empty)).sprite.texture;
            }
            else if (video.Scene == 10) //Entrevista ferial en Albacmarkete, pabellón 3.
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/fondo_feria3", string.Empty)).sprite.texture;
            }
            else if (video.Scene == 19)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/fondo_concierto01", string.Empty)).sprite.texture;
            }
            else if (video.Scene == 20)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/fondo_concierto02", string.Empty)).sprite.texture;
            }
            else if (video.Scene == 21)
            {
                bgRenderer.sharedMaterial.mainTexture = (AssetsLoader.Instance.GetImage("CaratulaGen/Backgrounds/Musica/fondo_concierto03", string.Empty)).sprite.texture;
            }

            // Clears icons left by earlier renders so they do not appear on interview and clone
            // covers.
            if (instrumentImg != null)
            {
                instrumentImg.sprite = null;
            }

            if (avatar != null)
            {
                avatar.sprite = null;
            }

            if (cocina_ingrediente1 != null)
            {
                cocina_ingrediente1.sprite = null;
            }

            if (cocina_ingrediente2 != null)
            {
                cocina_ingrediente2.sprite = null;
            }

            if (cocina_ingrediente3 != null)
            {
                cocina_ingrediente3.sprite = null;
            }

            // Same render and read-back steps as the entity render coroutine, with the same
            // cleanup order afterwards.
            cam.targetTexture = renderTex;
            RenderTexture.active = renderTex;
            cam.enabled = true;
            cam.Render();

            Texture2D img2 = new Texture2D(renderTex.width, renderTex.height, TextureFormat.RGB24, true);
            img2.ReadPixels(new Rect(0f, 0f, (float)imageMesureX, (float)imageMesureY), 0, 0);
            img2.Apply(false);
            img2.filterMode = FilterMode.Trilinear;
            img2.anisoLevel = 4;
            img2.wrapMode = TextureWrapMode.Clamp;

            cam.enabled = false;
            RenderTexture.active = null;
            cam.targetTexture = null;
            renderTex.Release();
            Destroy(renderTex);

            // Stored under the youtuber, type and scene key, so the cache check above finds it
            // next time.
            FileCacheManager.SetPhoto("videos", getUniqueIdVideo(youtuber, entityName, extra), img2, true);

            if (_callback != null)
            {
                _callback(img2, data);
            }

        }

        // Lesson videos use the instrument from Extra_id2 instead of a song.
        if (video.Video_type == (int)VideoMaker.VideoType.Music_Lessons)
        {
            Instrument_data instrument = InstrumentDAO.GetInstrument(video.Extra_id2);
            videoNameText.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)(int)instrument.Id);
            videotypeText.text = VideoMaker.GetVideoTypeName(video.Video_type);

            stringBuilder.Length = 0;
            // Example: youtuber ID 7 and instrument 3 give "7_-1_3". The -1 takes the place of a
            // song id.
            stringBuilder.Append(youtuber.GetID()).Append("_-1_").Append(instrument != null ? instrument.Id : 0);
            string entityName = stringBuilder.ToString();
            string extraImage = string.Empty;

            if(instrument != null)
            {
                extraImage = instrument.Image;
            }

            Texture tex = FileCacheManager.GetPhoto("videos"
                ,getUniqueIdVideo(youtuber, entityName, extraImage));

            if (tex != null)
            {
                if (_callback != null)
                {
                    _callback(tex, data);
                }

                yield break;
            }

            // Passes entity id 0. When no song matches that id, the music render shows the lessons
            // background with an empty title and the instrument image.
            yield return StartCoroutine(cGetCaratula(youtuber, 0, VideoMaker.VideoType.Music_Lessons,
                entityName, extraImage, data, _callback));
        }

        // Technique videos use the utensil from Extra_id2, with keys built the same way as
        // lessons.
        if (video.Video_type == (int)VideoMaker.VideoType.RepasandoTecnica)
        {
            Cocina_utensilio_data utensilio = UtensilioDAO.GetUtensilio(video.Extra_id2);
            videoNameText.text = UtensilioDAO.GetUtensilioName(utensilio.Id);
            videotypeText.text = VideoMaker.GetVideoTypeName(video.Video_type);

            stringBuilder.Length = 0;
            stringBuilder.Append(youtuber.GetID()).Append("_-1_").Append(utensilio != null ? utensilio.Id : 0);
            string entityName = stringBuilder.ToString();
            string extraImage = string.Empty;

            if (utensilio != null)
            {
                extraImage = utensilio.Image;
            }

            Texture tex = FileCacheManager.GetPhoto("videos"
                ,getUniqueIdVideo(youtuber, entityName, extraImage));

            if (tex != null)
            {
                if (_callback != null)
                {
                    _callback(tex, data);
                }

                yield break;
            }

            // With entity id 0 on a cooking channel, a missing recipe leads the render to show the
            // utensil image in the special ingredient slot.
            yield return StartCoroutine(cGetCaratula(youtuber, 0, VideoMaker.VideoType.RepasandoTecnica,
                entityName, extraImage, data, _callback));
        }

        yield break;
    }

    /// <summary>
    /// Builds the cache key as youtuber ID, youtuber name, "_", the entity name and the extra image
    /// name. Example: ID 7, name "Rex", entity "7_42_2_" and extra "" give "7Rex_7_42_2_".
    /// </summary>
    public static string getUniqueIdVideo(YoutuberController youtuber, string nameEntity, string extraImage)
    {
        // A missing youtuber or entity name maps every such request to the single key "base".
        if (youtuber == null || string.IsNullOrEmpty(nameEntity))
            return "base";

        staticStringBuilder.Length = 0;
        staticStringBuilder.Append(youtuber.GetID()).Append(youtuber.name).Append("_").Append(nameEntity)
            .Append(extraImage);
        return staticStringBuilder.ToString();
    }

}
