using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level: the Level scene, started by its play button or as the custom level of the save.
public abstract class LevelPlay : Play
{
	// Level `num` of the pack, on a save made by `setup`, after its play button (and the level's help closed).
	protected void PlayLevel(int num, Action<Variables> setup = null)
	{
		// The level number is a static set in the setup, so it is already in place when StartWith
		// reloads the scene.
		StartWith("Level", v => { Level.play_level_num = num; setup?.Invoke(v); });
		Do("wait 0.5");
		Do("button DialogStartLevel btn_play");
		Do("wait 0.5");
		// Only some levels open their help at the start, so the close button is pressed only when
		// the dialog is there.
		if (Find("DialogWiki")) Do("button DialogWiki btn_close");
		Do("wait 0.5");
	}

	// A level of "Name x y" objects and the hero at x y, played as the level editor plays it; `carried`: items
	// the hero stands on at the start, picked up with the space key.
	protected void PlayCustom(string objects, string carried = "", int x = 0, int y = 0, Action<Variables> setup = null)
	{
		StartWith("Level", v => {
			setup?.Invoke(v);
			Level.play_custom_level = true;
			// The hero goes in first and the carried items on his own cell, so the space key below
			// picks all of them up.
			v.custom_info_level.objects.Add(new InfoObject("Hero", x, y));
			// An empty `carried` adds nothing; several names put several items on the hero's cell.
			foreach (string n in carried.Split(' ', StringSplitOptions.RemoveEmptyEntries)) v.custom_info_level.objects.Add(new InfoObject(n, x, y));
			foreach (string o in objects.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				// Entries are split on "," and may carry a space after it, hence the Trim. Each
				// must be exactly "Name x y": a missing part or a non-number throws here.
				string[] p = o.Trim().Split(' ');
				v.custom_info_level.objects.Add(new InfoObject(p[0], int.Parse(p[1]), int.Parse(p[2])));
			}
		});
		Do("key Space");
		Do("wait 0.6");
	}

	// Clicks a floor cell and plays until the hero stands still.
	protected void Go(int x, int y)
	{
		Do("click cell_" + x + "_" + y);
		// `last` starts empty, so the first pass never stops the loop and at least two waits are
		// made.
		string last = "";
		// At most 100 waits of 0.1 s, about 10 s of game time. It stops early when the hero is
		// gone or has stayed still on one cell across a wait (&& binds before ||).
		for (int i = 0; i < 100; i++)
		{
			Do("wait 0.1");
			string now = Hero.Instance.X + "," + Hero.Instance.Y;
			if (!Hero.Instance.gameObject.activeSelf || !Hero.Instance.IsMoving() && now == last) break;
			last = now;
		}
	}

	protected static string Items() { return string.Join(" ", Hud.Items.Select(i => i.name)); }

	// the level's objects but the hero, walls and ladder, by name
	protected static string Left()
	{
		// Ordinal order keeps the expected strings the same whatever the culture.
		return string.Join(" ", Level.Instance.GetLevelObjects().Select(o => o.name).Where(n => n != "Hero" && n != "Wall" && n != "Ladder").OrderBy(n => n, StringComparer.Ordinal));
	}
}

public class LevelPlayTests : LevelPlay
{
	[Fact]
	public void StartDialogShowsTheLevelAndItsBonusesAndPlayTakesEnergy()
	{
		StartWith("Level", v => {
			Level.play_level_num = 2;
			v.levels_stars[2] = 2;
			v.have_bonus_extra_key = true;
			v.have_bonus_extra_steps = true;
			v.energy = 3;
		});
		Do("wait 0.5");
		// Level numbers count from 0, titles from 1: play_level_num 2 is "Level 3".
		Assert.Equal("Level 3", Text("DialogStartLevel/txt_title"));
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Shown("DialogStartLevel/star_" + i)));
		Assert.Equal("bonus_extra_key", Find("DialogStartLevel/bonuses_panel/#0/item").GetComponent<tk2dSprite>().CurrentSpriteName);
		// Two bonuses are held but the panel has a single child.
		Assert.Equal(1, Find("DialogStartLevel/bonuses_panel").transform.childCount);

		Do("button DialogStartLevel btn_play");
		Do("wait 0.5");
		// Play takes one energy: 3 becomes 2.
		Assert.Equal(2, Vars.energy);
	}

	[Fact]
	public void HeroWalksTheShortestOpenPathOneCellAStep()
	{
		PlayLevel(0);
		Assert.Equal("18", Text("Hud/txt_steps"));
		Do("click cell_1_0");
		var cells = new System.Collections.Generic.List<string> { "0,2" };
		for (int i = 0; i < 40; i++)
		{
			// 40 frames of 1/30 s, about 1.3 s. Each new cell is recorded, so a skipped or
			// diagonal cell would show in the list.
			EngineHost.Frame(1 / 30f);
			string now = Hero.Instance.X + "," + Hero.Instance.Y;
			if (now != cells[cells.Count - 1]) cells.Add(now);
		}
		Assert.Equal(new[] { "0,2", "0,1", "0,0", "1,0" }, cells);
		// Three cells walked, three steps: 18 becomes 15.
		Assert.Equal("15", Text("Hud/txt_steps"));
		Assert.Equal("15", Text("Level/Ladder/txt_steps_left"));

		// A key into a wall costs no step; only the right arrow takes one, 15 to 14.
		Do("key DownArrow");   // a wall
		Do("wait 0.5");
		Do("key RightArrow");
		Do("wait 0.5");
		Assert.Equal((2, 0), (Hero.Instance.X, Hero.Instance.Y));
		Assert.Equal("14", Text("Hud/txt_steps"));
	}

	[Fact]
	public void SpiderAndSkeletonHitAndThePotionSavesTheHero()
	{
		PlayLevel(3);
		Go(1, 1);
		Assert.Equal("PotionLife", Items());
		Go(2, 2);
		Assert.Equal(1, Hud.Life);
		Go(4, 3);
		Assert.Equal(1, Hud.Life);
		Assert.Equal("", Items());
		Assert.Equal("Blood Bones", Left());
		Go(5, 3);
		Do("wait 1");
		Assert.True(Shown("DialogLevelCompleted"));
	}

	[Fact]
	public void ItemsArePickedUpAndTheMeteorScrollBurnsTheDragon()
	{
		PlayLevel(13);
		Go(1, 2);
		Assert.Equal((4, 4), (Hud.Life, Hud.MaxLife));
		Go(0, 0);
		Assert.Equal(1, Vars.diamonds);
		Go(0, 3);
		Assert.Equal("ScrollMeteorit", Items());
		Do("wait 0.5");
		Do("click Hud/inventory/ScrollMeteorit");
		Do("wait 0.5");
		Assert.True(Shown("DialogSelectTarget"));
		Do("click FxSight");
		Do("wait 1");
		Assert.False(Shown("DialogSelectTarget"));
		Assert.Equal("", Items());
		Assert.Equal("Cinder", Left().Replace("Star", "").Trim());
		Go(5, 0);
		Do("wait 0.5");
		Assert.Equal(10, Vars.exp);
		Assert.Equal("10 / 100", Text("Level/exp_panel/txt_exp"));
		Assert.False(Shown("DialogLevelUp"));
	}

	[Fact]
	public void ChestWithTheKeyGivesGoldThatPaysTheSentry()
	{
		PlayLevel(7);
		Go(2, 1);
		Assert.Equal(0, Hud.Gold);
		Go(0, 0);
		Go(2, 1);
		Assert.Equal(3, Hud.Gold);
		Assert.Equal("", Items());
		Go(3, 2);
		Assert.Equal((3, 2), (Hero.Instance.X, Hero.Instance.Y));
		Assert.Equal(1, Hud.Gold);
		Assert.DoesNotContain("Sentry", Left());
	}
}
