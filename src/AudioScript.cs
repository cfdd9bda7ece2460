/*
 * Runs one persistent audio object that plays clips through the AudioSource components on its own
 * GameObject. Awake collects those sources and destroys any later duplicate, so Instance stays the
 * first copy across scene loads. Each play method borrows the first idle source, sets volume and
 * pitch, and fires a one-shot clip. If every source is busy, the sound is silently skipped.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour
{
	public static AudioScript Instance { get; private set; }
  
	public GameObject gameMgr;
	public AudioSource[] allSources;
	public AudioClip[] allClips;

	// Use this for initialization
	void Awake()
	{
		allSources = GetComponents<AudioSource>();

		// A duplicate, for example one from reloading a scene that contains this object, destroys
		// itself instead of replacing Instance.
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}

	void Start()
	{

	}

	public void toggleMuteSound(bool muteMe)
	{
		for (int i = 0; i < allSources.Length; i++)
		{
			allSources[i].mute = muteMe;
		}
	}

	/// <summary>
	/// Returns the first source that is not playing, or null when all are busy.
	/// </summary>
	AudioSource getFreeAudioSource()
	{
		//find free audio manager
		for (int i = 0; i < allSources.Length; i++)
		{
			if (false == allSources[i].isPlaying)
			{
				return (allSources[i]);
			}
		}
		//no free audios available
		return (null);
	}

	public void playNormalButtonClickDown(AudioClip thisAudio, float fPitch)
	{
		AudioSource cAudio = getFreeAudioSource();
		if (cAudio != null)
		{
			cAudio.volume = 1f;
			cAudio.pitch = fPitch;
			cAudio.PlayOneShot(thisAudio);
		}
	}

	public void playNormalButtonClickUp(AudioClip thisAudio, float fPitch)
	{
		AudioSource cAudio = getFreeAudioSource();
		if (cAudio != null)
		{
			cAudio.volume = 1f;
			cAudio.pitch = fPitch;
			cAudio.PlayOneShot(thisAudio);
		}
	}

	public void playWinSound()
	{
		AudioSource cAudio = getFreeAudioSource();
		if (cAudio != null)
		{
			cAudio.volume = 0.04f;
			cAudio.pitch = 1f;
			cAudio.PlayOneShot(allClips[8]); //win sound	
		}
	}

	public void playStartGameSound()
	{
		AudioSource cAudio = getFreeAudioSource();
		if (cAudio != null)
		{
			cAudio.volume = 0.04f;
			cAudio.pitch = 1f;
			cAudio.PlayOneShot(allClips[9]);
		}
	}

	public void playLoseSound()
	{
		AudioSource cAudio = getFreeAudioSource();
		if (cAudio != null)
		{
			cAudio.volume = 1f;
			cAudio.pitch = 1f;
			cAudio.PlayOneShot(allClips[10]); //losing sound	
		}

		// Runs even when no source was free, so the mode change never depends on the sound
		// playing; gameMgr must be assigned.
		gameMgr.GetComponent<ManagerScript>().clickyMgr.GetComponent<ClickyScript>().setMode(1);
	}

	public void playLogoSound()
	{
		AudioSource cAudio = getFreeAudioSource();
		if (cAudio != null)
		{
			cAudio.volume = 1f;
			cAudio.pitch = 1f;
			cAudio.PlayOneShot(allClips[11]);
		}
	}


	// Update is called once per frame
	void Update()
	{
	}
}
