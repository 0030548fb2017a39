/*
 * Runs a grid level editor over the shared InfoLevel list in StorageLevels, which XmlSaver loads
 * and saves. One level is current at a time, and each of its InfoObject entries is shown by an
 * EditObject sprite kept in edit_objects. Named button presses arrive through ButtonPressByName
 * and choose a palette, a tool or a level action. Mouse events on this object place, remove or
 * drag objects on the grid according to drop_object, changing the sprite and its InfoObject
 * together so the two lists stay paired. GetMapByWorld and GetWorldByMap convert between cells and
 * world positions, both centred on level_size.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditManager : ButtonListener {

	/// <summary>
	/// Set in Awake, so the most recently woken editor is the one reached through Instance.
	/// </summary>
	public static EditManager Instance;

	[SerializeField] private GameObject  items;
	[SerializeField] private GameObject  monsters;
	[SerializeField] private GameObject  others;
	[SerializeField] private GameObject  level_btns_panel;
	[SerializeField] private TextMesh    txt_test;
	[SerializeField] private SpriteRenderer cursor;
	[SerializeField] private GameObject  btn_level_prefab;
	[SerializeField] private GameObject  levels_panel_bottom;

	/// <summary>
	/// Rebuilt from scratch by UpdateBtnLevels; each button is matched to its level by reference,
	/// not by name.
	/// </summary>
	[HideInInspector] public List<EditLevelButton> btns_levels = new List<EditLevelButton> ();
	/// <summary>
	/// Holds "edit_remove", "edit_move", or else the resource name of the object to place; an empty
	/// string means no tool is active.
	/// </summary>
	[HideInInspector] public string drop_object;
	/// <summary>
	/// Paired one to one with the sprites built for current_info_level.objects; each entry points
	/// at its InfoObject.
	/// </summary>
	public List<EditObject>  edit_objects = new List<EditObject> ();
	/// <summary>
	/// Grid width and height; the map is centred on the world origin by shifting half of (size - 1)
	/// on each axis.
	/// </summary>
	public Vector2 level_size = new Vector2 (6f, 6f);

	[SerializeField] private GameObject lbl_save;
	[SerializeField] private GameObject lbl_saving;
	[SerializeField] private GameObject lbl_play;
	[SerializeField] private GameObject lbl_no_hero;
	/// <summary>
	/// Static, so it keeps its value across scene loads; -1 opens the first stored level instead.
	/// </summary>
	static public int edit_level_num = -1;
	[SerializeField] private Vector2 pos_lbl_name;
	[SerializeField] private Vector2 pos_lbl_pack;
	[SerializeField] private Vector2 pos_lbl_help;
	[SerializeField] private Vector2 pos_lbl_size;
	[SerializeField] private Vector2 pos_lbl_min_steps;

	/// <summary>
	/// May be null when no level exists or after a delete; most editing methods then return without
	/// doing anything.
	/// </summary>
	private InfoLevel current_info_level = null;

	private Saver saver;

	private List<InfoLevel> levels = null;

	private bool is_mouse_down = false;
	/// <summary>
	/// Object grabbed by a press in move mode, held until mouse up.
	/// </summary>
	private EditObject move_edit_object = null;

	/// <summary>
	/// Panel's starting height, the origin that SetLevelBtnsPos scrolls from.
	/// </summary>
	private float base_pos_level_btns_panel_y;

	/// <summary>
	/// Seconds left to show the no-hero label instead of the play label.
	/// </summary>
	private float no_hero_delay = 0f;

	/// <summary>
	/// Once a scene change is requested, further button presses are ignored.
	/// </summary>
	private bool is_loading_level = false;

	void Awake() {
		Instance = this;

		base_pos_level_btns_panel_y = level_btns_panel.transform.position.y;
	}

	void Start() {
		saver = Saver.Instance;
		// Fills StorageLevels before any level is selected from it.
		LoadLevels ();

		cursor.gameObject.SetActive (false);

		is_loading_level = false;

		// An out-of-range index is ignored, leaving no level selected.
		if (edit_level_num > -1) {
			if (edit_level_num < StorageLevels.Instance.levels.Count) {
				SetCurrentInfoLevel(StorageLevels.Instance.levels[edit_level_num]);
			}
		} else {
			if (StorageLevels.Instance.levels.Count > 0)
				SetCurrentInfoLevel(StorageLevels.Instance.levels[0]);
		}

		ButtonPressByName ("btn_other");
		// Rebuilds the buttons so their highlight matches the level just chosen.
		UpdateBtnLevels ();
	}

	private void SaveLevels() {
		XmlSaver.Instance.SaveLevels ();
	}

	private void LoadLevels() {
		XmlSaver.Instance.LoadLevels ();
		levels = StorageLevels.Instance.levels;

		UpdateBtnLevels ();

		// Debug readout of how many levels were loaded.
		if (levels != null) 
			txt_test.text = levels.Count.ToString ();
		else
			txt_test.text = "null";
	}

	private void PlayCurrentLevel() {
		if (current_info_level == null)
			return;

		// Finds the current level's list index by reference and hands it to the Level scene
		// through static fields.
		for (int i=0; i < StorageLevels.Instance.levels.Count; ++i) {
			if (current_info_level == StorageLevels.Instance.levels[i]) {
				Level.play_level_num = i;
				Level.play_from_editor = true;
				Application.LoadLevel ("Level");
				// Stops ButtonPressByName from acting while the scene is loading.
				is_loading_level = true;
			}
		}
	}

	private void DeleteCurrentLevel() {
		if (current_info_level == null)
				return;

		for (int i = 0; i < StorageLevels.Instance.levels.Count; ++i) {
			if (StorageLevels.Instance.levels[i] == current_info_level) {
				// Removes the level from memory only; it stays in the saved file until btn_save
				// writes the list again.
				StorageLevels.Instance.levels.RemoveAt(i);
				current_info_level = null;
				RemoveAllEditObjects();
				UpdateBtnLevels();
				return;
			}
		}
	}

	/// <summary>
	/// With a null level, every button is unselected, and the old sprites stay because
	/// CreateLevelByInfo returns before clearing.
	/// </summary>
	public void SetCurrentInfoLevel(InfoLevel level) {
		current_info_level = level;
		
		for (int i=0; i < btns_levels.Count; ++i) {
			if (btns_levels[i].info_level == level)
				btns_levels[i].Select();
			else
				btns_levels[i].Unselect();
		}

		CreateLevelByInfo (current_info_level);
	}

	private void CreateLevelByInfo(InfoLevel info_level) {
		if (info_level == null)
			return;
		
		// Clears the previous level's sprites so the two levels' objects do not mix.
		RemoveAllEditObjects ();

		foreach (InfoObject info_obj in info_level.objects) {
			CreateJustEditObjectByInfoObject(info_obj);
		}
	}

	private void CreateNewLevel() {
		List<InfoLevel> info_levels = StorageLevels.Instance.levels;
		InfoLevel new_info_level = new InfoLevel ();
		// Named from the list size, so with 3 levels the new one is "Level 4"; after deletions a
		// name can repeat.
		new_info_level.level_name = "Level " + (info_levels.Count + 1).ToString();
		info_levels.Add (new_info_level);
		SetCurrentInfoLevel (new_info_level);
		UpdateBtnLevels ();
	}

	/// <summary>
	/// Builds only the sprite for an InfoObject that already belongs to a level; the level's list
	/// is not touched.
	/// </summary>
	private void CreateJustEditObjectByInfoObject(InfoObject info_obj) {
		Vector3 map_pos = new Vector3(info_obj.object_position_x, 
		                              info_obj.object_position_y);

		Vector3 world_pos = GetWorldByMap(map_pos.x, map_pos.y);
		
		GameObject spr = CreateSprite(info_obj.object_name, world_pos.x, world_pos.y, "Objects");
		EditObject new_edit_object = spr.AddComponent<EditObject>();
		new_edit_object.info_object = info_obj;
		
		edit_objects.Add(new_edit_object);
	}

	/// <summary>
	/// Makes a new InfoObject as well as its sprite and adds it to the current level; the cell is
	/// stored truncated to int.
	/// </summary>
	private void CreateEditObjectAndInfoObject(string obj_name, Vector3 map_pos) {
		if (current_info_level == null)
				return;

		Vector3 world_pos = GetWorldByMap (map_pos.x, map_pos.y);

		GameObject spr = CreateSprite(obj_name, world_pos.x, world_pos.y, "Objects"); 
		EditObject new_edit_object = spr.AddComponent<EditObject> ();
		if (new_edit_object != null) {
			InfoObject new_info_object = new InfoObject ();
			new_info_object.object_name = obj_name;
			new_info_object.object_position_x = (int)map_pos.x;
			new_info_object.object_position_y = (int)map_pos.y;
			new_edit_object.info_object = new_info_object;
			
			current_info_level.objects.Add(new_info_object);
			
			edit_objects.Add(new_edit_object);
		}
	}

	private void RemoveEditObjectAndInfoObject(Vector3 map_pos) {
		if (current_info_level == null)
				return;

		// Walks backwards so RemoveAt does not skip entries, and removes every object stacked on
		// the cell, not just the first.
		for (int i = edit_objects.Count - 1; i >= 0; --i) {
			EditObject edit_obj = edit_objects[i];
			InfoObject inf_obj = edit_obj.info_object;
			int px = inf_obj.object_position_x;
			int py = inf_obj.object_position_y;
			if (px == (int)map_pos.x && py == (int)map_pos.y) {
				Destroy(edit_objects[i].gameObject);
				edit_objects.RemoveAt(i);
				current_info_level.objects.Remove(inf_obj);
			}
		}
	}

	/// <summary>
	/// Ignores new presses while an object is already held, so holding the mouse keeps the first
	/// grab.
	/// </summary>
	private void SelectEditObject(Vector3 map_pos) {
		if (move_edit_object != null)
			return;

		EditObject edit_obj = GetEditObjectByPos (map_pos);
		if (edit_obj)
			move_edit_object = edit_obj;
	}

	private void UpdateBtnLevels() {
		for (int i=0; i < btns_levels.Count; ++i) {
			// Unity's overloaded null check skips buttons whose object is already destroyed.
			if (btns_levels[i].gameObject)
				Destroy(btns_levels[i].gameObject);
		}
		btns_levels.Clear ();

		if (btn_level_prefab) {
			List<InfoLevel> info_levels = StorageLevels.Instance.levels;
			for (int i = 0; i < info_levels.Count; ++i) {

				// Offsets use btns_levels.Count rather than i, so a prefab copy without
				// EditLevelButton leaves no gap; the third button sits 1.0 below the panel.
				Vector3 pos = level_btns_panel.transform.position + new Vector3 (0f, -0.5f * btns_levels.Count);
				GameObject obj = Instantiate (btn_level_prefab, pos, Quaternion.identity) as GameObject;
				obj.name = btn_level_prefab.name;
				EditLevelButton btn_level = obj.GetComponent<EditLevelButton>();

				if (btn_level) {
					btn_level.SetInfoLevel(info_levels[i]);

					btn_level.SetButtonListener(this);
					btn_level.transform.parent = level_btns_panel.transform;
					// Set again after parenting, because the earlier world position does not carry
					// over as this local offset.
					btn_level.transform.localPosition = new Vector3 (0f, -0.5f * btns_levels.Count);

					btns_levels.Add(btn_level);
				}
			}
		}

		// Reapplies the highlight to the current level, since the new buttons start unselected.
		for (int i=0; i < btns_levels.Count; ++i) {
			if (btns_levels[i].info_level == current_info_level)
				btns_levels[i].Select();
			else
				btns_levels[i].Unselect();
		}
	}

	public override void ButtonPressByName (string btn_name) {
		// The base class handles the press first, even while a scene change is pending.
		base.ButtonPressByName (btn_name);
		if (is_loading_level)
			return;
		
		// Palette buttons hide all three panels, and the switch below then shows the chosen one.
		if (btn_name == "btn_items" || btn_name == "btn_monsters" || btn_name == "btn_other") {
			items.SetActive (false);
			monsters.SetActive (false);
			others.SetActive (false);
		}
			
		
		switch (btn_name) {
		case "btn_items":
			items.SetActive(true);
			break;
		case "btn_monsters":
			monsters.SetActive(true);
			break;
		case "btn_other":
			others.SetActive(true);
			break;
		case "btn_play":
			Play();
			break;
		case "btn_load":
			LoadLevels();
			break;
		case "btn_save":
			SaveLevels();
			break;
		case "btn_create":
			CreateNewLevel();
			break;
		case "btn_delete":
			DeleteCurrentLevel ();
			break;
		case "btn_move":
			// Also tries to load a texture named "edit_move" for the cursor.
			SetDropObject ("edit_move");
			break;
		case "btn_remove":
			SetDropObject ("edit_remove");
			break;
		case "btn_up":
			// Up moves the current level one place toward index 0.
			BtnLevelsMove(-1);
			break;
		case "btn_down":
			BtnLevelsMove(1);
			break;
		}
	}

	private void Play() {
		bool is_exist_hero = false;
		for (int i = 0; i < edit_objects.Count; ++i) {
			// Sprites are named after their resource in CreateSprite, so this looks for a placed
			// object whose resource name is "Hero".
			if (edit_objects[i].name == "Hero") {
				is_exist_hero = true;
				break;
			}
		}

		if (is_exist_hero == true) {
			PlayCurrentLevel ();
		} else
			no_hero_delay = 1f;

	}

	/// <summary>
	/// Swaps the current level with its neighbour; at index 0 with move -1, new_index is -1 and
	/// nothing swaps, but the buttons are still rebuilt.
	/// </summary>
	private void BtnLevelsMove(int move) {
		int index = - 1;

		List<InfoLevel> info_levels = StorageLevels.Instance.levels;

		for (int i=0; i < info_levels.Count; ++i) {
			if (current_info_level == info_levels[i])
				index = i;
		}
		int new_index = index + move;
		if (index >= 0 && new_index >= 0 && new_index < info_levels.Count) {
			InfoLevel info_level = info_levels[new_index];
			info_levels[new_index] = info_levels[index];
			info_levels[index] = info_level;
		}
		UpdateBtnLevels ();
	}

	/// <summary>
	/// With a 6 by 6 level the offset is 2.5, so world (-2.5, 2.5) maps to cell (0, 0); y is
	/// flipped so row numbers grow downward.
	/// </summary>
	public Vector3 GetMapByWorld(float x, float y) {
		return new Vector3 (
			x + (level_size.x - 1f) / 2f,
			-y + (level_size.y - 1f) / 2f);
	}

	public Vector3 GetMapIntByWorld (float x, float y) {
		Vector3 v = GetMapByWorld (x, y);
		// Rounds to the nearest cell: 2.5 becomes 3, -0.4 becomes 0 and -0.6 becomes -1. No
		// clamping, so points off the grid give cells outside 0 to size-1.
		v.x = Mathf.Floor (v.x + 0.5f);
		v.y = Mathf.Floor (v.y + 0.5f);
		return v;
	}

	/// <summary>
	/// Inverse of GetMapByWorld: cell (0, 0) gives world (-2.5, 2.5) for a 6 by 6 level.
	/// </summary>
	public Vector3 GetWorldByMap(float x, float y) {
		return new Vector3 (
			x - (level_size.x - 1f) / 2f,
			-y + (level_size.y - 1f) / 2f);
	}

	public GameObject CreateSprite(string sprite_name, float x, float y, string sortLayer) {
		return CreateSprite (sprite_name, x, y, sortLayer, new Vector2 (0.5f, 0.5f));
	}

	/// <summary>
	/// The object and its empty SpriteRenderer always exist; when the texture is missing it returns
	/// early, left at the origin with the default sorting layer.
	/// </summary>
	public GameObject CreateSprite(string sprite_name, float x, float y, string sortLayer, Vector2 pivot) {
		GameObject spr = new GameObject ();
		spr.name = sprite_name;
		spr.AddComponent<SpriteRenderer>();
		Texture2D texture = Resources.Load<Texture2D> (sprite_name);
		if (!texture)
			return spr;

		SpriteRenderer spr_rend = spr.GetComponent<SpriteRenderer>();
		spr_rend.sprite = Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), pivot);
		spr_rend.sortingLayerName = sortLayer;
		spr.transform.position = new Vector3 (x, y, 0f);

		return spr;
	}

	void Update() {
		Vector3 cursor_pos = MainCamera.Instance.GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition);
		// Shifts the cursor sprite half a unit right and down from the pointer.
		cursor_pos += new Vector3 (0.5f, -0.5f);
		cursor_pos.z = 0f;
		cursor.transform.position = cursor_pos;

		bool is_save = XmlSaver.Instance.IsSaving ();
		lbl_save.SetActive (!is_save);
		lbl_saving.SetActive (is_save);

		if (no_hero_delay > 0f) {
			no_hero_delay -= Time.deltaTime;
			lbl_play.SetActive (false);
			lbl_no_hero.SetActive (true);
		} else {
			lbl_play.SetActive (true);
			lbl_no_hero.SetActive (false);
		}
	}

	public Vector3 GetMouseMapPos() {
		Vector3 mouse_pos = MainCamera.Instance.GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition);
		Vector3 map_pos = GetMapIntByWorld (mouse_pos.x, mouse_pos.y);
		return map_pos;
	}

	void OnMouseDown() {
		is_mouse_down = true;
		Vector3 map_pos = GetMouseMapPos ();

		// Called every frame by OnMouseOver while the button is held, so dragging places or
		// removes objects across each cell passed.
		if (drop_object!=string.Empty) {
			if (drop_object == "edit_remove") {
				RemoveEditObjectAndInfoObject(map_pos);
			} else if (drop_object == "edit_move") {
				SelectEditObject(map_pos);
			} else {
				EditObject edit_obj = GetEditObjectByPosAndName(map_pos, drop_object);
				// Only the same object name on a cell blocks placing, so different objects can
				// stack on one cell.
				if (edit_obj == null)
					CreateEditObjectAndInfoObject(drop_object, map_pos);
			}
		}
	}

	void OnMouseUp() {
		is_mouse_down = false;
		// Releasing the mouse ends any drag.
		move_edit_object = null;
	}

	void OnMouseOver() {
		if (is_mouse_down)
			OnMouseDown ();

		if (move_edit_object != null) {
			Vector3 mouse_map_pos = GetMouseMapPos();
			EditObject edit_obj = GetEditObjectByPos(mouse_map_pos);
			// The held object moves only into a free cell; its own cell counts as taken, so it
			// stays put until the pointer reaches an empty one.
			if (edit_obj == null) {
				Vector3 world_pos = GetWorldByMap(mouse_map_pos.x, mouse_map_pos.y);
				move_edit_object.transform.position = world_pos;
				move_edit_object.info_object.object_position_x = (int)mouse_map_pos.x;
				move_edit_object.info_object.object_position_y = (int)mouse_map_pos.y;
			}
		}

		// The cursor appears while the pointer is over the grid with a tool chosen, and
		// OnMouseExit hides it.
		if (drop_object != string.Empty)
				cursor.gameObject.SetActive (true);
	}

	void OnMouseExit() {
		cursor.gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns the first match in list order, comparing the truncated cell.
	/// </summary>
	private EditObject GetEditObjectByPos(Vector3 pos) {
		foreach (EditObject edit_obj in edit_objects) {
			if ((int)pos.x == edit_obj.info_object.object_position_x &&
			    (int)pos.y == edit_obj.info_object.object_position_y)
				return edit_obj;
		}
		return null;
	}

	private EditObject GetEditObjectByPosAndName(Vector3 pos, string obj_name) {
		foreach (EditObject edit_obj in edit_objects) {
			if ((int)pos.x == edit_obj.info_object.object_position_x &&
				(int)pos.y == edit_obj.info_object.object_position_y &&
				edit_obj.name == obj_name)
				return edit_obj;
		}
		return null;
	}

	private bool IsExistEditObjectByPos(Vector3 pos) {
		return GetEditObjectByPos(pos) != null;
	}
	
	public void SetDropObject(string drop) {
		drop_object = drop;

		// If no texture has this name, the cursor keeps its previous sprite, but the tool still
		// changes.
		Texture2D texture = Resources.Load<Texture2D> (drop_object);
		if (!texture)
			return;
		
		cursor.sprite = Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
	}

	/// <summary>
	/// Destroys only the sprites; the level's InfoObjects are kept.
	/// </summary>
	public void RemoveAllEditObjects() {
		foreach (EditObject obj in edit_objects) {
			Destroy(obj.gameObject);
		}
		edit_objects.Clear ();
	}

	public void RemoveAllEditObjectsAndInfoObject() {
		if (current_info_level == null)
				return;

		current_info_level.objects.Clear ();
		RemoveAllEditObjects ();
	}

	public void SetLevelBtnsPos(float k) {
		// Estimates list height at 1.05 units per button. With 20 buttons (21 units) and a 10-unit
		// visible area, diff is 11.5, and k = 0.5 raises the panel 5.75 units.
		float panel_size_y = btns_levels.Count * 1.05f;

		float scroll_panel_size_y = base_pos_level_btns_panel_y - levels_panel_bottom.transform.position.y;

		Vector3 pos = level_btns_panel.transform.position;
		// A list that fits the visible area stays pinned at its base height whatever k is.
		if (panel_size_y < scroll_panel_size_y) {
			pos.y = base_pos_level_btns_panel_y;
			level_btns_panel.transform.position = pos;
		}
		else {
			float diff = (panel_size_y - scroll_panel_size_y)+0.5f;
			//0 - top
			pos.y = base_pos_level_btns_panel_y + diff * k;		
			level_btns_panel.transform.position = pos;
		}
	}

	void OnGUI() {
		if (current_info_level == null)
				return;

		GUI.Label (new Rect (pos_lbl_name.x, pos_lbl_name.y, 100, 30), "name:");
		// Immediate-mode fields write each edit straight into the current level, each limited to
		// 40 characters.
		current_info_level.level_name = GUI.TextField (new Rect (pos_lbl_name.x + 40, pos_lbl_name.y, 100, 25), current_info_level.level_name, 40);
		GUI.Label (new Rect (pos_lbl_pack.x, pos_lbl_pack.y, 100, 30), "pack:");
		current_info_level.level_pack = GUI.TextField (new Rect (pos_lbl_pack.x + 40, pos_lbl_pack.y, 50, 25), current_info_level.level_pack, 40);
		GUI.Label (new Rect (pos_lbl_help.x, pos_lbl_help.y, 100, 30), "help:");
		current_info_level.level_help = GUI.TextField (new Rect (pos_lbl_help.x + 40, pos_lbl_help.y, 80, 25), current_info_level.level_help, 40);
		GUI.Label (new Rect (pos_lbl_size.x, pos_lbl_size.y, 100, 30), "size:");
		current_info_level.level_size = GUI.TextField (new Rect (pos_lbl_size.x + 40, pos_lbl_size.y, 30, 25), current_info_level.level_size, 40);
		GUI.Label (new Rect (pos_lbl_min_steps.x, pos_lbl_min_steps.y, 100, 30), "steps:");
		current_info_level.level_min_steps = GUI.TextField (new Rect (pos_lbl_min_steps.x + 40, pos_lbl_min_steps.y, 30, 25), current_info_level.level_min_steps, 40);

		// Keeps the selected button's label in step with the name field as it is typed.
		for (int i=0; i < btns_levels.Count; ++i) {
			if (btns_levels[i].info_level == current_info_level) {
				btns_levels[i].SetText(current_info_level.level_name);
				break;
			}
		}
	}
}
