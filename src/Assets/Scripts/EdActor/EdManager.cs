/*
 * Runs a grid-based level editor in which cell coordinates arrive through MouseDown, MouseOver and
 * MouseUp. The tool picked by button presses decides the action: select and drag, create the named
 * object, or delete. Placed objects live in ed_objects, are re-sorted by world y after each
 * placement or move, and get their z from that order. The layout is stored in and restored from
 * Saver's custom_info_level, and playing saves it before loading the Level scene. The buttons also
 * drive tab switching and camera moves between this editor and the levels manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EdManager : ButtonListener {

	public const string TOOL_ARROW  = "TOOL_ARROW";
	public const string TOOL_DELETE = "TOOL_DELETE";
	public const string TOOL_CREATE = "TOOL_CREATE";
	
	[SerializeField]
	private GameObject levels_manager;

	[SerializeField]
	private GameObject green_select;

	[SerializeField]
	private GameObject pref_ed_object;

	[SerializeField]
	private List<EdInsetButton> insets = new List<EdInsetButton>();

	[SerializeField]
	private GameObject floor;

	/// <summary>
	/// Built from the direct children of floor that carry a Floor component; LevelToWorld can only
	/// place objects on these cells.
	/// </summary>
	private List<Floor> floors = new List<Floor>();

	[SerializeField]
	private UnityEngine.UI.Text txt_log;

	private EdObject selected_ed_object;
	private EdInsetButton inset;
	/// <summary>
	/// Kept in ascending world-y order by SortEdObjects, so each index is also that object's z.
	/// </summary>
	private List<EdObject> ed_objects = new List<EdObject>();

	/// <summary>
	/// tool holds one of the TOOL_ constants; tool_value holds the object name for TOOL_CREATE and
	/// is empty otherwise.
	/// </summary>
	private string tool = string.Empty;
	private string tool_value = string.Empty;
	/// <summary>
	/// True between MouseDown and MouseUp; MouseOver drags only while it is set.
	/// </summary>
	private bool is_mouse_downing = false;
	private float timer = 0.0f;

	/// <summary>
	/// Points to whichever editor ran Awake last.
	/// </summary>
	public static EdManager instance = null;

	private void Awake () {
		instance = this;
	}

	// Use this for initialization
	private void Start () {
		// Floors must exist before LoadLevel, because CreateEdObject positions objects through
		// LevelToWorld.
		this.InitFloors();

		if (insets.Count > 0) {
			// Pressing the first tab sets inset, which ButtonPress needs before any editor button
			// can be activated.
			this.ButtonPress(insets[0].gameObject);
		}
		
		this.SetTool(TOOL_ARROW);
		this.LoadLevel();
	}

	private void InitFloors () {
		floors.Clear();
		for (int i=0; i < floor.transform.childCount; i++) {
			GameObject floor_in_stage = floor.transform.GetChild(i).gameObject;
			Floor ff = floor_in_stage.GetComponent<Floor>();
			if (ff != null) {
				this.floors.Add(ff);
			}
		}
	}

	// Update is called once per frame
	private void Update () {
		this.txt_log.text = tool;
		this.timer += Time.deltaTime;
		
		if (this.selected_ed_object) {
			Vector3 pos = this.green_select.transform.position;
			pos.x = this.selected_ed_object.transform.position.x;
			pos.y = this.selected_ed_object.transform.position.y;
			this.green_select.transform.position = pos;

			// Pulses the highlight between 0.7 and 0.9 scale, one cycle about every 1.57 seconds
			// (2π / 4).
			this.green_select.transform.localScale = Vector3.one * (0.8f + Mathf.Sin(this.timer * 4.0f) * 0.1f);
		}
	}

	/// <summary>
	/// Linear scan returning the first object on the cell, or null when the cell is empty.
	/// </summary>
	public EdObject GetEdObject (int x, int y) {
		for (int i=0; i < ed_objects.Count; i++) {
			EdObject ed_obj = ed_objects[i];
			if (ed_obj.x == x && ed_obj.y == y) {
				return ed_obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches the name as well, so the create tool refuses a second copy of the same object on a
	/// cell but allows different objects to share it.
	/// </summary>
	public bool FindEdObject (int x, int y, string ed_obj_name) {
		for (int i=0; i < ed_objects.Count; i++) {
			EdObject ed_obj = ed_objects[i];
			if (ed_obj.x == x && ed_obj.y == y && ed_obj.name == ed_obj_name) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A cell with no matching Floor maps to the origin; z is zeroed here and set later by
	/// SortEdObjects.
	/// </summary>
	public Vector3 LevelToWorld (int x, int y) {
		for (int i=0; i < floors.Count; i++) {
			if (floors[i].x == x && floors[i].y == y) {
				Vector3 pos = floors[i].transform.position;
				return new Vector3(pos.x, pos.y, 0);
			}
		}
		return Vector3.zero;
	}

	public void MouseDown (int x, int y) {
		this.is_mouse_downing = true;

		EdObject ed_obj = null;
		switch (this.tool) {
			case TOOL_ARROW: {
				ed_obj = this.GetEdObject(x, y);
				if (ed_obj) {
					this.SelectEdObject(ed_obj);
				}
				break;
			}
			case TOOL_CREATE: {
				if (this.tool_value != string.Empty) {
					// Duplicate guard: clicking again on a cell that already holds this object
					// does nothing.
					if (!FindEdObject(x, y, this.tool_value)) {
						CreateEdObject(this.tool_value, x, y);
					}
				}
				break;
			}
			case TOOL_DELETE: {
				ed_obj = this.GetEdObject(x, y);
				if (ed_obj) {
					DeleteEdObject(ed_obj);
				}
				break;
			}
		}
	}

	public void MouseUp (int x, int y) {
		this.is_mouse_downing = false;
	}

	public void MouseOver (int x, int y) {
		EdObject ed_obj = GetEdObject(x, y);
		// Drags the selection at most one cell per step, diagonals included, and only onto an
		// empty cell: selected at (2,3), hovering (3,4) moves it, hovering (4,3) does not.
		if (this.is_mouse_downing && 
			this.tool == TOOL_ARROW && 
			this.selected_ed_object != null && 
			Mathf.Abs(x - selected_ed_object.x) <= 1 &&
			Mathf.Abs(y - selected_ed_object.y) <= 1 &&
			ed_obj == null) {
			this.selected_ed_object.x = x;
			this.selected_ed_object.y = y;
			Vector3 pos = LevelToWorld(x, y);
			this.selected_ed_object.transform.position = pos;
			// The y position changed, so the draw order and z values must be recomputed.
			this.SortEdObjects();
		}
	}

	public void SelectEdObject (EdObject edit_obj) {
		if (edit_obj != null) {
			this.green_select.SetActive(true);
			this.selected_ed_object = edit_obj;
		} else {
			this.green_select.SetActive(false);
			this.selected_ed_object = null;
		}
	}

	public void SetTool (string _tool, string _value = "") {
		this.tool = _tool;
		this.tool_value = _value;

		// No case does anything yet; only the two fields above change.
		switch (this.tool) {
			case TOOL_ARROW: {
				break;
			}
			case TOOL_CREATE: {
				break;
			}
			case TOOL_DELETE: {
				break;
			}
		}
	}

	public override void ButtonPress (GameObject btn) {
		base.ButtonPress(btn);

		string obj_name = btn.name;

		EdButton ed_btn = btn.GetComponent<EdButton>();

		// Any button whose name contains "inset" switches tabs: the matching tab is selected, the
		// previous one has its buttons cleared, and the others are unselected.
		if (obj_name.IndexOf("inset") >= 0) {	

			for (int i = 0; i < insets.Count; i ++) {
				if(insets[i].name == obj_name) {
					insets[i].Select();
					if (inset != null) {
						inset.DeactivateAllButton();
					}
					inset = insets[i];
				} else {
					insets[i].Unselect();
				} 
			}
			
		} 

		if (ed_btn != null) {
			// Relies on inset having been set by an earlier tab press.
			inset.ActivateEdButton(ed_btn);
		}

		string obj_for_tool = "";
		switch (obj_name) {
			case "main_home": {
				break;
			}
			case "main_delete": {
				this.SetTool(TOOL_DELETE);
				break;
			}
			case "main_play": {
				this.PlayLevel();
				break;
			}
			case "main_save": {
				this.SaveLevel();
				break;
			}
			case "main_load": {
				this.LoadLevel();
				break;
			}
			case "btn_exit": {
				StartCoroutine(MoveCamera(transform.position, levels_manager.transform.position));
				break;
			}
			case "btn_edit_level": {
				StartCoroutine(MoveCamera(levels_manager.transform.position, transform.position));
				if (insets.Count > 0) {
					this.ButtonPressByName(insets[0].name);
				}
				break;
			}
			case "Boots": {
				obj_for_tool = obj_name;
				break;
			}
			case "AngryRock": {
				obj_for_tool = obj_name;
				break;
			}
			case "Torchlight": {
				obj_for_tool = obj_name;
				break;
			}
			case "ScrollMeteorit": {
				obj_for_tool = obj_name;
				break;
			}
			case "ScrollPush": {
				obj_for_tool = obj_name;
				break;
			}
			case "Shield": {
				obj_for_tool = obj_name;
				break;
			}
			case "Gold": {
				obj_for_tool = obj_name;
				break;
			}
			case "Hammer": {
				obj_for_tool = obj_name;
				break;
			}
			case "Key": {
				obj_for_tool = obj_name;
				break;
			}
			case "PotionLife": {
				obj_for_tool = obj_name;
				break;
			}
			case "ElixirLife": {
				obj_for_tool = obj_name;
				break;
			}
			case "AngryTree": {
				obj_for_tool = obj_name;
				break;
			}
			case "Bat": {
				obj_for_tool = obj_name;
				break;
			}
			case "Skeleton": {
				obj_for_tool = obj_name;
				break;
			}
			case "Snake": {
				obj_for_tool = obj_name;
				break;
			}
			case "Spider": {
				obj_for_tool = obj_name;
				break;
			}
			case "GooMax": {
				obj_for_tool = obj_name;
				break;
			}
			case "GooMin": {
				obj_for_tool = obj_name;
				break;
			}
			case "Door": {
				obj_for_tool = obj_name;
				break;
			}
			case "wall_1": {
				// This button maps to LevelObject.Other_Wall instead of its own name.
				obj_for_tool = LevelObject.Other_Wall;
				break;
			}
			case "Stings": {
				obj_for_tool = obj_name;
				break;
			}
			case "Web": {
				obj_for_tool = obj_name;
				break;
			}
			case "Sentry": {
				obj_for_tool = obj_name;
				break;
			}
			case "Chest": {
				obj_for_tool = obj_name;
				break;
			}
			case "Hero": {
				obj_for_tool = obj_name;
				break;
			}
			case "Ladder": {
				obj_for_tool = obj_name;
				break;
			}
			case "Trader": {
				obj_for_tool = obj_name;
				break;
			}
			case "SecretWall": {
				obj_for_tool = obj_name;
				break;
			}
			case "Price": {
				obj_for_tool = obj_name;
				break;
			}
		}

		if (obj_for_tool != string.Empty) {
			// Pressing the active object's button again toggles back to the arrow tool and clears
			// the tab's buttons.
			if (obj_for_tool != this.tool_value) {
				this.SetTool(TOOL_CREATE, obj_for_tool);
			} else {
				this.SetTool(TOOL_ARROW);
				inset.DeactivateAllButton();
			}
		}
	}

	private EdObject CreateEdObject (string obj_name, int x, int y) {
		// Created at the origin and moved to its cell afterwards; the new object also becomes the
		// selection.
		GameObject ed_obj = Instantiate(this.pref_ed_object, Vector3.zero, Quaternion.identity) as GameObject;
		EdObject res = null;
		if (ed_obj) {
			res = ed_obj.GetComponent<EdObject>();
		}
		if (res) {
			res.Set(obj_name, x, y);
			res.transform.position = LevelToWorld (x, y);
			this.ed_objects.Add(res);
			this.SelectEdObject(res);

			this.SortEdObjects();

			return res;
		}
		return res;
	}

	private void DeleteEdObject (EdObject ed_obj) {
		// Clears the selection first so Update stops following an object that is about to be
		// destroyed.
		if (ed_obj == this.selected_ed_object) {
			this.SelectEdObject(null);
		}
		this.ed_objects.Remove(ed_obj);
		Destroy(ed_obj.gameObject);
	}

	/// <summary>
	/// Moves the camera over 0.3 seconds with an exponential ease-out while keeping the camera's
	/// own z.
	/// </summary>
	private IEnumerator MoveCamera (Vector3 start, Vector3 finish) {
		float timer = 0.0f;
		float time = 0.3f;
		while (true) { 
			timer += Time.deltaTime;
			float t = timer / time;

			// The clamp makes the last frame land exactly on finish before the loop exits.
			if (t>1) t = 1;
			float easing = Easing.EaseOutExpo(t, 0, 1, 1);

			Vector3 pos = start + (finish - start) * easing;
			pos.z = MainCamera.Instance.transform.position.z;
			MainCamera.Instance.transform.position = pos;

			yield return null; 
			if (t >= 1) break;
		}
	}

	public void PlayLevel () {
		// Saves first so the Level scene, flagged to play the custom level, reads the current
		// layout.
		this.SaveLevel();
		Level.play_custom_level = true;
		
		SceneManager.Instance.LoadScene("Level");
	}

	public void SaveLevel () {
		InfoLevel infoLevel = Saver.Instance.vars.custom_info_level;
		// Replaces the stored list with the current objects in their sorted order.
		infoLevel.objects.Clear();

		for (int i = 0; i < this.ed_objects.Count; i ++) {
			InfoObject obj = new InfoObject(
				this.ed_objects[i].name,
				this.ed_objects[i].x,
				this.ed_objects[i].y		
			);
			infoLevel.objects.Add(obj);
		}

		Saver.Instance.Save();
	}

	public void LoadLevel () {
		InfoLevel infoLevel = Saver.Instance.vars.custom_info_level;
		// Always removes index 0, because DeleteEdObject takes the object out of the list.
		while (this.ed_objects.Count > 0) {
			this.DeleteEdObject(this.ed_objects[0]);
		}

		for (int i = 0; i < infoLevel.objects.Count; i ++) {
			InfoObject infoObject = infoLevel.objects[i];
			// Each created object is selected in turn, so the last one loaded ends up selected.
			this.CreateEdObject(infoObject.object_name, infoObject.object_position_x, infoObject.object_position_y);
		}
	}

	/// <summary>
	/// Selection sort ascending by world y, then z = index; objects at y 2.0, -1.0 and 0.5 end up
	/// with z 2, 0 and 1.
	/// </summary>
	public void SortEdObjects () {
		int mini = 0;
		for (int i = 0; i < ed_objects.Count-1; i ++) {
			mini = i;
			for (int j = i + 1; j < ed_objects.Count; j ++) {
				if (ed_objects[j].transform.position.y < ed_objects[mini].transform.position.y) {
					mini = j;
				}
			}
			if (mini != i) {
				EdObject temp = ed_objects[i];
				ed_objects[i] = ed_objects[mini];
				ed_objects[mini] = temp;
			}
		}
		for (int i = 0; i < ed_objects.Count; i ++) {
			Vector3 pos = ed_objects[i].transform.position;
			pos.z = i;
			ed_objects[i].transform.position = pos;
		}
	}

}
