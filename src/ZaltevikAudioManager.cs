/*
 * Plays named clips by creating a child GameObject with an AudioSource for each sound. The child's
 * name, "Audio: <name>_<tag>", encodes its type, and lookup, muting and unmuting all work by
 * matching those names. Normal and interruptable sounds destroy themselves after the clip's
 * length, while loops stay until they are removed. The sound and music toggles are saved in
 * PlayerPrefs and read back in Start, and the separate mute flag overrides both. PlaySound finds
 * clips only after Start has filled the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This audio controller will handle the sound for your game. This is an
/// singleton class.
/// </summary>
public class ZaltevikAudioManager : MonoBehaviour {
	
	#region Singleton Definition

	private static ZaltevikAudioManager am_Instance = null;
	public static ZaltevikAudioManager instance {
		get {
			if(am_Instance == null) {
				am_Instance = FindObjectOfType(typeof(ZaltevikAudioManager)) as ZaltevikAudioManager;
				if(am_Instance == null) {
					ZaltevikUtil.showLog("Could not locate an ZaltevikAudioManager object. Creating one...");

					GameObject container;
					container = GameObject.Find("UIManager");
					if(container == null)
						container = new GameObject("ZaltevikAudioManager");
					am_Instance = container.AddComponent(typeof(ZaltevikAudioManager)) as ZaltevikAudioManager;
				}
			}
			return am_Instance;
		}
	}
	
	#endregion

	#region Editable Var

	public AudioClip[] sounds;
	
	#endregion

	#region Enums

	public enum SOUND_TYPE {
		NORMAL,
		LOOP,
		INTERRUPTABLE
	}

	#endregion

	#region Private Holders
	/// <summary>
	/// Keyed by clip name; Dictionary.Add throws if two clips in sounds share a name.
	/// </summary>
	private  Dictionary<string, AudioClip> listSound = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Global mute that applies on top of the per-type soundEnabled and musicEnabled toggles.
	/// </summary>
	private bool mute;
	
	private bool soundEnabled = true;
	private bool musicEnabled = true;
	#endregion

	#region Main Audio Functions
	public void Start() {
		// Keeps the manager and its sound children alive across scene loads.
		DontDestroyOnLoad(transform.gameObject);
		if(sounds != null) {
			for(int i=0; i<sounds.Length; i++) {
				listSound.Add(sounds[i].name, sounds[i]);
			}
		}

		// get sound on/off / music on/off
		soundEnabled 	= isSoundEnabled();
		musicEnabled    = isMusicEnabled();
	}
	
	
	public void PlaySound(string _name, SOUND_TYPE _soundType = SOUND_TYPE.NORMAL) {
		// Uses a default volume of 0.5.
		PlaySound(_name, _soundType, 0.5f);
	}
	
	/// <summary>
	/// Play a sound from the list given its name and the type of sound.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="_soundType">_sound type.</param>
	public void PlaySound(string _name, SOUND_TYPE _soundType, float _volume) {
		if(!listSound.ContainsKey(_name)) {
			ZaltevikUtil.showLog("The sound '" + _name + "' does not exist in the array of AudioController", 1);
			return;
		}
		
		// The "_" + tag suffix added below must match the name that getSoundFromName builds.
		GameObject go = new GameObject("Audio: " + _name);
		go.transform.position = transform.position;
		go.transform.parent = transform;
		AudioSource source = go.AddComponent<AudioSource>();
		
		AudioClip clip = listSound[_name];
		source.clip = clip;
		source.volume = _volume;
		source.playOnAwake = false;
		
		switch(_soundType) {
		case SOUND_TYPE.NORMAL: {
			go.name += "_sound_normal";
			source.mute = !soundEnabled || mute;
			
			// One-shot sounds remove themselves once the clip has played out.
			Destroy(source.gameObject, clip.length);
			break;
		}
		case SOUND_TYPE.LOOP: {
			go.name += "_sound_loop";
			// Loops ignore the volume argument and always play at full volume.
			source.volume = 1;
			source.loop = true;
			source.mute = !musicEnabled || mute;
			
			// A loop with the same name already exists, so the new copy is discarded rather than
			// doubling the music.
			if(getSoundFromName(go, SOUND_TYPE.LOOP, _name) != null) {
				Destroy(go);
				ZaltevikUtil.showLog("The sound " + _name + " already exist as a loop", 1);
				return;
			}
			
			break;
		}
		case SOUND_TYPE.INTERRUPTABLE: {
			go.name += "_sound_interruptable";
			source.mute = !soundEnabled || mute;

			// A running interruptable sound of the same name is destroyed, so the new one replaces
			// it.
			if(getSoundFromName(go, SOUND_TYPE.INTERRUPTABLE, _name) != null)
				Destroy (getSoundFromName(go, SOUND_TYPE.INTERRUPTABLE, _name));
			Destroy(source.gameObject, clip.length);
			break;
		}
		}
		
		source.Play();
	}
	
	private GameObject getSoundFromName(GameObject _originalGO, SOUND_TYPE _soundType, string _name) {
		string tag = getTagFromSoundType(_soundType);
		for(int i=0; i<gameObject.transform.GetChildCount(); i++) {
			// The object just created is excluded, so it cannot match itself; the full-name
			// comparison decides the match.
			if(gameObject.transform.GetChild(i).gameObject != _originalGO &&
			   gameObject.transform.GetChild(i).name.Contains(tag) &&
			   gameObject.transform.GetChild(i).name.Equals("Audio: " + _name + "_" + tag)) {
				return gameObject.transform.GetChild(i).gameObject;	
			}
		}
		return null;
	}

	private string getTagFromSoundType(SOUND_TYPE _soundType) {
		string tag = string.Empty;
		switch(_soundType) {
		case SOUND_TYPE.NORMAL:
			tag = "sound_normal";
			break;
		case SOUND_TYPE.INTERRUPTABLE:
			tag = "sound_interruptable";
			break;
		case SOUND_TYPE.LOOP:
			tag = "sound_loop";
			break;
		}

		return tag;
	}

	public void DestroySoundFromName(string _name) {
		// Looks only at LOOP sounds; passing null excludes nothing.
		GameObject go = getSoundFromName(null, SOUND_TYPE.LOOP, _name);
		if(go != null)
			Destroy(go);
	}

	public void DestroyAllSounds() {
		// Destroy takes effect at the end of the frame, so child indices stay valid during this
		// loop.
		for(int i=0; i<gameObject.transform.GetChildCount(); i++) {
			AudioSource source = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			source.Stop();
			Destroy(source.gameObject);
		}
	}
	
	private void MuteAllSoundsOfType(SOUND_TYPE _soundType, bool _shouldMute) {
		string tagToRemove = getTagFromSoundType(_soundType);
		for(int i=0; i<gameObject.transform.GetChildCount(); i++) {
			if(gameObject.transform.GetChild(i).name.Contains(tagToRemove)) {
				gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>().mute = _shouldMute;
			}
		}
	}
	
	private void MuteAllSounds() {
		for(int i=0; i<gameObject.transform.GetChildCount(); i++) {
			AudioSource source = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			source.mute = true;
		}
	}
	
	private void UnMuteAllSounds() {
		for(int i=0; i<gameObject.transform.GetChildCount(); i++) {
			AudioSource source = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			// Loops follow the music setting and all other sounds follow the sound setting.
			source.mute = gameObject.transform.GetChild(i).name.Contains("sound_loop") ? !musicEnabled : !soundEnabled;
		}
	}
	
	public void PauseAllSounds() {
		for(int i=0; i<gameObject.transform.GetChildCount(); i++) {
			AudioSource source = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			source.mute = true;
			source.Pause();
		}
	}
	
	public void UnPauseAllSounds() {
		for(int i=0; i<gameObject.transform.GetChildCount(); i++) {
			AudioSource source = gameObject.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			source.Play();
			
			if(gameObject.transform.GetChild(i).gameObject.name.Contains("sound_interruptable") ||
			   gameObject.transform.GetChild(i).gameObject.name.Contains("sound_normal")) {
				// Restores each sound's mute state from its type's toggle.
				source.mute = !soundEnabled;
			} else if(gameObject.transform.GetChild(i).gameObject.name.Contains("sound_loop")) {
				source.mute = !musicEnabled;
			}
		}
	}
	#endregion
	
	#region Mute functions

	/// <summary>
	/// Sets the mute.
	/// </summary>
	/// <param name="mute">If set to <c>true</c> mute.</param>
	public void setMute(bool _mute) {
		mute = _mute;
		
		if(mute) {
			MuteAllSounds();
		} else {
			UnMuteAllSounds();
		}
	}
	
	/// <summary>
	/// Determines whether this instance is mute.
	/// </summary>
	/// <returns><c>true</c> if this instance is mute; otherwise, <c>false</c>.</returns>
	public bool isMute() {
		return mute;	
	}

	/*
	 * SOUND
	 */
	public void onSoundButtonPressed() {
		// Saves the new state and applies it only to normal and interruptable sounds.
		soundEnabled = !soundEnabled;
		
		// save enabled/disabled sound
		PlayerPrefs.SetInt("GAME_SOUND_ENABLED", soundEnabled ? 1 : 0);
		
		// mute sound and interruptible sound
		MuteAllSoundsOfType(ZaltevikAudioManager.SOUND_TYPE.NORMAL, !soundEnabled);
		MuteAllSoundsOfType(ZaltevikAudioManager.SOUND_TYPE.INTERRUPTABLE, !soundEnabled);
	}
	
	// is sound enabled?
	public bool isSoundEnabled() {
		return PlayerPrefs.GetInt("GAME_SOUND_ENABLED", 1) == 1;
	}

	/*
	 * MUSIC
	 */

	public void onMusicButtonPressed() {
	
		musicEnabled = !musicEnabled;
	
		// save enabled/disabled music
		PlayerPrefs.SetInt ("GAME_MUSIC_ENABLED", musicEnabled ? 1 : 0);

		// mute music...
		if (ZaltevikPauseManager.isPaused == false) {
			// While paused, the music stays muted; UnPauseAllSounds applies musicEnabled on
			// resume.
			MuteAllSoundsOfType (ZaltevikAudioManager.SOUND_TYPE.LOOP, !musicEnabled);
		}
	}
		
	// is music enabled?
	public bool isMusicEnabled() {
		return PlayerPrefs.GetInt("GAME_MUSIC_ENABLED", 1) == 1;
	}

	#endregion
}
