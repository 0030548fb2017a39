// The lost scene and prefab files: each scene by name, as the game's code shows it held them, and the
// prefabs the code instantiates. What the generic rules of Wire cannot know is in the tables below.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code, and the prefabs the game instantiates. Wire.FillAll then
/// fills whatever fields these leave empty.
/// </summary>
static class Scenes
{
	/// <summary>
	/// Build switches on these same names. Any other name gets the common objects and then only
	/// logs a message.
	/// </summary>
	public static readonly string[] names = { "Logo", "LoadingLevel", "Comics", "GlobalMap", "Level", "Editor", "EdLevel" };
	/// <summary>
	/// Grid spaces cells by this, so the 6x6 floor spans -250 to 250 on both axes.
	/// </summary>
	const float CELL = 100;   // floor cell size in pixels (the code's offsets are pixels: +26, +50, +70)

	// ---- level objects (Level.prefabs) by the component their name calls for
	static readonly string[] items = { "Boots", "AngryRock", "Torchlight", "ScrollMeteorit", "ScrollPush", "Shield", "Gold",
		"Hammer", "Key", "PotionLife", "ElixirLife", "Diamond", "Star", "ExtraLife",
		"bonus_portal_boots", "bonus_magic_bag", "bonus_fire_hammer", "bonus_amulet_immortal", "bonus_magic_key" };   // the bonus market's: dropped as any item
	/// <summary>
	/// Items and monsters are the only listed objects that can be pushed (see Extras), and both
	/// also block a push.
	/// </summary>
	static readonly string[] monsters = { "AngryTree", "Bat", "Skeleton", "Snake", "Spider", "GooMax", "GooMin", "Vampire", "Dragon" };
	static readonly string[] solids = { "Wall", "SecretWall", "BrokenWall", "Door", "Chest", "Sentry", "Trader", "DecorTorch",
		"TorchlightInLevel" };   // LevelObject, stop a push
	/// <summary>
	/// Flats are never pushed and never block a push.
	/// </summary>
	static readonly string[] flats = { "Price", "Blood", "GooBlood", "Cinder", "Darkness" };   // LevelObject
	/// <summary>
	/// These get their own component type. Hero and Ladder block a push; Jewel and TutorJewel can
	/// also be pushed.
	/// </summary>
	static readonly Dictionary<string, Type> special = new Dictionary<string, Type> {
		{ "Hero", typeof(Hero) }, { "Ladder", typeof(Ladder) }, { "Stings", typeof(Stings) }, { "Web", typeof(Web) },
		{ "Cross", typeof(Cross) }, { "Bones", typeof(Bones) }, { "Jewel", typeof(Jewel) }, { "TutorJewel", typeof(TutorJewel) } };
	// effects that play and go away (DestroyByTimer.time), and sprites that stay
	static readonly Dictionary<string, float> fx_timed = new Dictionary<string, float> {
		{ "FxMove", 0.5f }, { "FxMoveRed", 0.5f }, { "FxHealing", 1 }, { "FxStars", 1 }, { "FxRespawn", 1 }, { "FxFlame", 1 },
		{ "FxPoison", 1 }, { "FxSlash", 0.5f }, { "FxBrokeWallSmoke", 1 }, { "Steps", 2 } };
	/// <summary>
	/// Only a sprite of the same name, with no component.
	/// </summary>
	static readonly string[] fx_still = { "FogWar", "TutorialArrow", "sharp_star_2", "Image" };
	/// <summary>
	/// "ResPanel" here is built by ResPanel() with its two child panels. The rest get the mapped
	/// component, and ButtonSight also gets a "sight" sprite.
	/// </summary>
	static readonly Dictionary<string, Type> fx_comp = new Dictionary<string, Type> {
		{ "FxDropItem", typeof(FxDrop) }, { "FxPickUpItem", typeof(FxPickUpItem) }, { "FxWallBroken", typeof(ImagesChanger) },
		{ "FxSight", typeof(ButtonSight) }, { "HelpNeedHover", typeof(HelpNeedHover) }, { "InventoryItem", typeof(InventoryItem) },
		{ "ResPanel", typeof(ResPanel) }, { "JewelsPanel", typeof(JewelsPanel) } };

	// ---- prefab fields (pref_* and the others the code instantiates): field -> component on the prefab's root
	static readonly Dictionary<string, Type> prefab_fields = new Dictionary<string, Type> {
		{ "pref_fade_for_dialog", typeof(FadeForDialog) }, { "pref_debug_text", typeof(DebugText) },
		{ "pref_level_room", typeof(LevelRoom) }, { "pref_logo", typeof(DialogLogo) },
		{ "pref_bonus_start_level", typeof(BonusStartLevel) }, { "pref_res_panel", typeof(ResPanel) },
		{ "pref_bag_item_slot", typeof(SlotBagItem) }, { "pref_fx_meteorit", typeof(FxMeteorit) },
		{ "pref_slot_quest", typeof(SlotQuest) }, { "pref_market_slot", typeof(MarketSlot) },
		{ "pref_slot_collection", typeof(SlotCollection) }, { "pref_daily_floor", typeof(DailyFloor) },
		{ "pref_daily_reward", typeof(DailyReward) }, { "pref_circle_fade", typeof(CircleFade) },
		{ "pref_ed_object", typeof(EdObject) }, { "btn_level_prefab", typeof(EditLevelButton) }, { "darkScreenObj", typeof(DarkScreen) } };

	// ---- buttons per listener class: the names its ButtonPressByName switches on (a/b: button b under child a);
	// buttons that are inspector fields (btn_play, btn_steps...) come from the rules
	static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
		{ "DialogStartLevel", "btn_quit" }, { "DialogStartLevelOnGlobalMap", "btn_quit" }, { "DialogGameOver", "buttons/btn_levels" },
		{ "DialogHero", "btn_close" }, { "DialogLevelCompleted", "btn_restart btn_levels btn_next_level" },
		{ "DialogSelectTarget", "btn_close" }, { "DialogItemInfo", "core_sell/btn_sell core_sell_eat/btn_eat core_sell_eat/btn_sell" },
		{ "DialogInfo", "btn_close" }, { "DialogOptions", "btn_sound btn_music btn_wiki btn_comics btn_delete_save btn_close" },
		{ "DialogLevelOptions", "btn_sound btn_music btn_quit btn_restart btn_close" }, { "DialogQuitToMap", "btn_continue btn_quit" },
		{ "DialogRestartLevel", "btn_restart btn_close" }, { "DialogQuests", "btn_close" }, { "DialogQuestCompleted", "btn_close" },
		{ "DialogShop", "btn_close" }, { "DialogEnergyShop", "btn_slot_1 btn_slot_2 btn_slot_3 btn_diamond_shop btn_close" },
		{ "DialogExchange", "btn_yes btn_no" }, { "DialogConfirmation", "btn_yes btn_no btn_close" }, { "DialogBonusMarket", "btn_close" },
		{ "DialogChits", "btn_unlock_levels btn_delete_save btn_level btn_add_ruby btn_add_energy btn_daily_reward btn_add_day " +
			"btn_open_treasury btn_add_exp_level btn_change_lang btn_ru btn_en btn_close" },
		{ "DialogCollections", "btn_close btns_test/btn_add_jewel btns_test/btn_clear_jewels btns_test/btn_cleat_slots" },
		{ "DialogDailyReward", "btn_close" }, { "DialogDiamondShop", "mazelord_gems_10 mazelord_gems_50 mazelord_gems_100 btn_close" },
		{ "DialogWiki", "btn_prev btn_next btn_close btn_play/btn_close" }, { "EnergyPanel", "btn_add" }, { "DiamondsPanel", "btn_add" },
		{ "BonusStartLevel", "btn_use btn_add" }, { "SlotBagItem", "btn_item" }, { "MarketSlot", "btn_buy" },
		{ "EditManager", "btn_items btn_monsters btn_other btn_play btn_load btn_save btn_create btn_delete " +
			"btn_move btn_remove btn_up btn_down" },
		{ "EdManager", "main_home main_delete main_play main_save main_load btn_exit btn_edit_level" } };

	// ---- list sizes the code reads (class.field -> element names; existing children of those names are used)
	public static string[] ListNames(Component c, string field)
	{
		// Keyed by the exact runtime type name, so a subclass of a listed class matches nothing
		// here.
		switch (c.GetType().Name + "." + field)
		{
		case "Ladder.stars_step_left": case "Hud.step_stars": case "DialogStartLevel.stars": case "DialogStartLevelOnGlobalMap.stars":
			return N("star_", 3);
		case "LevelRoom.fx_show_stars": case "DialogLevelCompleted.fx_get_stars": return new[] { "star1", "star2", "star3" };
		case "EnergyPanel.lifes": return N("life_", 5);
		// As many slots as DialogHero.max_slot_count, named from slot_1 upward.
		case "DialogHero.positions": return N("slot_", DialogHero.max_slot_count);
		case "DialogEnergyShop.fx_popups": return N("btn_slot_", 3);
		case "DialogDiamondShop.fx_popups": return new[] { "mazelord_gems_10", "mazelord_gems_50", "mazelord_gems_100" };
		case "DialogDiamondShop.txts_rubies": return N("rubies_", 3);
		case "DialogDiamondShop.txts_prices": return N("price_", 3);
		case "DialogDailyReward.floors_pos": return N("day_", 5);
		case "SlotCollection.prices": return N("price_", 3);
		}
		// Null for any other field: this table gives no names for it.
		return null;
	}

	/// <summary>
	/// Numbering starts at 1: N("star_", 3) gives star_1, star_2, star_3.
	/// </summary>
	static string[] N(string prefix, int n) { return Enumerable.Range(1, n).Select(i => prefix + i).ToArray(); }

	// ---- per component, before the rules: its buttons and the inspector values the code relies on
	public static void Extras(Component c)
	{
		string name = c.GetType().Name;
		// Names are split on single spaces, so a double space in a list yields an empty button
		// name.
		if (buttons.TryGetValue(name, out string list))
		{
			string[] b = list.Split(' ');
			for (int i = 0; i < b.Length; i++)
			{
				GameObject parent = c.gameObject;
				string[] p = b[i].Split('/');
				// For "a/b" the button goes under child a, reusing an existing a or making one.
				// With more than one slash only the first and last parts are used.
				if (p.Length > 1) parent = Wire.Children(parent.transform).FirstOrDefault(t => t.name == p[0])?.gameObject ?? Wire.Go(p[0], parent);
				// An existing child of that name is kept, so calling this twice adds no second
				// button. x centres the whole list 110 apart, counting names under a child too:
				// three names give -110, 0, 110. y is -150 on dialogs, -360 on the scene's
				// listener and -60 elsewhere.
				if (!Wire.Children(parent.transform).Any(t => t.name == p[p.Length - 1]))
					Wire.Btn(p[p.Length - 1], parent, (i - (b.Length - 1) / 2f) * 110, c is DialogBase ? -150 : c == Wire.scene_listener ? -360 : -60);
			}
		}
		switch (c)
		{
		case Hero h: h.moveSpeed = 5; h.isVeryFastMove = true; break;   // one cell in 0.2 s, no in-between frames
		case Ladder _: Wire.Set(c, "fx_door_lock_popup", Wire.Add<FxPopup>(Wire.Spr("door_lock", c.gameObject))); break;
		case EnergyPanel _: Wire.Set(c, "txt_delay_add_energy", Wire.Add<tk2dTextMesh>(Wire.Go("txt_delay_add_energy", Wire.Spr("timer_panel", c.gameObject, 0, -40)))); break;
		case DialogQuests _: case DialogShop _: case DialogBonusMarket _: case DialogCollections _:   // the list scrolls its content
			Wire.Set(c, "slot_h", 70f);
			Wire.Set(c, "scroll_manager", Wire.Add<ScrollManager>(Wire.Go("content", c.gameObject)));
			break;
		case EditManager _:
			string[] lbl = { "name", "pack", "help", "size", "min_steps" };
			// Labels go 30 apart, from "name" at y 10 down to "min_steps" at y 130.
			for (int i = 0; i < lbl.Length; i++) Wire.Set(c, "pos_lbl_" + lbl[i], new Vector2(10, 10 + 30 * i));
			break;
		}
		if (c is LevelObject lo)
		{
			// Every level object needs a "sprite" child. A missing one is made from the sprite
			// named like the object.
			if (!Wire.Children(c.transform).Any(t => t.name == "sprite")) Wire.Spr("sprite", c.gameObject, 0, 0, 0, c.name);
			// The lists match the GameObject's exact name, so a name with any suffix is not
			// pushable unless its type says so.
			lo.can_be_pushed = items.Contains(c.name) || monsters.Contains(c.name) || c is Jewel || c is TutorJewel;
			// Whatever can be pushed also blocks. Solids, Hero and Ladder block without moving;
			// flats do neither.
			lo.block_for_pushing = lo.can_be_pushed || solids.Contains(c.name) || c is Hero || c is Ladder;
		}
	}

	public static GameObject PrefabField(string field)
	{
		// Null for fields this table does not name.
		if (!prefab_fields.TryGetValue(field, out Type t)) return null;
		// These need more than their component: a sprite, a ScrollElement, or a prefab name that
		// differs from the type's.
		switch (field)
		{
		case "pref_level_room": return Wire.Prefab("LevelRoom", t, (root, c) => { Wire.Sprite(root, "room"); Wire.Add<ScrollElement>(root); });
		case "pref_slot_collection": return Wire.Prefab("SlotCollection", t, (root, c) => Wire.Add<ScrollElement>(root));
		case "pref_res_panel": return ResPanel();
		case "btn_level_prefab": return Wire.Prefab("btn_level", t, (root, c) => Wire.Sprite(root, "btn_level"));
		case "pref_fx_meteorit": return Wire.Prefab("FxMeteorit", t, (root, c) => Wire.Sprite(root, "ScrollMeteorit"));
		case "darkScreenObj": return Wire.Prefab("DarkScreen", t, (root, c) => Wire.Add<MeshRenderer>(root));
		}
		// Every other field gets a bare prefab named after its component type.
		return Wire.Prefab(t.Name, t);
	}

	static GameObject ResPanel()
	{
		return Wire.Prefab("ResPanel", typeof(ResPanel), (root, c) => {
			// EnergyPanel sits 120 left of the panel's centre and DiamondsPanel 120 right of it.
			Wire.Add<EnergyPanel>(Wire.Go("EnergyPanel", root, -120));
			Wire.Add<DiamondsPanel>(Wire.Go("DiamondsPanel", root, 120));
		});
	}

	/// <summary>
	/// One prefab per name in the lists above. The component on each root decides how the level
	/// treats it.
	/// </summary>
	static List<GameObject> LevelPrefabs()
	{
		var l = new List<GameObject>();
		foreach (string n in items) l.Add(Wire.Prefab(n, typeof(Item)));
		foreach (string n in monsters) l.Add(Wire.Prefab(n, typeof(Monster)));
		foreach (string n in solids.Concat(flats)) l.Add(Wire.Prefab(n, typeof(LevelObject)));
		foreach (var kv in special) l.Add(Wire.Prefab(kv.Key, kv.Value));
		// Since C# 5 each foreach iteration has its own kv, so every lambda keeps its own name and
		// lifetime.
		foreach (var kv in fx_timed) l.Add(Wire.Prefab(kv.Key, root => { Wire.Sprite(root, kv.Key); Wire.Add<DestroyByTimer>(root).time = kv.Value; }));
		foreach (string n in fx_still) l.Add(Wire.Prefab(n, root => Wire.Sprite(root, n)));
		foreach (var kv in fx_comp)
			l.Add(kv.Key == "ResPanel" ? ResPanel() : Wire.Prefab(kv.Key, kv.Value, (root, c) => { if (c is ButtonSight) Wire.Sprite(root, "sight"); }));
		return l;
	}

	static List<GameObject> Dialogs()
	{
		// Every concrete DialogBase subclass gets a prefab; abstract ones cannot be added as
		// components. Sorting by name keeps the list order stable, since GetTypes gives no fixed
		// order.
		return Wire.game.GetTypes().Where(t => t.IsSubclassOf(typeof(DialogBase)) && !t.IsAbstract).OrderBy(t => t.Name)
			.Select(t => Wire.Prefab(t.Name, t)).ToList();
	}

	static List<AudioClip> Clips(string names)
	{
		// Each clip carries only its name; no sound data is set.
		return names.Split(' ').Select(n => new AudioClip { name = n }).ToList();
	}

	// ---- the scenes
	public static void Build(string scene)
	{
		// Cleared first so the previous scene's listener is not used to place this scene's
		// buttons. Logo, LoadingLevel and Comics set none.
		Wire.scene_listener = null;
		Common(scene);
		switch (scene)
		{
		case "Logo": Logo(); break;
		case "LoadingLevel": Wire.Add<LoadingLevel>(Wire.Go("LoadingLevel")); break;
		case "Comics": Comics(); break;
		case "GlobalMap": GlobalMap(); break;
		case "Level": Level(); break;
		case "Editor": Editor(); break;
		case "EdLevel": EdLevel(); break;
		default: Debug.Log("Level '" + scene + "' couldn't be loaded because it has not been added to the build settings."); break;
		}
		// Runs last, once every object of the scene exists.
		Wire.FillAll();
	}

	// In every scene: the camera, SceneManager (Fade, lock_mouse), DialogManager (fade prefab, one prefab per dialog),
	// SoundManager (a blank clip per sound the code plays) and MusicManager (the scene's music).
	static void Common(string scene)
	{
		// The camera sits at z -1000, in front of everything placed near z 0.
		GameObject cam = Wire.Go("MainCamera", null, 0, 0, -1000);
		Wire.camera = Wire.Add<Camera>(cam);
		Wire.camera.orthographicSize = scene == "Editor" ? 4.5f : Screen.height / 2f;   // pixels; the pack editor works in units
		Wire.Add<MainCamera>(cam);
		Wire.Add<SceneManager>(Wire.Go("SceneManager"));
		Wire.Set(Wire.Add<DialogManager>(Wire.Go("DialogManager")), "dialogs_prefabs", Dialogs());
		var snd = Wire.Add<SoundManager>(Wire.Go("SoundManager"));
		Wire.Set(snd, "sounds", Clips("Button Door Beads 8bitPickUp 8bitLevelUp Kick kick_rock OpenDoor Coin Coin2 buy UseItem PickUp2 " +
			"Drop Bubble Bottle flame Sword Swing boots_step_1 boots_step_2 close_lock level_completed eat_apple TurnPage CloseBook"));
		Wire.Set(snd, "musics", Clips("music_map music_level"));
		GameObject music = Wire.Go("MusicManager");
		// StartsWith("Ed") covers both Editor and EdLevel, so they play the level music like
		// Level. Every other scene plays the map music.
		Wire.Add<AudioSource>(music).clip = Clips(scene == "Level" || scene.StartsWith("Ed") ? "music_level" : "music_map")[0];
		Wire.Add<MusicManager>(music);
	}

	static void Logo()
	{
		GameObject go = Wire.Go("ScreenLogo");
		Wire.Add<ScreenLogo>(go);
		Wire.Add<AnimationLogo>(Wire.Spr("logo", go));
	}

	static void Comics()
	{
		GameObject go = Wire.Go("ComicsManager");
		var cm = Wire.Add<ComicsManager>(go);
		var pages = new ComicsScene[3];
		for (int i = 0; i < pages.Length; i++)
		{
			GameObject page = Wire.Spr("page_" + (i + 1), go, 0, 0, 0, "comics_" + (i + 1));
			// Pages start inactive. ComicsPageClip.OnEnable resets the page's clock and calls
			// HideFade each time a page is shown.
			page.SetActive(false);
			pages[i] = Wire.Add<ComicsScene>(page);
			Wire.Add<ComicsPageClip>(page);
		}
		Wire.Set(cm, "comics_scenes", pages);
		// The fade starts fully transparent (alpha 0).
		Wire.Sprite(Wire.Go("img_fade", go, 0, 0, -100), "fade").color = new Color(0, 0, 0, 0);
	}

	static Vector3 RoomPos(int i)
	{
		// Five rooms per row, with rows running back and forth, 170 apart in x and 150 in y from y
		// 120. Room 0 is at (-340, 120), room 4 at (340, 120), and room 5 right above it at (340,
		// 270).
		int row = i / 5, col = row % 2 == 0 ? i % 5 : 4 - i % 5;
		return new Vector3((col - 2) * 170, 120 + row * 150);
	}

	// GlobalMap: one room position per level of the pack, the map climbing from the first room (GlobalMap scrolls the
	// content to 70 - a room's y, never above -50), a lock per pack
	// above its first room, the moving panels (names GlobalMap switches on) with their buttons, energy and diamonds.
	static void GlobalMap()
	{
		GameObject go = Wire.Go("GlobalMap");
		var gm = Wire.Add<GlobalMap>(go);
		Wire.scene_listener = gm;
		// Levels are loaded before their count and packs are read below.
		XmlSaver.Instance.LoadLevels();
		List<InfoLevel> levels = StorageLevels.Instance.levels;
		GameObject content = Wire.Go("scroll_content", go);
		var sm = Wire.Add<ScrollManager>(content);
		GameObject rooms = Wire.Go("levels", content), positions = Wire.Go("positions", content);
		// Starts at 0, so with no levels min_y is 70 and the sign stands at y 150.
		float top = 0;
		var locks = new List<AreaLock>();
		for (int i = 0; i < levels.Count; i++)
		{
			Vector3 p = RoomPos(i);
			Wire.Go("pos_" + (i + 1), positions, p.x, p.y);
			top = Mathf.Max(top, p.y);
			string pack = levels[i].level_pack;
			// Pack "1" never gets a lock. Every other pack gets one, 75 above the first room found
			// in that pack.
			if (pack != "1" && !locks.Any(a => a.pack_name == pack))
			{
				var area = Wire.Add<AreaLock>(Wire.Go("area_" + pack, content, p.x, p.y + 75));
				area.pack_name = pack;
				locks.Add(area);
			}
		}
		sm.max_y = -50;
		// With ten levels the top room is at y 270, so min_y is -200 while max_y stays -50.
		Wire.Set(sm, "min_y", 70 - top);
		Wire.Set(gm, "scroll_manager", sm);
		Wire.Set(gm, "levels", rooms);
		Wire.Set(gm, "positions", positions);
		Wire.Set(gm, "scroll_content", content);
		Wire.Set(gm, "area_locks", locks);
		Wire.Set(gm, "to_be_continued", Wire.Spr("to_be_continued", content, 0, top + 150));
		Wire.Set(gm, "treasury_attanthion", Inactive(Wire.Spr("treasury_attanthion", content)));
		Wire.Set(gm, "treasury_arrow_up", Inactive(Wire.Spr("treasury_arrow_up", go, 460, 300)));
		Wire.Set(gm, "treasury_arrow_down", Inactive(Wire.Spr("treasury_arrow_down", go, 460, -300)));
		Wire.Btn("btn_chits", go, 460, 0);
		var panels = new List<MovingPanel>();
		GameObject Panel(string name, float x, float y, float from_y)
		{
			GameObject p = Wire.Go(name, go, x, y);
			panels.Add(Wire.Add<MovingPanel>(p));
			// start is placed so its y equals from_y: btn_hero at -330 coming from -530 gets start
			// at local -200. finish is the panel's own spot, and core holds its content.
			Wire.Go("start", p, 0, from_y - y);
			Wire.Go("finish", p);
			return Wire.Go("core", p);
		}
		GameObject hero = Panel("btn_hero", -420, -330, -530);
		Wire.Btn("btn_dlg_hero", hero);
		Wire.Go("pos_inventory", hero);
		Wire.Btn("btn_shop", Panel("btn_shop", -280, -330, -530));
		GameObject quests = Panel("btn_quests", -140, -330, -530);
		Wire.Btn("btn_quests", quests);
		Wire.Go("pos_quests", quests);
		GameObject coll = Panel("panel_collections", 280, -330, -530);
		Wire.Set(gm, "fx_popup_btn_collection", Wire.Add<FxPopup>(Wire.Btn("btn_collections", coll)));
		Wire.Go("pos_collections", coll);
		Wire.Btn("btn_options", Panel("panel_options", 420, -330, -530));
		// The two top panels come down from 530 to 330.
		Wire.Add<EnergyPanel>(Wire.Go("EnergyPanel", Panel("panel_energy", -300, 330, 530)));
		Wire.Add<DiamondsPanel>(Wire.Go("DiamondsPanel", Panel("panel_diamonds", 300, 330, 530)));
		Wire.Set(gm, "moving_panels", panels);
	}

	static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

	// the 6x6 grid of Floor cells (cell_X_Y), y going down
	static void Grid(GameObject floor, float cell)
	{
		// Row y = 0 is the top. With CELL 100, cell_0_0 is at (-250, 250) and cell_5_5 at (250,
		// -250).
		for (int y = 0; y < 6; y++)
			for (int x = 0; x < 6; x++)
			{
				var f = Wire.Add<Floor>(Wire.Spr("cell_" + x + "_" + y, floor, (x - 2.5f) * cell, (2.5f - y) * cell, 0, "floor"));
				f.x = x;
				f.y = y;
			}
	}

	// Level: the grid under `floor`, field and walls, the treasury panel (shown in the treasury room), the back to
	// editor button; the Hud with Level's buttons (Level listens to them: the Hud is no listener).
	static void Level()
	{
		GameObject go = Wire.Go("Level");
		var level = Wire.Add<Level>(go);
		Wire.scene_listener = level;
		level.prefabs = LevelPrefabs();
		Grid(Wire.Go("floor", go, 0, 0, Layers.Level_Floor), CELL);
		Wire.Spr("field", go, 0, 0, Layers.Level_Fon, "field_1");
		Wire.Spr("walls", go, 0, 0, Layers.Level_Fon - 1, "walls_1");
		Wire.Spr("darkness", go, 0, 0, Layers.Level_FogWar);
		Wire.Go("dungeon_temp", go);
		Wire.Btn("btn_quit_from_treasury", Inactive(Wire.Go("treasury_panel", go, 0, 330)));
		Wire.Btn("btn_back", Wire.Go("btn_back_to_editor", go, -450, 330));
		Wire.Add<ExpPanel>(Wire.Go("exp_panel", go, 0, 340));
		GameObject hud = Wire.Go("Hud");
		Wire.Add<Hud>(hud);
		Wire.Go("inventory", hud, 0, -330);
		string[] res = { "res_lifes", "Life", "res_shields", "Shield", "res_coins", "Gold" };   // ResManager's icon template
		for (int i = 0; i < res.Length; i += 2)
		{
			// i steps by 2 over the name/icon pairs, so the rows land at y 320, 280 and 240.
			GameObject r = Wire.Go(res[i], hud, -480, 320 - i * 20);
			Wire.Spr("icon", r, 0, 0, 0, res[i + 1]);
			Wire.Add<ResManager>(r);
		}
		Wire.Btn("btn_restart", hud, -450, 330);
		Wire.Btn("btn_options", hud, 450, 330);
		Wire.Btn("btn_market", hud, 450, -330);
	}

	static readonly string[] ed_items = { "Boots", "AngryRock", "Torchlight", "ScrollMeteorit", "ScrollPush", "Shield", "Gold", "Hammer",
		"Key", "PotionLife", "ElixirLife" };
	static readonly string[] ed_monsters = { "AngryTree", "Bat", "Skeleton", "Snake", "Spider", "GooMax", "GooMin" };
	static readonly string[] ed_others = { "Door", "wall_1", "Stings", "Web", "Sentry", "Chest", "Hero", "Ladder", "Trader", "SecretWall", "Price" };

	// Editor (the level pack editor, in units: cells are 1 apart around 0): object palettes of EditButtons named
	// after the objects, the level buttons panel with its scroll bar, EditManager's buttons.
	static void Editor()
	{
		GameObject go = Wire.Go("EditManager");
		Wire.scene_listener = Wire.Add<EditManager>(go);
		// The Editor's third palette shows "Wall" where the list says "wall_1" and adds
		// "BrokenWall". EdLevel uses the list as it stands.
		string[][] lists = { ed_items, ed_monsters, ed_others.Select(n => n == "wall_1" ? "Wall" : n).Concat(new[] { "BrokenWall" }).ToArray() };
		string[] boxes = { "items", "monsters", "others" };
		for (int b = 0; b < 3; b++)
		{
			GameObject box = Wire.Go(boxes[b], go, 4.2f, 3);
			// Two columns 0.8 apart and rows 0.7 down, so the fourth button is at (0.8, -0.7).
			for (int i = 0; i < lists[b].Length; i++) Wire.Add<EditButton>(Wire.Spr(lists[b][i], box, (i % 2) * 0.8f, -(i / 2) * 0.7f));
		}
		string[] btns = buttons["EditManager"].Split(' ');
		// Twelve buttons 0.9 apart along y -4, from x -5.4 to 4.5.
		for (int i = 0; i < btns.Length; i++) Wire.Btn(btns[i], go, -5.4f + i * 0.9f, -4);
		GameObject list = Wire.Go("level_btns_panel", go, -5, 3.2f);
		Wire.Set(Wire.scene_listener, "levels_panel_bottom", Wire.Go("levels_panel_bottom", go, -5, -3.4f));   // the list's visible bottom
		// Made at the scene root, not under EditManager.
		GameObject scroll = Wire.Go("scroll_panel", null, -3.7f, 0);
		Wire.Add<EditScrollPanel>(scroll);
		Wire.Spr("btn_scroll", scroll, 0, 2.827f);
	}

	// EdLevel (the custom level editor, EdManager): the grid, three insets (EdInsetButton) whose content holds the
	// EdButtons named after the objects EdManager switches on, the main buttons.
	static void EdLevel()
	{
		GameObject go = Wire.Go("EdManager");
		var ed = Wire.Add<EdManager>(go);
		Wire.scene_listener = ed;
		Wire.Go("levels_manager", go, 1200, 0);
		Inactive(Wire.Spr("green_select", go, 0, 0, -10));
		Grid(Wire.Go("floor", go, 0, 0, Layers.Level_Floor), CELL);
		var insets = new List<EdInsetButton>();
		string[][] lists = { ed_items, ed_monsters, ed_others };
		string[] names = { "inset_items", "inset_monsters", "inset_other" };
		for (int n = 0; n < 3; n++)
		{
			// Each tab steps 70 right while its content steps 70 back, so all three contents open
			// at x 340, y 260.
			GameObject inset = Wire.Spr(names[n], go, 340 + n * 70, 330);
			insets.Add(Wire.Add<EdInsetButton>(inset));
			GameObject content = Wire.Go("content", inset, -n * 70, -70);
			var btns = new List<EdButton>();
			for (int i = 0; i < lists[n].Length; i++)
			{
				// Two columns 70 apart, with rows 60 down.
				GameObject b = Wire.Spr(lists[n][i], content, (i % 2) * 70, -(i / 2) * 60);
				Wire.Add<UnityEngine.UI.Image>(b);
				btns.Add(Wire.Add<EdButton>(b));
			}
			Wire.Set(insets[n], "btns", btns);
		}
		Wire.Set(ed, "insets", insets);
	}
}

// A comics page's animation clip (gone with the scene): its events call the page's HideFade as it starts,
// ShowFade a second before its end and StopAnimation at its end (the next page, or the game after the last).
public class ComicsPageClip : MonoBehaviour
{
	/// <summary>
	/// Clip length in seconds; ShowFade fires one second before the end.
	/// </summary>
	const float LENGTH = 4;
	float time;

	void OnEnable()
	{
		// Reset on each enable, so a page shown again replays from its start.
		time = 0;
		GetComponent<ComicsScene>().HideFade();
	}

	void Update()
	{
		float before = time;
		time += Time.deltaTime;
		// Fires once, on the frame that crosses 3 s.
		if (before < LENGTH - 1 && time >= LENGTH - 1) GetComponent<ComicsScene>().ShowFade();
		// From 4 s on, this runs on every Update while the page stays active.
		if (time >= LENGTH) GetComponent<ComicsScene>().StopAnimation();
	}
}
