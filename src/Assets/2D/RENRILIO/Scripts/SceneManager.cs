/*
 * Loads level data and saved player data on Awake, saves on destroy and on quit, and runs scene
 * changes behind a fade. Start fades in with the mouse locker on and turns the locker off when the
 * fade-in ends. LoadScene turns the locker on, fades out and lowers the music. When the fade-out
 * ends, the music position is stored and LoadingLevel loads with the target name in
 * LoadingLevel.scene_for_load.
 */
using System;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	public static SceneManager Instance = null;
	
	[SerializeField] Fade fade;
	[SerializeField] GameObject lock_mouse;

	[SerializeField] tk2dTextMesh txt_fps;

	[HideInInspector]public DebugText debug_text;
	[SerializeField] GameObject pref_debug_text;

	float timer;
	string load_scene_name = string.Empty;
	bool loading;

	void Awake()
	{
		// Instance must be set before Saver.Load, because a failed load calls
		// SceneManager.Instance.LoadScene.
		SceneManager.Instance = this;
		
		XmlSaver.Instance.LoadLevels();

		Saver.Instance.Load();
	}

	void OnApplicationQuit()
	{
        Saver.Instance.Save();
	}

	void OnDestroy()
	{
		Saver.Instance.Save();
	}

	void OnEnable()
	{
	}

	// Use this for initialization
	void Start ()
	{
		// Debug text
		if (pref_debug_text)
		{
			Vector3 pos = MainCamera.Instance.transform.position;
			Vector3 new_pos = new Vector3(pos.x, pos.y, pos.z + 1.0f);
			GameObject g = GameObject.Instantiate(this.pref_debug_text, new_pos, Quaternion.identity) as GameObject;
			if (g)
			{
				this.debug_text = g.GetComponent<DebugText>();
			}
		}
		
		// Fade
		if (this.fade)
		{
			// Arguments 1, 0, 0.5 reverse LoadScene's 0, 1, 0.5. The handler unsubscribes itself,
			// so it runs once.
			this.fade.SetWork(1.0f, 0.0f, 0.5f);
			this.fade.OnFinishShowFade += this.FinishShowFade;
		}
		
		// Locker
		if (this.lock_mouse)
		{
			this.lock_mouse.SetActive(true);
		}

		// FPS
		if (this.txt_fps)
		{
			this.txt_fps.gameObject.SetActive(false);
		}
	}
	
	void FinishShowFade()
	{
		if (this.lock_mouse)
		{
			this.lock_mouse.SetActive(false);
		}
		
		if (this.fade)
		{
			this.fade.OnFinishShowFade -= this.FinishShowFade;
		}
	}
	
	void FinishHideFade()
	{
        this.fade.OnFinishHideFade -= this.FinishHideFade;
		
		this.SaveMusicPlaceTime();
		
		LoadingLevel.scene_for_load = this.load_scene_name;
		Application.LoadLevel("LoadingLevel");
	}
	
	// Update is called once per frame
	void Update ()
	{
        // debug ----------------------------------------
        if (GlobalGame.use_screenshot && Input.GetKeyDown(KeyCode.F12))
        {
            Application.CaptureScreenshot(Application.dataPath + "/" + UnityEngine.Random.Range(0, 999999).ToString() + ".png");
        }

		// Update vars
		if (Saver.Instance != null && Saver.Instance.vars != null)
		{
			Saver.Instance.vars.Update();

			if (this.txt_fps)
			{
                // The text field named for FPS shows the energy delay from the saved variables; S
                // toggles it.
                this.txt_fps.text = Saver.Instance.vars.second_delay_add_energy.ToString();
			}
		}

		// Show fps
		if (Input.GetKeyDown(KeyCode.S) && this.txt_fps)
		{
			this.txt_fps.gameObject.SetActive(!this.txt_fps.gameObject.activeSelf);
		}
	}
	
	/// <summary>
	/// Load scene
	/// </summary>
	/// <param name="scene_name"></param>
	public void LoadScene(string scene_name)
	{
		// The scene only changes in FinishHideFade, which is hooked only when fade is set. Without
		// a fade, this call only locks input and mutes the music.
		this.load_scene_name = scene_name;
		
		if (this.lock_mouse)
		{
			this.lock_mouse.SetActive(true);
		}
		
		if (this.fade)
		{
			this.fade.SetWork(0.0f, 1.0f, 0.5f);
			this.fade.OnFinishHideFade += this.FinishHideFade;
		}
		
		if (MusicManager.Instance)
		{
			MusicManager.Instance.target_volume = 0;
		}
		
		this.loading = true;
	}
	
	/// <summary>
	/// Save place time music track
	/// </summary>
	void SaveMusicPlaceTime()
	{
		if (MusicManager.Instance == null)
		{
			return;
		}
		
		float time = MusicManager.Instance.audio_source.time;
		// Only GlobalMap and Level keep their track position, each in its own static field.
		switch (Application.loadedLevelName)
		{
		case "GlobalMap":
			GlobalMap.music_place_time = time;
			break;
		
		case "Level":
			Level.music_place_time = time;
			break;
		}
	}
	
	public void AddText(string text)
	{
		if (this.debug_text)
		{
			this.debug_text.AddText(text);
		}
	}
}
