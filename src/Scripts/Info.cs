/*
 * Static game tuning values plus lookups for item names, descriptions, prices, pack unlock levels
 * and item id lists. Names and descriptions come from Langs by id. Prices and pack levels are
 * fixed switches that return 0 for any id or pack they do not list. GetGoodsNames builds a list
 * from the fixed food list, the bonuses the saved variables mark as owned, and a diamond, and
 * GetRandomByList picks one entry uniformly.
 */
using UnityEngine;
using System.Collections.Generic;

public class Info : MonoBehaviour {

	public const float RESPAWN_ENERGY_TIME = 900;

	public static int base_intellect = 0;
	public static int base_lighting = 10;
	public static int base_max_exp = 100;
	public static int base_luck = 0;

	// quests
	public static string quest_to_kill_10_monsters = "quest_to_kill_10_monsters";
	public static string quest_to_kill_100_monsters = "quest_to_kill_100_monsters";
	public static string quest_to_get_10_gold = "quest_to_get_10_gold";
	public static string quest_to_get_100_gold = "quest_to_get_100_gold";
	public static string quest_to_complet_10_levels = "quest_to_complet_10_levels";
	public static string quest_to_complet_100_levels = "quest_to_complet_100_levels";
	public static string quest_to_get_10_exp_level = "quest_to_get_10_exp_level";
	public static string quest_to_buy_10_bag_items = "quest_to_buy_10_bag_items";

	// exp
	public static int exp_grow_value = 10;
	public static int exp_at_one_star_after_compelet_level = 10;

	// level
	public static int begin_rotate_and_turn_level_num = 20;
	public static float treasury_need_levels = 10;
	public static float jewels_put_down_chance = 35.0f;// %
	public static int create_jewel_after_level_num = 6;
	public static int bonus_extra_respawn_price = 3;
	public static int bonus_extra_steps_price = 2;
	public static int bonus_extra_steps_count = 10;
	public static float energy_spawn_in_level_chanse = 10; // %

	// scores & food
	public static int add_scores_by_completed_level_3_stars = 10;
	public static int add_scores_by_completed_quest = 100;
	public static int add_scores_by_level_up = 50;
	public static int max_food_for_chest_reward = 7;
	public static int food_1 = 1;
	public static int food_2 = 2;
	public static int food_3 = 5;

	public static string GetBagItemName(string bag_item_id) {
		return Langs.Instance.GetWord(bag_item_id);
	} // GetBagItemName

	public static string GetBagItemDesc(string bag_item_id) {
		// A description is stored under the item id with "_desc" appended, e.g.
		// "bag_item_food_2_desc".
		return Langs.Instance.GetWord(bag_item_id + "_desc");
	} // GetBagItemDesc

	/// <summary>
	/// Any id not in the switch, including jewels and diamond, costs 0.
	/// </summary>
	public static int GetBagItemPrice(string bag_item_id) {
		switch (bag_item_id) {
		case "bonus_extra_coin": return 1;
		case "bonus_extra_scroll_fire": return 1;
		case "bonus_extra_key": return 1;
		case "bonus_extra_steps": return 1;
		case "bonus_extra_life": return 1;
		case "bag_item_food_1": return 1;
		case "bag_item_food_2": return 2;
		case "bag_item_food_3": return 3;
		}
		return 0;
	} // GetBagItemPrice

	/// <summary>
	/// Packs 2, 3 and 4 need levels 7, 14 and 23; pack 1 and any other number need 0.
	/// </summary>
	public static int GetNeedExpLevelForPack(int pack_num) {
		switch (pack_num) {
		case 2: return 7;
		case 3: return 14;
		case 4: return 23;
		}
		return 0;
	} // GetNeedExpLevelForPack

	/// <summary>
	/// Order is the three foods, then owned bonuses in the order coin, fire scroll, key, life, then
	/// diamond. Only these four bonus flags are checked, so bonus_extra_steps is never added here.
	/// With no bonuses owned the list has four entries.
	/// </summary>
	public static List<string> GetGoodsNames() {
		Variables vars = Saver.Instance.vars;
		List<string> list_all = new List<string>();
		List<string> list_food = GetFoodNames();
		List<string> list_bonus = new List<string>();

		if (vars.have_bonus_extra_coin) {
			list_bonus.Add("bonus_extra_coin");
		}
		if (vars.have_bonus_extra_scroll_fire) {
			list_bonus.Add("bonus_extra_scroll_fire");
		}
		if (vars.have_bonus_extra_key) {
			list_bonus.Add("bonus_extra_key");
		}
		if (vars.have_bonus_extra_life) {
			list_bonus.Add("bonus_extra_life");
		}

		foreach (string s in list_food) {
			list_all.Add(s);
		}
		foreach (string s in list_bonus) {
			list_all.Add(s);
		}
		list_all.Add("diamond");
		return list_all;
	} // GetGoodsNames

	public static List<string> GetFoodNames() {
		return new List<string>() { "bag_item_food_1" 
			, "bag_item_food_2"
			, "bag_item_food_3"
		};
	}

	public static List<string> GetJewelsNames() {
		return new List<string>() { "jewel_1" 
			, "jewel_2"
			, "jewel_3"
			, "jewel_4"
			, "jewel_5"
			, "jewel_6"
			, "jewel_7"
		};
	}

	public static List<string> GetBonusNames() {
		return new List<string>() { "bonus_extra_coin"
			, "bonus_extra_scroll_fire"
			, "bonus_extra_key"
			, "bonus_extra_steps"
			, "bonus_extra_life"};
	} // GetBonusNames

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so each index from 0 to Count - 1 is
	/// equally likely; an empty list gives string.Empty instead of throwing.
	/// </summary>
	public static string GetRandomByList(List<string> list) {
		if (list.Count > 0) {
			return list[Random.Range(0, list.Count)];
		}
		return string.Empty;
	} // GetRandomByList

} // Info
