using System.Linq;
using Xunit;

// The rules the level rests on, each on a small level of its own (the hero at 0 0).
public class LevelRulesTests : LevelPlay
{
	/// <summary>
	/// A member named Hero would hide the Hero type inside this class and break Hero.Instance,
	/// hence the underscore.
	/// </summary>
	string Hero_() { return Hero.Instance.X + "," + Hero.Instance.Y; }

	[Theory]
	[InlineData(false, "DialogEnergyShop")]
	[InlineData(true, "DialogHero")]
	public void WithoutEnergyPlayOffersFoodOrTheEnergyShop(bool food, string dialog)
	{
		StartWith("Level", v => {
			Level.play_level_num = 0;
			v.energy = 0;
			v.have_inventory = food;
			if (food) v.ChangeBagItem("bag_item_food_1", 1);
		});
		Do("wait 0.5");
		Do("button DialogStartLevel btn_play");
		Do("wait 0.5");
		Assert.True(Shown(dialog));
		// The start dialog stays open under the offer, and no energy is taken.
		Assert.True(Shown("DialogStartLevel"));
		Assert.Equal(0, Vars.energy);
	}

	// monsters in a row from 1 0, fought one by one: life, poison, what the hero carries, what is left
	[Theory]
	[InlineData("Skeleton", "", "2 [] Bones")]
	[InlineData("Skeleton", "Shield", "3 [] Bones")]
	[InlineData("GooMin", "", "2 [] GooBlood")]
	[InlineData("GooMax", "", "2 [] GooBlood GooMin GooMin GooMin")]
	[InlineData("Bat", "", "2 [] Blood")]
	[InlineData("Spider Bat", "", "1 [] Blood Blood")]
	[InlineData("Snake", "", "2 poisoned [] Blood")]
	[InlineData("Snake", "Shield", "3 [] Blood")]
	[InlineData("AngryTree", "", "2 [] Blood")]
	[InlineData("AngryTree", "Torchlight", "3 [] Cinder")]
	[InlineData("Vampire", "", "1 [] Blood")]
	[InlineData("Skeleton Vampire", "", "1 [] Blood Bones")]
	[InlineData("Spider Vampire", "", "1 [] Blood Blood")]
	[InlineData("Dragon", "", "0 [] Blood Cross")]
	public void EachMonsterHitsByItsRule(string monsters, string carried, string expected)
	{
		string[] m = monsters.Split(' ');
		// Each monster gets its own cell in a row: "Spider Bat" becomes "Spider 1 0,Bat 2 0".
		PlayCustom(string.Join(",", m.Select((n, i) => n + " " + (i + 1) + " 0")), carried);
		for (int i = 0; i < m.Length; i++) Go(i + 1, 0);
		// Life, " poisoned" only when poisoned, the carried items in brackets, then what is left,
		// e.g. "2 poisoned [] Blood".
		Assert.Equal(expected, Hud.Life + (Hud.is_poisoned ? " poisoned" : "") + " [" + Items() + "] " + Left());
	}

	// after a monster at 1 0, the potion clicked in the inventory: life, poison
	[Theory]
	[InlineData("Skeleton", "PotionLife", "3")]
	[InlineData("Snake", "PotionLife", "2")]
	[InlineData("Snake", "ElixirLife", "3")]
	public void PotionHealsOrCuresAndElixirDoesBoth(string monster, string potion, string expected)
	{
		PlayCustom(monster + " 1 0", potion);
		Go(1, 0);
		Do("click Hud/inventory/" + potion);
		Assert.Equal(expected, Hud.Life + (Hud.is_poisoned ? " poisoned" : ""));
		Assert.Equal("", Items());
	}

	[Fact]
	public void TraderBuysItemsAndPriceTagsCostGold()
	{
		PlayLevel(5);
		Go(0, 3);
		// The hero has no coin yet, so the key is left where it lies.
		Assert.Equal("", Items());   // the key costs a coin
		Go(0, 1);
		Go(1, 1);
		Do("click Hud/inventory/Torchlight");
		Assert.Equal(1, Hud.Gold);
		Assert.Equal("", Items());
		Go(0, 3);
		Assert.Equal(0, Hud.Gold);
		Assert.Equal("Key", Items());
		Go(5, 2);
		Do("wait 1");
		Assert.True(Shown("DialogLevelCompleted"));
	}

	[Fact]
	public void StarThatFillsTheExpBarLevelsUp()
	{
		// The star gives 10 exp: 95 + 10 = 105, so level 2 with 5 left over.
		PlayCustom("Star 1 0", setup: v => v.exp = 95);
		Assert.Equal("95 / 100", Text("Level/exp_panel/txt_exp"));
		Go(1, 0);
		Do("wait 0.5");
		Assert.True(Shown("DialogLevelUp"));
		Assert.Equal("2", Text("DialogLevelUp/txt_exp_level"));
		Assert.Equal((5, 2), (Vars.exp, Vars.exp_level));
		Assert.Equal("5 / 100", Text("Level/exp_panel/txt_exp"));
	}

	// an obstacle at 1 0 (a wall at 0 1), clicked: where the hero gets, gold, life, what he carries, what is left
	[Theory]
	[InlineData("Door", "", "0,0 0 3 [] Door")]
	[InlineData("Door", "Key", "1,0 0 3 [] ")]
	[InlineData("BrokenWall", "", "0,0 0 3 [] BrokenWall")]
	[InlineData("BrokenWall", "Hammer", "1,0 0 3 [] ")]
	[InlineData("Sentry", "Gold", "0,0 1 3 [] Sentry")]
	[InlineData("Web", "Key", "1,0 0 3 [] Key Web")]
	[InlineData("Web", "Torchlight", "1,0 0 3 [Torchlight] ")]
	[InlineData("Stings", "", "1,0 0 2 [] Stings")]
	[InlineData("Stings", "Boots", "1,0 0 3 [Boots] Stings")]
	public void EachObstacleAsksForItsNeed(string obstacle, string carried, string expected)
	{
		// The wall at 0 1 closes the only other way, so the hero can go on only through 1 0.
		PlayCustom(obstacle + " 1 0, Wall 0 1", carried);
		Go(1, 0);
		if (obstacle == "Web") Do("key Space");   // the item the web keeps is not taken again
		Do("wait 0.5");
		Assert.Equal(expected, Hero_() + " " + Hud.Gold + " " + Hud.Life + " [" + Items() + "] " + Left());
	}

	// a wall holds with an item on it (the way to 2 0 is closed), and with the hero on it (acted on with space):
	// where the hero gets, walls, what is left
	[Theory]
	[InlineData("BrokenWall 1 0, Key 1 0, Wall 0 1", "", "0,0 1 BrokenWall Key")]
	[InlineData("Wall 1 0, Wall 0 1", "BrokenWall", "0,0 2 BrokenWall")]
	[InlineData("Wall 1 0, Wall 0 1", "Wall", "0,0 3 ")]
	public void WallsHoldWithSomethingOnThem(string objects, string under_hero, string expected)
	{
		PlayCustom(objects, under_hero);
		Go(2, 0);
		// The hero stands at 0 0 on top of `under_hero`, so a Wall there makes 3 walls in all.
		Assert.Equal(expected, Hero_() + " " + Level.Instance.GetLevelObjects("Wall").Count + " " + Left());
	}

	[Fact]
	public void SecretWallOpensOnlyWhenClicked()
	{
		PlayCustom("SecretWall 1 0, Wall 0 1");
		Do("wait 1");
		Assert.True(Shown("DialogMessage"));   // "there are secret walls"
		Do("wait 1.5");
		// Before it is clicked, the secret wall blocks the way to 2 0 like any wall.
		Go(2, 0);
		Assert.Equal("0,0", Hero_());
		Go(1, 0);
		Go(2, 0);
		Assert.Equal("2,0", Hero_());
	}

	// the push scroll used at 2 2: each line the scroll pushes along, and where things end up
	[Fact]
	public void PushScrollPushesTheFirstThingUnlessBlocked()
	{
		PlayCustom("Skeleton 3 2, Stings 4 2, Gold 2 4, Skeleton 1 2, Wall 0 2, Key 2 1, Skeleton 2 0", "ScrollPush", 2, 2);
		Do("click Hud/inventory/ScrollPush");
		Do("wait 1");
		// X and Y are joined with no separator, so "Key@21" is x 2, y 1; this reads only while
		// both are single digits.
		string at = string.Join(" ", Level.Instance.GetLevelObjects().Where(o => o.name != "Hero" && o.name != "Wall" && o.name != "Stings")
			.Select(o => o.name + "@" + o.X + o.Y).OrderBy(s => s));
		// east: onto the stings, where it dies; south: over the empty cell; west: the wall behind; north: the skeleton behind
		Assert.Equal("Bones@42 Gold@25 Key@21 Skeleton@12 Skeleton@20", at);
		Assert.Equal("", Items());
	}

	[Fact]
	public void StarsFollowTheStepsLeft()
	{
		PlayLevel(0);
		// Indexed by steps left, 0 to 17; index 18 is never filled and is not checked.
		int[] stars = new int[19];
		for (int steps = 17; steps >= 0; steps--)
		{
			// Down and up in turn, so the hero moves back and forth and every key costs one step.
			Do(steps % 2 == 1 ? "key DownArrow" : "key UpArrow");
			Do("wait 0.3");
			Assert.Equal(steps, Hud.Instance.steps_left);
			stars[steps] = Enumerable.Range(1, 3).Count(i => Shown("Hud/star_" + i));
			Assert.Equal(stars[steps], Enumerable.Range(1, 3).Count(i => Shown("Level/Ladder/star_" + i)));
		}
		// Read by steps left: 0 gives no star, 1 to 5 one, 6 to 10 two, 11 and more three.
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3 }, stars.Take(18));
		Do("wait 2.5");
		// Once no step is left, the game is over.
		Assert.True(Shown("DialogGameOver"));
	}

	[Fact]
	public void InventoryHoldsThreeButGoldAndJewelsAreAlwaysTaken()
	{
		PlayCustom("Boots 1 0, Gold 1 0, Jewel 1 0", "Key Hammer");
		Do("button Level btn_market");
		Do("wait 0.5");
		// The bought bonus takes the third place in the inventory, beside Key and Hammer.
		Do("button MarketSlot (Clone)[2] btn_buy");
		Do("button DialogBonusMarket btn_close");
		Do("wait 1");
		Assert.Equal("Key Hammer bonus_fire_hammer", Items());
		Go(1, 0);
		// With three items held the boots stay behind, while the gold and the jewel are still
		// taken.
		Assert.Equal("Key Hammer bonus_fire_hammer", Items());
		Assert.Equal(1, Hud.Gold);
		Assert.Single(Vars.level_jewels);
		Assert.Equal("Boots", Left());
		Do("click Hud/inventory/bonus_fire_hammer");
		Assert.Equal("Key Hammer", Items());
		// The bonus clicked from the inventory leaves it and lies in the level.
		Assert.Equal("Boots bonus_fire_hammer", Left());
	}
}
