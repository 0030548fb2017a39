using UnityEngine;
using Xunit;

// The shop, the bonuses, the quests.
public class ShopQuestTests : Play
{
	void OpenShop(System.Action<Variables> setup)
	{
		// `setup` runs after these values, so a test can change them.
		StartWith("GlobalMap", v => { v.exp_level = 3; v.have_bonus_extra_coin = true; setup(v); });
		Do("button GlobalMap btn_shop");
		Do("wait 1");
	}

	// a level-start bonus bought in the map's shop is chosen at the level start and DialogUseBonus applies it;
	// in the level the bonus market puts its bonus into the inventory
	[Fact]
	public void BonusBoughtInShopIsUsedAtLevelStart()
	{
		OpenShop(v => v.diamonds = 2);
		Assert.Equal("Extra coin", Text("MarketSlot (Clone)[3]/lbl_name"));
		Assert.Equal("1", Text("MarketSlot (Clone)[3]/txt_price"));
		Do("button MarketSlot (Clone)[3] btn_buy");
		// The extra coin costs one diamond: 2 becomes 1.
		Assert.Equal(1, Vars.diamonds);
		Assert.Equal(1, Vars.GetBagItemCount("bonus_extra_coin"));
		Do("button DialogShop btn_close");
		Do("wait 1");

		Do("click LevelRoom (Clone)");
		Do("wait 4");
		Assert.Equal("1", Text("BonusStartLevel (Clone)/txt_count"));
		Do("button BonusStartLevel (Clone) btn_use");
		Do("button DialogStartLevel btn_play");
		Do("wait 1");
		Assert.Equal("bonus_extra_coin", Sprite("DialogUseBonus/img_card"));
		Do("wait 4");
		Assert.Equal(0, Vars.GetBagItemCount("bonus_extra_coin"));
		// Gold lying in the level shows the bonus was applied.
		Assert.NotNull(Find("Level/Gold"));

		Do("button Level btn_market");
		Do("wait 1");
		Assert.Equal("bonus_magic_bag", Sprite("MarketSlot (Clone)[1]/item_image"));
		Do("button MarketSlot (Clone)[1] btn_buy");
		Assert.NotNull(Find("Hud/inventory/bonus_magic_bag"));

		// the level is left with 3 items held: the map's shop still sells into the bag
		Do("button MarketSlot (Clone)[1] btn_buy");
		Do("button MarketSlot (Clone)[1] btn_buy");
		Do("button DialogBonusMarket btn_close");
		Do("wait 1");
		Do("button Level btn_options");
		Do("button DialogLevelOptions btn_quit");
		Do("wait 5");
		Assert.Equal(3, Hud.Items.Count);
		Vars.diamonds = 1;
		Do("button GlobalMap btn_shop");
		Do("wait 1");
		Do("button MarketSlot (Clone)[0] btn_buy");
		// The one diamond pays for slot 0, which lands in the bag even with three items held in
		// the level.
		Assert.Equal((0, 1), (Vars.diamonds, Vars.GetBagItemCount(Sprite("MarketSlot (Clone)[0]/item_image"))));
	}

	// slots: apple, bread, roast, extra coin, diamond
	[Theory]
	[InlineData(2, 3, 0, 1)]
	[InlineData(2, 2, 2, 0)]
	public void ShopSellsForDiamondsOnly(int slot, int diamonds, int diamonds_after, int bought)
	{
		OpenShop(v => v.diamonds = diamonds);
		string id = Sprite("MarketSlot (Clone)[" + slot + "]/item_image");
		Do("button MarketSlot (Clone)[" + slot + "] btn_buy");
		// Slot 2 costs 3 diamonds: with 3 it is bought and leaves 0; with 2 nothing is bought or
		// taken.
		Assert.Equal(diamonds_after, Vars.diamonds);
		Assert.Equal(bought, Vars.GetBagItemCount(id));
		// Every item bought counts toward the buying quest.
		Assert.Equal(bought, Quest(Info.quest_to_buy_10_bag_items));
	}

	// monsters, gold and levels are counted as the hero plays; a quest done in the level shows at once, one done by
	// completing the level shows back on the map; each gives a diamond; the quests dialog lists the progress
	[Fact]
	public void QuestsCountWhatThePlayerDoes()
	{
		StartWith("GlobalMap", v => {
			v.exp_level = 4;
			v.levels_stars[0] = 3;
			v.quests_count[v.quests_id.IndexOf(Info.quest_to_kill_10_monsters)] = 9;
			v.quests_count[v.quests_id.IndexOf(Info.quest_to_complet_10_levels)] = 9;
		});
		Do("click LevelRoom (Clone)[1]");
		Do("wait 4");
		Do("button DialogStartLevel btn_play");
		Do("wait 2");
		Do("button DialogWiki btn_close");
		Do("wait 1");
		Do("click Level/floor/cell_1_1");   // gold
		Do("wait 2");
		Do("click Level/floor/cell_3_2");   // the skeleton
		Do("wait 3");
		Assert.Equal("Hunter", Text("DialogQuestCompleted/txt_name"));
		Assert.Equal(1, Vars.diamonds);
		Do("button DialogQuestCompleted btn_close");
		Do("wait 1");
		Do("click Level/floor/cell_5_2");   // the ladder
		Do("wait 5");
		Do("button DialogLevelCompleted btn_levels");
		Do("wait 5");
		Assert.Equal("Explorer", Text("DialogQuestCompleted/txt_name"));
		Assert.Equal(2, Vars.diamonds);
		Do("button DialogQuestCompleted btn_close");
		Do("wait 1");

		Do("button GlobalMap btn_quests");
		Do("wait 1");
		// In the dialog's order; "10 / 10" are the monster and level quests just completed.
		string[] progress = { "10 / 10", "1 / 100", "1 / 10", "1 / 100", "10 / 10", "1 / 100" };
		for (int i = 0; i < progress.Length; i++)
			Assert.Equal(progress[i], Text("DialogQuests/content/#" + i + "/txt_progress"));
	}

	// the quest completes once: its dialog and its diamond come with the 10th item bought, not with the 11th
	[Fact]
	public void QuestCompletesOnce()
	{
		OpenShop(v => { v.diamonds = 5; v.quests_count[v.quests_id.IndexOf(Info.quest_to_buy_10_bag_items)] = 9; });
		Do("button MarketSlot (Clone)[0] btn_buy");
		Do("wait 2");
		Assert.Equal("Buyer", Text("DialogQuestCompleted/txt_name"));
		// One diamond paid for the item, one given by the quest: 5 stays 5.
		Assert.Equal(5, Vars.diamonds);
		Do("button DialogQuestCompleted btn_close");
		Do("wait 1");
		Do("button MarketSlot (Clone)[0] btn_buy");
		Do("wait 2");
		Assert.Null(Find("DialogManager/DialogQuestCompleted"));
		// The 11th purchase only pays: 5 becomes 4, and the count stays at 10.
		Assert.Equal(4, Vars.diamonds);
		Assert.Equal(10, Quest(Info.quest_to_buy_10_bag_items));
	}
}
