using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The end of a level: completed, game over, level options, treasury.
public abstract class LevelEndPlay : Play
{
	// A level chosen on the map (the levels before it completed, the exp level its pack needs), then played.
	protected void PlayLevel(int n, Action<Variables> setup = null)
	{
		StartWith("GlobalMap", v => {
			for (int i = 0; i < n; i++) v.levels_stars[i] = 3;
			// The exp level the level's pack needs, at least 1; level_pack is stored as text.
			v.exp_level = Math.Max(1, Info.GetNeedExpLevelForPack(int.Parse(StorageLevels.Instance.levels[n].level_pack)));
			setup?.Invoke(v);
		});
		Do("wait 2");
		Do("click LevelRoom (Clone)[" + n + "]");
		Do("wait 3");
		Do("button DialogStartLevel btn_play");
		Do("wait 2");
		// Only some levels open their help first.
		if (Shown("DialogWiki")) Do("button DialogWiki btn_close");   // the level's help
		Do("wait 2");
	}

	// The player clicks the cell of a level object (the hero walks there).
	protected void Goto(string obj)
	{
		LevelObject lo = Find("Level/" + obj).GetComponent<LevelObject>();
		Walk(lo.X, lo.Y);
	}

	protected void Walk(int x, int y)
	{
		Do("click cell_" + x + "_" + y);
		Do("wait 2");
	}
}

public class LevelEndTests : LevelEndPlay
{
	[Fact]
	public void LevelCompletedSavesStarsExpAndQuestsThenLevelUpAndBackToTheMap()
	{
		// Exp 90 + 30 = 120 goes over 100: exp level 2 with 20 left.
		PlayLevel(0, v => v.exp = 90);
		Goto("Ladder");
		Do("wait 1");
		Assert.True(Shown("DialogLevelCompleted/star3"));
		Assert.Equal("+30", Text("DialogLevelCompleted/txt_add_exp"));
		Assert.Equal(3, Vars.levels_stars[0]);
		Assert.Equal(30, Vars.levels_exps[0]);
		Assert.Equal((2, 20), (Vars.exp_level, Vars.exp));
		Assert.Equal(1, Quest(Info.quest_to_complet_10_levels));
		Do("wait 3");
		Assert.Equal("2", Text("DialogLevelUp/txt_exp_level"));
		// The inventory comes with exp level 2.
		Assert.True(Vars.have_inventory);
		Do("click DialogLevelUp");
		Do("button DialogChestReward btn_open");
		Do("wait 2");
		Do("button DialogLevelCompleted btn_next_level");
		Do("wait 4");
		Assert.Equal("GlobalMap", Application.loadedLevelName);
	}

	// Level 1 again: the stars by the steps left (13: 3, 7: 2, 3: 1) are saved only when better; the exp is
	// 10 a star less the exp the level gave before (none for a worse run), a level up at 100.
	[Theory]
	[InlineData(0, 0, 3, 30, 30, 1)]
	[InlineData(3, 0, 3, 0, 30, 1)]
	[InlineData(3, 0, 1, 0, 30, 1)]
	public void StarsSavedOnlyWhenBetterAndExpForTheBetterPart(int old_stars, int exp, int stars, int exp_after, int level_exp, int exp_level)
	{
		PlayLevel(0, v => { v.levels_stars[0] = old_stars; v.levels_exps[0] = old_stars * 10; v.exp = exp; });
		// Extra walks spend steps, giving 2 or 1 stars at the ladder.
		int[] detour = stars == 3 ? new int[0] : stars == 2 ? new[] { 5, 2 } : new[] { 5, 0, 2 };
		foreach (int y in detour) Walk(0, y);
		Goto("Ladder");
		Do("wait 1");
		Assert.True(Shown("DialogLevelCompleted/star" + stars));
		Assert.Equal(stars < 3, !Shown("DialogLevelCompleted/star3"));
		// The better of the old and new stars is kept.
		Assert.Equal(Math.Max(old_stars, stars), Vars.levels_stars[0]);
		Assert.Equal(level_exp, Vars.levels_exps[0]);
		Assert.Equal(exp_after, Vars.exp);
		Assert.Equal(exp_level, Vars.exp_level);
	}

	// Level 1 (18 steps): up and down the first column until no step is left.
	void OutOfSteps()
	{
		foreach (int y in new[] { 5, 0, 5, 0 }) Walk(0, y);
		Do("wait 3");
	}

	// Level 11: the angry tree (no torchlight) and the dragon take the 3 lives.
	void OutOfLifes()
	{
		// Each walk to 5,2 costs a life.
		for (int i = 0; i < 3; i++) { Walk(5, 2); Do("wait 1"); }
		Do("wait 3");
	}

	[Fact]
	public void GameOverOutOfStepsBuysExtraStepsAndReachesTheLadder()
	{
		PlayLevel(0, v => v.diamonds = 2);
		OutOfSteps();
		Assert.Equal("You are out of steps", Text("DialogGameOver/txt_reason"));
		Do("button DialogGameOver btn_steps");
		Do("wait 3");
		// The 2 diamonds bought 10 steps.
		Assert.Equal(0, Vars.diamonds);
		Assert.Equal("10", Text("Hud/txt_steps"));
		Goto("Ladder");
		Do("wait 1");
		Assert.True(Shown("DialogLevelCompleted"));
		Assert.Equal(1, Vars.levels_stars[0]);
	}

	// The reason decides the offer (steps or respawn); its price in diamonds, or the diamond shop; restart; the map.
	[Theory]
	[InlineData("steps", 1, "btn_steps", "DialogDiamondShop")]
	[InlineData("lifes", 3, "btn_respawn", "Hero")]
	[InlineData("lifes", 2, "btn_respawn", "DialogDiamondShop")]
	[InlineData("steps", 0, "btn_restart_without_price", "DialogStartLevel")]
	[InlineData("lifes", 0, "btn_levels", "GlobalMap")]
	public void GameOverReasonAndWhatItsButtonsCost(string reason, int diamonds, string button, string then)
	{
		// Level 1 (index 0) runs out of steps; level 11 (index 10) runs out of lives.
		PlayLevel(reason == "steps" ? 0 : 10, v => v.diamonds = diamonds);
		if (reason == "steps") OutOfSteps(); else OutOfLifes();
		Assert.Equal(reason == "steps", Shown("DialogGameOver/btn_steps"));
		Assert.Equal(reason == "lifes", Shown("DialogGameOver/btn_respawn"));
		Do("button DialogGameOver " + button);
		Do("wait 3");
		Assert.True(Shown(then));
		// Only a respawn with at least 3 diamonds costs anything; otherwise the diamond shop opens
		// and nothing is spent.
		int price = button == "btn_respawn" && diamonds >= 3 ? 3 : 0;
		Assert.Equal(diamonds - price, Vars.diamonds);
		// A respawn gives all 3 lives back.
		if (then == "Hero") Assert.Equal(3, Hud.Life);
	}

	[Fact]
	public void LevelOptionsToggleSoundAndMusicRestartAfterConfirmationAndQuit()
	{
		PlayLevel(0);
		Do("button Level btn_options");
		Do("button DialogLevelOptions btn_sound");
		Do("button DialogLevelOptions btn_music");
		Assert.True(Shown("DialogLevelOptions/sound_off") && Shown("DialogLevelOptions/music_off"));
		Assert.Equal(0, SoundManager.Instance.volume_music);
		Do("button DialogLevelOptions btn_close");
		Do("wait 1");
		Do("button Level btn_restart");
		Assert.Equal("Restart the level?", Text("DialogConfirmation/txt_desc"));
		Do("button DialogConfirmation btn_yes");
		Do("wait 3");
		Do("button DialogStartLevel btn_play");
		Do("wait 1");
		Assert.Equal(3, Vars.energy);
		Do("button Level btn_options");
		Do("button DialogLevelOptions btn_quit");
		Do("wait 3");
		Assert.Equal("GlobalMap", Application.loadedLevelName);
		// Quit and start again, so the sound settings are read from the save.
		HostGame.Quit();
		Start("GlobalMap");
		Assert.False(Vars.sound_on || Vars.music_on);
	}

	// Jewels found in a level go to the bag at the ladder; quitting asks first (DialogQuitToMap) only when
	// there are some, and they are lost.
	[Theory]
	[InlineData(true, false)]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void LevelJewelsKeptAtTheLadderLostOnQuitAfterAsking(bool take_jewel, bool to_ladder)
	{
		// The seed fixes where the jewel is placed.
		UnityEngine.Random.InitState(1);   // the jewel on the hero's side of the broken wall
		PlayLevel(6, v => GlobalGame.create_jewel_in_level = true);
		if (take_jewel) Goto("jewel_1");
		Do("wait 2");
		// The tutorial may show here and would block the next clicks.
		if (Shown("DialogTutorialHelp")) Do("click DialogTutorialHelp");
		Assert.Equal(take_jewel ? 1 : 0, Vars.level_jewels.Count);
		if (to_ladder)
		{
			Goto("Hammer");
			for (int i = 0; i < 3; i++) Walk(5, 2);
			Do("wait 1");
			Assert.True(Shown("DialogLevelCompleted"));
			Assert.Equal(1, Vars.GetBagItemCount("jewel_1"));
			return;
		}
		Do("button Level btn_options");
		Do("button DialogLevelOptions btn_quit");
		Assert.Equal(take_jewel, Shown("DialogQuitToMap"));
		if (take_jewel) Do("button DialogQuitToMap btn_quit");
		Do("wait 3");
		Assert.Equal("GlobalMap", Application.loadedLevelName);
		Assert.Equal(0, Vars.GetBagItemCount("jewel_1"));
	}

	// Ten played levels with the treasury: the map marks level 11; its ladder leads to the treasure room,
	// whose diamonds and jewels are kept on quitting.
	[Fact]
	public void TreasuryLevelLeadsToTheTreasureRoomWhoseFindsAreKept()
	{
		UnityEngine.Random.InitState(2);
		// Level 11 is done and 10 levels were played, so it can be the treasury's level.
		PlayLevel(10, v => { v.levels_stars[10] = 3; v.have_treasury = true; v.treasury_levels_completed = 10; });
		Assert.True(Level.Instance.is_path_to_treasury_level);
		// The star sits on the ladder's column.
		Assert.Equal(Find("Level/Ladder").transform.position.x, Find("sharp_star_2").transform.position.x);
		Walk(0, 4);   // the torchlight burns the angry tree
		Walk(0, 0);   // the shield takes one of the dragon's hits
		for (int i = 0; i < 3; i++) Walk(5, 2);
		Do("wait 2");
		Assert.True(Level.is_treasury_level);
		Assert.True(Shown("Level/treasury_panel"));
		Func<string, int> count = n => Level.Instance.GetLevelObjects().Count(o => o.name.StartsWith(n));
		int diamonds = count("Diamond"), jewels = count("jewel_");
		Goto("Diamond");
		Goto(Level.Instance.GetLevelObjects().First(o => o.name.StartsWith("jewel_")).name);
		int found = jewels - count("jewel_");
		Assert.True(found > 0);
		Do("button Level btn_quit_from_treasury");
		Do("wait 3");
		Assert.Equal("GlobalMap", Application.loadedLevelName);
		// Every diamond picked up is added to Vars.diamonds.
		Assert.Equal(diamonds - count("Diamond"), Vars.diamonds);
		Assert.Equal(found, Vars.bag_items.Count(b => b.StartsWith("jewel_")));
	}

	// Playing a level counts toward the treasury only once it is open (exp level 5).
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PlayedLevelsCountForTheTreasuryOnlyWhenItIsOpen(bool have_treasury)
	{
		PlayLevel(0, v => { v.have_treasury = have_treasury; v.treasury_levels_completed = 3; });
		// 3 goes to 4 only when the treasury is open.
		Assert.Equal(have_treasury ? 4 : 3, Vars.treasury_levels_completed);
	}

	// The map marks a completed level from level 11 on that has no help, once enough levels were played.
	[Theory]
	[InlineData(11, 10, "10")]
	[InlineData(14, 10, "10 13")]
	[InlineData(10, 10, "-1")]
	[InlineData(11, 9, "-1")]
	public void TreasuryLevelChoice(int completed, int played, string allowed)
	{
		// The seed decides which allowed level is picked when there are several.
		UnityEngine.Random.InitState(2);
		StartWith("GlobalMap", v => {
			for (int i = 0; i < completed; i++) v.levels_stars[i] = 3;
			v.treasury_levels_completed = played;
		});
		Do("wait 1");
		// Levels 10 and 13 are indices; "-1" means none was picked.
		Assert.Contains(Vars.treasury_level_num.ToString(), allowed.Split(' '));
		Assert.Equal(allowed != "-1", Shown("GlobalMap/scroll_content/treasury_attanthion"));
	}
}
