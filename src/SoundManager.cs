/*
 * Keeps one manager across scene loads that plays background music on its own AudioSource and
 * sound effects on short-lived objects, with flags and volumes stored through PlayerPrefsCustom.
 * Callers use the static methods, which go through the instance property to the private methods
 * that do the work. Start builds name-keyed pools from the Inspector arrays, choosing seasonal
 * music variants, then loads saved settings and starts the default track. Scene loads pick a track
 * from the scene name, and UI clicks play a click sound.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// One Inspector entry: name is the pool key, vol scales the clip, and season lets several
    /// music entries share a name.
    /// </summary>
    [Serializable]
    public struct NamedAudio
    {
        public string name;
        public AudioClip audio;
        public bool loop;
        public float vol;
        public SeasonCustomizer.SeasonName season;
    }
    /// <summary>
    /// Set to the smaller of the music and general volumes whenever the music volume changes.
    /// </summary>
    public static float Master_Volume = 1f;

    public NamedAudio[] soundEffects;
    public NamedAudio[] musicAudio;
    private Dictionary<string, NamedAudio> soundPool;
    private Dictionary<string, NamedAudio> musicPool;
    /// <summary>
    /// Static, so it outlives any single instance; setCurrentMusicPrivate compares against it to
    /// skip restarting the same track.
    /// </summary>
    public static string currentMusic = String.Empty;
    /// <summary>
    /// Music volume is clip vol × musicVolume × 0.2 × generalVolume × 4, so with all three at 1 the
    /// source plays at 0.8.
    /// </summary>
    public const float musicVolumeMult = 0.2f;
    public const float generalVolumeMult = 4.0f;

    public string musicDefault;

    public AudioSource audioSource;
    List<RaycastResult> onClickRaycastResults;

    /// <summary>
    /// These initial values hold only until loadState in Start replaces them with saved values or
    /// 1.
    /// </summary>
    private bool soundEnabled = true;
    private float soundVolume = 0.5f;
    private bool generalEnabled = true;
    private float generalVolume = 0.3f;
    private bool musicEnabled = true;
    private float musicVolume = 0.3f;
    /// <summary>
    /// Clamped vol of the current music entry, kept so volume changes can recompute the source
    /// volume without a pool lookup.
    /// </summary>
    private float currentMusicClipVolume = 1f;
    
    private static SoundManager _instance;
    /// <summary>
    /// On first use it looks for a manager in the loaded scenes, and if none exists instantiates
    /// the SoundManager prefab from Resources; the result is kept in _instance.
    /// </summary>
    public static SoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
              
                if (_instance == null)   // If it is still null, create a new instance
                {
    
                    //Load Prefab. Objects must be in Resources folder to be instantiated
                    GameObject soundManagerPrefab = Instantiate(Resources.Load("Prefabs/SoundManager", typeof(object)), Vector3.zero, Quaternion.identity) as GameObject;
                    _instance = soundManagerPrefab.GetComponent<SoundManager>();

                }
            }

            return _instance;
        }
    }
    void Awake()
    {
       
        // A second manager that arrives with a new scene destroys itself, so the first one, kept
        // across loads, stays the only instance.
        DontDestroyOnLoad(gameObject);
        if (_instance == null || _instance == this)
        {
            _instance = this;
            // Allocated once for the kept instance and cleared and reused on each click.
            onClickRaycastResults = new List<RaycastResult>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        SeasonCustomizer.SeasonName currentSeason = SeasonCustomizer.GetCurrentSeason();
        soundPool = new Dictionary<string, NamedAudio>();
        // Sound names must be unique: Dictionary.Add throws on a repeated key.
        foreach (NamedAudio na in soundEffects)
        {
            soundPool.Add(na.name, na);
        }
        musicPool = new Dictionary<string, NamedAudio>();
        foreach (NamedAudio na in musicAudio)
        {
            // For a repeated music name the first entry stays, and a later one replaces it only
            // when the stored entry has season None and the later one matches the current season.
            if (musicPool.ContainsKey(na.name))
            {
                if (musicPool[na.name].season == SeasonCustomizer.SeasonName.None && na.season == currentSeason) musicPool[na.name] = na;
            }
            else
            {
                musicPool.Add(na.name, na);
            }
        }
        // Settings load before the default track starts, since its volume is computed from
        // musicVolume and generalVolume.
        loadState();
        if (musicDefault != String.Empty) setCurrentMusicPrivate(musicDefault);
    }

    void OnEnable()
    {
        // Removed again in OnDisable so these static events stop calling a disabled or destroyed
        // manager.
        InputEventManager.OnReleaseMinigame += OnClick;
        SceneManager.sceneLoaded += OnLevelLoaded;
    }
    void OnDisable()
    {
        InputEventManager.OnReleaseMinigame -= OnClick;
        SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    void OnClick()
    {
        // If the selected UI object has a Button it clicks; otherwise the pointer position is
        // raycast against the UI and a click plays for each hit object that has a Button.
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null){
            Button button = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
			if(button != null){
				playSoundPrivate("click");
			}else{
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.position = Input.mousePosition;
                onClickRaycastResults.Clear();
                EventSystem.current.RaycastAll(ped, onClickRaycastResults);
                if (onClickRaycastResults.Count > 0)
                {
                    for (int i = 0; i < onClickRaycastResults.Count; i++)
                    {
                        button = onClickRaycastResults[i].gameObject.GetComponent<Button>();
                        if (button != null)
                        {
                            playSoundPrivate("click");
                        }
                    }
                }
			}
        }
    }

    void OnLevelLoaded(Scene _scene, LoadSceneMode _mode)
    {
        if (instance == null) return;
        // Reads the active scene rather than _scene; with additive loading these can differ.
        string sceneName = SceneManager.GetActiveScene().name;
       
        // The first matching check wins, so this order decides the track when a name holds several
        // keywords; a scene matching none keeps the current music.
        if (sceneName == "main")
        {
            setCurrentMusic("menu_music");
        }else if(sceneName == "characterCreation"){
            setCurrentMusic("char_creation");
        }else if(sceneName.Contains("habitacio")){
            
            setCurrentMusic("ambient_music_relax");
        }else if(sceneName.Contains("Boda")){
            setCurrentMusic("boda");
        }else if(sceneName.Contains("disco")){
             // Integer Range(1, 4) excludes 4, giving party_disco1, 2 or 3.
             setCurrentMusic("party_disco"+UnityEngine.Random.Range(1, 4));
        }else if(sceneName.Contains("cine")){
             // Several scene groups share convention; moving between them keeps the track playing,
             // since an unchanged name is skipped.
             setCurrentMusic("convention");
        }else if(sceneName.Contains("convencion") || sceneName.Contains("Photocall") || sceneName.Contains("entrega premio")){
             setCurrentMusic("convention");
        }else if(sceneName.Contains("sala_actes")){
             setCurrentMusic("convention");
        }else if(sceneName.Contains("Sala_Conciertos_00")){
			setCurrentMusic("gente_light");
		}else if(sceneName.Contains("Sala_Conciertos_01")){
			setCurrentMusic("gente_medium");
		}else if(sceneName.Contains("Sala_Conciertos_02")){
			setCurrentMusic("gente_heavy");
		}else if(sceneName.Contains("CocinaMinigame")){
			setCurrentMusic("restaurant");
		}else if(sceneName.Contains("barco")){
			setCurrentMusic("yate");
		}
    }

    // --------------- MUSIC -------------

    static public void playMusic()
    {
        // Each static wrapper goes through instance; if that is still null, setters do nothing and
        // getters return a default.
        if (instance != null) instance.playMusicPrivate();
    }

    static public void setCurrentMusic(string music_name)
    {
        if (instance != null) instance.setCurrentMusicPrivate(music_name);
    }

    static public void stopMusic()
    {
        if (instance != null) instance.stopMusicPrivate();
    }

    static public bool isMusicPlaying()
    {
        if (instance != null) return instance.isMusicPlayingPrivate();

        return false;
    }

    static public void disableMusic()
    {
        if (instance != null) instance.disableMusicPrivate();
    }
    static public void enableMusic()
    {
        if (instance != null) instance.enableMusicPrivate();
    }

    static public void setMusicVolume(float v)
    {
        if (instance != null) instance.setMusicVolumePrivate(v);
    }
    static public float getMusicVolume()
    {
        if (instance != null) return instance.musicVolume;

        return 1f;
    }
    static public bool getMusicEnabled()
    {
        if (instance != null) return instance.musicEnabled;

        return true;
    }

    // ------------ SOUND ----------
    static public void playSound(string name, float delay = 0f)
    {
        if (instance != null) instance.playSoundPrivate(name, delay);
    }

    static public void playSound(string name, Vector3 pos, float delay = 0f)
    {
        if (instance != null) instance.playSoundPrivate(name, pos, delay);
    }

    static public void disableSound()
    {
        if (instance != null) instance.disableSoundPrivate();
    }
    static public void enableSound()
    {
        if (instance != null) instance.enableSoundPrivate();
    }

    static public void setSoundVolume(float v)
    {
        if (instance != null) instance.setSoundVolumePrivate(v);
    }
    static public float getSoundVolume()
    {
        if (instance != null) return instance.soundVolume;

        return 1f;
    }


    // --------------GENERAL---------

    static public void setGeneralVolume(float v)
    {
        if (instance != null) instance.setGeneralVolumePrivate(v);
    }

    static public float getGeneralVolume()
    {
        // Returns the stored 0–1 value times generalVolumeMult, so 0.5 is reported as 2.
        return instance.generalVolume * generalVolumeMult ;
    }

    public static bool getSoundEnabled()
    {
        if (instance != null) return instance.soundEnabled;

        return true;
    }

    // --------------MUSIC -------------

    void setCurrentMusicPrivate(string music_name)
    {
        if (currentMusic == music_name) return;
        AudioSource audioSource = this.audioSource;
        // An unknown name, a missing source or a pool not yet built stops the music, and
        // currentMusic keeps its old value.
        if (audioSource != null && musicPool != null && musicPool.ContainsKey(music_name))
        {
            currentMusic = music_name;
            currentMusicClipVolume = Mathf.Clamp01(musicPool[music_name].vol);
            audioSource.clip = musicPool[music_name].audio;
            // Example: vol 0.5, musicVolume 0.5 and generalVolume 0.5 give 0.5 × 0.5 × 0.2 × 0.5 ×
            // 4 = 0.1.
            audioSource.volume = currentMusicClipVolume * musicVolume * musicVolumeMult * generalVolume*generalVolumeMult;
            // Goes through playMusic, so playMusicPrivate's enable checks decide whether the clip
            // actually starts.
            playMusic();
        }
        else
        {
            stopMusic();
        }
    }

    void playMusicPrivate()
    {
        // When disabled nothing plays, but the clip stays assigned so enabling music later can
        // start it.
        if (musicEnabled && generalEnabled)
        {
            audioSource.volume = currentMusicClipVolume * musicVolume * musicVolumeMult * generalVolume * generalVolumeMult;
            audioSource.Play();
        }
    }

    void stopMusicPrivate()
    {
        audioSource.Stop();
    }

    bool isMusicPlayingPrivate()
    {
        return audioSource.isPlaying;
    }

    void disableMusicPrivate()
    {
        // Pauses rather than stops, and saves the new flag at once.
        audioSource.Pause();
        musicEnabled = false;
        saveState();
    }
    void enableMusicPrivate()
    {
        // Starts the assigned clip without checking generalEnabled, then saves the flag.
        audioSource.Play();
        musicEnabled = true;
        saveState();
    }

    void setMusicVolumePrivate(float v)
    {
        // Out-of-range input is clamped: 1.5 becomes 1, -0.2 becomes 0.
        this.musicVolume = Mathf.Clamp(v, 0f, 1f);
        audioSource.volume = currentMusicClipVolume * musicVolume * musicVolumeMult * generalVolume * generalVolumeMult;
        // A music volume of 0 acts as a mute: reaching 0 disables music and a positive value
        // re-enables it, each saving state.
        if (this.musicVolume == 0f && musicEnabled == true)
        {
            disableMusicPrivate();
        }
        else if(this.musicVolume > 0f && musicEnabled == false)
        {
            enableMusicPrivate();
        }
        Master_Volume = Mathf.Min(musicVolume, generalVolume);
        saveState();
    }

    // -------------- SOUND ------------
    void playSoundPrivate(string name, float delay = 0f)
    {
        // Uses the world origin; with spatialBlend 0 in PlayClipAt, position does not change
        // loudness.
        playSoundPrivate(name, Vector3.zero, delay);
    }

    void playSoundPrivate(string name, Vector3 pos, float delay)
    {
        // Does nothing when sound is off, the pool is not built, the name is unknown or the clip
        // is unassigned.
        if (soundEnabled && generalEnabled)
        {
            if (soundPool != null && soundPool.ContainsKey(name))
            {
                AudioClip audio = soundPool[name].audio;

                if (audio != null)
                {
                    // Effect volume is soundVolume × 4 × generalVolume × entry vol, so 0.5, 0.5
                    // and 1 give 1.0; entry vol is not clamped here.
                    PlayClipAt(audio, pos, soundVolume * generalVolumeMult * generalVolume * soundPool[name].vol, delay);
                 
                }

            }
        }
    }
    void PlayClipAt(AudioClip clip, Vector3 pos, float vol, float delay)
    {
        // Each effect gets its own AudioSource, so overlapping effects and the music do not cut
        // each other off.
        GameObject tempGO = new GameObject("TempAudio");
        tempGO.transform.position = pos;
        AudioSource aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = clip;
        aSource.volume = vol;
        aSource.spatialBlend = 0;
        if (delay == 0)
            aSource.Play();
        else
            aSource.PlayDelayed(delay);
        // Removed after the clip, its delay and 2 more seconds: a 1.5 s clip with a 0.5 s delay
        // lasts 4 s.
        Destroy(tempGO, clip.length + delay + 2);

    }

    /// <summary>
    /// Sound flags and volume affect only effects started later.
    /// </summary>
    void disableSoundPrivate()
    {
        soundEnabled = false;
        saveState();
    }
    void enableSoundPrivate()
    {
        soundEnabled = true;
        saveState();
    }
    void setSoundVolumePrivate(float v)
    {
        this.soundVolume = Mathf.Clamp(v, 0f, 1f);
        saveState();
    }

    void setGeneralVolumePrivate(float v)
    {
        this.generalVolume = Mathf.Clamp(v, 0f, 1f);
        // Only the music source is updated now; effects read generalVolume when they start.
        audioSource.volume = currentMusicClipVolume * musicVolume * musicVolumeMult * generalVolume * generalVolumeMult;
        saveState();
    }

    // -------------- STATE

    void saveState()
    {
		// Flags are stored as 1 or 0, and Save runs on every change.
		PlayerPrefsCustom.SetInt("musicEnabled-" + "game", musicEnabled ? 1 : 0 );
		PlayerPrefsCustom.SetInt("soundEnabled-" + "game", soundEnabled ? 1 : 0  );
        PlayerPrefsCustom.SetFloat("soundVolume", soundVolume);
        PlayerPrefsCustom.SetFloat("musicVolume", musicVolume);
        PlayerPrefsCustom.SetFloat("generalVolume", generalVolume);
		PlayerPrefsCustom.Save();
    }

    void loadState()
    {
        // Missing keys mean enabled and volume 1, so a first run starts at full settings.
        musicEnabled = PlayerPrefsCustom.GetInt("musicEnabled-" + "game", 1) == 1;
        soundEnabled = PlayerPrefsCustom.GetInt("soundEnabled-" + "game", 1) == 1;
        soundVolume = PlayerPrefsCustom.GetFloat("soundVolume", 1f);
        musicVolume = PlayerPrefsCustom.GetFloat("musicVolume", 1f);
        generalVolume = PlayerPrefsCustom.GetFloat("generalVolume", 1f);
    }

}
