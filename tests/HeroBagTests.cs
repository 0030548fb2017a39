/*
 * These tests cover the hero dialog and its bag. OpenHero starts the map at exp level 2 with a
 * chosen energy and bag contents, then opens the dialog. Eating and selling go through the
 * DialogItemInfo buttons, and the results are read both from Vars and from the bag slots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The hero dialog, its bag, item info, eating and selling.
public class HeroBagTests : Play
{
	void OpenHero(int energy, params (string id, int count)[] bag)
	{
		StartWith("GlobalMap", v => {
			v.exp_level = 2;
			v.energy = energy;
			foreach (var b in bag) v.ChangeBagItem(b.id, b.count);
		});
		Do("button GlobalMap btn_dlg_hero");
		Do("wait 1");
	}

	/// <summary>
	/// Each item id is paired with the count at the same index of bag_counts, in bag order.
	/// </summary>
	string Bag() { return string.Join(" ", Vars.bag_items.Select((id, i) => id + ":" + Vars.bag_counts[i])); }

	[Fact]
	public void HeroShowsStatsAndBagAndEatsFood()
	{
		// The roast gives 5 energy. From 2 energy it fills up to 5, and the 2 left over come back
		// as two apples, added after the jewel.
		OpenHero(2, ("bag_item_food_3", 1), ("jewel_1", 1));
		Assert.Equal("2 / 5", Text("DialogHero/txt_energy"));
		Assert.Equal("bag_item_food_3", Sprite("SlotBagItem (Clone)[0]/img_item"));
		Assert.Equal("jewel_1", Sprite("SlotBagItem (Clone)[1]/img_item"));
		Assert.Equal("1", Text("SlotBagItem (Clone)[1]/txt_count"));

		Do("button SlotBagItem (Clone)[0] btn_item");
		Assert.Equal("Roast", Text("DialogItemInfo/txt_name"));
		Assert.Equal("Gives 5 energy", Text("DialogItemInfo/txt_desc"));
		Do("button DialogItemInfo btn_eat");
		Do("wait 1");

		Assert.Equal("5 / 5", Text("DialogHero/txt_energy"));
		Assert.Equal("jewel_1", Sprite("SlotBagItem (Clone)[0]/img_item"));
		Assert.Equal("bag_item_food_1", Sprite("SlotBagItem (Clone)[1]/img_item"));
		Assert.Equal("2", Text("SlotBagItem (Clone)[1]/txt_count"));
	}

	// energy goes up to the maximum; what is over comes back as bread (3) and apples (1); at the maximum nothing is eaten
	[Theory]
	[InlineData("bag_item_food_1", 4, 5, "")]
	[InlineData("bag_item_food_3", 4, 5, "bag_item_food_2:1 bag_item_food_1:1")]
	[InlineData("bag_item_food_2", 5, 5, "bag_item_food_2:1")]
	public void EatingFood(string food, int energy, int energy_after, string bag_after)
	{
		OpenHero(energy, (food, 1));
		Do("button SlotBagItem (Clone)[0] btn_item");
		Do("button DialogItemInfo btn_eat");
		Assert.Equal(energy_after, Vars.energy);
		Assert.Equal(bag_after, Bag());
		GameObject info = Find("DialogManager/DialogInfo");
		// The "not hungry" info appears only when energy is already at the maximum of 5.
		Assert.Equal(energy == 5, info != null);
		if (info) Assert.Equal("You are not hungry", Text("DialogInfo/txt_info"));
	}

	[Theory]
	[InlineData("btn_yes", "jewel_2:1")]
	[InlineData("btn_no", "jewel_2:1 jewel_5:1")]
	public void SellingAsksFirst(string answer, string bag_after)
	{
		// Slot 1 holds jewel_5. Answering yes removes it and hides the slot's image, while
		// answering no keeps both jewels.
		OpenHero(5, ("jewel_2", 1), ("jewel_5", 1));
		Do("button SlotBagItem (Clone)[1] btn_item");
		Do("button DialogItemInfo btn_sell");
		Assert.Equal("Sell this item?", Text("DialogConfirmation/txt_desc"));
		Do("button DialogConfirmation " + answer);
		Do("wait 1");
		Assert.Equal(bag_after, Bag());
		Assert.Equal(answer == "btn_no", Find("SlotBagItem (Clone)[1]/img_item").activeSelf);
	}
}
