/*
 * Plays a queue of bonuses one at a time once the dialog has finished showing. StartBonus takes
 * the front name, records it, picks a target (a free map cell or a random door or monster) and
 * starts a chain of timed steps that UpdateDialog advances every frame. When the chain ends,
 * UseBonus applies the effect and calls StartBonus again; an empty queue closes the dialog. The
 * methods share the fields bonus, action, action_timer, action_lvl_pos and action_lvl_obj, and Set
 * must fill the queue before FinishShow starts consuming it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogUseBonus : DialogBase {
	
	[SerializeField]private tk2dSprite img_card;
	[SerializeField]private tk2dSprite img_flying_item;
	[SerializeField]private tk2dTextMesh txt_desc;
	[SerializeField]private tk2dTextMesh txt_test;
	[SerializeField]private Transform card_base_pos;
	
	/// <summary>
	/// Bonus names still to play, consumed from the front by StartBonus.
	/// </summary>
	private List<string> bonuses = new List<string>();
	
	string bonus = string.Empty;
	
	/// <summary>
	/// Name of the running animation step; empty means no step is active and UpdateAction returns
	/// at once.
	/// </summary>
	string action = string.Empty;
	float action_time = 2.0f;
	float action_timer;
	
	/// <summary>
	/// Target map cell; an x below zero means no cell, which skips both the flying step and any
	/// spawn.
	/// </summary>
	Vector2 action_lvl_pos = Vector3.one * -1;
	/// <summary>
	/// Level object the bonus acts on, or null; when set, StartBonus copies its X and Y into
	/// action_lvl_pos.
	/// </summary>
	LevelObject action_lvl_obj;
	
	void Awake(){
		img_card.gameObject.SetActive(false);
		img_flying_item.gameObject.SetActive(false);
		txt_test.gameObject.SetActive(false);
		txt_desc.text = String.Empty;
	}
	
	void OnMouseDown(){
	}
	
	/// <summary>
	/// Copies the names, keeping their order, so later changes to the caller's list do not reach
	/// the queue.
	/// </summary>
	public void Set(List<string> bonus_names){
		bonuses.Clear();
		for(int i = 0; i < bonus_names.Count; i ++){
			bonuses.Add(bonus_names[i]);
		}
	}
	
	protected override void FinishShow (){
		base.FinishShow ();
		
		StartBonus();
	}
	
	protected override void UpdateDialog (){
		base.UpdateDialog ();
		
		UpdateAction();

		// txt_test is hidden in Awake, so this line only keeps its text current.
		txt_test.text = bonus + " " + action;
	}
	
	public override void Hide (){
		base.Hide ();
	}
	
	void StartBonus(){
		// This branch also ends the whole sequence, because UseBonus calls StartBonus after every
		// bonus.
		if(bonuses.Count <= 0){
			Close();
			return;
		}
		bonus = bonuses[0];
		bonuses.RemoveAt(0);

		StatisticManager.UseBonus(bonus); 
		
		// Clears the previous bonus's target so it cannot carry over.
		action_lvl_pos.x = -1;
		action_lvl_pos.y = -1;
		action_lvl_obj = null;
		// Steps and respawn get no target. Life and coin pick a free cell, and key and fire pick a
		// random door or monster. If nothing is found, the target stays at -1 or null.
		switch(bonus){
		case "bonus_extra_steps":
			break;
		case "bonus_extra_life":
			action_lvl_pos = GetFreePlace();
			break;
		case "bonus_extra_coin":
			action_lvl_pos = GetFreePlace();
			img_flying_item.SetSprite("Gold");
			break;
		case "bonus_extra_key":
			action_lvl_obj = GetRandomLevelObject("Door");
			img_flying_item.SetSprite("Key");
			break;
		case "bonus_extra_scroll_fire":
			action_lvl_obj = GetRandomLevelObject("Monster");
			img_flying_item.SetSprite("ScrollMeteorit");
			break;
		case "bonus_extra_respawn":
			break;
		}
		txt_desc.text = Langs.Instance.GetWord(bonus + "_desc");
		if(action_lvl_obj != null){
			action_lvl_pos.x = action_lvl_obj.X;
			action_lvl_pos.y = action_lvl_obj.Y;
		}
		
		StartAction("show_card");
	}
	
	/// <summary>
	/// Resets the timer and sets the step's length: show_card 1 s, hide_desc 0.5 s, img_flying_item
	/// 1 s. show_card also puts the card back at full size, at its base position and fully opaque.
	/// </summary>
	void StartAction(string act){
		action = act;
		action_timer = 0;
		switch(action){
		case "show_card":
			img_card.transform.localScale = Vector3.one;
			img_card.transform.position = card_base_pos.position;
			img_card.gameObject.SetActive(true);
			img_card.SetSprite(bonus);
			Color col = img_card.color;
			col.a = 1;
			img_card.color = col;
			action_time = 1f;
			break;
		case "hide_desc":
			action_time = 0.5f;
			break;
		case "img_flying_item":
			action_time = 1f;
			break;
		}
	}
	
	void UpdateAction(){
		
		if(action == string.Empty){
			return;
		}
		
		action_timer += Time.deltaTime;
		
		// Progress from 0 to 1; for example, 0.25 s into the 0.5 s hide_desc gives 0.5, so the
		// text alpha is 0.5. The clamp keeps a long frame from overshooting.
		float procent = action_timer / action_time;
		if(procent > 1.0f){
			procent = 1.0f;
		}
		
		switch(action){
		case "show_card":
            float scale = Easing.EaseOutElastic(procent, 0, 1, 1f, 1.0f, 1.0f);
			img_card.transform.localScale = Vector3.one * scale;
			Color col = Color.white;
			col.a = procent;
			txt_desc.color = col;
			break;
		case "hide_desc":
            col = txt_desc.color;
			col.a = 1 - procent;
			txt_desc.color = col;
		
			break;
		case "img_flying_item":
			// pos is read again each frame, so each frame moves the card by the fraction procent
			// of the remaining gap, and it lands exactly on the target when procent reaches 1.
			Vector3 pos = img_card.transform.position;
			Vector3 pos2 = img_card.transform.position;
			if(action_lvl_pos.x >= 0){
				pos2 = Level.Instance.GetWorldByMap(action_lvl_pos.x, action_lvl_pos.y);
				pos2.z = card_base_pos.position.z;
			}
			img_card.transform.position = pos + ((pos2-pos) * procent);
			col = img_card.color;
			col.a = 1 - procent;
			img_card.color = col;
			break;
		}
		
		if(procent >= 1.0f){
			FinishAction();
		}
	}
	
	/// <summary>
	/// Order of steps: show_card, then hide_desc, then img_flying_item only when a target cell
	/// exists, and then the effect is applied.
	/// </summary>
	void FinishAction(){
		switch(action){
		case "show_card":
			StartAction("hide_desc");
			break;
		case "hide_desc":
			if(action_lvl_pos.x >= 0){
				StartAction("img_flying_item");
			} else {
				UseBonus();
			}
			break;
		case "img_flying_item":
			img_card.gameObject.SetActive(false);
			img_card.transform.position = card_base_pos.position;
			UseBonus();
			break;
		}
	}
	
	void UseBonus(){
		if(bonus == string.Empty){
			return;
		}
		
		// Clearing action stops UpdateAction before the effect runs and the next bonus starts.
		action = string.Empty;
		switch(bonus){
		case "bonus_extra_steps":
			List<LevelObject> objs = Level.Instance.GetLevelObjects(LevelObject.Other_Ladder);
			// The loop stops at the first non-null ladder object and opens it only if it has a
			// Ladder component.
			foreach(LevelObject obj in objs){
				if(obj){
					Ladder ladder = obj.GetComponent<Ladder>();
					if(ladder){
						ladder.OpenLadder();
					}
					break;
				}
			}
			break;
		case "bonus_extra_life":
			if(action_lvl_pos.x >= 0){
				Level.Instance.CreateLevelObject("ExtraLife",(int)action_lvl_pos.x, (int)action_lvl_pos.y);
			}
			break;
		case "bonus_extra_coin":
			if(action_lvl_pos.x >= 0){
				Level.Instance.CreateLevelObject("Gold",(int)action_lvl_pos.x, (int)action_lvl_pos.y);
			}
			break;
		case "bonus_extra_key":
			if(action_lvl_obj != null){
				action_lvl_obj.OpenDoor();
			}
			break;
		case "bonus_extra_scroll_fire":
			if(action_lvl_obj != null){
				Monster monster = action_lvl_obj.GetComponent<Monster>();
				if(monster){
					monster.Burn();
				}
			}
			break;
		case "bonus_extra_respawn":
			Hero.Instance.Respawn();
			break;
		}
		bonus = string.Empty;
		StartBonus();
	}
	
	/// <summary>
	/// "Monster" collects every object flagged is_monster, and any other name is queried by name.
	/// Random.Range with ints excludes the maximum, so the index stays within the list; an empty
	/// list gives null.
	/// </summary>
	LevelObject GetRandomLevelObject(string obj_name){
		List<LevelObject> objs = null;
		if(obj_name == "Monster"){
			objs = new List<LevelObject>();
			List<LevelObject> objs2 = Level.Instance.GetLevelObjects();
			foreach(LevelObject obj in objs2){
				if(obj.is_monster){
					objs.Add(obj);
				}
			}
		} else {
			objs = Level.Instance.GetLevelObjects(obj_name);
		}
		if(objs.Count > 0){
			return objs[UnityEngine.Random.Range(0,objs.Count)];
		}
		return null;
	}
	
	/// <summary>
	/// Returns a random free cell, or (-1, -1) when the level has none.
	/// </summary>
	Vector2 GetFreePlace(){
		Vector2 v2 = Vector2.one * -1;
		
		List<Vector2> places = Level.Instance.GetFreePlaces();
		if(places.Count > 0){
			v2 = places[UnityEngine.Random.Range(0,places.Count)];
		}
		return v2;
	}
}
