/*
 * A paged book of level objects. Awake fixes the page order, and OpenPage clamps the page number
 * and shows the localized name, description and sprite only for ids already saved in
 * showed_objects, or in test mode; any other id shows as a black silhouette with question marks.
 * ShowObject marks an id as seen and opens its page, and the next and prev buttons step through
 * the pages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogWiki : DialogBase {

	[SerializeField]private tk2dTextMesh txt_name;
	[SerializeField]private tk2dSprite image;
	[SerializeField]private tk2dTextMesh txt_desc;
	[SerializeField]private tk2dTextMesh txt_page_num;
	[SerializeField]private GameObject questions;
	[SerializeField]private GameObject btn_play;
	[SerializeField]private GameObject for_map_pos;
	[SerializeField]private GameObject for_level_pos;
	
	[SerializeField]private GameObject core;

	private string id = string.Empty;
	private List<string> page_ids = new List<string>();
	
	/// <summary>
	/// Starts at -1 so the first OpenPage never matches it and always draws the page.
	/// </summary>
	private int page_num = -1;

    /// <summary>
    /// A one-shot flag: Show reads it and resets it, so it must be set again before each Show that
    /// should keep the play button.
    /// </summary>
    public static bool need_show_btn_play = false;
	
	void Awake(){
		// List index is the page number; the 24 ids give pages 0 to 23.
		page_ids.Add("Ladder");
		page_ids.Add("Door");
		page_ids.Add("Skeleton");
		page_ids.Add("PotionLife");
		page_ids.Add("Gold");
		page_ids.Add("Trader");
		page_ids.Add("GooMax");
		page_ids.Add("Snake");
		page_ids.Add("Shield");
		page_ids.Add("Hammer");
		page_ids.Add("Web");
		page_ids.Add("Spider");
		page_ids.Add("Torchlight");
		page_ids.Add("Bat");
		page_ids.Add("AngryTree");
		page_ids.Add("Stings");
		page_ids.Add("Boots");
		page_ids.Add("SecretWall");
		page_ids.Add("Sentry");
		page_ids.Add("Chest");
		page_ids.Add("ScrollMeteorit");
		page_ids.Add("ElixirLife");
		page_ids.Add("ScrollPush");
		page_ids.Add("AngryRock");
	}
	
	public override void Show(){
        base.Show();
        if (!need_show_btn_play)
        {
            btn_play.SetActive(false);
            core.transform.localPosition = for_map_pos.transform.localPosition;
        }
        need_show_btn_play = false;
	}
	
	protected override void FinishShow (){
		base.FinishShow ();
	}
	
	/// <summary>
	/// Linear search; an unknown id gives -1, which OpenPage clamps to page 0.
	/// </summary>
	public int GetPageNumToId(string _id){
		for(int i = 0; i < page_ids.Count; i ++){
			if(page_ids[i] == _id){
				return i;
			}
		}
		return -1;
	}
	
	public void ShowObject(string _id){
		id = _id;
		Variables vars = Saver.Instance.vars;
		// Saved before the page opens, so the page shows unlocked.
		if(!vars.showed_objects.Contains(id)){
			vars.showed_objects.Add(id);
		}
		OpenPage(GetPageNumToId(id));
	}
	
	/// <summary>
	/// Clamps, so -1 becomes 0 and 24 becomes 23; prev on the first page or next on the last then
	/// equals page_num and redraws nothing and plays no sound.
	/// </summary>
	public void OpenPage(int num){
		if(num < 0){
			num = 0;
		}
		if(num >= page_ids.Count){
			num = page_ids.Count - 1;
		}
		if(num == page_num){
			return;
		}
		page_num = num;
		id = page_ids[page_num];
		string nam = Langs.Instance.GetWord(id);
		string desc = Langs.Instance.GetWord(id + "_desc");
		if(Saver.Instance.vars.showed_objects.Contains(id) || GlobalGame.is_test){
			txt_name.text = nam;
			txt_desc.text = desc;
			image.SetSprite(id);
			image.color = Color.white;
			questions.SetActive(false);
			txt_name.gameObject.SetActive(true);
			txt_desc.gameObject.SetActive(true);
		} else {
			image.color = Color.black;
			image.SetSprite(id);
			questions.SetActive(true);
			txt_name.gameObject.SetActive(false);
			txt_desc.gameObject.SetActive(false);
		}
		// For example, page_num 0 shows "1 / 24".
		txt_page_num.text = (page_num+1).ToString() + " / " + page_ids.Count.ToString();
		Level.PlaySound("TurnPage");
	}
	
	public override void ButtonPressByName (string btn_name){
		// Presses are ignored once the dialog is hiding.
		if(hide){
			return;
		}
		base.ButtonPressByName (btn_name);
		switch(btn_name){
		case "btn_next":
			OpenPage(page_num + 1);
			break;
		case "btn_prev":
			OpenPage(page_num - 1);
			break;
		case "btn_close":
			Level.PlaySound("CloseBook");
			Close();
			break;
		}
	}
}
