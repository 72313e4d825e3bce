/*
 * Keeps one SoundManager across scenes, reached through the static Instance. It plays sound
 * effects by inspector-assigned name on one source and music on another, and maps 0–1 volumes to
 * decibel values on the mixer's soundVol, musicVol and masterVol parameters. MusicSnapshoter pairs
 * a mixer snapshot with a music clip and drives the shared music source. Ad impressions and loss
 * of app focus mute the master channel, and ad impressions also pause time; closing the ad or
 * regaining focus restores them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

[Serializable]
public class MusicSnapshoter 
{
	public AudioMixerSnapshot snapshot;
	public AudioClip clip;
	public bool isPlay;
	public float transTime;

	public void ApplySnapshot()
	{
		snapshot.TransitionTo (transTime);
		AudioSource source = SoundManager.Instance.sourceMusic;
		// The clip is restarted only if it differs or has stopped, so reapplying the snapshot for
		// the current track does not interrupt playback.
		if (source.clip != clip || !source.isPlaying) {
			source.clip = clip;
			source.Play ();
		}
	}
}

public class SoundManager : MonoBehaviour
{
	//Array of Audio Clips that can be added from the Inspector
	[Serializable]
	public class AudioClip_Dir_Class
	{
		public string audioClipName;
		public AudioClip audioClipvalue;
	};

	Dictionary<string, AudioClip> audioClips;
	public AudioClip_Dir_Class[] audioClip_Dir;
	public static SoundManager Instance = null;

	public AudioSource sourceSFX;
	public AudioSource sourceMusic;

	public AudioMixer masterAudioMixer;

	[HideInInspector]public static bool isInit = false;

	public MusicSnapshoter MusicMenu;
	public MusicSnapshoter MusicLevel1;
	public MusicSnapshoter MusicLevel2;
	public MusicSnapshoter MusicLevel3;
	public MusicSnapshoter MusicLevel4;

	public AudioMixerSnapshot snapshotDefault;

	private AudioClip _clip;

	void Awake()
	{
		//if instance does not already exist set instance to this object
		if(Instance == null)
		{
			Instance = this;
			Instance.gameObject.name = "(singletonGO)" + "SoundManager";
		}
		//otherwise if instance does already exist and it's not this then destroy this
		//This enforces our singleton pattern meaning there can only ever be one instance of SoundManager
		else if(Instance != this)
		{
			// Only the first instance survives and is kept across scene loads; any later copy
			// destroys its whole GameObject and skips setup.
			Destroy(gameObject);
			return;
		}

		isInit = false;

		audioClips = new Dictionary<string, AudioClip>();
		//Convert Array into Dictionary list
		foreach (var audioClip_Class in audioClip_Dir) {
			// Dictionary.Add throws on a repeated audioClipName, so every name in the inspector
			// array must be unique.
			audioClips.Add (audioClip_Class.audioClipName, audioClip_Class.audioClipvalue);
		}
		//Get default mixer snapshot
		if (null == snapshotDefault) {
			snapshotDefault = masterAudioMixer.FindSnapshot ("Snapshot - default");
		}

		if (null != snapshotDefault) {
			snapshotDefault.TransitionTo (0.1f);
		}
		DontDestroyOnLoad(gameObject);
	}

	public void SetVolumeSound(float vol)
	{
		// Maps 0–1 to decibels, clamped to [-80, 0]: 1 gives about 0, 0.5 about -12, 0.1 about
		// -40, and 0 makes 1/vol infinite, which clamps to -80.
		masterAudioMixer.SetFloat("soundVol", Mathf.Clamp(-40 * Mathf.Log10(1/vol + 0.001f), -80, 0));	
		Singleton<GlobalOptions>.Instance.soundVolume = vol;
	}

	public void SetVolumeMusic(float vol)
	{
		masterAudioMixer.SetFloat("musicVol", Mathf.Clamp(-40 * Mathf.Log10(1/vol + 0.001f), -80, 0));	
		Singleton<GlobalOptions>.Instance.musicVolume = vol;
	}

	public void SetMuteMusic(bool m)
	{
		if (m) {
			// Muting writes -80 straight to the mixer but leaves the saved volume alone, so
			// unmuting reapplies the stored value.
			masterAudioMixer.SetFloat("musicVol", -80.0f);
		} else {
			SetVolumeMusic (Singleton<GlobalOptions>.Instance.musicVolume);
		}
	}
	public void SetMuteSound(bool m)
	{
		if (m) {
			masterAudioMixer.SetFloat("soundVol", -80.0f);	
		} else {
			SetVolumeSound (Singleton<GlobalOptions>.Instance.soundVolume);
		}
	}

	void Start()
	{
		SetVolumeMusic (Singleton<GlobalOptions>.Instance.musicVolume);
		SetVolumeSound (Singleton<GlobalOptions>.Instance.soundVolume);
		// isInit turns true only after both saved volumes have been pushed to the mixer.
		isInit = true;
	}



	public void PlayShotSingleSFX(AudioClip clip)
	{
		sourceSFX.PlayOneShot (clip);
	}
	public void PlayShotSingleSFX(string nameClip)
	{
		if (!(audioClips.ContainsKey (nameClip))) {
			return;
		}
		AudioClip clip = audioClips [nameClip];
		sourceSFX.PlayOneShot (clip);
	}
		
	public void PlayShotSingleSFX(string nameClip, float latency)
	{
		if (!(audioClips.ContainsKey (nameClip))) {
			return;
		}
		_clip = audioClips [nameClip];
		// Only one pending clip is held: a second delayed call before the first fires replaces
		// _clip, so both scheduled plays use the newer clip.
		Invoke ("LatencySound", latency);
	}
	void LatencySound()
	{
		sourceSFX.PlayOneShot (_clip);
	}

	public void PlayShotShortMusic(AudioClip clip)
	{
		sourceMusic.PlayOneShot (clip);
	}

	public void PlayShotSingleSFXRandomClip(params AudioClip[] clips)
	{
		// The upper bound is exclusive, so every index is valid; with no clips the index is 0 and
		// indexing throws.
		int randomIndex = UnityEngine.Random.Range (0, clips.Length);
		sourceSFX.PlayOneShot (clips[randomIndex]);
	}

	void OnEnable()
	{
		AlraTec.Ad.Interstitial.Impression += MuteSoundOnShowBannerHandler;
		AlraTec.Ad.RewardedVideo.Impression += MuteSoundOnShowBannerHandler;
		AlraTec.Ad.Interstitial.Closed += UnMuteSoundOnShowBannerHandler;
		AlraTec.Ad.RewardedVideo.Closed += UnMuteSoundOnShowBannerHandler;
	}
	void OnDisable()
	{
		AlraTec.Ad.Interstitial.Impression -= MuteSoundOnShowBannerHandler;
		AlraTec.Ad.RewardedVideo.Impression -= MuteSoundOnShowBannerHandler;
		AlraTec.Ad.Interstitial.Closed -= UnMuteSoundOnShowBannerHandler;
		AlraTec.Ad.RewardedVideo.Closed -= UnMuteSoundOnShowBannerHandler;
	}
	void MuteSoundOnShowBannerHandler()
	{
		MasterVolumeMute (true);
		// Pauses gameplay while an ad shows; the Closed handlers set timeScale back to 1.
		Time.timeScale = 0;
	}
	void UnMuteSoundOnShowBannerHandler()
	{
		MasterVolumeMute (false);
		Time.timeScale = 1;
	}

	void OnApplicationFocus(bool focusStatus)
	{
		// Losing focus mutes only masterVol, so the separate sound and music levels remain as they
		// were.
		if (!focusStatus) {
			MasterVolumeMute (true);
		} else {
			MasterVolumeMute (false);
		}
	}

	private void MasterVolumeMute(bool mute)
	{
		if (mute) {
			masterAudioMixer.SetFloat("masterVol", -80.0f);
		} else {
			masterAudioMixer.SetFloat ("masterVol", 0.0f);
		}
	}

}
