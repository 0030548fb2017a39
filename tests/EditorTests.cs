using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level pack editor ("Editor", EditManager) and the custom level editor ("EdLevel", EdManager).
public class EditorTests : Play, IDisposable
{
	/// <summary>
	/// Null until StartEditor runs, so Dispose deletes a folder only for the tests that made one.
	/// </summary>
	string data;   // a copy of the built Assets: the pack editor's save writes Resources/levels.xml there

	// The pack editor on a copy of the pack (never the build's own), with the test's own save.
	void StartEditor()
	{
		Start("Editor");
		// A fresh folder for each test, so repeated or parallel runs never share or overwrite one
		// pack.
		data = Path.Combine(Path.GetTempPath(), "mazelord-data-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(data, "Resources"));
		// GetFiles is not recursive: only the files directly in Resources are copied, not
		// subfolders.
		foreach (string f in Directory.GetFiles(Path.Combine(EngineHost.DataPath, "Resources")))
			File.Copy(f, Path.Combine(data, "Resources", Path.GetFileName(f)));
		HostGame.Start("Editor", EngineHost.PrefsPath, data);
	}

	void IDisposable.Dispose()
	{
		// The base teardown runs before the copy is removed.
		Dispose();
		if (data != null) Directory.Delete(data, true);
	}

	// a click on cell (x, y) of the pack editor's grid (world units, cells 1 apart around 0)
	void Cell(int x, int y) { Do(FormattableString.Invariant($"click EditManager {x - 2.5f} {2.5f - y}")); }

	static string Describe(IEnumerable<InfoObject> objs)
	{
		// One "name x,y" for each object, in the list's own order, so the expected strings also
		// fix that order.
		return string.Join(" ", objs.Select(o => o.object_name + " " + o.object_position_x + "," + o.object_position_y));
	}

	static string EditObjects() { return Describe(EditManager.Instance.edit_objects.Select(e => e.info_object)); }

	static string EdObjects()
	{
		// Unity's bool conversion drops root objects without an EdObject.
		var objs = EngineHost.RootObjects().Select(g => g.GetComponent<EdObject>()).Where(e => e);
		// Sorted, so the result does not depend on the order of the scene's root objects.
		return string.Join(" ", objs.Select(e => e.name + " " + e.x + "," + e.y).OrderBy(s => s));
	}

	static string LevelObjects(string name)
	{
		return string.Join(" ", global::Level.Instance.GetLevelObjects(name).Select(o => o.X + "," + o.Y));
	}

	[Fact]
	public void PackEditor_CreatePlaceSaveReloadPlayAndBack()
	{
		StartEditor();
		Do("button EditManager btn_create");
		Do("click EditManager/others/Hero");
		// Cell(1, 1) clicks at (1 - 2.5, 2.5 - 1) = (-1.5, 1.5), the position asserted for the
		// hero below.
		Cell(1, 1);
		Do("click EditManager/others/Ladder");
		Cell(4, 4);
		Assert.Equal("Hero -1.5,1.5 [Hero]", Do("tree Hero"));   // drawn on its cell
		Do("type 0 Crypt");
		Do("type 4 3");
		Do("button EditManager btn_save");
		Assert.Contains("<level_name>Crypt</level_name>", File.ReadAllText(Path.Combine(data, "Resources", "levels.xml")));

		Do("scene Editor");   // a new load reads the pack back
		List<InfoLevel> levels = StorageLevels.Instance.levels;
		// The 14 levels of the pack plus the new one, which is last at index 14.
		Assert.Equal(15, levels.Count);
		Assert.Equal("Crypt 3 Hero 1,1 Ladder 4,4", levels[14].level_name + " " + levels[14].level_min_steps + " " + Describe(levels[14].objects));
		Assert.Equal(15, EditManager.Instance.btns_levels.Count);
		Do("down scroll_panel");
		Do("over scroll_panel -3.7 -4");   // the scroll bar to its bottom: the list to its end, where it stays
		Do("up scroll_panel -3.7 -4");
		Do("wait 1");
		// 3.2 top + 15 buttons × 1.05 - 6.6 + 0.5 = 12.85.
		Assert.Equal(3.2f + 15 * 1.05f - 6.6f + 0.5f, Find("level_btns_panel").transform.position.y, 3);
		Do("wheel 10");   // and back to its top
		Assert.Equal(3.2f, Find("level_btns_panel").transform.position.y, 3);

		Do("click btn_level[14]");
		Do("button EditManager btn_play");
		Do("wait 1");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal("1,1", LevelObjects("Hero"));
		Assert.Equal("4,4", LevelObjects("Ladder"));
		// The 3 minimum steps entered, plus 13.
		Assert.Equal(3 + 13, Hud.Instance.steps_left);

		Do("button Level btn_back");
		Assert.Equal("Editor", Application.loadedLevelName);
		Assert.Contains("field 0: Crypt", EngineHost.GuiText);
		Assert.Equal("Hero 1,1 Ladder 4,4", EditObjects());
	}

	[Fact]
	public void PackEditor_PlacesOncePerCellAndName_MovesToAFreeCell_RemovesTheCell()
	{
		// No copy is made: this test never saves, so the build's pack is left as it was.
		Start("Editor");
		Do("button EditManager btn_create");
		Do("button EditManager btn_items");
		Do("click EditManager/items/Key");
		Cell(2, 2);
		Cell(2, 2);
		Do("button EditManager btn_monsters");
		Do("click EditManager/monsters/Bat");
		Cell(2, 2);
		Cell(3, 3);
		Assert.Equal("Key 2,2 Bat 2,2 Bat 3,3", EditObjects());

		Do("button EditManager btn_move");
		Do("down EditManager 0.5 -0.5");   // the bat on 3,3
		Do("over EditManager -0.5 0.5");   // 2,2 is taken
		Assert.Equal("Key 2,2 Bat 2,2 Bat 3,3", EditObjects());
		Do("over EditManager 2.5 2.5");    // any free cell
		Do("up EditManager 2.5 2.5");
		Assert.Equal("Key 2,2 Bat 2,2 Bat 5,0", EditObjects());

		Do("button EditManager btn_remove");
		Cell(2, 2);   // all on that cell
		Assert.Equal("Bat 5,0", EditObjects());
		// Edits go straight into the last entry of the stored level list.
		Assert.Equal("Bat 5,0", Describe(StorageLevels.Instance.levels.Last().objects));
	}

	[Fact]
	public void PackEditor_MovesUpAndDownAndDeletesLevels()
	{
		Start("Editor");   // nothing saved
		List<InfoLevel> levels = StorageLevels.Instance.levels;
		// Reads `levels` on each call, so every assert sees the current order.
		string Names() { return string.Join(",", levels.Take(4).Select(l => l.level_name)); }
		Do("click btn_level[2]");
		Do("button EditManager btn_up");
		Assert.Equal("Level 1,Level 3,Level 2,Level 4", Names());
		Do("button EditManager btn_up");
		Do("button EditManager btn_up");   // at the top it stays
		Assert.Equal("Level 3,Level 1,Level 2,Level 4", Names());
		Do("button EditManager btn_down");
		Assert.Equal("Level 1,Level 3,Level 2,Level 4", Names());
		// The buttons stay in the same order as the levels after each move.
		Assert.Equal(levels, EditManager.Instance.btns_levels.Select(b => b.info_level));

		Do("button EditManager btn_delete");
		Assert.Equal("Level 1,Level 2,Level 4,Level 5", Names());
		// Deleting the chosen level also clears the grid.
		Assert.Empty(EditManager.Instance.edit_objects);
		Do("button EditManager btn_delete");   // none chosen: nothing goes
		Do("button EditManager btn_down");
		// 14 - 1: only the first delete removed a level.
		Assert.Equal(13, levels.Count);
		Assert.Equal(levels, EditManager.Instance.btns_levels.Select(b => b.info_level));

		Do("click btn_level[12]");
		Do("button EditManager btn_down");   // at the bottom it stays
		// Level 14 is the last of the 13 and stays at index 12.
		Assert.Equal("Level 14", levels[12].level_name);
	}

	[Fact]
	public void PackEditor_PlayWithoutHeroShowsTheNoHeroLabel()
	{
		Start("Editor");
		Do("button EditManager btn_create");
		Do("click EditManager/others/Ladder");
		Cell(4, 4);
		Do("button EditManager btn_play");
		// Play is refused without a hero: the label shows for a moment, then the play label comes
		// back.
		Assert.Equal("Editor", Application.loadedLevelName);
		Assert.True(Find("EditManager/lbl_no_hero").activeSelf);
		Assert.False(Find("EditManager/lbl_play").activeSelf);
		Do("wait 1");
		Assert.False(Find("EditManager/lbl_no_hero").activeSelf);
		Assert.True(Find("EditManager/lbl_play").activeSelf);
	}

	[Fact]
	public void CustomEditor_PlaceDragDeleteSaveLoadPlay()
	{
		Start("EdLevel");
		Do("click inset_other");
		Do("button EdManager Hero");
		Do("click cell_1_1");
		Do("button EdManager wall_1");
		Do("click cell_2_1");
		Do("button EdManager Door");
		Do("click cell_3_3");
		Do("button EdManager Ladder");
		Do("click cell_4_4");
		// Choosing the chosen tool again switches to moving objects.
		Do("button EdManager Ladder");   // the chosen one again: the arrow
		Do("down cell_4_4");
		Do("over cell_4_3");
		Do("up cell_4_3");
		Do("button EdManager main_delete");
		Do("click cell_3_3");
		Do("button EdManager main_save");
		// The door was deleted; the order is the one the save keeps.
		Assert.Equal("Ladder 4,3 Hero 1,1 Wall 2,1", Describe(Vars.custom_info_level.objects));

		Start("EdLevel");   // a new start loads it from the save
		Assert.Equal("Hero 1,1 Ladder 4,3 Wall 2,1", EdObjects());
		Do("button EdManager main_play");   // through the loading screen
		Do("wait 2");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal("1,1", LevelObjects("Hero"));
		Assert.Equal("4,3", LevelObjects("Ladder"));
		Do("key RightArrow");   // the editor's wall is the level's Wall: it stops the hero
		Do("wait 1");
		Assert.Equal("1,1", LevelObjects("Hero"));
	}

	[Fact]
	public void CustomEditor_DragsOnlyToAFreeNeighbouringCell()
	{
		Start("EdLevel");
		Do("click inset_other");
		Do("button EdManager Door");
		Do("click cell_3_2");
		Do("button EdManager Hero");
		Do("click cell_2_2");
		Do("button EdManager Hero");
		Do("down cell_2_2");
		// A cell two away and an occupied cell are both ignored, so the hero stays on 2,2.
		Do("over cell_4_2");   // two cells away
		Do("over cell_3_2");   // the door's
		Assert.Equal("Door 3,2 Hero 2,2", EdObjects());
		// A diagonal neighbour counts too; from 3,3 the hero can then reach 4,4.
		Do("over cell_3_3");   // a free neighbour, also across
		Do("over cell_4_4");
		Do("up cell_4_4");
		Assert.Equal("Door 3,2 Hero 4,4", EdObjects());
		// Once the mouse is up, hovering moves nothing.
		Do("over cell_4_3");   // the mouse is up
		Assert.Equal("Door 3,2 Hero 4,4", EdObjects());
		// The dropped object snaps to the cell's position.
		Assert.Equal(Find("floor/cell_4_4").transform.position.x, Find("Hero").transform.position.x);
	}

	[Fact]
	public void CustomEditor_LoadPutsTheSavedLevelInPlaceOfTheGrid()
	{
		Start("EdLevel");
		Do("click inset_other");
		Do("button EdManager Hero");
		Do("click cell_1_1");
		Do("button EdManager main_save");
		// The Hero tool is still chosen, so this adds a second hero, which the load then throws
		// away.
		Do("click cell_2_2");
		Do("button EdManager main_load");
		Assert.Equal("Hero 1,1", EdObjects());
	}
}
