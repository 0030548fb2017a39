/*
 * Holds the whole saved state of a player as public fields, with the bag and the quests kept as
 * parallel lists that share an index. Clear sets up a new game, and FitLevels pads the level lists
 * to match the level storage. PreSave stamps the time; PostLoad pads the lists again and adds the
 * energy regained while the game was closed. After that, Update adds the energy regained each
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Variables
{
	// money and energy
	public int diamonds;
	/// <summary>
	/// Kept between 0 and max_energy by ChangeEnergy; second_delay_add_energy counts down the
	/// seconds to the next point.
	/// </summary>
	public int energy;
	public int max_energy;
	public float second_delay_add_energy;
	/// <summary>
	/// UTC time of the last save or load; PostLoad measures the time away from it.
	/// </summary>
	public DateTime save_time;

	// hero
	public int exp;
	public int exp_level;
	public int max_exp;
	public int intellect;
	public int luck;

	// settings
	public bool sound_on;
	public bool music_on;
	public string lang;

	// levels
	public List<int> levels_stars = new List<int>();
	public List<int> levels_exps = new List<int>();
	public List<string> level_jewels = new List<string>();
	public InfoLevel custom_info_level = new InfoLevel();
	public int treasury_level_num;
	public int treasury_levels_completed;
	public bool test_is_unlock_levels;
	/// <summary>
	/// FitLevels fills it with 1, 2, 3… up to the highest pack number found among the levels.
	/// </summary>
	public List<int> lock_packs = new List<int>();
	public List<string> ids_for_level_up = new List<string>();

	// bag
	public List<string> bag_items = new List<string>();
	/// <summary>
	/// Same index as bag_items; an entry is removed as soon as its count drops to zero or below, so
	/// no zero counts are kept.
	/// </summary>
	public List<int> bag_counts = new List<int>();

	// quests
	public List<string> quests_id = new List<string>();
	/// <summary>
	/// quests_id, quests_count and quests_need_count share one index, appended together by
	/// AddQuest.
	/// </summary>
	public List<int> quests_count = new List<int>();
	public List<int> quests_need_count = new List<int>();

	// collections
	public List<InfoCollection> collections = new List<InfoCollection>();
	public int collection_num;

	// flags
	public bool created_tutor_jewel;
	public bool have_inventory;
	public bool have_shop;
	public bool have_quests;
	public bool have_jewels;
	public bool have_treasury;
	public bool have_bonus_extra_coin;
	public bool have_bonus_extra_scroll_fire;
	public bool have_bonus_extra_key;
	public bool have_bonus_extra_steps;
	public bool have_bonus_extra_life;
	public bool showed_comics;
	public bool showed_first_level_without_global_map;
	public bool showing_daily_bonus;

	// daily reward
	public int reward_last_day;
	public int reward_days_combo;

	// wiki
	public List<string> showed_objects = new List<string>();

	// New game
	public void Clear()
	{
		diamonds = 0;
		max_energy = 5;
		energy = max_energy;
		second_delay_add_energy = Info.RESPAWN_ENERGY_TIME;
		save_time = DateTime.UtcNow;

		exp = 0;
		exp_level = 1;
		max_exp = Info.base_max_exp;
		intellect = Info.base_intellect;
		luck = Info.base_luck;

		sound_on = true;
		music_on = true;
		lang = GlobalGame.lang;

		levels_stars.Clear();
		levels_exps.Clear();
		level_jewels.Clear();
		custom_info_level = new InfoLevel();
		treasury_level_num = -1;
		treasury_levels_completed = 0;
		test_is_unlock_levels = false;
		lock_packs.Clear();
		ids_for_level_up.Clear();
		// The lists were just cleared, so this gives a zero for every level and a full lock_packs.
		FitLevels();

		bag_items.Clear();
		bag_counts.Clear();

		quests_id.Clear();
		quests_count.Clear();
		quests_need_count.Clear();
		AddQuest(Info.quest_to_kill_10_monsters, 10, 0);
		AddQuest(Info.quest_to_kill_100_monsters, 100, 0);
		AddQuest(Info.quest_to_get_10_gold, 10, 0);
		AddQuest(Info.quest_to_get_100_gold, 100, 0);
		AddQuest(Info.quest_to_complet_10_levels, 10, 0);
		AddQuest(Info.quest_to_complet_100_levels, 100, 0);
		// Starting the count at exp_level (1) lets AddExp's +1 per level up finish the quest on
		// reaching level 10.
		AddQuest(Info.quest_to_get_10_exp_level, 10, exp_level); // counts exp levels
		AddQuest(Info.quest_to_buy_10_bag_items, 10, 0);

		collections.Clear();
		collection_num = 0;

		created_tutor_jewel = false;
		have_inventory = false;
		have_shop = false;
		have_quests = false;
		have_jewels = false;
		have_treasury = false;
		have_bonus_extra_coin = false;
		have_bonus_extra_scroll_fire = false;
		have_bonus_extra_key = false;
		have_bonus_extra_steps = false;
		have_bonus_extra_life = false;
		showed_comics = false;
		showed_first_level_without_global_map = false;
		showing_daily_bonus = false;

		reward_last_day = 0;
		reward_days_combo = 0;

		showed_objects.Clear();
	}

	void AddQuest(string id, int need_count, int count)
	{
		quests_id.Add(id);
		quests_need_count.Add(need_count);
		quests_count.Add(count);
	}

	// one entry per level and per pack of the level pack
	void FitLevels()
	{
		foreach (InfoLevel il in StorageLevels.Instance.levels)
		{
			// level_pack must be a whole number, or int.Parse throws; e.g. packs "1" and "3" give
			// lock_packs [1, 2, 3].
			int pack = int.Parse(il.level_pack);
			while (lock_packs.Count < pack)
			{
				lock_packs.Add(lock_packs.Count + 1);
			}
		}
		// Lists only grow: entries kept from a save stay, and a list longer than the level count
		// is not trimmed.
		while (levels_stars.Count < StorageLevels.Instance.levels.Count)
		{
			levels_stars.Add(0);
		}
		while (levels_exps.Count < levels_stars.Count)
		{
			levels_exps.Add(0);
		}
	}

	public void PreSave()
	{
		save_time = DateTime.UtcNow;
	}

	public void PostLoad()
	{
		FitLevels();

		// energy grows back while the game is closed
		double seconds = (DateTime.UtcNow - save_time.ToUniversalTime()).TotalSeconds;
		if (seconds > 0)
		{
			AddEnergyTime((float)seconds);
		}
		// Restamped so this time away is not counted again.
		save_time = DateTime.UtcNow;
	}

	public void Update()
	{
		AddEnergyTime(Time.deltaTime);
	}

	/// <summary>
	/// With an assumed respawn time of 60 s: timer 10, energy 1 of 5, and 130 s passing give -120 →
	/// energy 4 and a timer of 60, the leftover carried over; at full energy the timer is reset to
	/// a whole respawn time.
	/// </summary>
	void AddEnergyTime(float seconds)
	{
		if (energy < max_energy)
		{
			second_delay_add_energy -= seconds;
			while (second_delay_add_energy <= 0 && energy < max_energy)
			{
				energy++;
				second_delay_add_energy += Info.RESPAWN_ENERGY_TIME;
			}
		}
		if (energy >= max_energy)
		{
			second_delay_add_energy = Info.RESPAWN_ENERGY_TIME;
		}
	}

	public void ChangeEnergy(int delta)
	{
		// Clamps without touching the timer, e.g. energy 4 + 3 with a max of 5 gives 5.
		energy = Math.Max(0, Math.Min(energy + delta, max_energy));
	}

	public int GetBagItemIndex(string item_id)
	{
		return bag_items.IndexOf(item_id);
	}

	public int GetBagItemCount(string item_id)
	{
		int i = GetBagItemIndex(item_id);
		if (i < 0)
		{
			return 0;
		}
		return bag_counts[i];
	}

	/// <summary>
	/// A negative delta for an item not held is ignored; a new item starts at 0 and then takes the
	/// delta. With 1 held, -5 removes the item rather than storing -4.
	/// </summary>
	public void ChangeBagItem(string item_id, int delta)
	{
		int i = GetBagItemIndex(item_id);
		if (i < 0)
		{
			if (delta <= 0)
			{
				return;
			}
			bag_items.Add(item_id);
			bag_counts.Add(0);
			i = bag_items.Count - 1;
		}
		bag_counts[i] += delta;
		if (bag_counts[i] <= 0)
		{
			bag_items.RemoveAt(i);
			bag_counts.RemoveAt(i);
		}
	}

	public int GetStarsCount()
	{
		int stars = 0;
		foreach (int s in levels_stars)
		{
			stars += s;
		}
		return stars;
	}

	public int GetExpLevel()
	{
		return exp_level;
	}

	/// <summary>
	/// At most one level per call, with the rest carried over. For a max_exp of 100, exp 90 + 30
	/// gives 20 and one level up; 0 + 250 gives 150, still at or above max until the next call.
	/// </summary>
	public void AddExp(int add_exp)
	{
		exp += add_exp;
		if (exp >= max_exp)
		{
			exp -= max_exp;
			exp_level++;
			QuestAddCount(Info.quest_to_get_10_exp_level, 1);
		}
	}

	// the jewels found in the level go into the bag
	public void AddLevelJewels()
	{
		foreach (string id in level_jewels)
		{
			ChangeBagItem(id, 1);
		}
	}

	public void QuestAddCount(string quest_id, int count)
	{
		int i = quests_id.IndexOf(quest_id);
		// Unknown or already finished quests are ignored, so completion is reported only once.
		if (i < 0 || quests_count[i] >= quests_need_count[i])
		{
			return;
		}
		quests_count[i] = Math.Min(quests_count[i] + count, quests_need_count[i]);
		if (quests_count[i] < quests_need_count[i])
		{
			return;
		}
		// The finished quest is reported to the level if one exists, else to the map; with
		// neither, it still counts as finished.
		if (Level.Instance)
		{
			Level.Instance.QuestCompleted(quest_id);
		}
		else if (GlobalMap.Instance)
		{
			GlobalMap.Instance.QuestCompleted(quest_id);
		}
	}

	public static int GetCurrentDay()
	{
		// Whole local days since year 1; consecutive days differ by exactly 1.
		return (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
	}
}
