/*
 * Looks up voice clips for character animations. Awake makes this component the single persistent
 * instance and groups the serialized AudioParsed entries by animName into DictionaryAudios. Both
 * lookups read only that grouped dictionary, and AddNew and Remove change only the serialized
 * list. A caller first normalizes an animation name with findByAnimationName, which also reports
 * whether the name was passive. It then passes the returned key to GiveMeVoiceClip with sex, voice
 * and main-character codes to load the matching clip from Resources. A static constructor
 * separately fills a fixed label-to-animation table shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioLoader : MonoBehaviour
{
    public enum PaintOrder
    {
        NormalOrder,
        SexOrder
    };
    
    /// <summary>
    /// Declaration order gives Normal, High and Low the integer values 1, 2 and 3, which are the
    /// voice codes GiveMeVoiceClip maps to the normal, high and low folders.
    /// </summary>
    public enum ShowVoice
    {
        None,
        Normal,
        High,
        Low
    };

    public List<Object> AudioList = new List<Object>(1);

    public List<AudioParsed> AudiosParsed = new List<AudioParsed>(1);
    /// <summary>
    /// Filled once by the static constructor before the type is first used, and shared by every
    /// instance.
    /// </summary>
    public static Dictionary<string,string> AudiosToAnims;
    
    /// <summary>
    /// Each list keeps the order of AudiosParsed, and that order decides which entry
    /// GiveMeVoiceClip returns when several could match.
    /// </summary>
    public Dictionary<string, List<AudioParsed>> DictionaryAudios = new Dictionary<string, List<AudioParsed>>();
    public static AudioLoader instance;

    public PaintOrder paintOrder;
    public ShowVoice showVoice;
    public ShowVoice addVoice;  
    
    public string filter;
    public int minRange;
    public int maxRange;

    /// <summary>
    /// Folders relative to a Resources directory; the entry's fullName is appended directly, so
    /// each path keeps its trailing slash.
    /// </summary>
    string normalPath = "Audio/Voices/Voces Normal/";
    string highPath = "Audio/Voices/Voces High/";
    string lowPath = "Audio/Voices/Voces Low/";

    void Awake()
    {
        // A second copy disables and destroys its own GameObject, so the first instance stays the
        // one held in instance.
        if (instance != null && !instance.Equals(this))
        {
            gameObject.SetActive(false);
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            // DontDestroyOnLoad is applied only when this object is a scene root, so a nested
            // loader follows its parent's lifetime.
            if ((transform.root).Equals(transform))
                DontDestroyOnLoad(gameObject);
        }

        // Example: two entries with animName "cook_idle" end up in one list under that key, in
        // serialized order.
        foreach (AudioParsed a in AudiosParsed)
        {
            if (!DictionaryAudios.ContainsKey(a.animName))
            {
                DictionaryAudios.Add(a.animName, new List<AudioParsed>());
            }

            DictionaryAudios[a.animName].Add(a);
        }
    }

    void AddNew()
    {
        AudiosParsed.Add(new AudioParsed());
    }

    void Remove(int index)
    {
        // Throws ArgumentOutOfRangeException for an index outside the list.
        AudiosParsed.RemoveAt(index);
    }

    /// <summary>
    /// isPassive is only ever set to true and never cleared, so the caller must reset it before
    /// each call. The passive test matches the word anywhere in the name, while the stripping below
    /// removes only the underscored forms.
    /// </summary>
    public string findByAnimationName(string animationName, ref bool isPassive)
    {
        if (animationName.Contains("pasive") || animationName.Contains("passive") || animationName.Contains("Pasive") || animationName.Contains("Passive"))
        {
            isPassive = true;
        }
        
        // Every occurrence of each token is removed, wherever it appears. Example:
        // "anim_romance_kiss_yes_passive_fem" sets isPassive, then loses "anim_", "_passive" and
        // "_fem" to become "romance_kiss_yes".
        animationName = animationName.Replace("anim_",string.Empty);
        animationName = animationName.Replace("_active",string.Empty);
        animationName = animationName.Replace("_pasive",string.Empty);
        animationName = animationName.Replace("_passive",string.Empty);
        animationName = animationName.Replace("_Active",string.Empty);
        animationName = animationName.Replace("_Pasive",string.Empty);
        animationName = animationName.Replace("_Passive",string.Empty);
        animationName = animationName.Replace("_fem",string.Empty);
        animationName = animationName.Replace("_masc",string.Empty);
        
        // The normalized name is returned only when at least one entry is grouped under it;
        // otherwise the result is null, even if isPassive was already set.
        if (DictionaryAudios.ContainsKey(animationName) && DictionaryAudios[animationName].Count > 0)
        {
            return animationName;
        }

        return null;
    }

    /// <summary>
    /// currentSex and mainChar count as male and main character only when equal to 1; any other
    /// value means the opposite flag. The ref outputs are written only when an entry matches, so on
    /// a no-match null return they keep the caller's values.
    /// </summary>
    public AudioClip GiveMeVoiceClip(string nameClip, ref string fullname, ref float volume,ref bool loop, int currentSex=1, int currentVoice = 1, int mainChar= 1)
    {
        bool isMale = currentSex == 1;
        bool isMainCharacter = mainChar == 1;

        if (!DictionaryAudios.ContainsKey(nameClip))
        {
            return null;
        }
        // The first entry in list order whose sex, main-character flag and voiceType all match
        // wins; later matches are ignored.
        foreach (AudioParsed ap in DictionaryAudios[nameClip])
        {
            if (ap.isMale == isMale && ap.isMainCharacter == isMainCharacter && ap.voiceType == currentVoice)
            {
                // Code 2 selects the high folder and 3 the low folder; 1 or any other code stays
                // on the normal folder.
                string path = normalPath;
                if (currentVoice == 2)
                {
                    path = highPath;
                }
                if (currentVoice == 3)
                {
                    path = lowPath;
                }
                // Resources.Load gives null for a missing asset and the as cast gives null for a
                // non-audio asset, so a null clip can come back with fullname, volume and loop
                // already set.
                var clip = Resources.Load(path+ap.fullName) as AudioClip;
                // Example: fullName "greet" with voice 2 yields "greet_2", keeping the same
                // recording name distinct per voice.
                fullname = ap.fullName+"_"+currentVoice;
                volume = ap.volume;
                loop = ap.loop;
                return clip;
            }
        }


        return null;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, which would make the type initializer fail and
    /// leave AudioLoader unusable, so every label added here must be unique.
    /// </summary>
    static AudioLoader()
    {
        var AudioToAnims = new Dictionary<string, string>();
        AudioToAnims.Add("limpiar","clean_takegarbage");
        AudioToAnims.Add("estudiar","study_in");
        AudioToAnims.Add("Colaborador en PC","colaborator_pc_ini");
        AudioToAnims.Add("Colaborador loop PC","colaborator_pc_loop");
        AudioToAnims.Add("Colaborador consola portatil","colaborator_portable");
        AudioToAnims.Add("Colaborador en tablet","colaborator_tablet");
        AudioToAnims.Add("Colaborador en consola","colaborator_console");
        AudioToAnims.Add("Colaborador en movil","colaborator_mobile");
        AudioToAnims.Add("Colaborador acuerdo","colaborator_shakeHands");
        AudioToAnims.Add("Colaborador romper","colaborator_break");
        AudioToAnims.Add("Cocinar","cook_idle");
        AudioToAnims.Add("Vestidor cambiar pants","changeLegs");
        AudioToAnims.Add("Vestidor cambiar zapatos","changeShoes");
        AudioToAnims.Add("Vestidor cambiar pelo","changeHair");
        AudioToAnims.Add("Vestidor cambiar camiseta","changeTorso");
        AudioToAnims.Add("Gimnasio","anym_gym_idle");
        AudioToAnims.Add("Tocar Micro","SitMusic_micro_idle");
        AudioToAnims.Add("Tocar Micro hard","SitMusic_micro_hard_idle");
        AudioToAnims.Add("Comer nevera","nevera_in");
        AudioToAnims.Add("Comer nevera grande","neveraBig_in");
        AudioToAnims.Add("Beber nevera","neveraDrink_in");
        AudioToAnims.Add("Beber nevera grande","neveraDrinkBig_in");
        AudioToAnims.Add("Telefono","phonecall_in");
        AudioToAnims.Add("Jugar consola cansado","play_idle_tired");
        AudioToAnims.Add("Jugar consola celebrar","play_celebration");
        AudioToAnims.Add("Convencion speaker A","convention_speakerA_idle");
        AudioToAnims.Add("Convencion speaker B","convention_speakerB_idle");
        AudioToAnims.Add("Convencion hablar en publico","publicspeech");
        AudioToAnims.Add("Romance pedir cita NO","romance_askDate_no");
        AudioToAnims.Add("Romance pedir cita SI","romance_askDate_yes");
        AudioToAnims.Add("Romance pedir matrimonio NO","romance_askEngage_no");
        AudioToAnims.Add("Romance pedir matrimonio SI","romance_askEngage_yes");
        AudioToAnims.Add("Romance romper","romance_break");
        AudioToAnims.Add("Romance flirtear NO","romance_flirt_no");
        AudioToAnims.Add("Romance flirtear SI","romance_flirt_yes");
        AudioToAnims.Add("Romance regalar flores","romance_flowers");
        AudioToAnims.Add("Romance abrazar","romance_hugh");
        AudioToAnims.Add("Romance besar NO","romance_kiss_no");
        AudioToAnims.Add("Romance besar SI","romance_kiss_yes");
        AudioToAnims.Add("Romance besar pasion","romance_kisspassion");
        AudioToAnims.Add("Romance boda 1","romance_marry01");
        AudioToAnims.Add("Romance boda 2","romance_marry02");
        AudioToAnims.Add("Tecleando intenso","sit_typing_intense");
        AudioToAnims.Add("Tecleando on fire","sit_typing_boosted");
        AudioToAnims.Add("Tecleando cansado","sit_typing_tired");
        AudioToAnims.Add("Tecleando dormido","sit_typing_sleep");
        AudioToAnims.Add("PC Pensando","sit_think_idle");
        AudioToAnims.Add("Tecleando exito","sit_hurra");
        AudioToAnims.Add("Tecleando decepcion","sit_disapoint");
        AudioToAnims.Add("Tecleando chat","sit_chat");
        AudioToAnims.Add("Dormir","goToSleep_OK");
        AudioToAnims.Add("Beber vaso","stand_glass_drink");
        AudioToAnims.Add("Selfie","stand_selfie");
        AudioToAnims.Add("Tomar foto","stand_takephoto");
        AudioToAnims.Add("Exito","stand_target_done");
        AudioToAnims.Add("Pensando","stand_think_idle");
        AudioToAnims.Add("Hablar acalorado","talking_heated");
        AudioToAnims.Add("Hablar risas","talking_laughing");
        AudioToAnims.Add("Hablar neutral","talking_neutral");
        AudioToAnims.Add("Desempaquetar","box_in");
        AudioToAnims.Add("Caminar Cansado","walk_tired");
        AudioToAnims.Add("Arrow Entrar","arrow_in");
        AudioToAnims.Add("Arrow Salir","arrow_out");
        AudioToAnims.Add("Arrow Disparar flecha","arrow_shot");
        AudioToAnims.Add("Arrow Correr","arrow_run");
        AudioToAnims.Add("Caminar con aspirador","chacha_aspire_walk2");
        AudioToAnims.Add("Parada aspirador","chacha_aspire_idle2");
        AudioToAnims.Add("Ruido molesto","noiseStunned");
        AudioToAnims.Add("DJ pinchando","DJ");
        AudioToAnims.Add("Terror fuego","fire_scared");
        AudioToAnims.Add("Bombero con manguera","fireman_fireout");
        AudioToAnims.Add("Bombero tirar puerta","fireman_kickdoor");
        AudioToAnims.Add("Bombero correr","fireman_run");
        AudioToAnims.Add("Fantasma aparece","ghost_appears");
        AudioToAnims.Add("Miedo Fantasma aparece","ghost_scared");
        AudioToAnims.Add("Miedo Fantasma idle","ghost_scared_idle");
        AudioToAnims.Add("Madre bronca","mom_nag");
        AudioToAnims.Add("Madre felicita","mom_congratulate");
        AudioToAnims.Add("Madre regalo","mom_givePresent");
        AudioToAnims.Add("Madre paga","mom_pay");
        AudioToAnims.Add("Madre castigo quitar monitor","mom_TakeMonitor_PC02");
        AudioToAnims.Add("Multa","police_fee");
        AudioToAnims.Add("Policia correr","police_run");
        AudiosToAnims = AudioToAnims;
    }
}

/// <summary>
/// One serialized voice entry: animName is its grouping key, and isMale, isMainCharacter and
/// voiceType are compared against GiveMeVoiceClip's arguments.
/// </summary>
[System.Serializable]
public class AudioParsed
{
    /// <summary>
    /// Asset name appended to the voice folder when loading, and the base of the fullname output.
    /// </summary>
    public string fullName;
    public bool isMale = true;
    public bool isMainCharacter = true;
    /// <summary>
    /// Matched against currentVoice: 1 normal, 2 high, 3 low folder.
    /// </summary>
    public int voiceType = 1;
    public bool loop = false;
    /// <summary>
    /// Copied to the caller's volume output together with loop when this entry is chosen.
    /// </summary>
    public float volume = 1f;
    public string nameParsed;
    public string animName;
    public bool isVisible = true;
    public bool isEditVisible;
}
