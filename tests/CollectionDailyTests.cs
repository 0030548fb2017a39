using System.Linq;
using UnityEngine;
using Xunit;

// Collections of jewels, the daily reward.
public class CollectionDailyTests : Play
{
	/// <summary>
	/// Builds a collection whose prices keep the order given.
	/// </summary>
	static InfoCollection Collection(string good, int good_count, params (string id, int count)[] prices)
	{
		var c = new InfoCollection { good_id = good, good_count = good_count };
		foreach (var p in prices)
		{
			c.prices_ids.Add(p.id);
			c.prices_counts.Add(p.count);
		}
		return c;
	}

	[Fact]
	public void FullCollectionIsExchangedForItsGood()
	{
		// A fixed seed makes the generated collections the same on every run.
		Random.InitState(1);
		StartWith("GlobalMap", v => { v.exp_level = 3; v.ChangeBagItem("jewel_1", 1); });
		Do("button GlobalMap btn_collections");
		Do("wait 3");
		// Opening the dialog fills the collections up to four. The first asks for one jewel_1.
		Assert.Equal(4, Vars.collections.Count);
		InfoCollection first = Vars.collections[0];
		Assert.Equal("jewel_1", Sprite("SlotCollection (Clone)[0]/price_1/img_price"));
		Assert.Equal("1/1", Text("SlotCollection (Clone)[0]/price_1/txt_count"));

		Do("button SlotCollection (Clone)[0] btn_exchange");
		Do("wait 1");
		Assert.Equal(first.good_id, Sprite("DialogExchange/slot_collection_pos/SlotCollection (Clone)/img_good"));
		Do("button DialogExchange btn_yes");
		Do("wait 3");
		Assert.Equal(0, Vars.GetBagItemCount("jewel_1"));
		Assert.Equal(1, first.good_id == "diamond" ? Vars.diamonds : Vars.GetBagItemCount(first.good_id));
		Assert.DoesNotContain(first, Vars.collections);
		// A replacement collection keeps the count at four, in the save and in the dialog's slots.
		Assert.Equal(4, Vars.collections.Count);
		Assert.Equal(4, Find("DialogCollections/content").transform.childCount);
	}

	// only a full collection can be exchanged; it takes its price (no more), gives its good, and a new one comes
	[Fact]
	public void ExchangeTakesThePriceAndGivesTheGood()
	{
		StartWith("GlobalMap", v => {
			v.collection_num = 5;
			v.collections.Add(Collection("diamond", 2, ("jewel_2", 2), ("jewel_3", 1)));
			v.collections.Add(Collection("bag_item_food_1", 1, ("jewel_4", 2)));
			v.ChangeBagItem("jewel_2", 3);
			v.ChangeBagItem("jewel_3", 1);
			v.ChangeBagItem("jewel_4", 1);
		});
		Do("button GlobalMap btn_collections");
		Do("wait 3");
		// The first collection is covered (jewel_2 3 of 2, jewel_3 1 of 1). The second is not
		// (jewel_4 1 of 2).
		Assert.True(Find("SlotCollection (Clone)[0]/btn_exchange").activeSelf);
		Assert.False(Find("SlotCollection (Clone)[1]/btn_exchange").activeSelf);
		Do("button SlotCollection (Clone)[0] btn_exchange");
		Do("button DialogExchange btn_yes");
		Do("wait 1");
		Assert.Equal(2, Vars.diamonds);
		// jewel_2 is left at 3 - 2 = 1. jewel_3 at 0 is expected to leave bag_items, and jewel_4
		// is untouched.
		Assert.Equal("jewel_2 jewel_4", string.Join(" ", Vars.bag_items));
		Assert.Equal(1, Vars.GetBagItemCount("jewel_2"));
		Assert.Equal(4, Vars.collections.Count);
		// The remaining collection moves to index 0.
		Assert.Equal("bag_item_food_1", Vars.collections[0].good_id);
	}

	// the map opened after the logo on the day `days_ago` after the last reward
	void OpenMap(int days_ago, int combo, bool seen_before = true)
	{
		StartWith("Logo", v => {
			v.showed_comics = true;
			v.showed_first_level_without_global_map = true;
			v.showing_daily_bonus = seen_before;
			// The last reward is placed days_ago days before today.
			v.reward_last_day = Variables.GetCurrentDay() - days_ago;
			v.reward_days_combo = combo;
		});
		Do("wait 7");
		Do("click DialogLogo (Clone)");
		Do("wait 3");
	}

	/// <summary>
	/// Counts every reward given from an empty save.
	/// </summary>
	static int Rewards() { return Vars.diamonds + Vars.bag_counts.Sum(); }

	[Fact]
	public void NextDayGivesTheDailyReward()
	{
		OpenMap(1, 1);
		// A combo of 1 from yesterday becomes 2. The floor shown is day 3, and it gives 3 rewards
		// (combo + 1).
		Assert.Equal("Day 3", Text("DialogDailyReward/day_3/DailyFloor (Clone)/txt_day_n"));
		Do("wait 3");
		Assert.Equal(0, Alpha("DialogDailyReward/day_3/DailyFloor (Clone)/fade"));   // the day's floor lit
		Assert.Equal(3, Find("DialogDailyReward/day_3/DailyFloor (Clone)/reward_pos").transform.childCount);
		Assert.Equal(3, Rewards());
		Assert.Equal(2, Vars.reward_days_combo);
		Assert.Equal(Variables.GetCurrentDay(), Vars.reward_last_day);
	}

	// the combo grows by one a day, wraps after the fifth day, resets after a gap; one reward per day of the combo;
	// nothing on the same day, nor on the first map ever
	[Theory]
	[InlineData(1, 4, true, true, 0)]
	[InlineData(3, 2, true, true, 0)]
	[InlineData(0, 2, true, false, 2)]
	[InlineData(1, 1, false, false, 1)]
	public void DailyCombo(int days_ago, int combo, bool seen_before, bool shown, int combo_after)
	{
		OpenMap(days_ago, combo, seen_before);
		Assert.Equal(shown, Find("DialogManager/DialogDailyReward") != null);
		Do("wait 3");
		// Rows: combo 4 from yesterday wraps to 0 and gives 1 reward. A three-day gap resets to 0.
		// The same day keeps 2 and gives nothing. A first-ever map keeps 1 and gives nothing.
		Assert.Equal(combo_after, Vars.reward_days_combo);
		Assert.Equal(shown ? combo_after + 1 : 0, Rewards());
		// Set after any map, so the next day's map shows the reward.
		Assert.True(Vars.showing_daily_bonus);
	}
}
