/*
 * Loads song clips from Resources by a name kept in the song record, plays, pauses and stops them
 * on the attached AudioSource, and keeps their volume in step with the sound settings.
 * CargarCancion must run first: it sets the loaded flag that PlayMusic, PauseMusic, UnPauseMusic
 * and MusicSettingsChanged check before they touch the source. When a song has no usable name, a
 * random name for its genre is generated and written back into the song record, so CargarCancion
 * and CheckDificultad give the same answer for that record afterwards.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class AudioCore2 : MonoBehaviour
{
    private bool isMusicLoaded = false;
    private bool isMusicPaused = false;
    /// <summary>
    /// Extra scale on music volume; with music 1.0 and general 0.5 the source volume becomes 1.0 *
    /// 0.5 * 0.6 = 0.3.
    /// </summary>
    private const float musicVolumeAdjust = 0.6f;
    public float bpm = 140.0F;
    private float startPlayTime;
    private AudioSource _aus;
    // Use this for initialization
    void Start ()
    {	
	
    }
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
        // disabled component.
        GameSettings.eventGameSettingsChanged += MusicSettingsChanged;
    }

    void OnDisable()
    {
        GameSettings.eventGameSettingsChanged -= MusicSettingsChanged;
    }

    /// <summary>
    /// Runs on each settings change; with no song loaded it only stops the source, otherwise it
    /// recomputes volume with the same formula as PlayMusic (zero when music is disabled).
    /// </summary>
    private void MusicSettingsChanged()
    {
        if(isMusicLoaded)
        {
            if(SoundManager.getMusicEnabled())
                audioSource.volume = SoundManager.getMusicVolume() * SoundManager.getGeneralVolume () * musicVolumeAdjust;
            else
                audioSource.volume = 0;
            if(!isMusicPaused)
                UnPauseMusic ();
        }
        else
        {
            audioSource.Stop ();
        }
    }

    void initialize()
    {
	
    }

	public float GetTime()
	{
		// Seconds since startPlayTime, measured on scaled game time, not on the audio clock.
		return Time.time - startPlayTime;
	}
    public AudioSource audioSource
    {
        get
        {
            // The component is looked up once and cached; RequireComponent on the class makes sure
            // there is one to find.
            if(_aus == null)
                _aus = GetComponent<AudioSource>();
            return _aus;
        }
    }
    public void CargarCancion(DAO.Music_song song)
    {
        // The null check comes first so Contains is never called on null; a name holding "#" is
        // also replaced by a generated one.
        if(song.Core_data == null || song.Core_data.Contains("#") || string.IsNullOrEmpty(song.Core_data))
        {
            song.Core_data = GenerarCancion((MusicLibraryDAO.MusicSongGenre)song.Id_genre);
        }
        
        // Resources.Load gives null if no clip has this name, and that null becomes the clip
        // without any error here.
        AudioClip loadCancion = Resources.Load<AudioClip>("Midis/"+song.Core_data);
        audioSource.clip = loadCancion; 
        isMusicLoaded = true;
        isMusicPaused = false;
    }

    public string GetCurrentSongData(int level)
    {
        AudioSource curr = this.GetComponent<AudioSource>();

        if(curr.clip != null)
        {
            Debug.Log("Midis/" + curr.clip.name+"_1");

            // The suffix is fixed at "_1", so only the text asset saved for level 1 of the current
            // clip is read; null comes back when there is no clip or no such asset.
            TextAsset txtSong = Resources.Load<TextAsset>("Midis/" + curr.clip.name +"_1");

            if(txtSong == null)
            {
                return null;
            }
            else
            {
                return txtSong.text;
            }

        }

        return null;

    }
    public string GenerarCancion(MusicLibraryDAO.MusicSongGenre genero)
    {
        // The integer Random.Range excludes its upper bound, so the number is 1, 2 or 3, giving
        // the lower-cased genre enum name plus "_1" to "_3".
        return genero.ToString().ToLower()+"_"+Random.Range(1,4);
    }

    public int CheckDificultad(DAO.Music_song song)
    {
        if(song.Core_data == null || song.Core_data.Contains("#") || string.IsNullOrEmpty(song.Core_data))
        {
            song.Core_data = GenerarCancion((MusicLibraryDAO.MusicSongGenre)song.Id_genre);
        }

        string[] arr = song.Core_data.Split("_".ToCharArray());
        // The number after the last "_" is the variant; a name with no number there makes
        // int.Parse throw.
        int id = int.Parse(arr[arr.Length -1]);
        // Maps variants 1, 2 and 3 to 0, 1 and 2; for example "name_3" gives (3 - 1) % 3 = 2.
        return (id-1)%3;
    }
    public void CargarIntrumento(string nombre, int channel)
    {
    }

    public void PlayMusic ()
    {
        if (isMusicLoaded)
        {
            if(SoundManager.getMusicEnabled())
                audioSource.volume = SoundManager.getMusicVolume() * SoundManager.getGeneralVolume () * musicVolumeAdjust;
            else
                audioSource.volume = 0;
            audioSource.Play();
            isMusicPaused = false;
        }
    }

    /// <summary>
    /// Clearing the loaded flag makes later Play and Pause calls do nothing until CargarCancion
    /// runs again.
    /// </summary>
    public void StopMusic ()
    {
        if(isMusicLoaded)
        {
            isMusicLoaded = false;
            isMusicPaused = false;
            audioSource.Stop();
        }
    }


    public void PauseMusic()
    {
        if(isMusicLoaded)
        {
            audioSource.Pause();
            isMusicPaused = true;
        }
    }

    public void UnPauseMusic()
    {
        // Only acts on a paused song, so calling it while playing or stopped changes nothing.
        if(isMusicLoaded && isMusicPaused)
        {
            if(SoundManager.getMusicEnabled())
                audioSource.volume = SoundManager.getMusicVolume() * SoundManager.getGeneralVolume () * musicVolumeAdjust;
            else
                audioSource.volume = 0;
            audioSource.Play();
            isMusicPaused = false;
        }

    }
}
