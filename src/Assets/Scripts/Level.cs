/*
 * Runs one play session of a grid level. Start loads the stored levels, collects the Floor tiles
 * under the floor object and calls Create. Create picks a layout (custom, stored, treasury or
 * randomly generated), spawns LevelObject instances through CreateLevelObject, and sets step
 * counts, dialogs and treasury flags. Play or Return then enables input and runs Step, which
 * re-sorts objects by depth, advances the HUD and calls Step on every tracked object. Winning and
 * losing each go through a Start method that freezes play and a method invoked after a delay.
 * Static fields carry the level to load, bonuses and treasury mode across scene reloads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : ButtonListener
{
	/// <summary>
	/// Assigned in Awake, so each newly loaded scene's level replaces the previous one as the
	/// shared access point.
	/// </summary>
	public static Level Instance;

	public List<GameObject> prefabs;
	[SerializeField] GameObject btn_back_to_editor;	
	[SerializeField] GameObject dungeon_temp;	
	[SerializeField] GameObject floor;
	[SerializeField] tk2dSprite field;	
	[SerializeField] tk2dSprite walls;	
	[SerializeField] GameObject treasury_panel;	
	[SerializeField] ExpPanel exp_panel;	
	[SerializeField] tk2dSprite darkness;	
	/// <summary>
	/// Holds every object spawned through CreateLevelObject. Queries, depth sorting, Step and the
	/// grid mirror/rotate methods all walk this list. DeleteLevelObject only removes an entry from
	/// it and leaves the GameObject alive.
	/// </summary>
	List<LevelObject> level_objects = new List<LevelObject>();
	/// <summary>
	/// Floor tiles found under floor by InitFloors. They are the only source of world positions for
	/// grid cells, so nothing can be placed before InitFloors has run.
	/// </summary>
	List<Floor> floors = new List<Floor>();
	
	/// <summary>
	/// -1 marks a randomly generated level with no stored entry. GameWin, QuitToLevels and Create
	/// all branch on that value.
	/// </summary>
	[HideInInspector] public int current_level_num = -1;
	/// <summary>
	/// Grid size used as the bounds for pathfinding, free-cell search, the mirror/rotate methods
	/// and world/grid conversion.
	/// </summary>
	[HideInInspector] public int width = 6;
	[HideInInspector] public int height = 6;

	public bool is_test = false;
	[HideInInspector] public InfoLevel current_info_level = null;	
	InfoLevel last_level_state = new InfoLevel();
	[HideInInspector] public GameObject need_hover = null;
	List<string> last_items = new List<string>();

	/// <summary>
	/// Reset to 0 by Create and raised by Update to 1 over about one second of frame time.
	/// </summary>
	[HideInInspector] public float lighting_factor = 0;

	/// <summary>
	/// These statics survive scene reloads. Restart and PlayNextLevel write play_level_num before
	/// reloading the scene, and Create reads it through Start.
	/// </summary>
	public static string LevelForPlay = "Ladder";
	public static int play_level_num = -1;
	public static bool play_from_editor = false;
	public static bool is_treasury_level = false;
	[HideInInspector] public bool is_path_to_treasury_level = false;

	/// <summary>
	/// Pending bonuses that AddBonuses hands to the use-bonus dialog; the list is cleared once the
	/// dialog component receives it.
	/// </summary>
	public static List<string> bonuses = new List<string>();
	public static float music_place_time = 0;
	[HideInInspector] public string game_over_reason = "";

	public static bool play_custom_level = false;

	public static int n = 0;

	GenerationLevel generator = new GenerationLevel();
	RandGenMap rand_gen_map = new RandGenMap();

	/// <summary>
	/// Together with is_game_win and is_playing, this flag decides IsPause, which blocks input and
	/// button handling.
	/// </summary>
	bool is_game_over = false;
	bool is_game_win = false;
	bool is_playing = false;

	int last_life = 0;
	int last_shield = 0;
	bool last_is_poisined = false;

	int gold = 0;

	/// <summary>
	/// Set to 0.25 by Play. Update counts it down only while no dialog is open and calls
	/// ShowAllObjects once, when it first drops below zero.
	/// </summary>
	float show_all_objects_delay = 0;

	bool is_use_bonus = false;
	
	bool is_showed_wiki_object = false;
	
	GameObject darkness_target = null;

	string wiki_object = "";
	/// <summary>
	/// Counted down once per loaded scene, since nothing in Create resets it. When it drops below
	/// zero the hint messages are shown a single time.
	/// </summary>
	float message_delay = 1;

    #region gi
    
    static Dictionary<string, int> gi = null;
    
    #endregion

	/// <summary>
	/// Awake runs before any Start, so other components can already use Instance during their own
	/// Start.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The order matters. Create reads StorageLevels, which LoadLevels fills, and CreateLevelObject
	/// asks the floors for world positions, which InitFloors collects.
	/// </summary>
	void Start ()
	{
		XmlSaver.Instance.LoadLevels();
					
		InitFloors();
		Create(play_level_num);
	}

	/// <summary>
	/// Places a sharp_star_2 effect on every ladder object, on the effects layer.
	/// </summary>
	void InitPathToTreasuryLevel()
	{
		foreach (LevelObject lo in level_objects) {
			if (lo.name == LevelObject.Other_Ladder) {
				Vector3 p = lo.transform.position;
				p.z = Layers.Level_Effects;
				CreateGameObject("sharp_star_2", p);
			}
		}
	}
	
	/// <summary>
	/// Any pack other than "2", "3" or "4" keeps whatever field and wall sprites the scene already
	/// has.
	/// </summary>
	void SetFieldAndWalls(string level_pack)
	{
		if (level_pack == "2"){
			field.SetSprite("field_2");
			walls.SetSprite("walls_2");
		} else if (level_pack == "3"){
			field.SetSprite("field_3");
			walls.SetSprite("walls_3");
		} else if (level_pack == "4"){
			field.SetSprite("field_4");
			walls.SetSprite("walls_4");
		}
	}
	
	/// <summary>
	/// Until the tutorial jewel flag is set, a jewel is always attempted. After that, the method
	/// goes on only when Random.value * 100 is below jewels_put_down_chance; a chance of 30 places
	/// a jewel in about 30% of levels.
	/// </summary>
	void PutDownJewel()
	{
		if (Saver.Instance.vars.created_tutor_jewel && Random.value * 100 >= Info.jewels_put_down_chance) {
			return;
		} 
		
		// x_free and y_free are parallel lists, so one random index picks both coordinates of the
		// same empty cell. A cell counts as empty when it holds no tracked object.
		List<int> x_free = new List<int>();
		List<int> y_free = new List<int>();
		for (int i = 0; i < width; i++)	{
			for (int j = 0; j < height; j++) {
				List<LevelObject> level_objects = GetLevelObjects(i, j);
				if (level_objects.Count <= 0) {
					x_free.Add(i);
					y_free.Add(j);
				} 
			}			
		}
		
		if (x_free.Count > 0) {
			int rand_index = Random.Range(0, x_free.Count);
			int x = x_free[rand_index];
			int y = y_free[rand_index];
			LevelObject lo = CreateLevelObject("Jewel", x, y);
			Jewel jewel = null;
			if (lo != null) {
				jewel = lo.gameObject.GetComponent<Jewel>();
			} 				
			// The first jewel, placed before the tutorial flag is set, is forced to the jewel_1
			// look.
			if (jewel != null && ! Saver.Instance.vars.created_tutor_jewel) {
				jewel.Set("jewel_1");
			}
		}
	}
	
	/// <summary>
	/// is_use_bonus records whether any bonus was pending. Play reads it to avoid opening the wiki
	/// dialog on top of the bonus dialog.
	/// </summary>
	public void AddBonuses()
	{
		is_use_bonus = false;
		if (bonuses.Count <= 0) {
			return;
		}
		
		is_use_bonus = true;
		DialogUseBonus dialog_use_bonus = null;
		DialogBase db = DialogManager.Instance.ShowDialog("DialogUseBonus", true);
		if (db != null) {
			dialog_use_bonus = db.GetComponent<DialogUseBonus>();
		}
		if (dialog_use_bonus != null) {
			dialog_use_bonus.Set(bonuses);
			// The list is cleared only after the dialog component was found; otherwise the bonuses
			// stay queued for a later call.
			bonuses.Clear();
		}
	}
		
	public void ShowWikiDialog()
	{
		// Does nothing for levels without help text. need_show_btn_play is set before the dialog
		// opens so the dialog can read it while it is being shown.
		if (current_info_level != null && current_info_level.level_help != "") {
			DialogWiki.need_show_btn_play = true;
			DialogBase db = DialogManager.Instance.ShowDialog("DialogWiki", true);
			DialogWiki dialog_wiki = null;
			if (db != null) {
				dialog_wiki = db.GetComponent<DialogWiki>();			
			}		
			if (dialog_wiki != null) {
				dialog_wiki.ShowObject(current_info_level.level_help);
			}
		}
	}	
	
	void Create(int level_num)
	{		
		//считаем пройденные уровни для сокровищницы
		Variables v = Saver.Instance.vars;
		is_playing = false;
		// Two treasury rules apply. With open_treasury_on_global_map, only the level whose number
		// is stored in treasury_level_num becomes the path level. Otherwise any level does so once
		// treasury_levels_completed reaches treasury_need_levels. Both rules reset their counters.
		if (GlobalGame.open_treasury_on_global_map) {
			if (level_num != -1 && level_num == v.treasury_level_num) {
				is_path_to_treasury_level = true;
				v.treasury_level_num = -1;
				v.treasury_levels_completed = 0;
			}
		} else if (v.treasury_levels_completed >= Info.treasury_need_levels) {
			is_path_to_treasury_level = true;
			v.treasury_levels_completed = 0;
		}
		
		// Jewels are tracked per level from empty; GameWin and the treasury quit button merge them
		// into the save through AddLevelJewels.
		v.level_jewels.Clear();
		exp_panel.Set(v.exp, v.exp_level);
		
		if (play_from_editor) {
			btn_back_to_editor.SetActive(true);
		} else {
			btn_back_to_editor.SetActive(false);
		}
		
		current_level_num = level_num;
		is_game_win = false;
		is_game_over = false;
		
		if (level_num != -1) {
			Hud.Instance.Init();
			Hud.Instance.Draw();
		}
		
		lighting_factor = 0;
		// Destroy takes effect at the end of the frame, so Hero.Instance can still be set when the
		// branches below test it.
		if (Hero.Instance) {			
			Destroy(Hero.Instance.gameObject);
		}
		
		// Branches are tried in order: custom level, stored level (when not in treasury mode and
		// the number is in range), treasury, then random generation. A number that fits none of
		// these while a hero exists creates nothing.
		if (play_custom_level) {			
			current_info_level = v.custom_info_level;
			CreateLevel(v.custom_info_level);			
			// Custom and random levels get a fixed 99 steps instead of the GetNeedSteps value.
			Hud.Instance.steps_left = 99;
			Hud.Instance.Init();
			
		} else if (is_treasury_level == false && current_level_num >= 0 && current_level_num < StorageLevels.Instance.levels.Count) {
			current_info_level = StorageLevels.Instance.levels[level_num];
			CreateLevel(current_info_level);			
			current_level_num = level_num;
			Hud.Instance.steps_left = GetNeedSteps();
			Hud.Instance.UpdateTextStep();
			// Clearing play_level_num keeps a later scene load from reusing this number unless
			// Restart or PlayNextLevel sets it again.
			play_level_num = -1;		
			SetFieldAndWalls(current_info_level.level_pack);	
			if (GlobalGame.create_jewel_in_level && level_num >= Info.create_jewel_after_level_num) {
				PutDownJewel();
			} 
			if (GlobalGame.show_dialog_start_level_in_global_map == false) {
				DialogStartLevel dialog_start_level = DialogManager.Instance.ShowDialog<DialogStartLevel>("DialogStartLevel", true);
				// The start dialog is filled only when the level index also fits the saved star
				// list.
				if (dialog_start_level != null && level_num >= 0 && level_num < v.levels_stars.Count) {
					dialog_start_level.Set(level_num);
				}
			} 
							
		} else if (is_treasury_level) {
			treasury_panel.SetActive(true);
			Hud.Instance.gameObject.SetActive(false);
			InfoLevel il = new RandGenMap().GetTreasuryLevel();
			current_info_level = il;							
			CreateLevel(il);
			
		} else if (Hero.Instance == null || current_level_num == -1) {
			InfoLevel il = rand_gen_map.GetInfoLevel();
			current_info_level = il;
			CreateLevel(il);
			Hud.Instance.steps_left = 99;
			Hud.Instance.Init();
		}
		
		if (current_info_level != null && current_info_level.level_help != "") {
			wiki_object = current_info_level.level_help;
		}
		
		// Clears leftovers parented to dungeon_temp, such as fog tiles from CreateFogWar; the
		// removal completes at the end of the frame.
		for (int i = 0; i < dungeon_temp.transform.childCount; i++) {				
			Destroy(dungeon_temp.transform.GetChild(i).gameObject);
		}
			
		if (! play_from_editor) {			
			// The tutorial arrow appears only on levels 0, 1, 2 and 4, and never when playing from
			// the editor.
			if (current_level_num == 0 || current_level_num == 1 || current_level_num == 2 || current_level_num == 4) {
				Vector3 p = new Vector3(0, 0, Layers.Level_Effects);
				Instance.CreateGameObject("TutorialArrow", p);
			}
		}
		
		Variables vars = Saver.Instance.vars;
		bool have_sand_clock = false;
		for (int i = 0; i < vars.bag_items.Count; i++) {
			if (vars.bag_items[i] == "bag_item_sand_clock") {
				have_sand_clock = true;
				break;
			}
		}
		
		// Random mirroring and rotation start only at begin_rotate_and_turn_level_num, and they
		// run before the treasury markers are placed.
		if (GlobalGame.is_turning_level) {
			if (current_level_num >= Info.begin_rotate_and_turn_level_num) {
				RandomRotateAndTurn();
			}
		}	
		
		if (is_path_to_treasury_level) {
			InitPathToTreasuryLevel();
		}
		
		// Sorting runs after every placement and transform so depth follows the final positions.
		SortLevelObjects();
		
		// Random and treasury levels start at once. Stored and custom levels stay paused until
		// Play is called.
		if (current_level_num == -1 || is_treasury_level) {
			Play();
		}
	}
	
	public void Play()
	{		
		// Raises steps_left by one before running an initial Step. That Step sorts the objects and
		// lets the HUD and every object act once before the player's first move.
		is_playing = true;				
		if (GlobalGame.is_show_wiki_after_find_subobject == false && is_use_bonus == false) {
			ShowWikiDialog();
		}		
			
		if (Hero.Instance) {
			Hero.Instance.Play();
		}
		Hud.Instance.steps_left += 1;
		Step();
		
		show_all_objects_delay = 0.25f;
		
		Variables v = Saver.Instance.vars;
		// In energy mode, a treasury level is counted when play starts. In the other mode GameWin
		// counts it after a win.
		if (v.have_treasury && GlobalGame.open_treasury_by_energy) {
			v.treasury_levels_completed += 1;
		}		
	}
	
	
	/// <summary>
	/// Resumes a lost level with one chosen bonus. An empty bonus is still queued for AddBonuses
	/// but is skipped by the statistics call.
	/// </summary>
	public void Return(string bonus)
	{
		bonuses.Clear();
		bonuses.Add(bonus);
		DialogManager.Instance.HideAllDialogs();
		AddBonuses();
																
		if (bonus != "") {
			StatisticManager.UseBonus(bonus);
		}
		
		// The extra-steps bonus gives exactly bonus_extra_steps_count steps; any other choice
		// restores the full GetNeedSteps amount.
		if (bonus == "bonus_extra_steps") {
			Hud.Instance.steps_left = Info.bonus_extra_steps_count;
		} else {
			Hud.Instance.steps_left = GetNeedSteps();
		}
		
		// Removes the Cross marker that StartGameOver left on the death cell. Only the first Cross
		// found is removed and destroyed.
		List<LevelObject> crosses = GetLevelObjects("Cross");
		if (crosses.Count > 0) {
			DeleteLevelObject(crosses[0]);
			Destroy(crosses[0].gameObject);
		}		
		
		is_playing = true;	
		if (Hero.Instance) {
			Hero.Instance.Play();
		}
		Hud.Instance.steps_left += 1;
		Step();
	}
	
	/// <summary>
	/// Returns the index of the first level with zero stars, or -1 when every saved level has stars
	/// or the list is empty.
	/// </summary>
	public int GetFirstNotCompletedLevel()
	{
		Variables v = Saver.Instance.vars;
		
		for (int i = 0; i < v.levels_stars.Count; i++) {
			if (v.levels_stars[i] == 0) {
				return i;
			}
		}
		return -1;
	}

	public void QuitToLevels()
	{
		string level_pack = "";
		if (current_info_level != null) {
			level_pack = current_info_level.level_pack;
		}
		
		if (current_level_num == -1) {
			current_level_num = GetFirstNotCompletedLevel();
		}
		
		// dont_change_music lets the current track keep playing across the scene load.
		MusicManager.dont_change_music = true;
		DialogLoading.LoadLevel("GlobalMap");
	}
	
	public void Restart()
	{
		// A treasury restart uses -1 with is_treasury_level still set, so Create takes the
		// treasury branch again.
		if (is_treasury_level) {
			play_level_num = -1;
		} else {
			play_level_num = current_level_num;
		}
		
		DialogLoading.LoadLevel("Level");
	}

	public void PlayNextLevel()
	{
		// Does nothing for level numbers outside the stored list, such as -1. The next level is
		// loaded only when it is in the same pack and unlocked by experience level; otherwise the
		// player goes back to the global map.
		if (current_level_num >= 0 && current_level_num < StorageLevels.Instance.levels.Count) {
			InfoLevel il = StorageLevels.Instance.levels[current_level_num];			
			int next_level_num = current_level_num + 1;
			if (next_level_num < StorageLevels.Instance.levels.Count) {
				InfoLevel next_il = StorageLevels.Instance.levels[next_level_num];
				if (next_il.level_pack == il.level_pack && IsCanPlayLevelAtExpLevel(next_level_num)) {
					play_level_num = next_level_num;
					Application.LoadLevel("Level");
				} else {
					QuitToLevels();
				}
			} else {
				QuitToLevels();
			}
		}
	}	
	
	/// <summary>
	/// Gives false for a missing storage or save, or for an index outside the list. The unlock test
	/// flag gives true for any valid index.
	/// </summary>
	public static bool IsCanPlayLevelAtExpLevel(int lvl_num)
	{		
		if (StorageLevels.Instance == null) {
			return false;
		}
		
		if (lvl_num < 0 || lvl_num >= StorageLevels.Instance.levels.Count) {
			return false;
		}
		
		if (Saver.Instance == null) {
			return false;
		}
		if (Saver.Instance.vars.test_is_unlock_levels) {
			return true;
		}
		
		InfoLevel il = StorageLevels.Instance.levels[lvl_num];		
		if (il ==  null) {
			return false;
		}
		
		string lvl_pack = il.level_pack;
		// level_pack must hold an integer, because int.Parse throws on anything else.
		int need_pack = int.Parse(lvl_pack);
		
		// In demo mode, packs 3 and higher are never playable, whatever the experience level.
		if (GlobalGame.is_demo) {
			if (need_pack >= 3) {
				return false;
			}
		}
		
		int need_exp_level = Info.GetNeedExpLevelForPack(need_pack);
		int cur_exp_level = Saver.Instance.vars.exp_level;
		
		if (cur_exp_level >= need_exp_level) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// The GameObjects are destroyed at the end of the frame, but the list is emptied immediately
	/// so queries stop returning them.
	/// </summary>
	void DeleteAllObjects()
	{
		for (int i = 0; i < level_objects.Count; i++) {
			Destroy(level_objects[i].gameObject);
		}
		
		level_objects.Clear();
	}		
	
	public LevelObject CreateLevelObject(string obj_name, int x, int y) {
		return CreateLevelObject(obj_name, x, y, Layers.Level_Objects);
	}
	
	/// <summary>
	/// The position comes from the matching floor tile, or Vector3.zero when no tile matches, with
	/// z replaced by the given layer. Parenting under the level transform makes the child-based
	/// queries see the object. A prefab without a LevelObject stays in the scene untracked, and the
	/// method returns null.
	/// </summary>
	public LevelObject CreateLevelObject(string obj_name, int x, int y, float z)
	{
		Vector3 pos = GetWorldByMap(x, y);
		pos.z = z;
		GameObject n_go = CreateGameObject(obj_name, pos);
		n_go.transform.parent = transform;
		LevelObject lo = n_go.GetComponent<LevelObject>();
		if (lo != null) {
			lo.SetPosition(x, y);
			lo.Init();
			level_objects.Add(lo);
			return lo;
		}
		return null;
	}
	
	public void DeleteLevelObject(LevelObject lo)
	{
		level_objects.Remove(lo);
	}
	
	/// <summary>
	/// Each object gets Init once while it is created and again after the whole layout exists,
	/// followed by a TurnByHero call.
	/// </summary>
	public void CreateLevel(InfoLevel info_level)
	{
		DeleteAllObjects();				
		
		for (int i = 0; i < info_level.objects.Count; i++) {
			InfoObject lo = info_level.objects[i];
			CreateLevelObject(lo.object_name, lo.object_position_x, lo.object_position_y);
		}
		
		for (int i = 0; i < level_objects.Count; i++) {
			level_objects[i].Init();
			level_objects[i].TurnByHero(0.001f);
		}
	}
	
	//вызывается после анимации перехода героя в следующий уровень
	public void StartGameWin()
	{	
		// On a path-to-treasury level, reaching the exit reloads the scene into treasury mode
		// instead of counting a win.
		GlobalMap.level_completed_num = current_level_num;
		if (is_path_to_treasury_level) {
			is_treasury_level = true;
			Restart();
			return;
		}
		
		// The is_game_win guard makes repeated calls harmless until GameWin clears the flag half a
		// second later.
		if (is_game_win) {
		    return;
		}
		
		is_game_win = true;
		is_playing = false;
		Hero.Instance.Hide();		
		Hero.Instance.Stop();		
		Invoke("GameWin", 0.5f);
	}
	
	//методы StartGameOver и GameOver существуют потому что
	//игра должна продолжаться некоторое время после того как персонаж погиб
	public void StartGameOver(string reason)
	{		
		// Repeated calls are ignored during the two-second delay, and defeat is ignored entirely
		// in treasury mode.
		if (is_game_over) {
		    return;
		}
		if (is_treasury_level) {
			return;
		}
		
		
		Hero.Instance.Stop();
		game_over_reason = reason;
		StatisticManager.DefeatOnLevel(current_level_num);
		
		
		is_playing = false;
		is_game_over = true;
		Invoke("GameOver", 2);
		
		// For a defeat by lost lives, a Cross marker is placed on the hero's cell; Return removes
		// it later.
		if (reason == "lifes") {
			Instance.CreateLevelObject("Cross", Hero.Instance.X, Hero.Instance.Y);
			Hero.Instance.Defeat();
		}			
	}
	
	/// <summary>
	/// Applies the results of a completed stored level. Stars only ever increase, experience is
	/// awarded only above the level's best previous gain, and the save is written before the
	/// completion dialog opens.
	/// </summary>
	public void GameWin()
	{				
		GlobalMap.level_completed_num = current_level_num;
		is_game_win = false;
		
		if (current_info_level == null) {
			return;
		}
		
		//уровень без вохождения в пак, тестовый
		if (current_level_num < 0) {
			// A level with no stored entry is simply replaced by a fresh random level in the same
			// scene.
			DeleteAllObjects();						
			Create(-1);
			return;
		}
		
		Variables v = Saver.Instance.vars;
		if (v.have_treasury && GlobalGame.open_treasury_by_energy == false) {
			v.treasury_levels_completed += 1;
		}
		v.QuestAddCount(Info.quest_to_complet_10_levels, 1);
		v.QuestAddCount(Info.quest_to_complet_100_levels, 1);
		
		int old_stars = 0;
		if (current_level_num < v.levels_stars.Count) {
			old_stars = v.levels_stars[current_level_num];			
		}		
		int new_stars = Hud.Instance.stars_left;
		if (current_level_num < v.levels_stars.Count && new_stars > old_stars) {
			v.levels_stars[current_level_num] = new_stars;					
		} 
		
		if (GlobalGame.is_kongregate) {
			if (new_stars == 3 && old_stars < new_stars) {
				Kongregate.instance.AddScores(Info.add_scores_by_completed_level_3_stars);
			}
		}
		
		Hero.Instance.gameObject.SetActive(false);
		
		// Example: with 3 stars, 10 experience per star and intellect 2, add_exp is 32. If the
		// stored best is 20, the best becomes 32 and 12 is awarded. Replaying with 32 stores 32
		// again and awards 0.
		int add_exp     = new_stars * Info.exp_at_one_star_after_compelet_level + Saver.Instance.vars.intellect;
		int need_exp    = v.levels_exps[current_level_num];
		if (add_exp >= need_exp) {
		    v.levels_exps[current_level_num] = add_exp;
		    add_exp -= need_exp;
		} else {
		    add_exp = 0;
		}
		
		int cur_exp       = Saver.Instance.vars.exp;
		int cur_exp_level = Saver.Instance.vars.exp_level;
		if (add_exp > 0) {			
			v.exp += add_exp;
		}		        		
		
		// At most one level-up per win. For example, exp 95 plus 12 with max_exp 100 leaves exp 7
		// and raises exp_level by one.
		if (v.exp >= v.max_exp) {
			v.exp -= v.max_exp;
			v.exp_level += 1;
			v.QuestAddCount(Info.quest_to_get_10_exp_level, 1);
		}
		
		//tutorial jewel
		if (! v.created_tutor_jewel && v.level_jewels.Count > 0) {						
			v.created_tutor_jewel = true;			
		}
		
		v.AddLevelJewels();
				
		Saver.Instance.Save();
		
		//показать диалог
		DialogBase db = DialogManager.Instance.ShowDialog("DialogLevelCompleted", true);
		if (db != null) {
			DialogLevelCompleted dialog = db.GetComponent<DialogLevelCompleted>();
			if (dialog != null) {
				// The dialog gets the star and experience values captured before this method
				// changed them, along with the amount awarded.
				dialog.Set(old_stars, new_stars, cur_exp, cur_exp_level, add_exp);
			}
		}
	}
	
	public void GameOver()
	{
		is_game_over = false;
		// From the editor, defeat restarts the level directly instead of showing the game-over
		// dialog.
		if (play_from_editor) {
			Restart();
			return;
		}				
		DialogManager.Instance.ShowDialog("DialogGameOver", true);		
	}

	public GameObject CreateSprite(string sprite_name, float x, float y) 
	{
		return CreateSprite(sprite_name, x, y, "Default", new Vector2(0.5f, 0.5f));
	}
	
    /// <summary>
    /// Loads a texture from Resources and wraps it in a sprite at 1 pixel per unit, placed at z 0.
    /// A missing texture returns a named object with an empty SpriteRenderer at the origin.
    /// </summary>
    public GameObject CreateSprite(string sprite_name, float x, float y, string sortLayer, Vector2 pivot) 
    {
        GameObject obj = new GameObject();
        obj.name = sprite_name;
        obj.AddComponent<SpriteRenderer>();
        Texture2D texture = Resources.Load<Texture2D>(sprite_name);
        if (!texture)
            return obj;

        SpriteRenderer rend = obj.GetComponent<SpriteRenderer>();  
        rend.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot, 1); 
        if (sortLayer == "")
            {sortLayer = "Default";}
        rend.sortingLayerName = sortLayer;
        obj.transform.position = new Vector3(x, y, 0);    
        return obj;
    }
    
    public void MouseDown(int x, int y)
    {
    	// Clicks are ignored while paused or while a dialog is open.
    	if (IsPause()) {
    		return;
    	}
    	
    	if (DialogManager.Instance.IsShowingDialog()) {
			return;
		}
		    	
    	List<LevelObject> los = GetLevelObjects(x, y);
    	int i = 0;
    	while (i < los.Count) {
    		los[i].IsNeedShowNeedHoverOrNot();
    		break;
    	}    	
    	
    	// Clicking the hero's own cell makes the hero check what lies on that cell.
    	if (Hero.Instance.X == x && Hero.Instance.Y == y) {
    		Hero.Instance.SetActionPos(x, y);
    		Hero.Instance.CheckPlace();
		}
    	
		bool is_blocked = false;      
		bool is_monster = false;
		foreach (LevelObject lo in los) {
			if (lo.IsBlock()) {
				is_blocked = true;
			}
			if (lo.is_monster) {
				is_monster = true;
			}
			if (lo.is_item && lo.X == x && lo.Y == y) {
				lo.GetComponent<Item>().FxMouseDownPopup();
			}
		}
				    	    

    	Hero.Instance.SetMoveTarget(x, y);

		// No move marker is shown for off-grid cells or cells holding a monster. The red marker
		// for a blocked cell is lifted 26 units.
		if (x >= 0 && x < width && y >= 0 && y < height && ! is_monster) {
			Vector3 fx_pos = GetWorldByMap(x, y);
			fx_pos.z = Layers.Level_Effects;
			if (is_blocked) {
				fx_pos.y += 26;
			}
			CreateGameObject(is_blocked ? "FxMoveRed" : "FxMove", fx_pos);
		}
		
    	Hero.Instance.SetActionPos(x, y);
	}
	
	void Update ()
	{
		// Follows the hero with smoothing: each frame the darkness moves deltaTime * 10 of the
		// remaining gap, about one sixth at 60 frames per second, while keeping its own z.
		if (darkness_target == null && Hero.Instance) {
			darkness_target = Hero.Instance.gameObject;
		}
		if (darkness_target) {
			Vector3 dp = darkness.transform.position;			
			dp += (darkness_target.transform.position - dp) * Time.deltaTime * 10;
			dp.z = darkness.transform.position.z;
			darkness.transform.position = dp;			
		}	
		
		if (GlobalGame.is_test) {
			UpdateTest();
		}
		
		Camera cam = MainCamera.Instance;
		Vector3 pos_in_world = cam.ScreenToWorldPoint(Input.mousePosition);
		Vector3 posInt = GetMapIntByWorld(pos_in_world.x, pos_in_world.y);
		int map_x = (int)posInt.x;
		int map_y = (int)posInt.y;
		
		Hud.MouseOverObject = "";
		
		// Scans the level's children, so the last matching child decides the hovered object name.
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			LevelObject lo = t.GetComponent<LevelObject>();					
			if (lo != null && lo.X == map_x && lo.Y == map_y) {
				Hud.MouseOverObject = lo.name;				
			}
		}
				
		if (lighting_factor < 1) {
			lighting_factor += Time.deltaTime;
			if (lighting_factor > 1) {
				lighting_factor = 1;
			}
		}
		
		// The hint messages and the delayed ShowAllObjects both wait while any dialog is open.
		if (DialogManager.Instance.IsShowingDialog() == false) {
			if (message_delay > 0) {
				message_delay -= Time.deltaTime;
				if (message_delay < 0) {
					if (is_path_to_treasury_level) {
						DialogMessage.ShowMessage("path_to_treasury");
					}
					List<LevelObject> secret_walls = GetLevelObjects(LevelObject.Other_SecretWall);
					if (secret_walls.Count > 0) {
						DialogMessage.ShowMessage("secret_walls");
					}
					if (GlobalGame.create_jewel_in_level) {
						List<LevelObject> find_jewel = GetLevelObjects(LevelObject.Other_Jewel);						
						if (find_jewel.Count > 0) {
							DialogMessage.ShowMessage("find_jewel");
						}
					}
				}
			}
			
			if (show_all_objects_delay > 0) {
				show_all_objects_delay -= Time.deltaTime;
				if (show_all_objects_delay < 0) {
					ShowAllObjects();
				}
			}		
		}
		
	}

	/// <summary>
	/// Selection sort by world y, ascending. Each object then gets z equal to its base z plus its
	/// sorted index; three objects at y -50, 0 and 50 get offsets 0, 1 and 2.
	/// </summary>
	public void SortLevelObjects()
	{
		int min_index = 0;
		for (int i = 0; i < level_objects.Count - 1; i++) {
			min_index = i;
			for (int j = i + 1; j < level_objects.Count; j++) {
				if (level_objects[j].transform.position.y < level_objects[min_index].transform.position.y) {
					min_index = j;
				}
			}
			if (min_index != i) {
				LevelObject t = level_objects[i];
				level_objects[i] = level_objects[min_index];
				level_objects[min_index] = t;
			}
		}
		
		for (int i = 0; i < level_objects.Count; i++) {
			Vector3 p = level_objects[i].transform.position;
			p.z = level_objects[i].GetPositionZ() + i;
			level_objects[i].transform.position = p;
		}		
	}
	
	public Vector2 GetMapByWorld(float x, float y)
	{		
		// Puts the grid centre at world (0, 0) with unit cells and grid y growing downward. For
		// width 6, world x 0 maps to 2.5.
		return new Vector2(x + (width - 1) / 2.0f, -y + (height - 1) / 2.0f);
	}
	
	public Vector2 GetMapIntByWorld(float x, float y)
	{		
		Vector2 result = GetMapByWorld(x, y);
		// Rounds to the nearest cell, with halves going up, so 2.5 becomes 3.
		result.x = Mathf.Floor(result.x + 0.5f);
		result.y = Mathf.Floor(result.y + 0.5f);
		return result;
	}
	
	public Vector3 GetWorldByMap(float x, float y)
	{		
		// Finds the floor tile whose grid coordinates match within 0.1 and returns its position.
		// Cells without a tile give Vector3.zero.
		for (int i = 0; i < floors.Count; i++) {
			if (Mathf.Abs(x - floors[i].x) < 0.1f && Mathf.Abs(y - floors[i].y) < 0.1f) {
				return floors[i].transform.position;
			} 		
		}		
		return Vector3.zero;
	}
	
	public Vector2 GetMapIntByCursor()
	{		
		// Looks the camera up by object name on every call, whereas Update uses
		// MainCamera.Instance.
		Camera c = GameObject.Find("MainCamera").GetComponent<Camera>();
		Vector3 pos_in_world = c.ScreenToWorldPoint(Input.mousePosition);
		return GetMapIntByWorld(pos_in_world.x, pos_in_world.y);
	}
	
	/// <summary>
	/// Builds a graph of every unblocked cell, with a resistance equal to the highest resistance
	/// among that cell's objects. Each cell is linked to its four orthogonal neighbours.
	/// </summary>
	public Vertex GetPath(int i1, int j1, int i2, int j2)
	{
		Pathfinding p = new Pathfinding();
		
		Array2d array = new Array2d();
		array.Init(width, height);
		
		List<LevelObject> los = new List<LevelObject>();
		
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				bool is_blocked = false;
				float resistance = 0;
				los = GetLevelObjects(x, y);
				for (int i = 0; i < los.Count; i++) {
					is_blocked = is_blocked || los[i].IsBlock();
					float los_res = los[i].GetResistance();					
					if (los_res > resistance) {
						resistance = los_res;
					}	
				}

				if (is_blocked == false) {
					Vertex v = p.AddVertex(x, y);
					v.Resistance = resistance;
					array.Set(x, y, v);
				}
			}
		}
		
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				Vertex v = (Vertex)array.Get(x, y);
				if (v != null) {
					Vertex v0 = (Vertex)array.Get(x + 1, y);
					if (v0 != null) {
						p.AddLink(v, v0);
					}
					Vertex v1 = (Vertex)array.Get(x - 1, y);
					if (v1 != null) {
						p.AddLink(v, v1);
					}
					Vertex v2 = (Vertex)array.Get(x, y + 1);
					if (v2 != null) {
						p.AddLink(v, v2);
					}
					Vertex v3 = (Vertex)array.Get(x, y - 1);
					if (v3 != null) {
						p.AddLink(v, v3);
					}
				}
			}
		}
		
		// A blocked start or target cell has no vertex, so the lookup passes null to FindPath.
		Vertex start = (Vertex)array.Get(i1, j1);
		Vertex finish = (Vertex)array.Get(i2, j2);
		
		List<Vertex> path = p.FindPath(start, finish);
		// Returns only the first vertex of the found list, or null when FindPath gives no list or
		// an empty one.
		if (path != null && path.Count > 0) {
			return path[0];
		} 	
		
		return null;
	}
	
	public static void PlaySound(string snd_name)
	{
		SoundManager.Instance.PlaySound(snd_name);
	}
	
	//отвечает на вопрос можно ли выполнять какие-либо действия с объектом
	//получает информацию из диалогов, погиб ли персонаж, прошел ли уровень
	public bool IsPause()
	{
		if (! is_playing) {
			return true;
		}
		if (is_game_win || is_game_over) {
			return true;
		}
		if (DialogManager.Instance.IsShowingDialog()) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The child-based queries below match GameObject names across every child of the level. That
	/// includes objects dropped from level_objects but not yet destroyed.
	/// </summary>
	public GameObject GetObjectByNameAndPos(string _name, int x, int y) {
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			LevelObject lo = t.GetComponent<LevelObject>();
			if (t.name == _name && lo != null && lo.X == x && lo.Y == y) {
				return t.gameObject;
			}
		}
		
		return null;
	}
	
	public bool FindObjectByNameAndPos(string _name, int x, int y) {
		GameObject go = GetObjectByNameAndPos(_name, x, y);
		return go != null;
	}
	
	/// <summary>
	/// Returns the live list itself, so changes made by callers change the level state.
	/// </summary>
	public List<LevelObject> GetLevelObjects()
	{
		return level_objects;
	}
	
	public List<LevelObject> GetLevelObjects(string obj_name)
	{
		List<LevelObject> result = new List<LevelObject>();
		foreach (LevelObject lo in level_objects) {
			if (lo.name == obj_name) {
				result.Add(lo);
			}
		}
		
		return result;
	}
	
	public List<LevelObject> GetLevelObjects(int x, int y)
	{
		List<LevelObject> result = new List<LevelObject>();
		for (int i = 0; i < level_objects.Count; i++) {
			LevelObject lo = level_objects[i];
			if (lo != null && lo.X == x && lo.Y == y) {
				result.Add(lo);
			}
		}
		
		return result;
	}
	
	public List<LevelObject> GetLevelObjects(int x, int y, string obj_name)
	{
		List<LevelObject> result = new List<LevelObject>();
		for (int i = 0; i < level_objects.Count; i++) {
			LevelObject lo = level_objects[i];
			if (lo != null && lo.X == x && lo.Y == y && lo.name == obj_name) {
				result.Add(lo);
			}
		}
		
		return result;
	}
	
	public GameObject GetObjectByPos(int x, int y) {
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			LevelObject lo = t.GetComponent<LevelObject>();
			if (lo != null && lo.X == x && lo.Y == y) {
				return t.gameObject;
			}
		}
		
		return null;
	}
	
	public List<GameObject> GetObjectsByPos(int x, int y) {
		List<GameObject> result = new List<GameObject>();
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			LevelObject lo = t.GetComponent<LevelObject>();
			if (lo != null && lo.X == x && lo.Y == y) {
				result.Add(t.gameObject);
			}
		}
		
		return result;
	}
	
	public List<GameObject> GetObjectsByPosAndName(int x, int y, string obj_name) {
		List<GameObject> result = new List<GameObject>();
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			LevelObject lo = t.GetComponent<LevelObject>();
			if (lo != null && lo.X == x && lo.Y == y && lo.name == obj_name) {
				result.Add(t.gameObject);
			}
		}
		
		return result;
	}
	
	public List<GameObject> GetObjectsByName(string _name) {
		List<GameObject> result = new List<GameObject>();
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			if (t.name == _name) {
				result.Add(t.gameObject);
			}
		}
		
		return result;
	}
	
	void CreateFogWar() 
	{	
		// Places one FogWar tile per floor tile, parented to dungeon_temp so that Create's cleanup
		// removes them.
		for (int i = 0; i < floors.Count; i++) {
			Vector3 p = GetWorldByMap(floors[i].x, floors[i].y);
			p.z = Layers.Level_FogWar;	
			GameObject go = CreateGameObject("FogWar", p);
			if (go) {
				go.transform.parent = dungeon_temp.transform;
			}
		}
	}
	
	public void ConfRestart()
	{
		// With take_energy_before_play_level, restarting skips the confirmation dialog.
		if (GlobalGame.take_energy_before_play_level) {
			Restart();
			return;
		} 
		DialogManager.Instance.ShowDialog("DialogRestartLevel", true);
	}
	
	public override void ButtonPressByName(string btn_name)
	{
		// Every button is ignored during the two-second game-over delay, including the base class
		// handling.
		if (is_game_over) {
			return;
		}
		
		base.ButtonPressByName(btn_name);
		
		switch (btn_name) {
			case "btn_restart":
				DialogConfirmation.type = "conf_restart";
				DialogManager.Instance.ShowDialog<DialogConfirmation>("DialogConfirmation", true);			
				break;
	
			case "btn_options":
				DialogManager.Instance.ShowDialog("DialogLevelOptions", true);				
				break;	

			case "btn_back":
				EditManager.edit_level_num = current_level_num;
				Application.LoadLevel("Editor");				
				break;
			
			case "btn_market":
				DialogManager.Instance.ShowDialog("DialogBonusMarket", true);
				break;
				
			case "btn_step_back":					
				LoadState();
				break;
			
			case "btn_quit_from_treasury":				
				// Both treasury flags are cleared so the next scene load does not start in
				// treasury mode. Collected jewels are saved before leaving.
				is_path_to_treasury_level = false;
				is_treasury_level = false;				
				Saver.Instance.vars.AddLevelJewels();
				QuitToLevels();
				break;
			
			default:
				break;
		}
	}
		
	public GameObject CreateGameObject(string obj_name, Vector3 pos)
	{
		// The first prefab with a matching name wins. The clone is renamed to the bare prefab name
		// so name-based queries find it.
		for (int i = 0; i < prefabs.Count; i++) {
			if (prefabs[i].name == obj_name) {
				GameObject go = Instantiate(prefabs[i], pos, Quaternion.identity) as GameObject;			
				go.name = obj_name;
				return go;
			}
		}		
		
		return null;
	}
	
	/// <summary>
	/// Returns the Image object even when the sprite component is missing, or null when there is no
	/// Image prefab.
	/// </summary>
	public GameObject CreateImage(string image_name, Vector3 pos)
        {
        	GameObject go = Instance.CreateGameObject("Image", pos);
        	tk2dSprite image_sprite = null;
        	if (go) {
	        	image_sprite = go.GetComponent<tk2dSprite>();        	
	        	if (image_sprite) {        		
	        		image_sprite.SetSprite(image_name);
	        	}
        	}
        	return go;
        }

	void InitFloors()
	{
		// Children without a Floor component are skipped. Only Floor tiles define grid positions.
		floors.Clear();
        for (int i = 0; i < floor.transform.childCount; i++) {
        	GameObject fgo = floor.transform.GetChild(i).gameObject;
        	Floor f = fgo.GetComponent<Floor>();
        	if (f != null) {
        		floors.Add(f);        		
        	}
        }
    }
        
    #region SaveState
    public void SaveState()
    {
    }
    #endregion
    
    void LoadState()
    {
    }

	public void QuestCompleted(string id)
	{
		// These four quests only record their id for the global map to show later. Every other
		// quest shows its dialog now. Both paths add the same quest score when the score service
		// is enabled.
		if (id == Info.quest_to_get_10_exp_level 
				|| id == Info.quest_to_complet_10_levels 
				|| id == Info.quest_to_complet_100_levels
				|| id == Info.quest_to_buy_10_bag_items) {
			GlobalMap.need_show_dialog_quest_completed_id = id;
			if (GlobalGame.is_kongregate) {
				Kongregate.instance.AddScores(Info.add_scores_by_completed_quest);
			}
			return;

		} else {
			DialogQuestCompleted dialog = DialogManager.Instance.ShowDialog<DialogQuestCompleted>("DialogQuestCompleted", true);

			if (dialog) {
				dialog.Set(id);
			}
			if (GlobalGame.is_kongregate) {
				Kongregate.instance.AddScores(Info.add_scores_by_completed_quest);
			}
		}
	}
    
    public float GetLighting()
    {
    	return lighting_factor;    	
    }
    
    public void Step()
    {
    	// Sorting runs first so depth is correct before the HUD and the objects act. The wiki
    	// check runs last, against the hero's updated position.
    	SortLevelObjects();    	
    	Hud.Instance.Step();    	
    	    	
    	foreach (LevelObject lo in level_objects) {
    		lo.Step();
    	}		
    	
    	UpdateShowWiki();
    }
    
	void UpdateShowWiki()
	{
		// Shows the help dialog at most once per scene, when the hero is within one cell of a help
		// object, diagonals included.
		if (GlobalGame.is_show_wiki_after_find_subobject && wiki_object != "" && is_showed_wiki_object == false) {
			foreach (LevelObject o in level_objects) {
				if (o.name == wiki_object && Mathf.Abs(o.X - Hero.Instance.X) <= 1 && Mathf.Abs(o.Y - Hero.Instance.Y) <= 1) {
					is_showed_wiki_object = true;
					ShowWikiDialog();
				}
			}
		}
	}
    
    void TurnX()
    {
    	foreach (LevelObject o in level_objects) {
    		// Mirrors across the vertical centre line; with width 6, x 1 becomes 4.
    		o.X = width - 1 - o.X;
    		o.SetPosition(o.X, o.Y);
    		o.TurnByHero(0.001f);
    		o.Init();
    	}    	
    }
    
    void TurnY()
    {
    	foreach (LevelObject o in level_objects) {
    		o.Y = height - 1 - o.Y;
    		o.SetPosition(o.X, o.Y);
    		o.TurnByHero(0.001f);
    		o.Init();
    	}
    }
    
    void RotateRight()
    {
    	foreach (LevelObject o in level_objects) {
    		// Maps (x, y) to (height - 1 - y, x); with height 6, (1, 0) becomes (5, 1). The new x
    		// ranges over 0 to height - 1, so cells stay on the grid when width equals height.
    		int tmp = height - 1 - o.Y;    		
    		o.SetPosition(tmp, o.X);
    		o.TurnByHero(0.001f);
    		o.Init();
    	}
    }
    
    void RandomRotateAndTurn()
    {    	
    	// Each of the five steps runs with probability one half, so a level can be mirrored and
    	// rotated right zero to four times.
    	if (UnityEngine.Random.value > 0.5f) {
	    	TurnX();
	    }
    	if (UnityEngine.Random.value > 0.5f) {
	    	RotateRight();
	    }
    	if (UnityEngine.Random.value > 0.5f) {
	    	RotateRight();
	    }
    	if (UnityEngine.Random.value > 0.5f) {
	    	RotateRight();
	    }
    	if (UnityEngine.Random.value > 0.5f) {
	    	RotateRight();
	    }
	    
	    SortLevelObjects();
    }
    
    public void AddExp(int add_exp)
    {
    	exp_panel.StartAddingExp(add_exp);
    }
    
    /// <summary>
    /// A cell counts as blocked as soon as any of its objects reports IsBlock.
    /// </summary>
    public bool IsBlocked(int x, int y)
    {
    	List<LevelObject> level_objects = GetLevelObjects(x, y);
		foreach (LevelObject lo in level_objects) {
			if (lo.IsBlock()) {				
				return true;
			}
		}
		return false;
    }
    
    public bool IsUseBonus(string bonus)
    {
    	return false;
    }
    
    public List<Vector2> GetFreePlaces()
    {        
        List<Vector2> result = new List<Vector2>();
        Array2d matrix = new Array2d();
        matrix.Init(width, height);
        
        for (int x = 0; x < width; x++) {
        	for (int y = 0; y < height; y++) {
        		// Every in-range cell is first marked free and then marked taken for each tracked
        		// object. Cells for which Array2d returns null are skipped.
        		matrix.Set(x, y, false);
        	}
        }
        
        foreach (LevelObject lo in level_objects) {
            matrix.Set(lo.X, lo.Y, true);
        }       
                        
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                object mg = matrix.Get(x, y);
                if (mg == null) {
                    continue;
                }                
                if ((bool)mg == false) {
                    result.Add(new Vector2(x, y));
                }                
            }
        }
        return result;
    }    
    
    public int GetNeedSteps()
    {
    	if (current_info_level == null) {
    		return 0;
    	}
    	// level_min_steps must hold an integer string. A value of "7" gives 7 + 12 + 1 = 20 steps.
    	int level_min_steps = int.Parse(current_info_level.level_min_steps);    	
    	return level_min_steps + 12 + 1;
    }
    
    public void ShowAllObjects()
    {
    	// Items are left out and keep whatever visibility they already have.
    	foreach (LevelObject lo in level_objects) {    		
    		if (! lo.is_item) {
    			lo.ShowWithDelay();
    		}
    	}
    }
    
    public bool InLevel(int x, int y)
    {
    	// Checks against the current Instance's size rather than this object's own fields.
    	if (x < 0 || x >= Level.Instance.width || y < 0 || y >= Level.Instance.height) {
    		return false;
    	}		
    	return true;
    }
    
    /// <summary>
    /// Keyboard shortcuts active only when GlobalGame.is_test is set: win, quest dialog, mirroring,
    /// rotation, treasury restart, level regeneration, next level, a drop effect and a sample
    /// message.
    /// </summary>
    void UpdateTest()
    {
    	if (Input.GetKeyDown(KeyCode.W)) {
    		GameWin();
    	}
    	if (Input.GetKeyDown(KeyCode.Q)) {
    		QuestCompleted("");
    	}
    	if (Input.GetKeyDown(KeyCode.X)) {
    		TurnX();
    		SortLevelObjects();
    	}
    	if (Input.GetKeyDown(KeyCode.Y)) {
    		TurnY();
    		SortLevelObjects();
    	}
    	if (Input.GetKeyDown(KeyCode.R)) {
    		RotateRight();
    		SortLevelObjects();
    	}
    	if (Input.GetKeyDown(KeyCode.T)) {
    		is_path_to_treasury_level = true;
    		Restart();
    	}
    	if (Input.GetKeyDown(KeyCode.G)) {
    		Create(-1);
    	}
    	if (Input.GetKeyDown(KeyCode.N)) {
    		Create(current_level_num + 1);
    	}
    	if (Input.GetKeyDown(KeyCode.S)) {
    		Vector3 pos = Hero.Instance.transform.position;
    		pos.y += 30;
    		pos.z = Layers.Level_Effects;
    		GameObject go = Instance.CreateGameObject("FxDropItem", pos);
    		FxDrop fx_drop = null;
    		if (go) {
    			fx_drop = go.GetComponent<FxDrop>();
    			go.name = go.name + " Droped";
    		}
    		if (fx_drop) {
    			fx_drop.sprite.SetSprite("PotionLifeEmpty");
    		}
    	}
    	if (Input.GetKeyDown(KeyCode.M)) {
    		DialogMessage.ShowMessage("23423423");    		    		
    	}
    	
    }
}
