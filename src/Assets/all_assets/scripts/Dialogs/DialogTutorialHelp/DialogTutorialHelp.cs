/*
 * Tutorial tip dialog: Set loads the localized title and description and, for some tips, names a
 * scene object to spotlight. When the show finishes, a circle fade is spawned over that object,
 * and UpdateDialog keeps it aligned each frame. A click closes both the dialog and the fade.
 */
using UnityEngine;

public class DialogTutorialHelp : DialogBase {
	
	[SerializeField]private GameObject pref_circle_fade;
	
	[SerializeField]private tk2dTextMesh txt_tut_name;
	[SerializeField]private tk2dTextMesh txt_tut_desc;
	
	private CircleFade circle_fade;
	
	private string fade_pos_name;
	private Transform fade_obj_transform;
	
	public void Set(string tut_id){
		txt_tut_name.text = Langs.Instance.GetWord(tut_id);
		txt_tut_desc.text = Langs.Instance.GetWord(tut_id + "_desc");
		// Only the inventory, shop and quests tips get a spotlight target; other ids leave
		// fade_pos_name unchanged.
		switch(tut_id){
		case "tut_inventory":
			fade_pos_name = "pos_inventory";
			break;
		case "tut_shop":
			fade_pos_name = "pos_collections";
			break;
		case "tut_quests":
			fade_pos_name = "pos_quests";
			break;
		case "tut_jewel":
			break;
		case "tut_diamonds":
			break;
		case "tut_energy":
			break;
		}
	}
	
	protected override void FinishShow (){
		base.FinishShow ();
		GameObject gm = GameObject.Find(fade_pos_name);
		if(gm){
			Vector3 pos = gm.transform.position;
			pos.z = 10f;
			fade_obj_transform = gm.transform;
			GameObject gm_fade = Instantiate(pref_circle_fade,pos,Quaternion.identity) as GameObject;
			if(gm_fade){
				circle_fade = gm_fade.GetComponent<CircleFade>();
			}
			if(circle_fade){
				circle_fade.transform.SetParent(transform);
				// The fade is a child of the dialog, so its local position is the target's offset
				// from the dialog, pushed to z 100.
				pos -= transform.position;
				pos.z = 100f;
				circle_fade.transform.localPosition = pos;
				circle_fade.Show();
			}
		}
	}
	
	protected override void UpdateDialog (){
		base.UpdateDialog ();
		if(fade_obj_transform && circle_fade){
			Vector3 pos = fade_obj_transform.position - transform.position;
			pos.z = 100f;
			circle_fade.transform.localPosition = pos;
		}
	}
	
	void OnMouseDown(){
		// Ignores clicks while the dialog is already hiding.
		if(hide){
			return;
		}
		Close();
		if(circle_fade){
			circle_fade.Hide();
		}
	}
}
