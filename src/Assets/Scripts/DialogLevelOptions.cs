/*
 * Pause options. Toggles sound and music in SoundManager and in the saved variables, keeping the
 * off markers in sync. Quit and restart go either straight to Level or through a confirmation
 * dialog.
 */
using UnityEngine;

public class DialogLevelOptions : DialogBase
{
	[SerializeField] private GameObject sound_off;
	[SerializeField] private GameObject music_off;

	public override void Show ()
	{
		base.Show ();

		sound_off.SetActive(!Saver.Instance.vars.sound_on);
		music_off.SetActive(!Saver.Instance.vars.music_on);
	}

	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);

		switch(btn_name)
		{
		case "btn_sound":
			// The flipped state goes to the sound manager, then the off marker, then the saved
			// flag. Music follows the same steps.
			bool sound_on = Saver.Instance.vars.sound_on;
			sound_on = !sound_on;
			SoundManager.Instance.SetSoundOn(sound_on);
			sound_off.SetActive(!sound_on);
			Saver.Instance.vars.sound_on = sound_on;
			break;
		case "btn_music":
			bool music_on = Saver.Instance.vars.music_on;
			music_on = !music_on;
			SoundManager.Instance.SetMusicOn(music_on);
			music_off.SetActive(!music_on);
			Saver.Instance.vars.music_on = music_on;
			break;
		case "btn_quit":
			// When energy is taken before play, confirmation is asked only if jewels were
			// collected this level. Otherwise it is always asked. Restart below follows the same
			// rule.
			if(GlobalGame.take_energy_before_play_level)
			{
				if(Saver.Instance.vars.level_jewels.Count > 0)
					DialogManager.Instance.ShowDialog("DialogQuitToMap", true);
				else
					Level.Instance.QuitToLevels();
			}
			else
				DialogManager.Instance.ShowDialog("DialogQuitToMap", true);
			break;
		case "btn_restart":
			if(GlobalGame.take_energy_before_play_level)
			{
				if(Saver.Instance.vars.level_jewels.Count > 0)
					DialogManager.Instance.ShowDialog("DialogRestartLevel", true);
				else
					Level.Instance.Restart();
			}
			else
				DialogManager.Instance.ShowDialog("DialogRestartLevel", true);
			break;
		case "btn_close":
			Close();
			break;
		}
	}
}
