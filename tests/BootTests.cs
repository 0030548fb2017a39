using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The boot from "Logo" through "LoadingLevel", and the comics.
// The order is LoadingLevel's: a new save sees the comics, then (after their click) level 1 without the map;
// a later start goes to the map.
public class BootTests : Play
{
	// the scenes loaded while `seconds` are played, from the one shown now
	List<string> Scenes(float seconds)
	{
		// Plays 30 frames per second and records each scene change. Example: 3 s is 90 frames.
		var seen = new List<string> { Application.loadedLevelName };
		for (int i = 0; i < seconds * 30; i++)
		{
			EngineHost.Frame(1 / 30f);
			if (seen[seen.Count - 1] != Application.loadedLevelName) seen.Add(Application.loadedLevelName);
		}
		Do("");
		return seen;
	}

	[Fact]
	public void NewSave_LogoFadesToComicsThenLevelOne()
	{
		Start("Logo");
		// One saved stars entry per level, 14 in all.
		Assert.Equal(14, StorageLevels.Instance.levels.Count);
		Assert.Equal(14, Vars.levels_stars.Count);
		// At 3.3 s the logo is still loaded, but the fade overlay has begun (alpha > 0.3).
		Do("wait 3.3");
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.True(Find("SceneManager/fade/sprite").GetComponent<tk2dSprite>().color.a > 0.3f);
		Assert.Equal(new[] { "Logo", "LoadingLevel", "Comics" }, Scenes(3));
		// 15 s covers the comics pages through to the last one. Level num 0 is level 1.
		Assert.Equal(new[] { "Comics", "LoadingLevel", "Level" }, Scenes(15));   // after the last page
		Assert.Equal(0, Level.Instance.current_level_num);
		Assert.True(Vars.showed_first_level_without_global_map);
	}

	[Fact]
	public void LaterSave_LogoGoesToMap()
	{
		StartWith("Logo", v => {
			v.showed_comics = true;
			v.showed_first_level_without_global_map = true;
			// Stars set before the start must survive the boot unchanged.
			v.levels_stars[0] = 3;
		});
		Assert.Equal(new[] { "Logo", "LoadingLevel", "GlobalMap" }, Scenes(5));
		Assert.Equal(3, Vars.levels_stars[0]);
	}

	[Fact]
	public void Comics_PagesFollowSavedThenClickToMap()
	{
		StartWith("Comics", v => {   // the comics again (options), after level 1
			v.showed_comics = false;
			v.showed_first_level_without_global_map = true;
		});
		Assert.True(Find("ComicsManager/page_1").activeSelf);
		Assert.False(Find("ComicsManager/page_2").activeSelf);
		Do("wait 4");
		Assert.Equal((false, true), (Find("ComicsManager/page_1").activeSelf, Find("ComicsManager/page_2").activeSelf));
		Do("click ComicsManager");
		Assert.Equal(new[] { "Comics", "LoadingLevel", "GlobalMap" }, Scenes(3));
		// Restarting reads the save, so showed_comics must have been written when the comics
		// ended.
		Start("GlobalMap");   // a new start reads the save
		Assert.True(Vars.showed_comics);
	}
}
