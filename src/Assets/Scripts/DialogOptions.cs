/*
 * Options dialog that shows the sound and music state through two "off" indicators and routes its
 * buttons to the sound toggles, the wiki, the comics scene and a save-deletion confirmation.
 */
using UnityEngine;

public class DialogOptions : DialogBase
{
    [SerializeField] GameObject sound_off;
    [SerializeField] GameObject music_off;
    
    public override void Show()
    {
        base.Show();

        // An indicator is active when its saved flag is off, so it marks the muted state.
        sound_off.SetActive(!Saver.Instance.vars.sound_on);
        music_off.SetActive(!Saver.Instance.vars.music_on);
    }

    public override void ButtonPressByName(string btn_name)
    {
        base.ButtonPressByName(btn_name);

        switch (btn_name)
        {
            case "btn_sound":
                {
                    // Toggle order: apply to SoundManager, update the indicator, then store the
                    // flag. For example, true becomes false and sound_off turns on.
                    bool sound_on = Saver.Instance.vars.sound_on;
                    sound_on = !sound_on;
                    SoundManager.Instance.SetSoundOn(sound_on);
                    sound_off.SetActive(!sound_on);
                    Saver.Instance.vars.sound_on = sound_on;
                }
                break;

            case "btn_music":
                {
                    bool music_on = Saver.Instance.vars.music_on;
                    music_on = !music_on;
                    SoundManager.Instance.SetMusicOn(music_on);
                    music_off.SetActive(!music_on);
                    Saver.Instance.vars.music_on = music_on;
                }
                break;
                
            case "btn_wiki":
                {
                    // All dialogs, this one included, are destroyed first so the wiki opens alone.
                    // It then shows the "Ladder" entry if the component is found.
                    DialogManager.Instance.DestroyAllDialogs();
                    DialogBase dlg = DialogManager.Instance.ShowDialog("DialogWiki");
                    DialogWiki wiki = null;
                    if(dlg != null)wiki = dlg.GetComponent<DialogWiki>();
                    if(wiki != null)wiki.ShowObject("Ladder");
                }
                break;

            case "btn_comics":
                {
                    SceneManager.Instance.LoadScene("Comics");
                }
                break;

            case "btn_delete_save":
                {
                    // The static type is set before ShowDialog, so it is already in place when the
                    // confirmation is created.
                    DialogConfirmation.type = "conf_delete_saves";
                    DialogManager.Instance.ShowDialog("DialogConfirmation");
                }
                break;

            case "btn_close":
                Close();
                break;
        }
    }
}
