/*
 * An item icon in the hud inventory. A click after a short delay sells it for one gold if the hero
 * stands on a Trader, otherwise uses it by its object name. Scrolls push, potions heal or cure
 * poison, the meteor scroll opens target selection, and any other item is dropped. Push scans from
 * the hero along one direction to the first cell with pushable objects and moves them one cell
 * further if that cell is free. Start and Update play a delayed elastic scale-in with a brief
 * flash.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryItem : MonoBehaviour {
	public tk2dSprite sprite;
	Vector2 targetPos;
	float show_timer = 0;
	float show_delay = 0.5f;
	float show_time = 1;
	[SerializeField]
	private GameObject price;
	[SerializeField]
	private FxEasingScale price_fx_easing_scale;
	[SerializeField]
	private GameObject cross;

	public void Use(){
		switch (name){
		case "AngryRock":
			break;
		case "ScrollPush":
			// Each direction is pushed on its own, so up to four objects can move.
			Push(1, 0);
			Push(0, 1);
			Push(-1, 0);
			Push(0, -1);
			Hud.Instance.RemoveItem(this, true);
			// Objects have moved, so the level's object order is rebuilt.
			Level.Instance.SortLevelObjects();
			break;
		case "PotionLife":
			// When poisoned, the potion only cures the poison and gives no life.
			if (!Hud.is_poisoned){
				Hud.Instance.ChangeLife(1);
			}else{
				Hud.is_poisoned = false;
				Hud.Instance.Draw();
			}
			Hud.Instance.RemoveItem(this, true);
			Level.PlaySound("Bottle");
			break;
		case "ElixirLife":
			Hud.is_poisoned = false;
			Hud.Instance.ChangeLife(2);
			Hud.Instance.RemoveItem(this, true);
			Level.PlaySound("Bottle");
			break;
		case "ScrollMeteorit":
			// The item stays in the inventory here; the target dialog reads the static item name.
			DialogSelectTarget.item = name;
			DialogManager.Instance.ShowDialog("DialogSelectTarget", true);
			break;
		default:
			Hero.Instance.SetActionPos(-1, -1);
			Hud.Instance.DropItem(this);
			break;
		}
	}

	private List<LevelObject> GetLevelObjects(int x, int y){
		List<LevelObject> list = Level.Instance.GetLevelObjects(x, y);
		// Iterating backwards keeps RemoveAt from skipping the entry after a removed one; blood,
		// cinder and bones are dropped so they are never pushed.
		for (int i=list.Count - 1;i>=0;i--){
			if (list[i].name == "Blood" || 
			    list[i].name == "GooBlood" || 
			    list[i].name == "Cinder" ||
			    list[i].name == "Bones"){
				list.RemoveAt(i);
			}
		}
		return list;
	}

	private bool FindBlock(int x, int y){ // проверяет является ли клетка заблокированной
		// Cells outside the level count as free here, unlike in FindBlockForPush.
		if (!Level.Instance.InLevel(x, y)){ 
			return false; 
		}
		List<LevelObject> list = Level.Instance.GetLevelObjects(x, y);
		for (int i=0;i<list.Count; i++){
			if (list[i].IsBlock()){ // вообще заблокированы
				return true;
			}
		}
		return false; // false ойзначает что путь свободен
	}

	/// <summary>
	/// With flag true (scanning the path) blocking objects that can be pushed do not stop the scan;
	/// with flag false (the destination) any block_for_pushing object blocks.
	/// </summary>
	private bool FindBlockForPush(int x, int y, bool flag){ // проверяет является ли клетка заблокированной для предмета Push (может, кто??-то лишний там есть)
		if (!Level.Instance.InLevel(x, y)){ 
			// Off-level cells block, so a scan stops at the edge.
			return true; 
		}
		List<LevelObject> list = Level.Instance.GetLevelObjects(x, y);
		for (int i=0;i<list.Count; i++){
			LevelObject obj =  list[i];
			if (obj.IsBlock()){ // вообще заблокированы
				return true;
			}
			if (flag && obj.block_for_pushing && !obj.can_be_pushed){
				return true;
			}
			if (!flag && obj.block_for_pushing){
				return true;
			}
		}
		return false; // false ойзначает что путь свободен
	}

	private List<LevelObject> FindObjectsForPush(int x, int y){ // находит могущий быть перемещен предмет
		List<LevelObject> list_res = new List<LevelObject>();
		if (!Level.Instance.InLevel(x, y)){
			return list_res;
		}
		List<LevelObject> list = GetLevelObjects(x, y);
		foreach (LevelObject obj in list){
			if (obj.can_be_pushed){
				list_res.Add(obj);
			}
		}
		return list_res;
	}

	private void Push(int dx, int dy){ // использование Push
		int x = Hero.Instance.X;
		int y = Hero.Instance.Y;
		// The longer side bounds the walk; off-level cells end it earlier anyway.
		int max_iter = Mathf.Max(Level.Instance.width, Level.Instance.height);
		for (int a=1;a<max_iter;a++){ // заблудится не должен немного
			int target_x = x + dx * a;
			int target_y = y + dy * a;
			if (FindBlockForPush(target_x, target_y, true)){ // заблокирован ли путь - нет толкать некого
				break;
			}
			List<LevelObject> list = FindObjectsForPush(target_x, target_y); // находим толкаемый объект
			if (list.Count > 0){ // нашли
				// Example: hero at (2,2), dx 1, pushable found at a = 3, i.e. (5,2); it moves to
				// (6,2) if that cell is free.
				int next_x = x + dx * (a+1);
				int next_y = y + dy * (a+1);
				if (FindBlockForPush(next_x, next_y, false)){ 
					break;
				}else{
					foreach (LevelObject obj in list){
						obj.Push(next_x, next_y);
					}
				}
				// Only the first cell with pushable objects is handled, whether or not they moved.
				break;
			}
		}
	}

	private void Sale(){
		// AngryRock cannot be sold.
		if (name == "AngryRock"){
			return;
		}
		Hud.Instance.ChangeGold(1);
		Vector3 v = new Vector3 (transform.position.x, transform.position.y + 40, Layers.Level_Effects);
		GameObject obj = Level.Instance.CreateGameObject("FxPickUpItem", v);
		FxPickUpItem pick_up_fx = null;
		if (obj){
			pick_up_fx = obj.GetComponent<FxPickUpItem>();
		}
		if (pick_up_fx){
			pick_up_fx.sprite.SetSprite("Gold");
		}
		Hud.Instance.RemoveItem(this, false);
	}

	void Start () {
		// Scale stays zero until show_delay runs out, then this tiny positive timer starts the
		// grow animation.
		show_timer = 0.001f;
		transform.localScale = Vector3.zero;
		cross.SetActive(name == LevelObject.Item_AngryRock);
	}
		
	void OnMouseUpAsButton(){ // срабатывает если мышку нажали и отпустили на объекте
		// Clicks are ignored during the first 0.5 s after creation.
		if (show_delay > 0){
			return;
		}
		if (Level.Instance.FindObjectByNameAndPos("Trader", Hero.Instance.X, Hero.Instance.Y)){
			Sale();
		}else
			Use();
	}

	void OnMouseDrag(){

	}

	void OnMouseOver(){

	}

	void OnMouseExit(){

	}

	public void SetVisiblePrice(bool visible){
		if (visible){
			price_fx_easing_scale.Show();
		}else{
			price_fx_easing_scale.Hide();
		}
	}

	void Update () {
		if (show_delay > 0){
			show_delay -= Time.deltaTime;
			return;
		}

		if (show_timer > 0){
			show_timer += Time.deltaTime;
			float k = show_timer / show_time;
			if (k > 1){
				k = 1;
			}
			transform.localScale = Vector3.one * Easing.EaseOutElastic(k, 0, 1, 1f, 1f, 1f);
			if (k >= 1){
				show_timer = 0;
			}
			float blink_time = 0.4f;
			// The tint rises to 0.35 grey at 0.2 s and falls back to zero at 0.4 s; on the last
			// frame show_timer is already reset, so the tint ends at zero.
			float m = show_timer / blink_time;
			if (m > 1){
				m = 1;
			}
			float blink_alpha = Mathf.Sin(m * Mathf.PI) * 0.35f;
			sprite.color = new Color(blink_alpha, blink_alpha, blink_alpha);
		}
	}
}
