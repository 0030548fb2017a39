using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Level -1 (RandGenMap), the treasure room.
public class RandomLevelTests : LevelEndPlay
{
	static string Layout() { return string.Join(" ", Level.Instance.GetLevelObjects().Select(o => o.name + o.X + o.Y)); }

	[Fact]
	public void RandomLevelIsPlayedToItsLadderAndANewOneFollows()
	{
		// A fixed seed makes the random layout the same on every run.
		UnityEngine.Random.InitState(1);
		StartWith("Level", v => { });
		Do("wait 1");
		Assert.Equal(-1, Level.Instance.current_level_num);
		Assert.Equal("99", Text("Hud/txt_steps"));
		string first = Layout();
		// Up to four walks to the ladder, stopping once the layout has changed.
		for (int i = 0; i < 4 && Layout() == first; i++) Goto("Ladder");
		Do("wait 1");
		Assert.NotEqual(first, Layout());
		Assert.Equal("99", Text("Hud/txt_steps"));
		Assert.False(Shown("DialogLevelCompleted"));
		// Random levels record no stars.
		Assert.All(Vars.levels_stars, s => Assert.Equal(0, s));
	}

	// Built in the Level scene: every object in the grid, one a cell, one hero, a ladder when `ladder`; from the
	// hero a path (Level.GetPath) to the ladder and to each diamond and jewel.
	static void AssertValid(InfoLevel il, bool ladder)
	{
		Level.Instance.CreateLevel(il);
		List<LevelObject> los = Level.Instance.GetLevelObjects();
		Assert.All(los, o => Assert.True(Level.Instance.InLevel(o.X, o.Y), o.name));
		// X * 10 + Y is a key per cell while coordinates stay below 10; a repeat means two objects
		// on one cell.
		Assert.Equal(los.Count, los.Select(o => o.X * 10 + o.Y).Distinct().Count());
		LevelObject hero = Assert.Single(los, o => o.name == "Hero");
		Assert.Equal(ladder ? 1 : 0, los.Count(o => o.name == "Ladder"));
		foreach (LevelObject o in los.Where(o => o.name == "Ladder" || o.name == "Diamond" || o.name.StartsWith("jewel_")))
			Assert.NotNull(Level.Instance.GetPath(hero.X, hero.Y, o.X, o.Y));
	}

	// The treasure room has no ladder: it is left by btn_quit_from_treasury.
	[Fact]
	public void RandomLevelsAndTreasureRoomsAreValid()
	{
		StartWith("Level", v => { });
		// Twenty seeds, each a random level and a treasure room.
		for (int seed = 1; seed <= 20; seed++)
		{
			UnityEngine.Random.InitState(seed);
			AssertValid(new RandGenMap().GetInfoLevel(), true);
			AssertValid(new RandGenMap().GetTreasuryLevel(), false);
		}
	}
}
