/*
 * Renders cover images for games, songs and recipes by setting up a small off-screen scene
 * (background and side renderers, a styled title, and one group of objects per item kind) and
 * capturing it with this object's camera into a 256x256 texture. Each public entry point picks the
 * visible group, builds a cache key and starts a coroutine. The coroutine first returns any cached
 * texture from FileCacheManager; otherwise it waits its turn, picks images from the current
 * channel type and the item's genre and extra id, renders, caches the result and invokes the
 * callback. All requests share the same scene objects, so setupFrame makes each request wait until
 * the previous setup has been captured. A singleton instance, created from a Resources prefab when
 * none is in the scene, survives scene loads.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a Camera on the same GameObject, because both coroutines fetch it with GetComponent before
/// rendering. The camera is disabled after each capture, so it only renders when a cover is
/// requested.
/// </summary>
public class CaratulaGenerator : MonoBehaviour
{
    #region Classes

    /// <summary>
    /// Per-channel title styling. CheckChannelTextFont copies one of the three inspector instances
    /// onto titleText and titleOutline.
    /// </summary>
    [Serializable]
    public struct TitleFieldConfiguration
    {
        public Color textColor;

        public Color outlineColor;

        /// <summary>
        /// Copied into Text.fontSize.
        /// </summary>
        public int textSize;

        /// <summary>
        /// Copied into Outline.effectDistance as the outline offset.
        /// </summary>
        public Vector2 outlineSize;

        /// <summary>
        /// When set, SetCaratulaTitle upper-cases the title before showing it.
        /// </summary>
        public bool upperCase;
    }

    #endregion

    #region Delegates
        
    /// <summary>
    /// Receives the cover texture, whether it came from the cache or was just rendered, together
    /// with the caller's data object passed through unchanged.
    /// </summary>
    public delegate void OnGetCaratulaCompleted(Texture tex, object data);

    #endregion

    #region Variables

    /// <summary>
    /// Reassigned from GetComponent at the start of every render, so it is valid only after a
    /// coroutine has reached its setup step.
    /// </summary>
    Camera cam;

    /// <summary>
    /// Background quad. Its material's main texture is replaced for every cover. Awake gives it its
    /// own material copies, so these changes stay off the shared assets.
    /// </summary>
    public Renderer bgRenderer;
    
    /// <summary>
    /// Side strip renderer. Each render sets its main texture to a platform, record company or
    /// gastronomy image, or clears it when that lookup throws.
    /// </summary>
    public Renderer conRenderer;

    /// <summary>
    /// Receives the item name through SetCaratulaTitle; its color, size and font come from the
    /// selected TitleFieldConfiguration.
    /// </summary>
    public Text titleText;
    
    public Outline titleOutline;

    [Header ("Especificos gaming")]
    public TitleFieldConfiguration gamingTitleFieldConfiguration;
    /// <summary>
    /// Shown only for game covers; the entry points switch the three groups so that one or none is
    /// active.
    /// </summary>
    public GameObject gamingGroup;

    [Header("Especificos musica")]
    public TitleFieldConfiguration musicTitleFieldConfiguration;
    public GameObject musicGroup;
    
    [Header ("Especificos cocina")]
    public TitleFieldConfiguration cocinaTitleFieldConfiguration;
    /// <summary>
    /// Active only for user-created recipes rendered by cGetCaratulaCocina; generic recipe covers
    /// turn it off.
    /// </summary>
    public GameObject cocinaGroup;
    /// <summary>
    /// The three regular ingredient slots. cGetCaratulaCocina fills them from the recipe's first
    /// three ingredient ids, or clears them.
    /// </summary>
    public SpriteRenderer cocina_ingrediente1;
    public SpriteRenderer cocina_ingrediente2;
    public SpriteRenderer cocina_ingrediente3;
    /// <summary>
    /// Shown instead of the three regular slots when the recipe has a special image id.
    /// </summary>
    public SpriteRenderer cocina_ingrediente_special;

    /// <summary>
    /// Font last loaded from Resources; it stays null when the load finds nothing.
    /// </summary>
    private Font caratulaTitleFont = null;

    /// <summary>
    /// Compared with the current channel type in CheckChannelTextFont to skip reloading the font
    /// and styling.
    /// </summary>
    private ChannelDAO.ChannelType LoadedFontChannelType = ChannelDAO.ChannelType.Undefined;
    /// <summary>
    /// Styling chosen by the last CheckChannelTextFont pass that got past its early return;
    /// SetCaratulaTitle reads its upperCase flag.
    /// </summary>
    private TitleFieldConfiguration selectedTitleFieldConfiguration;
    // Frame in which the last cover was set up; it is captured by the end of the next frame.
    private int setupFrame = -2;
    #endregion

    #region Singleton

    /// <summary>
    /// Set by the first Awake, or lazily by Instance when no Awake has run yet.
    /// </summary>
    private static CaratulaGenerator _instance;

    /// <summary>
    /// Lazy accessor. It uses an existing instance in the scene, otherwise it instantiates the
    /// prefab, and in both cases it marks the object to survive scene loads.
    /// </summary>
    public static CaratulaGenerator Instance
    {
        get 
        {
            if (_instance == null)
            {
                // Covers the case where the component exists in the scene but Instance is read
                // before its Awake has run.
                _instance = FindObjectOfType(typeof(CaratulaGenerator)) as CaratulaGenerator;

                //Tell unity not to destroy this object when loading a new scene!
                if (_instance == null)
                {
                    // Spawned 500 units along the forward axis, placing the cover scene apart from
                    // the origin.
                    GameObject singleton = Instantiate(Resources.Load("Prefabs/GameCaratulaGenerator"), Vector3.zero + Vector3.forward * 500, Quaternion.identity) as GameObject;
                    _instance = singleton.GetComponent<CaratulaGenerator>();
                }
                // Runs on every lazy assignment, including an instance found in the scene, not
                // only on one created from the prefab.
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    /// The first instance to wake becomes the singleton, and a later duplicate destroys its own
    /// GameObject. It then gives both renderers private material copies, so that swapping main
    /// textures per cover leaves other users of the original materials untouched.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            //If I am the first instance, make me the Singleton
            _instance = this;
            // DontDestroyOnLoad applies only to root objects, so a nested instance is left to its
            // parent's lifetime.
            if (transform.root.Equals(transform))
            {
                DontDestroyOnLoad(this);
            }
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            if (this != _instance)
                Destroy(gameObject);
        }

        //Hacemos que los materiales sean unicos para modificarlos
        Material[] m_bgRenderer = bgRenderer.sharedMaterials;
        // Cloning first keeps an array of the right length; each slot is then replaced with a new
        // Material copied from the original.
        Material[] clone_bgRenderer = (Material[])m_bgRenderer.Clone();
        for (int i = 0; i < m_bgRenderer.Length; i++)
        {
            clone_bgRenderer[i] = new Material(m_bgRenderer[i]);
        }
        // Assigning the array back is required, because sharedMaterials returns a copy of the
        // renderer's array, so edits to the array alone would not reach the renderer.
        bgRenderer.sharedMaterials = clone_bgRenderer;

        Material[] m_conRenderer = conRenderer.sharedMaterials;
        Material[] clone_conRenderer = (Material[])m_conRenderer.Clone();
        for (int i = 0; i < m_conRenderer.Length; i++)
        {
            clone_conRenderer[i] = new Material(m_conRenderer[i]);
        }
        conRenderer.sharedMaterials = clone_conRenderer;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Game covers: shows only the gaming group, then starts the generic coroutine with the genre
    /// as idGenre and the platform as idExtra. When the cover is cached, the callback runs before
    /// this method returns, because a coroutine runs synchronously up to its first yield.
    /// </summary>
    public void GetCaratulaForGame(DAO.Gaming_game game, object data, OnGetCaratulaCompleted _callback, bool persist = true)
    {

        gamingGroup.SetActive(true);
        musicGroup.SetActive(false);
        cocinaGroup.SetActive(false);

        // The key joins genre, name and id with underscores, for example genre 3, name "Foo", id
        // 42 gives "3_Foo_42". It is the FileCacheManager key, so changing the format orphans
        // every cached cover.
        string uniqueId = game.Id_genre + "_" + game.Name + "_" + game.Id;

        StartCoroutine(cGetCaratulaGeneric(game.Id, uniqueId, game.Name, game.Id_genre, game.Id_platform, data, _callback, persist));
    }
    /// <summary>
    /// Song covers: shows only the music group and passes the record company id as idExtra, which
    /// the coroutine uses to choose a company image for the side strip.
    /// </summary>
    public void GetCaratulaForSong(DAO.Music_song song, object data, OnGetCaratulaCompleted _callback, bool persist = true)
    {
        gamingGroup.SetActive(false);
        musicGroup.SetActive(true);
        cocinaGroup.SetActive(false);

        // With a null song the groups are still switched, but no coroutine starts and the callback
        // is not invoked.
        if (song != null)
        {
            string uniqueId = song.Id_genre + "_" + song.Name + "_" + song.Id;
            string name = song.Name;
            // Used only when the current channel type is Music, where the coroutine looks up the
            // company by this id cast to int.
            long extra = song.Id_company_discografica;

            StartCoroutine(cGetCaratulaGeneric(song.Id, uniqueId, name, (long)song.Id_genre, extra, data, _callback, persist));
        }
    }

    /// <summary>
    /// Recipe covers: user-created recipes get the dedicated cocina layout with ingredient sprites,
    /// and the rest use the generic layout with all three groups hidden.
    /// </summary>
    public void GetCaratulaForReceta(DAO.Cocina_receta receta, object data, OnGetCaratulaCompleted _callback, bool persist = true)
    {
        gamingGroup.SetActive(false);
        musicGroup.SetActive(false);

        // The key includes all four ingredient ids as well as the gastronomy and name, so the same
        // name with different ingredients caches separately. The cocina layout itself only shows
        // the first three ingredients.
        string uniqueId = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", receta.Id_gastronomia, receta.Name, receta.Id_ingrediente1, receta.Id_ingrediente2, receta.Id_ingrediente3, receta.Id_ingrediente4);

        //si es creada por el usuario usamos unas carateristicas, y si es creda desde el editor otras
        if (receta.User_created == 1)
        {
            // Must be active before the coroutine starts, because the coroutine records the
            // groups' active states in its synchronous first step.
            cocinaGroup.SetActive(true);
            StartCoroutine(cGetCaratulaCocina(uniqueId, receta, data, _callback, persist));
        }
        else
        {
            string recetaName = receta.Name;
            long gastronomicId = receta.Id_gastronomia;
            // Zero extra id: under the Gaming channel type it falls to the default platform image,
            // and under Cocina the side image comes from the gastronomy id instead.
            long extra = 0;

            // The gastronomy id is passed as idGenre, so under the Cocina channel type the generic
            // coroutine chooses the gastronomy background and side images.
            cocinaGroup.SetActive(false);

            StartCoroutine(cGetCaratulaGeneric(receta.Id, uniqueId, recetaName, gastronomicId, extra, data, _callback, persist));
        }
    }

    /// <summary>
    /// Selects title styling and font by the current channel type from Engine, not by the kind of
    /// item being rendered. It returns early when the channel type equals LoadedFontChannelType and
    /// a font is already loaded.
    /// </summary>
    private void CheckChannelTextFont()
    {
        if (Engine.GetChannelType() == LoadedFontChannelType && caratulaTitleFont != null)
            return;

        // Initial value only; every branch below, including the final else, assigns the path
        // again.
        string channelFontResourcePath = "CaratulaFonts/fontGaming";

        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            selectedTitleFieldConfiguration = gamingTitleFieldConfiguration;
            channelFontResourcePath = "CaratulaFonts/fontGaming";

        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            selectedTitleFieldConfiguration = musicTitleFieldConfiguration;
            channelFontResourcePath = "CaratulaFonts/fontMusic";
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            selectedTitleFieldConfiguration = cocinaTitleFieldConfiguration;
            channelFontResourcePath = "CaratulaFonts/fontCocina";
        }
        else
        {

            selectedTitleFieldConfiguration = gamingTitleFieldConfiguration;
            channelFontResourcePath = "CaratulaFonts/fontGaming";
        }

        // The styling is applied even if the font load below fails.
        titleText.color = selectedTitleFieldConfiguration.textColor;

        titleText.fontSize = selectedTitleFieldConfiguration.textSize;

        titleOutline.effectColor = selectedTitleFieldConfiguration.outlineColor;
        titleOutline.effectDistance = selectedTitleFieldConfiguration.outlineSize;

        // Resources.Load returns null when nothing exists at the path; titleText then keeps
        // whatever font it had before.
        caratulaTitleFont = Resources.Load<Font>(channelFontResourcePath);

        if (caratulaTitleFont != null)
        {
            titleText.font = caratulaTitleFont;
        }
    }
    /// <summary>
    /// Refreshes channel styling first, so the upperCase flag and font match the current channel
    /// type before the text is set.
    /// </summary>
    private void SetCaratulaTitle(string title)
    {
        CheckChannelTextFont();

        // ToUpper uses the current culture's casing rules.
        if (selectedTitleFieldConfiguration.upperCase && title != null)
        {
            title = title.ToUpper();
        }

        // A null title skips upper-casing but is still assigned to the text.
        if (titleText != null)
        {
            titleText.text = title;
        }
    }

    /// <summary>
    /// Builds and captures a cover for any item kind. It checks the cache, waits for its turn on
    /// the shared scene, then restores the groups recorded at start. Background and side images are
    /// chosen from the current channel type using idGenre and idExtra, so the same arguments can
    /// produce different covers on different channels. The final steps render to a temporary
    /// 256x256 render texture, copy it to a Texture2D, cache it under the "games" category and
    /// invoke the callback.
    /// </summary>
    IEnumerator cGetCaratulaGeneric(long idItem, string uniqueId, string name, long idGenre, long idExtra, object data, OnGetCaratulaCompleted _callback, bool persist = true)
    {
        // The groups as the caller has just set them for this item; a later request switches them again.
        bool gamingShown = gamingGroup.activeSelf, musicShown = musicGroup.activeSelf, cocinaShown = cocinaGroup.activeSelf;

        // Cache hit returns at once, before any yield, so the callback runs inside the calling
        // entry point.
        Texture tex = FileCacheManager.GetPhoto("games", uniqueId);

        if (tex != null)
        {
            if (_callback != null) _callback(tex, data);
            yield break;
        }

        // The shown callers always build keys containing underscores, so this branch cannot
        // trigger from them.
        if (string.IsNullOrEmpty(uniqueId))
        {
            Debug.LogError("Caratula generator -> Game is Null");
            yield break;
        }

        // Resumes at the end of the current frame before checking the turn condition below.
        yield return new WaitForEndOfFrame();

        // Requests share the title, renderers and groups: each one waits until the last cover set up
        // has been captured, then sets up its own, groups first.
        while (Time.frameCount - setupFrame < 2) yield return new WaitForEndOfFrame();
        // Claiming the frame before any scene change means a concurrent request waits at least
        // until frame setupFrame + 2. For example, a setup at frame 100 captures at the end of
        // frame 101, and the next request proceeds at frame 102.
        setupFrame = Time.frameCount;
        // Restores the groups this request's caller chose, because a later entry point call may
        // have switched them while this request was waiting.
        gamingGroup.SetActive(gamingShown);
        musicGroup.SetActive(musicShown);
        cocinaGroup.SetActive(cocinaShown);

        //INICIALIZAMOS LA CARATUA
        cam = GetComponent<Camera>();

        // Cover resolution in pixels; it is also the size of the ReadPixels rectangle.
        int sqr = 256;
        RenderTexture rtex = new RenderTexture(sqr, sqr, 16);

        // Also loads the channel styling, so the title is ready before the capture two frames
        // later.
        SetCaratulaTitle(name);

        string keyToLookFor = string.Empty;

        // The first matching branch wins in each chain. If the channel type is none of the three,
        // the key stays at its initial value.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            // Name checks come before genre and are case-sensitive ordinal Contains. "zombie
            // space" picks the zombie background, while "Zombie Run" falls through to the genre
            // checks.
            if(name.Contains("zombie"))
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_zombie"; //Zombies
            }
            else if(name.Contains("space") || name.Contains("flight"))
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_space"; //Sapce
            }
            else if (idGenre == 1)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_militar"; //Shooters
            }
            else if (idGenre == 2 || idGenre == 10)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_dungeons"; //RPG, Fantasia
            }
            else if (idGenre == 11)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_candy"; //Candy crush like
            }
            else if (idGenre == 7)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_plataformas"; //Plataformas
            }
            else if (idGenre == 12)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_tetris"; //Puzzles
            }
            else if (idGenre == 9)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_carreras"; //Carreras
            }
            else if (idGenre == 3)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_piratas"; //Piratas
            }
            else if (idGenre == 8)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_sandbox"; //Sandbox
            }
            else if (idGenre == 4)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_space"; //Sapce
            }
            else if (idGenre == 5)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_estadio"; //SPORTS
            }
            else if (idGenre == 6)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_ejercitos"; //estrategia
            }     
            else
            {
                keyToLookFor = "CaratulaGen/Backgrounds/backgr_ejercitos"; //Los que no tengan
            }
        }else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)  
        {
            if (idGenre == 14)
            {
                // Alternates between two images by parity. For example, id 7 gives backgr_rock_01
                // and id 8 gives backgr_rock_00.
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_rock_0" + (idItem%2); //Rock 
            }
            else if (idGenre == 15)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_pop"; //POP
            }
            else if (idGenre == 16)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_metal"; //Metal
            }
            else if (idGenre == 17)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_punk"; //Punk
            }
            else if (idGenre == 18)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_hip_hop_rap"; //Hip Hop Rap
            }
            else if (idGenre == 19)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_classic"; //Clásica
            }
            else if (idGenre == 20)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_jazz"; //Jazz
            }
            else if (idGenre == 21)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_blues"; //Blues
            }
            else if (idGenre == 22)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_dance"; //Dance 
            }
            else if (idGenre == 23)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_electronic"; //Electronic  
            }
            else if (idGenre == 24)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_reggae"; //Reggae 
            }
            else
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Musica/backgr_pop"; //Los que no tengan
            }      
        }else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Carnivoros)
            {
                // Parity picks variant 01 or 02: id 8 gives backgr_carne01 and id 7 gives
                // backgr_carne02. The cupcake, pasta and veggies branches use the same rule.
                keyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_carne0" + (1 + idItem % 2); //Carnes
            }
            else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Creativos)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_creative02"; //Creativos
            }
            else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Healthies)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_health02"; //Health
            }
            else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.PasionCupcake)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_cupcake0" + (1 + idItem % 2); //Cupcake
            }
            else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Pastalovers)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_pasta0" + (1 + idItem % 2); //Pastas
            }
            else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Veggies)
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_veggies0" + (1 + idItem % 2); //Veggies
            }
            else
            {
                keyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_creative02"; //Los que no tengan
            }       
        }

        //CARGAMOS EL FONDO

        Sprite auxBackground = AssetsLoader.Instance.GetImage(keyToLookFor).sprite;
        // When no sprite is found, the material keeps the texture left by the previous cover.
        if (auxBackground != null)
        {
            bgRenderer.sharedMaterial.mainTexture = auxBackground.texture;
        }

        //CARGAMOS EL FONDO DE LA CONSOLA

        try
        {
            // Any exception while choosing the side image is logged together with idExtra, and the
            // side texture is cleared instead of aborting the coroutine.
            Sprite consoleBackground = null;

            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
            {
                // Platform ids select a side image; any id not listed, including 0, uses the same
                // image as id 32.
                if (idExtra == 32)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_pc").sprite; //PC
                }
                else if (idExtra == 17)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_HVS").sprite; //hvs 
                }
                else if (idExtra == 18)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_superMantendo").sprite; //superMantendo 
                }
                else if (idExtra == 19)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_dreamcast").sprite; //dreamcast 
                }
                else if (idExtra == 20)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_zii").sprite; //zii 
                }
                else if (idExtra == 21)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_ziiu").sprite; //ziiu 
                }
                else if (idExtra == 33)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_switch").sprite; //switch 
                }
                else if (idExtra == 22)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_hyperdrive").sprite; //hyperdrive 
                }
                else if (idExtra == 23)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_playstudios1").sprite; //playstudios/1
                }
                else if (idExtra == 24)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_playstudios2").sprite; //playstudios/2
                }
                else if (idExtra == 25)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_playstudios3").sprite; //playstudios/3
                }
                else if (idExtra == 26)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_playstudios4").sprite; //playstudios/4 
                }
                else if (idExtra == 27)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_megasystem").sprite; //megasystem 
                }
                else if (idExtra == 28)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_Panter").sprite; //panter 
                }
                else if (idExtra == 29)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_zbox").sprite; //zbox 
                }
                else if (idExtra == 30)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_zbox360").sprite; //zbox360 
                }
                else if (idExtra == 31)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_zboxONE").sprite; //zboxONE 
                }
                else if (idExtra == 3)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_gsosR2h").sprite; //gsosR2h
                }
                else if (idExtra == 7)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_sansonspacetab").sprite; //sansonspacetab
                }
                else if (idExtra == 4)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_sansonk1").sprite; //sansonk1
                }
                else if (idExtra == 8)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_oPadOxygen").sprite; //oPadOxygen
                }
                else if (idExtra == 9)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_gametoy").sprite; //gametoy
                }
                else if (idExtra == 10)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_tigrix").sprite; //tigrix
                }
                else if (idExtra == 11)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_gameyear").sprite; //gameyear
                }
                else if (idExtra == 12)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_gametoycolor").sprite; //gametoycolor
                }
                else if (idExtra == 13)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_pesepe").sprite; //pesepe
                }
                else if (idExtra == 14)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_ese").sprite; //ese 
                }
                else if (idExtra == 15)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_3dese").sprite; //3dese 
                }
                else if (idExtra == 16)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_psvida").sprite; //psvida 
                }
                else
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Console_types/conType_pc").sprite; //PC
                }
            }
            else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            {
                // The long id is cast to int for the lookup, and the company's Name is appended to
                // the asset path.
                DAO.Company_data data_music_company = CompanyDAO.GetCompanyById((int)idExtra);
                if (data_music_company != null)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Music_Companies/company_" + data_music_company.Name).sprite;
                }                

                // Falls back to a fixed company image when the company is unknown or has no
                // matching asset.
                if (consoleBackground == null)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Music_Companies/company_" + "galaxy_music_group").sprite;
                }
            }
            else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            {
                // Keyed by idGenre, which for recipe covers carries the gastronomy id; unknown
                // values reuse the same side image as the first branch.
                if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Carnivoros)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_carnes01").sprite; //carnes
                }
                else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Creativos)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_creativos01").sprite; //creativos  
                }
                else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Healthies)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_health01").sprite; //health
                }
                else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.PasionCupcake)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_cupcake01").sprite; //cupcake
                }
                else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Pastalovers)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_pastalovers01").sprite; //pastas 
                }
                else if (idGenre == (int)CocinaLibraryDAO.Gastronomia.Veggies)
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_veggies01").sprite; //veggies  
                }
                else
                {
                    consoleBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_carnes01").sprite; //carnes 
                }
            }
            

            // A null sprite leaves the previous side texture in place; only an exception clears
            // it.
            if (consoleBackground != null)
            {
                conRenderer.sharedMaterial.mainTexture = consoleBackground.texture;
            }
        }
        catch (Exception e)
        {
            Debug.Log(idExtra + " -> " + e.Message);
            conRenderer.sharedMaterial.mainTexture = null;
        }

        // One more frame lets the new textures, sprites and title settle before the capture.
        yield return new WaitForEndOfFrame();

        // ReadPixels copies from RenderTexture.active, so the render texture must be both the
        // camera target and the active texture while rendering and reading.
        cam.targetTexture = rtex;
        RenderTexture.active = rtex;
        cam.enabled = true;
        cam.Render();

        // RGB24 has no alpha channel, so the cover is opaque, and the false argument creates it
        // without mipmaps.
        var t = new Texture2D(rtex.width, rtex.height, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(0, 0, sqr, sqr), 0, 0);
        // Apply uploads the copied pixels to the GPU; without it the texture would not show the
        // captured image.
        t.Apply(false);

        // Filtering, anisotropy and wrap mode are sampler settings, so changing them after Apply
        // needs no re-upload.
        t.filterMode = FilterMode.Bilinear; //suavizado
        t.anisoLevel = 10;
        t.wrapMode = TextureWrapMode.Repeat;

        // Restores the camera and the active render texture so later rendering is not redirected
        // into the released texture.
        cam.enabled = false;
        RenderTexture.active = null;
        cam.targetTexture = null;
        
        // Only the temporary render texture is freed; the Texture2D handed to the cache and
        // callback lives on.
        rtex.Release();
        Destroy(rtex);

        // Stored before the callback, so a request with the same key that starts afterwards gets a
        // cache hit; persist is passed through to the cache.
        FileCacheManager.SetPhoto("games", uniqueId, t, persist);

        if (_callback != null) _callback(t, data);
    }

    /// <summary>
    /// Builds covers for user-created recipes. It follows the same cache check, turn wait and
    /// capture steps as the generic coroutine, but its images come from the recipe itself: a dish
    /// or special background, the ingredient sprites and a side image chosen by Id_gastronomia.
    /// Unlike the generic path it has no initial end-of-frame wait, so when it is its turn it sets
    /// up in the frame it starts.
    /// </summary>
    IEnumerator cGetCaratulaCocina(string uniqueId, DAO.Cocina_receta receta, object data, OnGetCaratulaCompleted _callback, bool persist = true)
    {
        // Records the groups chosen by GetCaratulaForReceta before any yield, to restore them once
        // this request gets its turn.
        bool gamingShown = gamingGroup.activeSelf, musicShown = musicGroup.activeSelf, cocinaShown = cocinaGroup.activeSelf;
        Texture tex = FileCacheManager.GetPhoto("games", uniqueId);

        if (tex != null)
        {
            if (_callback != null) _callback(tex, data);
            yield break;
        }

        if (string.IsNullOrEmpty(uniqueId))
        {
            Debug.LogError("Caratula generator -> Receta is Null");
            yield break;
        }

        // As in the generic cover: set up only once the last cover set up has been captured.
        while (Time.frameCount - setupFrame < 2) yield return new WaitForEndOfFrame();
        // Claims this frame as the latest setup, so other requests wait until this cover has been
        // captured.
        setupFrame = Time.frameCount;
        gamingGroup.SetActive(gamingShown);
        musicGroup.SetActive(musicShown);
        cocinaGroup.SetActive(cocinaShown);

        //ARRANCAMOS TODO EL QUEMARRITO
        cam = GetComponent<Camera>();

        int sqr = 256;
        RenderTexture rtex = new RenderTexture(sqr, sqr, 16);

        // Default dish background; a positive special image id switches to the special one.
        string backgroundKeyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_dish";
        if (receta.Special_image_id > 0) 
        {
            backgroundKeyToLookFor = "CaratulaGen/Backgrounds/Cocina/backgr_special";
        }

        Sprite auxBackground = AssetsLoader.Instance.GetImage(backgroundKeyToLookFor).sprite;
        if (auxBackground != null)
        {
            bgRenderer.sharedMaterial.mainTexture = auxBackground.texture;
        }

        SetCaratulaTitle(receta.Name);

        // Special recipes hide the three regular ingredient slots and show one special ingredient
        // sprite instead.
        if (receta.Special_image_id > 0)
        {
            if (cocina_ingrediente1 != null) cocina_ingrediente1.sprite = null;
            if (cocina_ingrediente2 != null) cocina_ingrediente2.sprite = null;
            if (cocina_ingrediente3 != null) cocina_ingrediente3.sprite = null;

            // Name used for the special sprite when GetSpecialRecetaImage returns null.
            string special_ingredient_name = "Pollo";
            DAO.Cocina_receta_especial object_data_esp = CocinaLibraryDAO.GetSpecialRecetaImage(receta);

            if (object_data_esp != null)
            {
                special_ingredient_name = object_data_esp.Nombre;
            }

            if (cocina_ingrediente_special != null)
            {
                Sprite sprite_support_ingredient = IngredienteDAO.GetIngredientRealSprite(special_ingredient_name);
                cocina_ingrediente_special.sprite = sprite_support_ingredient;
               
            }
        }
        else
        {
            // Non-special recipes clear the special slot so a sprite from a previous cover does
            // not remain.
            cocina_ingrediente_special.sprite = null;

            //PEBRETADA
            if (cocina_ingrediente1 != null && receta.Id_ingrediente1 > 0)
            {

                DAO.Cocina_ingrediente_data data_supp_ingredient = IngredienteDAO.getById((long)receta.Id_ingrediente1);

                // Each ingredient's family id is cast to the IngredientFamily enum, and the enum
                // member's name is the key for the sprite lookup.
                Sprite sprite_supp_ingredient = IngredienteDAO.GetIngredientRealSprite(((IngredienteDAO.IngredientFamily)data_supp_ingredient.Id_familia).ToString());
                cocina_ingrediente1.sprite = sprite_supp_ingredient;
            }
            else if (cocina_ingrediente1 != null)
            {
                cocina_ingrediente1.sprite = null;
            }

            if (cocina_ingrediente2 != null && receta.Id_ingrediente2 > 0)
            {

                DAO.Cocina_ingrediente_data data_supp_ingredient = IngredienteDAO.getById((long)receta.Id_ingrediente2);

                Sprite sprite_supp_ingredient = IngredienteDAO.GetIngredientRealSprite(((IngredienteDAO.IngredientFamily)data_supp_ingredient.Id_familia).ToString());
                cocina_ingrediente2.sprite = sprite_supp_ingredient;

            }
            else if (cocina_ingrediente2 != null)
            {
                cocina_ingrediente2.sprite = null;
            }

            if (cocina_ingrediente3 != null && receta.Id_ingrediente3 > 0)
            {

                DAO.Cocina_ingrediente_data data_supp_ingredient = IngredienteDAO.getById((long)receta.Id_ingrediente3);

                Sprite sprite_supp_ingredient = IngredienteDAO.GetIngredientRealSprite(((IngredienteDAO.IngredientFamily)data_supp_ingredient.Id_familia).ToString());
                cocina_ingrediente3.sprite = sprite_supp_ingredient;

            }
            else if (cocina_ingrediente3 != null)
            {
                cocina_ingrediente3.sprite = null;
            }
        }



        // Side image chosen by the recipe's gastronomy; failures are logged with that id and clear
        // the texture.
        try
        {
            Sprite lateralBackground = null;

            if (receta.Id_gastronomia == (int)CocinaLibraryDAO.Gastronomia.Carnivoros)
            {
                lateralBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_carnes01").sprite; //carnes
            }
            else if (receta.Id_gastronomia == (int)CocinaLibraryDAO.Gastronomia.Creativos)
            {
                lateralBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_creativos01").sprite; //creativos  
            }
            else if (receta.Id_gastronomia == (int)CocinaLibraryDAO.Gastronomia.Healthies)
            {
                lateralBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_health01").sprite; //health
            }
            else if (receta.Id_gastronomia == (int)CocinaLibraryDAO.Gastronomia.PasionCupcake)
            {
                lateralBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_cupcake01").sprite; //cupcake
            }
            else if (receta.Id_gastronomia == (int)CocinaLibraryDAO.Gastronomia.Pastalovers)
            {
                lateralBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_pastalovers01").sprite; //pastas 
            }
            else if (receta.Id_gastronomia == (int)CocinaLibraryDAO.Gastronomia.Veggies)
            {
                lateralBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_veggies01").sprite; //veggies  
            }
            else
            {
                lateralBackground = AssetsLoader.Instance.GetImage("CaratulaGen/Cocina_laterals/lat_carnes01").sprite; //carnes  
            }


            // Unlike the generic path, a missing sprite here clears the side texture instead of
            // keeping the previous one.
            if (lateralBackground != null)
            {
                conRenderer.sharedMaterial.mainTexture = lateralBackground.texture;
            }
            else
            {
                conRenderer.sharedMaterial.mainTexture = null;
            }
        }
        catch (Exception e)
        {
            Debug.Log(receta.Id_gastronomia + " -> " + e.Message);
            conRenderer.sharedMaterial.mainTexture = null;
        }

        // Same capture sequence as the generic cover: one frame for the scene to settle, then
        // render, read back, restore the camera and free the render texture.
        yield return new WaitForEndOfFrame();

        cam.targetTexture = rtex;
        RenderTexture.active = rtex;
        cam.enabled = true;
        cam.Render();

        var t = new Texture2D(rtex.width, rtex.height, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(0, 0, sqr, sqr), 0, 0);
        t.Apply(false);

        t.filterMode = FilterMode.Bilinear; //suavizado
        t.anisoLevel = 10;
        t.wrapMode = TextureWrapMode.Repeat;

        cam.enabled = false;
        RenderTexture.active = null;
        cam.targetTexture = null;

        rtex.Release();
        Destroy(rtex);

        // Cached under the same "games" category and key scheme used by the generic path.
        FileCacheManager.SetPhoto("games", uniqueId, t, persist);

        if (_callback != null) _callback(t, data);
    }
    #endregion
}
