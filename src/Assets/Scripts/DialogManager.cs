/*
 * Creates dialogs from a name-keyed prefab list, parents them under this object and tracks the
 * ones on screen in showing_dialogs, oldest first. Each ShowDialog lowers the shared z counter by
 * 100 per created layer (an optional fade backdrop, then the dialog), so newer dialogs get lower z
 * than older ones. The hide methods raise z again, and HideAllDialogs and DestroyAllDialogs reset
 * it to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogManager : MonoBehaviour
{
	public static DialogManager Instance = null;

	[SerializeField] GameObject pref_fade_for_dialog;
	
	[SerializeField] List<GameObject> dialogs_prefabs = new List<GameObject>();
	
	/// <summary>
	/// Running depth for the next layer, starting at 0. Example from 0 with a fade: the fade sits
	/// at z -100, the dialog at -200, and z is left at -200.
	/// </summary>
	float z;
	
	List<DialogBase> stack = new List<DialogBase>();
	List<DialogBase> showing_dialogs = new List<DialogBase>();
	
	//--- fade
	public Fade start_fade;
	
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Yields default(T) for a null dialog instead of calling GetComponent on it.
	/// </summary>
	T GetT<T>(DialogBase dlg)
	{
		if(dlg == null)
		{
			return default(T);
		}
		return dlg.GetComponent<T>();
	}

	public T ShowDialog<T>(string dialog_name, bool show_fade = true)
	{
		DialogBase dialog = ShowDialog(dialog_name, show_fade);
		return GetT<T>(dialog);
	}
	
	public DialogBase ShowDialog(string dialog_name, bool show_fade = true)
	{
		FadeForDialog fade_for_dialog = null;
		
		z -= 100;
		Vector3 position = new Vector3(0, 0, z);
		
		if(show_fade)
		{
			//--- create fade for dialog
			GameObject go = Instantiate(pref_fade_for_dialog, position, Quaternion.identity) as GameObject;
			if(go)
			{
				fade_for_dialog = go.GetComponent<FadeForDialog>();
				fade_for_dialog.transform.parent = transform;
				fade_for_dialog.transform.localPosition = position;
				
				//--- for dialog
				z -= 100;
				position.z = z;
			}
		}
		else
		{
			position.z -= 100;
		}
		
		//--- create dialog
		DialogBase dialog = CreateDialogBase(dialog_name, position);
		// When the name is unknown or instantiation fails, the fade created above is destroyed, so
		// no backdrop is left without a dialog.
		if(dialog == null)
		{
			if(fade_for_dialog)
			{
				Destroy(fade_for_dialog.gameObject);
			}
			return null;
		}
		// Replaces the camera-centred world position set in CreateDialogBase with the stacked
		// local position.
		dialog.transform.parent = transform;
		dialog.transform.localPosition = position;
		
		if(fade_for_dialog)
		{
			dialog.fade = fade_for_dialog;
		}

		dialog.gameObject.SetActive(true);
		dialog.Show();
		showing_dialogs.Add(dialog);
		
		return dialog;
	}
	
	GameObject GetPrefabDialog(string dialog_name)
	{
		for(int i = 0; i < dialogs_prefabs.Count; i ++)
		{
			if(dialogs_prefabs[i].name == dialog_name)
			{
				return dialogs_prefabs[i];
			}
		}
		
		return null;
	}
	
	DialogBase CreateDialogBase(string dialog_name, Vector3 pos)
	{
		GameObject pref = GetPrefabDialog(dialog_name);
		if(pref == null)
		{
			return null;
		}

		GameObject ret = Instantiate(pref, pos, Quaternion.identity) as GameObject;
		DialogBase dlg = null;
		if(ret)
		{
			pos = MainCamera.Instance.transform.position;
			pos.z = this.transform.position.z;
			ret.name = dialog_name;
			// Kept inactive until ShowDialog has parented and positioned it and then activates it
			// before Show.
			ret.SetActive(false);
			ret.transform.position = pos;
			dlg = ret.GetComponent<DialogBase>();
		}

		return dlg;
	}
	
	public void HideDialog(DialogBase dlg)
	{
		for(int i = 0; i < showing_dialogs.Count; i ++)
		{
			// Matched by reference, so an unknown dialog is ignored. The loop breaks right after
			// Remove because the list has shifted.
			if(dlg == showing_dialogs[i])
			{
				dlg.Hide();
				showing_dialogs.Remove(dlg);
				z += dlg.fade ? 200 : 100;
				show_next_dialog_timer = 0.0f;
				break;
			}
		}
	}
	
	public void HideFirstDialog()
	{
		if(showing_dialogs.Count <= 0)return;
		showing_dialogs[0].Hide();
		showing_dialogs.RemoveAt(0);
		z += 200;
		show_next_dialog_timer = 0.0f;
	}
	
	public void HideAllDialogs()
	{
		while (showing_dialogs.Count > 0)
		{
			showing_dialogs[0].Hide();
			showing_dialogs.RemoveAt(0);
		}

		z = 0;
	}
	
	public void DestroyAllDialogs()
	{
		while(showing_dialogs.Count > 0)
		{
			Destroy(showing_dialogs[0].fade.gameObject);
			Destroy(showing_dialogs[0].gameObject);
			showing_dialogs.RemoveAt(0);
		}

		z = 0;
	}
	
	public bool IsShowingDialog()
	{
		return showing_dialogs.Count > 0;
	}
	
	public DialogBase GetCurrentShowingDialog()
	{
		if(showing_dialogs.Count <= 0)return null;
		// Index 0 is the earliest shown dialog still listed, not the newest.
		return showing_dialogs[0];
	}
	
	float show_delay_next_slots_panel;
	float show_next_dialog_timer = 0.0f;
}
