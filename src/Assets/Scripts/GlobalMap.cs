/*
 * Runs the level-select map: it reads room positions from placeholder children, builds one
 * LevelRoom per level from saved star counts, and plays the sequence after a level is finished.
 * Static fields outlive the scene instance; level_completed_num, need_show_logo,
 * need_show_dialog_quest_completed_id and tut_id_for_show are read here and reset once handled.
 * When a level was just completed, CreateLevelRooms schedules ShowLevelCompeted, which chains
 * through Invoke to ShowUnlockCurrentLevel and then UnlockLevelCompleted, where
 * level_completed_num returns to -1. Update drives the daily reward and tutorial timers, the
 * treasury marker arrows, the collection button effect and, in test mode, debug keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalMap : ButtonListener {
	public static GlobalMap Instance;
	[SerializeField] GameObject levels;
	[SerializeField] GameObject positions;
	[SerializeField] GameObject pref_level_room;
	[SerializeField] GameObject pref_logo;

	[SerializeField] ScrollManager scroll_manager;
	[SerializeField] List<MovingPanel> moving_panels = new List<MovingPanel> ();
	[SerializeField] List<AreaLock> area_locks = new List<AreaLock> ();
	/// <summary>
	/// Static, so the daily reward check runs at most once per application session.
	/// </summary>
	public static bool is_showed_daily_reward = false;
	public static bool need_show_logo = true;

	[SerializeField] GameObject treasury_arrow_up;
	[SerializeField] GameObject treasury_arrow_down;
	[SerializeField] GameObject treasury_attanthion;

	[SerializeField] GameObject scroll_content;
	[SerializeField] GameObject scroll_underground;
	[SerializeField] GameObject to_be_continued;

	[SerializeField] GameObject btn_chits;
	[SerializeField] FxPopup fx_popup_btn_collection;

	void Awake () {
		Instance = this;
	}
	
	void Start () {
		XmlSaver.Instance.LoadLevels ();
		// Each child's localPosition is read as the position of room i, and the child is then
		// destroyed so it serves only as a marker; Destroy is deferred to the end of the frame, so
		// GetChild(i) still indexes correctly inside the loop.
		poses.Clear ();
		if (poses.Count <= 0) {
			for (int i=0; i<positions.transform.childCount; i++) {
				GameObject obj_src = positions.transform.GetChild(i).gameObject;
				poses.Add (obj_src.transform.localPosition);
				Destroy(obj_src);
			}
		}
        
        if (!GlobalGame.is_test) {
            btn_chits.SetActive(false);
        }
		
		Init ();
	}
	/// <summary>
	/// Pack locks and panels are set up before the rooms are rebuilt, and the treasury marker is
	/// placed after rebuilding because it reads positions from rooms.
	/// </summary>
	public void Init() {
		Variables vars = Saver.Instance.vars;

		InitPackLocks ();

		// On the first entry the logo is spawned and the panels stay hidden; otherwise the panels
		// are hidden instantly and then animated in, so they always start from the hidden state.
		if (need_show_logo) {
			Instantiate(pref_logo, new Vector3(0, 0, -70), Quaternion.identity);
			need_show_logo = false;
			FastHideMovingPanels();
		} else {
			FastHideMovingPanels();
			ShowMovingPanels();
		}

		// The continuation banner shows only when every entry in levels_stars is above 0; an empty
		// list also counts as all open.
		bool is_last_level_open = true;
		for (int i=0; i<vars.levels_stars.Count; i++) {
			if (vars.levels_stars[i] <= 0) {
				is_last_level_open = false;
				break;
			}
		}
		if (is_last_level_open) {
			to_be_continued.SetActive(true);
		} else {
			to_be_continued.SetActive(false);
		}
		ClearLevelRooms ();
		CreateLevelRooms ();
        if (GlobalGame.open_treasury_on_global_map) {
            if (vars.treasury_levels_completed >= Info.treasury_need_levels) {
                OpenTreasuryLevel();
            }
        }
		if (need_show_dialog_quest_completed_id != string.Empty) {
			QuestCompleted (need_show_dialog_quest_completed_id);
			need_show_dialog_quest_completed_id = string.Empty;
		}
	}
	
	public static string need_show_dialog_quest_completed_id = string.Empty;
	public void QuestCompleted(string id) {
		// An empty id means no pending quest, so no dialog is shown.
		if (id == string.Empty) {
			return;
		}
		DialogQuestCompleted dlg_qc = DialogManager.Instance.ShowDialog<DialogQuestCompleted>("DialogQuestCompleted", true);
		if (dlg_qc) {
			dlg_qc.Set(id);
		}
	}

	/// <summary>
	/// Delay in seconds between is_can_show_daily_reward becoming true and the reward check.
	/// </summary>
	float show_daily_reward_time = 1f;
	float show_daily_reward_timer = 0;
	[HideInInspector] public bool is_can_show_daily_reward = false;
	/// <summary>
	/// If showing_daily_bonus is off, it is only switched on without marking the reward as shown,
	/// so a later trigger can show it. On a consecutive day the combo grows and wraps from 5 back
	/// to 0, so it stays within 0 to 4; a gap of days resets it to 0; the same day shows nothing.
	/// </summary>
	void ShowDailyReward() {
		Variables vars = Saver.Instance.vars;
		if ((!is_showed_daily_reward) && (vars.showing_daily_bonus)) {
			is_showed_daily_reward = true;
			int day = Variables.GetCurrentDay();
			int last_day = vars.reward_last_day;
			if (day != last_day) {
				if (day == last_day+1) {
					vars.reward_days_combo++;
					if (vars.reward_days_combo > 4) {
						vars.reward_days_combo = 0;
					}
					vars.reward_last_day = day;
					DialogManager.Instance.ShowDialog("DialogDailyReward", true);
				} else {
					vars.reward_days_combo = 0;
					vars.reward_last_day = day;
					DialogManager.Instance.ShowDialog("DialogDailyReward", true);
				}
			}
		} else {
			vars.showing_daily_bonus = true;
		}
	}

	bool have_matched_collection = false;
	float tut_timer = 0;
	void Update () {
		txt_log.text = log;
        Debug.Log(Saver.Instance.vars.ids_for_level_up.Count);
		if (GlobalGame.is_test) {
			Variables vars = Saver.Instance.vars;

			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				vars.ChangeEnergy(1);
			}
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				vars.ChangeEnergy(-1);
			}
			if (Input.GetKeyDown(KeyCode.UpArrow)) {
				vars.ChangeBagItem("bag_item_food_3", 1);
				if (DialogHero.Instance) {
					DialogHero.Instance.InitSlots();
				}
			}
			if (Input.GetKeyDown(KeyCode.DownArrow)) {
				vars.ChangeBagItem("bag_item_food_2", 1);
			}
			if (Input.GetKeyDown(KeyCode.L)) {
				txt_log.gameObject.SetActive(!txt_log.gameObject.activeSelf);
			}
			if (Input.GetKeyDown(KeyCode.U)) {
				vars.have_inventory = true;
				vars.have_shop = true;
				vars.have_quests = true;
				vars.have_jewels = true;
				vars.have_treasury = true;
				vars.have_bonus_extra_coin = true;
				vars.have_bonus_extra_scroll_fire = true;
				vars.have_bonus_extra_key = true;
				vars.have_bonus_extra_steps = true;
				vars.have_bonus_extra_life = true;
				ShowMovingPanels();
			} else if (Input.GetKeyDown(KeyCode.Tab)) {
				DialogManager.Instance.ShowDialog("DialogDailyReward", true);
			}
			
			// Index of the first level with zero stars, or -1 when all have stars.
			int free_level = -1;
			for (int i=0; i<vars.levels_stars.Count; i++) {
				if (vars.levels_stars[i] == 0) {
					free_level = i;
					break;
				}
			}
			if (Input.GetKeyDown(KeyCode.Alpha1) || 
			    Input.GetKeyDown(KeyCode.Alpha2) ||
			    Input.GetKeyDown(KeyCode.Alpha3)) {
				if (free_level >= 0) {
					int star_num = 0;
					if (Input.GetKeyDown(KeyCode.Alpha1)) {star_num = 1;}
					if (Input.GetKeyDown(KeyCode.Alpha2)) {star_num = 2;}
					if (Input.GetKeyDown(KeyCode.Alpha3)) {star_num = 3;}
					vars.levels_stars[free_level] = star_num;
					// Experience is rebuilt from the total stars; for example, with 10 exp per
					// star, max_exp 100 and 25 stars, exp becomes 250, exp_level 3 and the
					// remainder 50.
					vars.exp = vars.GetStarsCount() * Info.exp_at_one_star_after_compelet_level;
					vars.exp_level = vars.exp / vars.max_exp + 1;
					vars.exp = vars.exp % vars.max_exp;
					ClearLevelRooms();
					CreateLevelRooms();
					InitPackLocks();
				}
			} else if (Input.GetKeyDown(KeyCode.Alpha0)) {
				// Clears the stars of the level just before the first unstarred one, so repeated
				// presses step progress backwards.
				if ((free_level >= 1) && ((free_level-1) < vars.levels_stars.Count)) {
					vars.levels_stars[free_level-1] = 0;
					vars.exp = vars.GetStarsCount() * Info.exp_at_one_star_after_compelet_level;
					vars.exp_level = vars.exp / vars.max_exp + 1;
					vars.exp = vars.exp % vars.max_exp;
					ClearLevelRooms();
					CreateLevelRooms();
					InitPackLocks();
				}
			}
		}

		if (is_can_show_daily_reward) {
			show_daily_reward_timer += Time.deltaTime;
			if (show_daily_reward_timer > show_daily_reward_time) {
				ShowDailyReward();
				show_daily_reward_time = 0;
				is_can_show_daily_reward = false;
			}
		}

		UpdateTreasury();
		// The tutorial help opens one second after an id is queued.
		if (tut_id_for_show != string.Empty) {
			tut_timer += Time.deltaTime;
			if (tut_timer > 1.0f) {
				ShowDialogTutotialHelp();
				tut_id_for_show = string.Empty;
				tut_timer = 0;
			}
		}

		//collections
		bool is_matched = false;
		// prices_ids and prices_counts are parallel lists; a collection matches when the bag holds
		// at least each price count, and one match is enough.
		foreach (InfoCollection collection in Saver.Instance.vars.collections) {
			bool is_collection_matched = true;
			for (int j=0; j<collection.prices_ids.Count; j++) {
				int item_count = Saver.Instance.vars.GetBagItemCount (collection.prices_ids[j]);
				int price = collection.prices_counts[j];
				if (item_count < price) {
					is_collection_matched = false;
					break;
				}
			}
			if (is_collection_matched) {
				is_matched = true;
				break;
			}
		}
		// Play and Stop are called only when the state changes, not every frame.
		if (have_matched_collection != is_matched) {
			have_matched_collection = is_matched;
			if (have_matched_collection) {
				fx_popup_btn_collection.Play();
			} else {
				fx_popup_btn_collection.Stop();
			}
		}
	}

	/// <summary>
	/// Unlock flags are only ever set here, never cleared. c counts every panel, including those
	/// not shown, so each delay follows the list position, for example 0.3 s for the fourth panel.
	/// </summary>
	public void ShowMovingPanels() {
		Variables vars = Saver.Instance.vars;
		if (vars.exp_level >= 2) {
			vars.have_inventory = true;
		} if (vars.exp_level >= 3) {
			vars.have_shop = true;
		} if (vars.exp_level >= 4) {
			vars.have_quests = true;
		}
		int c = 0;
		for (int i=0; i<moving_panels.Count; i++) {
			switch (moving_panels[i].name) {
			case "btn_hero":
				if (vars.have_inventory) {
					moving_panels[i].Show(c*0.1f);
				}
				break;
			case "btn_shop":
				if (vars.have_shop) {
					moving_panels[i].Show(c*0.1f);
				}
				break;
			case "btn_quests":
				if (vars.have_quests) {
					moving_panels[i].Show(c*0.1f);
				}
				break;
			default:
				moving_panels[i].Show(c*0.1f);
				break;
			}
			c ++;
		}
	}

	public void FastHideMovingPanels() {
		foreach (MovingPanel mp in moving_panels) {
			mp.FastHide();
		}
	}

	void ShowDialogTutotialHelp() {
		DialogBase dlg = DialogManager.Instance.ShowDialog("DialogTutorialHelp", false);
		DialogTutorialHelp dlg_help = null;
		if (dlg) {
			dlg_help = dlg.GetComponent<DialogTutorialHelp>();
		} if (dlg_help) {
			dlg_help.Set(tut_id_for_show);
		}
	}

	public static string tut_id_for_show = string.Empty;
	/// <summary>
	/// Candidates start at level index 10 and stop at the first level without stars, and only
	/// levels with an empty level_help qualify. One is picked at random, and the marker is set 5
	/// units lower in z than that room. If there are no candidates, the marker and
	/// treasury_level_num are left as they were.
	/// </summary>
	public void OpenTreasuryLevel () {
		Variables vars = Saver.Instance.vars;
		List<int> levels_allows_for_treasury = new List<int> ();
		List<InfoLevel> levels_info = StorageLevels.Instance.levels;
		for (int i=10; i<vars.levels_stars.Count && i<levels_info.Count; i++) {
			if (vars.levels_stars[i] <= 0) {
				break;
			}
			if (levels_info[i].level_help == string.Empty) {
				levels_allows_for_treasury.Add(i);
			}
		}
		int level_num = -1;
		if (levels_allows_for_treasury.Count > 0) {
			level_num = levels_allows_for_treasury[UnityEngine.Random.Range(0, levels_allows_for_treasury.Count)];
		}
		if ((level_num >= 0) && (level_num < rooms.Count)) {
			Vector3 pos = rooms [level_num].transform.position;
			pos.z -= 5.0f;
			treasury_attanthion.transform.position = pos;
			treasury_attanthion.SetActive(true);
			vars.treasury_level_num = level_num;
		}
	}

	/// <summary>
	/// Compares the marker with the camera in world y using a 400-unit band: above the band shows
	/// the up arrow, below it the down arrow, and inside it neither; at exactly ±400 the arrows
	/// keep their previous state.
	/// </summary>
	void UpdateTreasury() {
		if (treasury_attanthion.activeSelf) {
			int border = 400;
			float offset_y = treasury_attanthion.transform.position.y - MainCamera.Instance.transform.position.y;
			if (offset_y < -border) {
				treasury_arrow_up.SetActive(false);
				treasury_arrow_down.SetActive(true);
			} else if (offset_y > border) {
				treasury_arrow_up.SetActive(true);
				treasury_arrow_down.SetActive(false);
			} else if (Mathf.Abs(offset_y) < border) {
				treasury_arrow_up.SetActive(false);
				treasury_arrow_down.SetActive(false);
			}
		}
	}

	public bool CheckUnlockPack(int pack) {
		int exp_level = Saver.Instance.vars.GetExpLevel();
		if (exp_level >= Info.GetNeedExpLevelForPack(pack)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Indexed by level number, which GetLevelRoomYByNum and the completion sequence rely on.
	/// </summary>
	List<LevelRoom> rooms = new List<LevelRoom>();
	public void ClearLevelRooms() {
		for (int i=0; i<rooms.Count; i++) {
			Destroy(rooms[i].gameObject);
		}
		rooms.Clear();
	}
	int current_uncompleted_level_num;
	/// <summary>
	/// Rooms are built only when the list is empty, so ClearLevelRooms must come first to rebuild
	/// them; the scroll positioning below runs either way.
	/// </summary>
	public void CreateLevelRooms() {
		Variables vars = Saver.Instance.vars;
		current_uncompleted_level_num = 0;
		if (rooms.Count <= 0) {
			int all_levels_count = StorageLevels.Instance.levels.Count;
			// The current level is the first one with zero stars whose predecessor has stars;
			// stars [3,2,0,0] give 2. It stays 0 when level 0 is unplayed or every level has
			// stars.
			for (int i=0; i<vars.levels_stars.Count; i++) {
				if ((vars.levels_stars[i] == 0) && ((i-1) >= 0) && (vars.levels_stars[i-1] > 0)) {
					current_uncompleted_level_num = i;
					break;
				}
			}
			// A completion more than one level behind the current one, for example completing 1
			// while 6 is current, is dropped so no unlock animation plays.
			if ((level_completed_num != -1) && (level_completed_num < (current_uncompleted_level_num-1))) {
				level_completed_num = -1;
			}
			for (int i=0; i<poses.Count && i<all_levels_count; i++) {
				GameObject go = Instantiate(pref_level_room, levels.transform.position + poses[i], Quaternion.identity) as GameObject;
				if (go == null) {continue;}
				go.transform.SetParent(levels.transform);
				LevelRoom lr = go.GetComponent<LevelRoom>();
				ScrollElement se = lr.GetComponent<ScrollElement>();
				if (se) {
					se.scroll_manager = scroll_manager;
				}
				lr.SetLevelNum(i);
				int pack = int.Parse(StorageLevels.Instance.levels[i].level_pack);
				int stars = 0;
				if (i < vars.levels_stars.Count) {
					stars = vars.levels_stars[i];
				}
				// In unlock test mode every room is shown as completed with its saved stars, even
				// zero.
				if (!vars.test_is_unlock_levels) {
					if (stars > 0) {
						// The just-completed room shows its stars without the effect and stays
						// unclickable until UnlockLevelCompleted.
						if (i == level_completed_num) {
							lr.SetCompleted(stars, false);
							lr.is_clickable = false;
						} else {
							lr.SetCompleted(stars);
						}
					} else if (!Level.IsCanPlayLevelAtExpLevel(i)) {
						lr.SetLocked();
					} else if (i == current_uncompleted_level_num) {
						// While a completion animation is pending the next room stays locked;
						// ShowUnlockCurrentLevel opens it with an effect.
						if (level_completed_num == -1) {
							lr.SetCurrent();
						} else {
							lr.SetLocked();
						}
						current_uncompleted_level_num = i;
					} else {
						lr.SetLocked();
					}
				} else {
					lr.SetCompleted(stars);
				}
				rooms.Add(lr);
			}
		}
		int uncompleted_level_num = level_completed_num;
		if (uncompleted_level_num == -1) {
			uncompleted_level_num = current_uncompleted_level_num;
		}
		float y = GetLevelRoomYByNum(level_completed_num + 1) + 70;
		if (y > -50) {
			y = -50;
		}
		// Scrolls to the just-completed room, or otherwise to the current one; an index out of
		// range yields y 0 plus the 70 offset.
		scroll_manager.SetContentPos(GetLevelRoomYByNum(uncompleted_level_num) + 70);
		if ((level_completed_num >= 0) && (level_completed_num < rooms.Count)) {
			Invoke("ShowLevelCompeted", 0.5f);
		}
	}
	public static int level_completed_num = -1;

	/// <summary>
	/// Indexes without a check of its own; the bounds check in CreateLevelRooms guards the only
	/// scheduling of this call. The target scroll y is capped at -50.
	/// </summary>
	void ShowLevelCompeted() {
		LevelRoom room = rooms[level_completed_num];
		room.SetStarsWithEffect(Saver.Instance.vars.levels_stars[level_completed_num]);
		Invoke("ShowUnlockCurrentLevel", 1.5f);
		if ((level_completed_num + 1) < rooms.Count) {
			float y = GetLevelRoomYByNum(level_completed_num + 1) + 70;
			if (y > -50) {
				y = -50;
			}
			scroll_manager.MoveTo(y);
		}
	}


	/// <summary>
	/// Runs 1.5 s after ShowLevelCompeted; the room becomes clickable 1 s later, and the start
	/// dialog, if enabled, opens 2 s later.
	/// </summary>
	void ShowUnlockCurrentLevel() {
		if ((level_completed_num + 1) >= rooms.Count) {
			return;
		} if ((level_completed_num + 1) >= Saver.Instance.vars.levels_stars.Count) {
			return;
		}
		LevelRoom room = rooms[level_completed_num + 1];
		room.SetUnlockedCurrentLevel();
		SoundManager.Instance.PlaySound("Door");
		SoundManager.Instance.PlaySound("Beads");
		Invoke("UnlockLevelCompleted", 1.0f);
        if (GlobalGame.show_dialog_start_level_in_global_map) {
            Invoke("ShowDialogStartLevel", 2.0f);
        }
	}

	/// <summary>
	/// Resetting to -1 stops later rebuilds from replaying the completion animation.
	/// </summary>
	void UnlockLevelCompleted() {
		if ((level_completed_num >= 0) && (level_completed_num < rooms.Count)) {
			LevelRoom room = rooms[level_completed_num];
			if (room) {
				room.is_clickable = true;
			}
			level_completed_num = -1;
		}
	}

	/// <summary>
	/// Uses the current level found by the last CreateLevelRooms call.
	/// </summary>
	void ShowDialogStartLevel() {
		Variables vars = Saver.Instance.vars;
		DialogStartLevel dlg_start_level = DialogManager.Instance.ShowDialog<DialogStartLevel>("DialogStartLevelOnGlobalMap", true);
		int level_num = current_uncompleted_level_num;
		if (dlg_start_level && (level_num >= 0) && (level_num < vars.levels_stars.Count)) {
			dlg_start_level.Set(level_num);
		}
	}
	/// <summary>
	/// Returns the negated local y, so a room at local y 300 gives -300; an index out of range
	/// gives 0.
	/// </summary>
	float GetLevelRoomYByNum(int level_num) {
		if ((level_num >= 0) && (level_num < rooms.Count)) {
			LevelRoom room = rooms[level_num];
			return -room.transform.localPosition.y;
		} else {
			return 0;
		}
    }

	public static bool is_showed_first_level = false;
	public static float music_place_time = 0.0f;

	public void InitPackLocks() {
		foreach (AreaLock lock1 in area_locks) {
			lock1.Init();
		}
	}

	/// <summary>
	/// Static, so the positions outlive the scene and are refilled in Start.
	/// </summary>
	static List<Vector3> poses = new List<Vector3>();

	/// <summary>
	/// Dispatches on the button object's name; names not listed do nothing beyond the base
	/// handling.
	/// </summary>
	public override void ButtonPressByName (string btn_name)
	{
		base.ButtonPressByName (btn_name);
		switch (btn_name) {
		case "btn_back":
			DialogLoading.ShowScreen ("ScreenMainMenu");
			break;
		case "btn_dlg_hero":
			DialogManager.Instance.ShowDialog("DialogHero", true);
			break;
		case "btn_shop":
			DialogManager.Instance.ShowDialog("DialogShop", true);
			break;
		case "btn_chits":
			DialogManager.Instance.ShowDialog("DialogChits", true);
			break;
		case "btn_quests":
			DialogManager.Instance.ShowDialog("DialogQuests", true);
			break;
		case "btn_options":
			DialogManager.Instance.ShowDialog("DialogOptions", true);
			break;
		case "btn_collections":
			DialogManager.Instance.ShowDialog("DialogCollections", true);
			break;
		}
	}

	/// <summary>
	/// Copied into txt_log every frame in Update; the L key toggles it in test mode.
	/// </summary>
	public string log;
	public tk2dTextMesh txt_log;
}
