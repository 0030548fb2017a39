/*
 * Opens a short localized message that drifts upward at 20 units per second and closes itself
 * after about 1 second.
 */
using UnityEngine;

public class DialogMessage : DialogBase
{
	public tk2dTextMesh txt;
	float hide_delay = 1.0f;
	
	public static void ShowMessage(string txt_id)
	{
		DialogBase dlg = DialogManager.Instance.ShowDialog("DialogMessage", true);
		DialogMessage dlg_m = null;
		if(dlg)
		{
			dlg_m = dlg.GetComponent<DialogMessage>();
		}
		
		if(dlg_m)
		{
			dlg_m.txt.text = Langs.Instance.GetWord(txt_id);
		}
	}
	
	protected override void UpdateDialog ()
	{
		// Once hiding has begun, the drift and the base update both stop.
		if(hide)return;
		
		base.UpdateDialog();
		
		this.transform.Translate(Vector3.up * Time.deltaTime * 20);
		
		if(hide_delay > 0)
		{
			hide_delay -= Time.deltaTime;
			// hide_delay drops below zero only once, so Close runs a single time.
			if(hide_delay < 0)
			{
				Close();
			}
		}
	}
}
