/*
 * Keeps one music player alive across scene loads and fades its volume toward the music level set
 * by SoundManager. The first instance to start becomes Instance and survives loads. Each later
 * instance passes its clip name to that instance, which swaps tracks only when the name differs
 * and dont_change_music is unset, and then destroys itself. Play resumes from a time stored by the
 * current scene.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public static MusicManager Instance = null;

	public static bool dont_change_music;

	[HideInInspector]public bool is_pause;
	[HideInInspector]public AudioSource audio_source;
	[HideInInspector]public float target_volume;

	void Awake()
	{
		this.audio_source = this.GetComponent<AudioSource>();
		// Starting silent lets Update fade the track in from zero.
		this.audio_source.volume = 0.0f;
	}

	void Start ()
	{
		if (MusicManager.Instance != null)
		{
			if (this.audio_source.clip.name != MusicManager.Instance.audio_source.clip.name && !MusicManager.dont_change_music)
			{
				MusicManager.Instance.audio_source.clip = SoundManager.Instance.GetMusic(this.audio_source.clip.name);
				MusicManager.Instance.audio_source.volume = 0.0f;
				MusicManager.Instance.Play();
			}

			MusicManager.dont_change_music = false;

			Destroy(this.gameObject);
		}
		else
		{
			MusicManager.Instance = this;
			DontDestroyOnLoad(this.gameObject);

			this.audio_source.Play();
		}
	}

	void Update ()
	{
		if (SoundManager.Instance)
		{
			this.target_volume = SoundManager.Instance.volume_music;
		}

		// Each frame the volume moves by a deltaTime fraction of the remaining gap: going from 0
		// toward 0.3 with deltaTime 0.1, v becomes 0.03.
		float v = this.audio_source.volume;
		v += (this.target_volume - v) * Time.deltaTime;
		if (v < 0.0f) v = 0.0f;
		if (v > 1.0f) v = 1.0f;
		this.audio_source.volume = v;
	}

	public void Pause()
	{
		this.audio_source.Pause();
		this.is_pause = true;
	}

	public void Play()
	{
		float place_time = 0.0f;
		switch (Application.loadedLevelName)
		{
		case "GlobalMap":
			place_time = GlobalMap.music_place_time;
			break;
		
		case "Level":
			place_time = Level.music_place_time;
			break;
		}
		if (place_time > 0)
		{
			this.audio_source.time = place_time;
		}
		
		this.audio_source.Play();
		this.is_pause = false;
	}
}
