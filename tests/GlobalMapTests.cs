/*
 * These tests check the global map scene. Each one starts from a save that MapAt builds: the first
 * levels are completed with a repeating pattern of 3, 2 and 1 stars, at a given exp level, with
 * optional extra setup. The tests then find scene objects by path to read how the rooms, pack
 * areas and panels look. State and States turn the 14 rooms into one string of characters. Clicks
 * on rooms lead to loading a level or opening dialogs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The global map. Packs: levels 1-6 pack 1, 7-9 pack 2 (exp level 7), 10-11 pack 3 (14), 12-14 pack 4 (23).
public class GlobalMapTests : Play
{
	/// <summary>
	/// A room's path is this prefix with the room's index appended.
	/// </summary>
	const string ROOMS = "GlobalMap/scroll_content/levels/#";

	// the map on a save with the first `completed` levels done (3, 2, 1, 3... stars) at an exp level
	void MapAt(int completed, int exp_level, Action<Variables> more = null)
	{
		StartWith("GlobalMap", v => {
			// The expression 3 - i % 3 gives 3, 2, 1, 3, 2, 1, so 6 completed levels show as
			// "321321".
			for (int i = 0; i < completed; i++) v.levels_stars[i] = 3 - i % 3;
			v.exp_level = exp_level;
			more?.Invoke(v);
		});
	}

	// a room as shown: L locked, C current, else its stars shown
	static string State(int i)
	{
		string r = ROOMS + i + "/";
		// The lock is checked first because Find returns null after it has dropped. A current room
		// hides its gray stars, and any other room reports the count of its stars shown, from "0"
		// to "3".
		GameObject level_lock = Find(r + "level_lock");   // gone once it dropped
		if (level_lock != null && level_lock.activeSelf) return "L";
		if (!Find(r + "stars_gray").activeSelf) return "C";
		return new[] { "star1", "star2", "star3" }.Count(s => Find(r + s).activeSelf).ToString();
	}

	/// <summary>
	/// Rooms 0 to 13 give one character each.
	/// </summary>
	static string States() { return string.Concat(Enumerable.Range(0, 14).Select(State)); }

	[Fact]
	public void Map_LogoClosesThenPlayableRoomLoadsItsLevel()
	{
		MapAt(6, 7, v => GlobalMap.need_show_logo = true);
		Do("wait 1");   // the logo drops in
		Do("click DialogLogo (Clone)");
		Do("wait 1");
		Assert.True(Find("DialogLogo (Clone)") == null);
		// With 6 levels done, room 6 is the current one and room 7 is locked: a click there opens
		// no dialog and loads nothing.
		Do("click " + ROOMS + "7");   // locked: nothing
		Do("wait 1");
		Assert.Equal("GlobalMap", Application.loadedLevelName);
		Assert.False(DialogManager.Instance.IsShowingDialog());
		Do("click " + ROOMS + "6");
		// The loading dialog appears at once, before the scene changes.
		Assert.NotNull(Find("DialogManager/DialogLoading"));
		Do("wait 1");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(6, Level.Instance.current_level_num);
	}

	[Theory]
	[InlineData(6, 1, "321321LLLLLLLL", "LLL")]   // the next room's pack is locked by exp level
	[InlineData(6, 7, "321321CLLLLLLL", "OLL")]
	public void Rooms_AndPackAreas_BySaveAndExpLevel(int completed, int exp_level, string rooms, string areas)
	{
		// Row 1: pack 2 needs exp level 7, so at exp level 1 room 6 stays locked. For each area,
		// the lock, the exp star and an opaque door must agree.
		MapAt(completed, exp_level);
		Assert.Equal(rooms, States());
		string shown = "";
		foreach (string pack in new[] { "2", "3", "4" })
		{
			bool locked = Find("area_" + pack + "/lock_obj").activeSelf;
			Assert.Equal(locked, Find("area_" + pack + "/exp_level_star").activeSelf);
			Assert.Equal(locked ? 1 : 0, Find("area_" + pack + "/door").GetComponent<tk2dSprite>().color.a);
			shown += locked ? "L" : "O";
		}
		Assert.Equal(areas, shown);
	}

	[Theory]
	[InlineData(1, "")]
	[InlineData(2, "btn_hero")]
	[InlineData(3, "btn_hero btn_shop")]
	[InlineData(4, "btn_hero btn_shop btn_quests")]
	public void Panels_ByExpLevel(int exp_level, string shown)
	{
		MapAt(0, exp_level);
		Do("wait 1.5");
		string[] all = { "btn_hero", "btn_shop", "btn_quests", "panel_collections", "panel_options" };
		// A panel counts as raised when its core sits on its finish point, within a squared
		// distance of 1e-6.
		var up = all.Where(p => (Find("GlobalMap/" + p + "/core").transform.position - Find("GlobalMap/" + p + "/finish").transform.position).sqrMagnitude < 1e-6f);
		Assert.Equal((shown + " panel_collections panel_options").Trim(), string.Join(" ", up));
		Assert.False(Find("btn_chits").activeSelf);   // test mode only
	}

	[Theory]
	[InlineData(2, "bag_item_food_1", "DialogHero")]
	[InlineData(2, null, "DialogEnergyShop")]
	[InlineData(1, "bag_item_food_3", "DialogEnergyShop")]   // no bag before exp level 2
	public void NoEnergy_RoomOpensFoodOrEnergyShop(int exp_level, string food, string dialog)
	{
		// With level 1 completed, room 1 can be played, so clicking it at 0 energy tests what
		// opens instead of the level.
		MapAt(1, exp_level, v => {
			v.energy = 0;
			if (food != null) v.ChangeBagItem(food, 1);
		});
		Do("click " + ROOMS + "1");
		Do("wait 1");
		Assert.Equal("GlobalMap", Application.loadedLevelName);
		Assert.NotNull(Find("DialogManager/" + dialog));
		if (dialog == "DialogHero") Assert.True(Find("DialogManager/DialogHero").GetComponent<DialogHero>().need_show_food);
	}

	[Fact]
	public void CompletedLevel_RoomGetsStarsThenNextUnlocks()
	{
		// Room 0 shows 0 stars at first, while its completion animates up to 3.
		MapAt(1, 1, v => GlobalMap.level_completed_num = 0);   // as Level sets it on a win
		Assert.Equal("0L", States().Substring(0, 2));
		Do("click " + ROOMS + "0");   // not clickable while it shows
		Assert.False(DialogManager.Instance.IsShowingDialog());
		Do("wait 0.4");
		Assert.Equal("3L", States().Substring(0, 2));
		Assert.NotEqual(1f, Find(ROOMS + "0/star3").transform.localScale.x);   // popping up
		Do("wait 1.5");
		Assert.NotNull(Find(ROOMS + "1/level_lock").GetComponent<FxDrop>());
		// The next room's lock drops with a Door sound, and afterwards level_completed_num is
		// reset to -1.
		Assert.Equal("One shot audio 0,0 <Door v=0.3 playing>", Do("tree One shot audio"));
		Do("wait 1.5");
		Assert.Equal("3C", States().Substring(0, 2));
		Assert.Equal(-1, GlobalMap.level_completed_num);
		Do("click " + ROOMS + "1");
		Do("wait 1");
		Assert.Equal(1, Level.Instance.current_level_num);
	}
}
