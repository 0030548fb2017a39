/*
 * Holds the game's music and sound clips and the current music and sound volumes. Awake registers
 * the newest instance and zeroes both volumes. Start reads the saved on/off flags, which set each
 * volume to its maximum or to zero. MusicManager fades toward volume_music, while PlaySound uses
 * volume_sound for one-shot clips.
 */
using UnityEngine;
using System.Collections.Generic;


public class SoundManager : MonoBehaviour 
{
    public static SoundManager Instance = null;
    [SerializeField]
    private List<AudioClip> musics = new List<AudioClip>();
    [SerializeField]
    private List<AudioClip> sounds = new List<AudioClip>();

    [SerializeField]
    private AudioSource source;
	
	private bool sound_on;
	private bool music_on;
	
    public float volume_music;
    public float volume_sound;
    private float vol = 1;
	
	public float volume_max_music = 0.3f;
	public float volume_max_sound = 0.3f;

    private int current_music_index = 0;
    private float timer = 0;
    private float time = 0;

    void Awake()
    {
        Instance = this;
		
		this.volume_music = 0.0f;
		this.volume_sound = 0.0f;
    }

    void Start()
    {
		this.SetSoundOn(Saver.Instance.vars.sound_on);
		this.SetMusicOn(Saver.Instance.vars.music_on);
    }
	
	public void SetSoundOn(bool on)
	{
		this.sound_on = on;
		
		if (on)
		{
			SoundManager.Instance.volume_sound = SoundManager.Instance.volume_max_sound;
		}
		else
		{
			SoundManager.Instance.volume_sound = 0;
		}
	}
	
	public void SetMusicOn(bool on)
	{
		this.music_on = on;
		if (on)
		{
			SoundManager.Instance.volume_music = SoundManager.Instance.volume_max_music;
		}
		else
		{
			SoundManager.Instance.volume_music = 0;
		}
	}

    void Update()
    {
        this.timer += Time.deltaTime;
        // vol scales the music level applied to this object's own source each frame.
        this.source.volume = vol * this.volume_music;
    }

    public void PlaySound(string sound)
    {
        // There is no break after a match, so every clip with that name plays.
        for (int i = 0; i < sounds.Count; i++)
        {
            if (sounds[i].name == sound)
            {
                this.PlaySoundByClip(sounds[i]);
            }
        }
    }

    public void PlaySoundByClip(AudioClip sound)
    {
        Vector3 pos = new Vector3(0, 0, 0);
		// Each call plays at the world origin at the current sound volume, which is 0 when sound
		// is off.
		AudioSource.PlayClipAtPoint(sound, pos, this.volume_sound);
    }

    public AudioClip GetMusic(string music_name)
    {
        for (int i = 0; i < this.musics.Count; i++)
        {
            if (this.musics[i].name == music_name)
            {
                return this.musics[i];
            }
        }
        
        return null;
    }
}
