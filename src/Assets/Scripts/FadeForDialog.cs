using UnityEngine;

// The dimmer behind a dialog (DialogManager's pref_fade_for_dialog): the dialog fades it in and out
// and turns on the mouse lock, which keeps clicks from reaching the scene under the dialog.
public class FadeForDialog : MonoBehaviour
{
	public Fade fade;
	public GameObject mouse_lock;
}
