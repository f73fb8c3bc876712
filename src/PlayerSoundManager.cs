/*
 * Plays named sound effects and character voice lines through child AudioSource objects that are
 * created from a prefab, pooled by name and reused. Effects come from the soundEffects list, which
 * Awake indexes by name, so Awake must run before any play call. Voices are looked up through
 * AudioLoader by animation name and take their sex and voice type from the parent character. Each
 * voice is recorded as the last played clip and under its animation so that StopVoice can stop it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Manages basic sounds like voices, effects, etc (not footsteps).
public class PlayerSoundManager : MonoBehaviour {
	
	/// <summary>
	/// Inspector entry pairing a lookup name with a clip, its loop flag and the volume factor used
	/// when it plays.
	/// </summary>
	[Serializable]
	public struct NamedAudio {
		public string name;
		public AudioClip audio;
		public bool	loop;
		public float vol;
	};
	
	public GameObject audioSourcePrefab;
	public NamedAudio[] soundEffects;

	/// <summary>
	/// current_sex uses 1 for male and 2 for female, and playVoice overwrites both this field and
	/// current_voice on every call.
	/// </summary>
	public int current_voice = 1;
	public int current_sex = 1;
	public int isMainChar = 1;

	// registro
	private string lastPlayedClip = string.Empty; 

	// registros de audios
	private Dictionary<string, NamedAudio> soundPool;
	/// <summary>
	/// Keyed by clip name for voices and by sound name for effects, so a voice and an effect with
	/// the same name share one source.
	/// </summary>
	private Dictionary<string, AudioSource> audioSourcePool;
	/// <summary>
	/// Maps an animation name to the clip name last played for it, so StopVoice can stop that one
	/// voice.
	/// </summary>
	private Dictionary<string, string> animVoiceRelations;

	private const float effectsVolumeMult3D = 1f;
	private const float effectsVolumeMult2D = 1f;
	private float effectsVolumen = 1f;

	private AvatarData avatar;

	void Awake()
    {
		// Both multipliers are 1, so either branch leaves volumes unchanged.
		if (audioSourcePrefab.GetComponent<AudioSource>().spatialBlend > 0.5f)
        {
           effectsVolumen = effectsVolumeMult3D;
        }
        else
        {
            effectsVolumen = effectsVolumeMult2D;
        }
        
		soundPool = new Dictionary<string, NamedAudio>();
		audioSourcePool = new Dictionary<string, AudioSource>();

		animVoiceRelations = new Dictionary<string, string>();
		foreach (NamedAudio namedAudio in soundEffects)
        {
			// Dictionary.Add throws on a duplicate key, so every soundEffects entry needs a unique
			// name.
			soundPool.Add(namedAudio.name, namedAudio);
		}
	}
	
	public void playSoundRandom3(string soundname) {
		// Integer Random.Range excludes the upper bound, so "hit" becomes "hit1", "hit2" or
		// "hit3".
		playSoundDelay(soundname + UnityEngine.Random.Range (1, 4), 0f, false);
	}

	/// <summary>
	/// With an animation name, stops the source recorded for it and drops that link; with no name,
	/// stops the source holding lastPlayedClip. Unknown names do nothing.
	/// </summary>
	public void StopVoice(string animationName = "") {
		if (!string.IsNullOrEmpty(animationName)) {

			if (animVoiceRelations.ContainsKey (animationName) && audioSourcePool.ContainsKey (animVoiceRelations [animationName])) {
				AudioSource audioSource = audioSourcePool [animVoiceRelations [animationName]];
				audioSource.Stop ();
				animVoiceRelations.Remove (animationName);	
			}
		} 
        else if (audioSourcePool.ContainsKey (lastPlayedClip)) {
			AudioSource audioSource = audioSourcePool [lastPlayedClip];
			audioSource.Stop ();
		}
	}

	public void playVoiceByAnimation(string animationName) {
		AudioLoader audioLoader = AudioLoader.instance;
		bool IsM = false;
		// A null result means this animation has no voice; IsM true selects main-character value 2
		// for playVoice, and false selects 1.
		string audioname = audioLoader.findByAnimationName (animationName, ref IsM);
		if (audioname != null) {
            if (IsM)
            {
				playVoice (audioname, animationName, 2);
			}
            else
            {
				playVoice (audioname, animationName, 1);
			}
		}
	}

	private void playVoice(string name, string animationName, int _isMainChar = 1) {
        
		// Smart alerta: Se elimina lo que se este reproduciendo actualmente
		StopVoice ();

		// The avatar comes from a CharacterCreation or from a PlayerStateManager's youtuber on the
		// parent. avatar is a field, so when neither supplies one, the value from an earlier call
		// stays in use. isXaxa or isMom without a youtuber forces the female voice.
		bool isXaxaVoice = false;
		if (transform.parent && transform.parent.GetComponent<CharacterCreation> () != null) {
			avatar = transform.parent.GetComponent<CharacterCreation> ().avatar;
		} else if (transform.parent && transform.parent.GetComponent<PlayerStateManager> () != null) {
			if (transform.parent.GetComponent<PlayerStateManager> ().youtuber != null) {
				avatar = transform.parent.GetComponent<PlayerStateManager> ().youtuber.avatar;
			} 
            else if (transform.parent.GetComponent<PlayerStateManager> ().isXaxa || transform.parent.GetComponent<PlayerStateManager> ().isMom) {
				current_sex = 2; // Female
				isXaxaVoice = true;
			}
		}


		// Voice type comes from the youtuber when there is one and is 1 otherwise; a type of 0 is
		// also treated as 1.
		if (transform.parent != null && transform.parent.GetComponent<PlayerStateManager> () != null && transform.parent.GetComponent<PlayerStateManager> ().youtuber != null) {
			current_voice = transform.parent.GetComponent<PlayerStateManager> ().youtuber.voiceType;
		} 
        else {
			current_voice = 1;
		}

		if (current_voice == 0) {
			current_voice = 1;
		}

		// Without an avatar, only the isXaxa/isMom path goes on; otherwise nothing plays, though
		// StopVoice has already run.
		if (avatar == null && !isXaxaVoice) {
            return;
        }

        if (!isXaxaVoice) { 
			if (avatar.sex == AvatarData.ESex.Female)
				current_sex = 2; // Female
			else
				current_sex = 1; // Male
		}

		isMainChar = _isMainChar;
		AudioLoader audioLoader = AudioLoader.instance;
		string clipName = string.Empty;
		float vol = 1f;
		bool loop = false;

		// AudioLoader fills clipName, vol and loop; clipName keys both the per-animation record
		// and the source pool.
		AudioClip sclip = audioLoader.GiveMeVoiceClip (name, ref clipName, ref vol, ref loop, current_sex, current_voice, isMainChar);

		lastPlayedClip = clipName;

		if (!animVoiceRelations.ContainsKey (animationName)) {
			animVoiceRelations.Add (animationName, clipName);
		}
        else {
			animVoiceRelations [animationName] = clipName;
		}

		AudioSource thisaudioSource;
		if (audioSourcePool.ContainsKey (clipName)) {
			thisaudioSource = audioSourcePool [clipName];
		} else {
			// New sources spawn at this object and are parented to it, so they move with the
			// character.
			GameObject newAudioSource = Instantiate (audioSourcePrefab, transform.position, Quaternion.identity) as GameObject;
			newAudioSource.name = "AudioSource_" + clipName;
			thisaudioSource = newAudioSource.GetComponent<AudioSource> ();
			audioSourcePool.Add (clipName, thisaudioSource);
			newAudioSource.transform.parent = transform;
		}

		// If the pooled source is still playing, the call ends here and the running clip is not
		// restarted.
		if (thisaudioSource.isPlaying)
			return;
		thisaudioSource.clip = sclip;
		thisaudioSource.loop = loop;
		// Voice volume is the product of sound, general, clip and 2D/3D volumes: for example 0.5 ×
		// 0.8 × 1 × 1 = 0.4.
		thisaudioSource.volume = SoundManager.getSoundVolume () * SoundManager.getGeneralVolume () * vol * effectsVolumen;
		thisaudioSource.PlayDelayed (0);
	}

	public void playSound(string soundName) {
		playSoundDelay(soundName, 0, false);
	}

	public void playSoundDelay(string soundName, float delay, bool force2d = false) {
		// Effects play only when sound is enabled and the name is in soundPool; other names do
		// nothing.
		if (SoundManager.getSoundEnabled()) {
			if (soundPool.ContainsKey (soundName)) {

				AudioSource thisaudioSource;
				if (audioSourcePool.ContainsKey (soundName)) {
					thisaudioSource = audioSourcePool [soundName];
				} else {
					GameObject newAudioSource = Instantiate (audioSourcePrefab, transform.position, Quaternion.identity) as GameObject;
					newAudioSource.name = "AudioSource_" + soundName;
					thisaudioSource = newAudioSource.GetComponent<AudioSource> ();
					audioSourcePool.Add (soundName, thisaudioSource);
					newAudioSource.transform.parent = transform;
				}

				// Every call sets spatialBlend fully 2D or fully 3D, overriding the prefab's own
				// blend.
				if (force2d) {
					thisaudioSource.spatialBlend = 0f;
				} 
                else {
					thisaudioSource.spatialBlend = 1f;
				}

				thisaudioSource.clip = soundPool [soundName].audio;
				thisaudioSource.loop = soundPool [soundName].loop;
				// Effects use the smaller of sound and general volume rather than their product,
				// so 0.5 and 0.8 give 0.5 × the clip volume.
				thisaudioSource.volume = Mathf.Min (SoundManager.getSoundVolume (), SoundManager.getGeneralVolume ()) * soundPool [soundName].vol*effectsVolumen;
				thisaudioSource.PlayDelayed (delay);
			}
		}
	}

	public void stopSound(string soundName) {
		// Only names from soundEffects that already have a source are stopped.
		if (soundPool.ContainsKey (soundName)) {
			if (audioSourcePool.ContainsKey (soundName)) {
				AudioSource thisaudioSource = audioSourcePool [soundName];
				thisaudioSource.Stop ();
			}
		}
	}

	/// <summary>
	/// Stops every pooled source, voices and effects alike.
	/// </summary>
	public void StopAllSounds() {
		foreach (string key in audioSourcePool.Keys) {
			if (audioSourcePool[key].isPlaying)
				audioSourcePool[key].Stop ();
		}
	}
	
}
