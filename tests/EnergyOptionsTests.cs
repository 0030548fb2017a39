// Energy, options and the wiki through the host, and the rules they rest on.
using System;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Xunit;

// The base of the tests of the game around the levels (energy, options, save, languages, chits, music, scores).
public abstract class AroundPlay : Play
{
	// the save as if the game had been closed `seconds` ago
	protected static void SavedAgo(double seconds)
	{
		// Builds the moment `seconds` before now as a UTC timestamp in XML format, the form the
		// save keeps in its save_time element.
		string at = XmlConvert.ToString(DateTime.UtcNow.AddSeconds(-seconds), XmlDateTimeSerializationMode.Utc);
		// Only the save_time element of the stored save string is replaced and the rest stays as
		// it was, so the next Start counts the difference as time spent away from the game.
		PlayerPrefs.SetString("save", Regex.Replace(PlayerPrefs.GetString("save"), "<save_time>.*</save_time>", "<save_time>" + at + "</save_time>"));
		// Written out at once, so a Start right after reads the changed time.
		PlayerPrefs.Save();
	}
}

public class EnergyOptionsTests : AroundPlay
{
	[Fact]
	public void EnergyGrowsBackAndIsSoldForDiamondsButNotBoughtFromThePortal()
	{
		StartWith("GlobalMap", v => { v.energy = 3; v.second_delay_add_energy = 65; v.diamonds = 1; });
		// The delay of 65 seconds already shows as 01:04, so part of a second has passed before
		// the text is read.
		Assert.Equal("+ 01:04", Text("EnergyPanel/timer_panel/txt_delay_add_energy"));
		// With 3 energy the fourth life is drawn dimmed at alpha 0.2 and turns fully opaque once
		// energy reaches 4.
		Assert.Equal(0.2f, Alpha("EnergyPanel/life_4"));
		Do("wait 65");
		Assert.Equal(4, Vars.energy);
		Assert.Equal(1, Alpha("EnergyPanel/life_4"));
		// After an energy comes back, the timer starts again from the full regrowth time, which is
		// shown as 14 minutes and some seconds.
		Assert.StartsWith("+ 14:", Text("EnergyPanel/timer_panel/txt_delay_add_energy"));

		Do("button EnergyPanel btn_add");
		// Slot 1 costs 1 diamond for 1 energy: 1 diamond and 4 energy become 0 and 5, and at full
		// energy the shop and the timer panel both hide.
		Do("button DialogEnergyShop btn_slot_1");
		Do("wait 1.5");
		Assert.Equal((0, 5), (Vars.diamonds, Vars.energy));
		Assert.False(Shown("DialogEnergyShop"));
		Assert.False(Shown("EnergyPanel/timer_panel"));

		Do("button EnergyPanel btn_add");
		Do("button DialogEnergyShop btn_diamond_shop");
		Do("wait 1");
		// Without a store connection the diamond shop first reports "No connection", yet a
		// purchase is still requested through Kongregate, and no diamonds arrive.
		Assert.Equal("No connection", Text("DialogInfo/txt_info"));
		Do("button DialogDiamondShop mazelord_gems_10");
		Do("wait 1");
		Assert.Contains("mazelord_gems_10", Kongregate.purchases_requested);
		Assert.Equal(0, Vars.diamonds);
	}

	// one energy per Info.RESPAWN_ENERGY_TIME while playing and while away, never past the maximum
	[Theory]
	[InlineData(1, 900, 1000, true, 2, 800)]
	[InlineData(4, 900, 10000, true, 5, 900)]
	public void EnergyRegrowth(int energy, float delay, int seconds, bool away, int energy_after, float delay_after)
	{
		// Row 1: a delay of 900 with 1000 seconds away passes 0 once, so energy goes from 1 to 2
		// and 100 seconds come off the next 900, leaving 800.
		StartWith("GlobalMap", v => { v.energy = energy; v.second_delay_add_energy = delay; });
		if (away)
		{
			SavedAgo(seconds);
			Start("GlobalMap");
		}
		else EngineHost.Run(seconds, 0.5f);
		Assert.Equal(energy_after, Vars.energy);
		// The 2-second margin covers the time the start itself takes. Row 2: energy 4 can only
		// reach 5, and the delay stays at a full 900.
		Assert.InRange(Vars.second_delay_add_energy, delay_after - 2, delay_after);
	}

	// price 1/2/3 diamonds for 1/3/5 energy; not enough diamonds: the diamond shop; full energy: nothing spent
	[Theory]
	[InlineData(1, 2, "btn_slot_1", 0, 3, false)]
	[InlineData(3, 1, "btn_slot_3", 0, 5, false)]
	[InlineData(1, 2, "btn_slot_2", 1, 2, true)]
	[InlineData(3, 5, "btn_slot_1", 3, 5, false)]
	public void EnergyShop(int diamonds, int energy, string slot, int diamonds_after, int energy_after, bool diamond_shop)
	{
		// Row 3: slot 2 costs 2 diamonds, so 1 diamond opens the diamond shop and nothing is
		// spent. Row 4: at 5 energy nothing is bought.
		StartWith("GlobalMap", v => { v.diamonds = diamonds; v.energy = energy; });
		Do("button EnergyPanel btn_add");
		Do("button DialogEnergyShop " + slot);
		Do("wait 1.5");
		Assert.Equal((diamonds_after, energy_after), (Vars.diamonds, Vars.energy));
		Assert.Equal(diamond_shop, Shown("DialogDiamondShop"));
		// The energy shop stays open only while energy is still under the maximum of 5.
		Assert.Equal(energy_after < 5, Shown("DialogEnergyShop"));
	}

	[Fact]
	public void OptionsTurnSoundAndMusicOffShowTheWikiOfSeenObjectsAndTheComics()
	{
		// Door is marked as seen in advance. The wiki's first two pages show Ladder and Door, and
		// the third, not yet seen, shows the question marks with a Skeleton sprite.
		StartWith("GlobalMap", v => v.showed_objects.Add("Door"));
		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_sound");
		Do("button DialogOptions btn_music");
		Assert.True(Shown("DialogOptions/sound_off") && Shown("DialogOptions/music_off"));
		Assert.Equal((0f, 0f), (SoundManager.Instance.volume_sound, SoundManager.Instance.volume_music));

		Do("button DialogOptions btn_wiki");
		Do("wait 1");
		Assert.Equal(("1 / 24", "Ladder"), (Text("DialogWiki/txt_page_num"), Text("DialogWiki/txt_name")));
		Assert.False(Shown("DialogWiki/btn_play"));
		Do("button DialogWiki btn_next");
		Assert.Equal(("Door", "A door opens with a key"), (Text("DialogWiki/txt_name"), Text("DialogWiki/txt_desc")));
		Do("button DialogWiki btn_next");
		Assert.True(Shown("DialogWiki/questions"));
		Assert.False(Shown("DialogWiki/txt_name"));
		Assert.Equal("Skeleton", Find("DialogWiki/image").GetComponent<tk2dSprite>().CurrentSpriteName);
		Do("button DialogWiki btn_close");
		Do("wait 1");

		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_comics");
		Do("wait 3");
		Assert.Equal("Comics", Application.loadedLevelName);
		Assert.Equal((false, false), (Vars.sound_on, Vars.music_on));   // read back from the save
		Assert.Contains("Ladder", Vars.showed_objects);
	}

	// a level's help opens the wiki with its play button, which closes it (the level plays on)
	[Fact]
	public void WikiOfALevelHelpClosesWithPlay()
	{
		// Level 1 is completed with 3 stars, and play_level_num 1 starts the second level, whose
		// help is the Skeleton page.
		StartWith("Level", v => { v.levels_stars[0] = 3; Level.play_level_num = 1; });
		Do("button DialogStartLevel btn_play");
		Do("wait 1");
		Assert.Equal("Skeleton", Text("DialogWiki/txt_name"));
		Do("click DialogWiki/btn_play/btn_close");
		Do("wait 1");
		Assert.Null(Find("DialogWiki"));
		Assert.Contains("Skeleton", Vars.showed_objects);
	}

	// delete the save after the confirmation: a new game (comics, then level 1 without the map); no keeps it
	[Theory]
	[InlineData("btn_yes", "Comics", 0)]
	[InlineData("btn_no", "GlobalMap", 7)]
	public void DeleteSave(string answer, string scene, int diamonds)
	{
		// The save that is kept holds 7 diamonds and 3 stars on level 1, and the comics and the
		// first level have already been shown.
		StartWith("GlobalMap", v => { v.diamonds = 7; v.levels_stars[0] = 3; v.showed_comics = v.showed_first_level_without_global_map = true; });
		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_delete_save");
		Do("wait 1");
		Assert.Equal("Delete all progress?", Text("DialogConfirmation/txt_desc"));
		Do("button DialogConfirmation " + answer);
		Do("wait 8");
		Assert.Equal(scene, Application.loadedLevelName);
		// The single formula covers both rows: 7 diamonds give 7/7*3 = 3 stars, and 0 diamonds
		// after a deletion give 0 stars.
		Assert.Equal((diamonds, diamonds / 7 * 3), (Vars.diamonds, Vars.levels_stars[0]));
		if (scene != "Comics") return;
		Do("click ComicsManager");
		Do("wait 5");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal("Level 1", Level.Instance.current_info_level.level_name);
	}
}
