// The save, languages and chits through the host, and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test sets a save through StartWith, drives the game with host commands, then checks the
/// saved Variables or what the screen shows.
/// </summary>
public class SaveLangTests : AroundPlay
{
	static string Progress()
	{
		Variables v = Vars;
		// Packs the save's fields into one space-separated string, with bag items, bag counts and
		// quest counts comma-joined inside it, so one assertion compares a whole save.
		return string.Join(" ", v.levels_stars[0], v.exp, v.exp_level, v.diamonds, v.energy, string.Join(",", v.bag_items),
			string.Join(",", v.bag_counts), string.Join(",", v.quests_count), v.sound_on, v.music_on);
	}

	[Fact]
	public void ProgressIsThereAfterQuittingAndStartingAgain()
	{
		// Exp starts at 95, so the level's exp overflows the bar: 95 + 30 = 125, giving exp 25 at
		// exp level 2 in the expected string.
		StartWith("Level", v => { Level.play_level_num = 0; v.exp = 95; });
		Do("wait 1");
		Do("button DialogStartLevel btn_play");
		Do("wait 1");
		Do("click cell_5_2");
		Do("wait 5");
		Do("button Level btn_options");
		// Turning the music off adds a changed option to the save, seen as the final False.
		Do("button DialogLevelOptions btn_music");
		string progress = Progress();
		Assert.Equal("3 25 2 1 4 bag_item_food_3 1 0,0,0,0,1,1,2,0 True False", progress);

		// Start reuses this test's save path, so matching progress after the restart shows the
		// values were written to the file.
		HostGame.Quit();
		Start("GlobalMap");
		Assert.Equal(progress, Progress());
		Assert.True(Shown("LevelRoom (Clone)/star3"));
		Assert.Equal("1", Text("DiamondsPanel/txt_diamonds_count"));
	}

	[Fact]
	public void WordsComeFromLangsCsvInTheChosenLanguage()
	{
		StartWith("GlobalMap", v => GlobalGame.is_test = true);
		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_wiki");
		Assert.Equal(("Ladder", "Go down the ladder to finish the level"), (Text("DialogWiki/txt_name"), Text("DialogWiki/txt_desc")));
		Do("button DialogWiki btn_close");
		Do("button GlobalMap btn_chits");
		Do("button DialogChits btn_ru");
		Do("button DialogChits btn_close");
		Do("wait 1");
		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_wiki");
		Assert.Equal(("Лестница", "Спустись по лестнице, чтобы пройти уровень"), (Text("DialogWiki/txt_name"), Text("DialogWiki/txt_desc")));
		Assert.Equal("ru", Vars.lang);
	}

	// btn_change_lang turns English to Russian and back, btn_en sets English
	[Theory]
	[InlineData("en", "btn_change_lang", "Удалить весь прогресс?")]
	[InlineData("ru", "btn_change_lang", "Delete all progress?")]
	[InlineData("ru", "btn_en", "Delete all progress?")]
	public void LanguageSwitch(string lang, string button, string word)
	{
		StartWith("GlobalMap", v => { GlobalGame.is_test = true; v.lang = lang; });
		Do("button GlobalMap btn_chits");
		Do("button DialogChits " + button);
		Do("button GlobalMap btn_options");
		// The delete dialog is opened only to read its text in the current language; it is never
		// confirmed.
		Do("button DialogOptions btn_delete_save");
		Do("wait 1");
		Assert.Equal(word, Text("DialogConfirmation/txt_desc"));
	}

	[Fact]
	public void ChitsDoWhatTheySay()
	{
		StartWith("GlobalMap", v => { GlobalGame.is_test = true; v.energy = 4; v.exp_level = 3; v.showing_daily_bonus = true; for (int i = 0; i < 11; i++) v.levels_stars[i] = 3; });
		Assert.True(Shown("LevelRoom (Clone)[13]/level_lock"));
		Do("button GlobalMap btn_chits");
		// btn_ru is pressed before btn_add_exp_level, so the tutorial shown after that level-up is
		// read in Russian.
		foreach (string b in new[] { "btn_unlock_levels", "btn_add_ruby", "btn_add_energy", "btn_add_energy", "btn_open_treasury", "btn_ru", "btn_add_day" })
			Do("button DialogChits " + b);
		Assert.False(Shown("LevelRoom (Clone)[13]/level_lock"));
		Assert.Equal((1, 5, "ru"), (Vars.diamonds, Vars.energy, Vars.lang));
		Assert.Equal(10, Vars.treasury_level_num);
		Assert.True(Shown("treasury_attanthion"));

		Do("button DialogChits btn_add_exp_level");
		Do("wait 2");
		Assert.Equal(4, Vars.exp_level);
		Assert.Equal("Задания", Text("DialogTutorialHelp/txt_tut_name"));
		Assert.True(Shown("btn_quests/core/btn_quests"));

		HostGame.Quit();   // the next day
		Start("GlobalMap");
		Do("wait 1");
		// The logo dialog is clicked away first; the daily reward then shows because
		// showing_daily_bonus was set and btn_add_day was pressed.
		Do("click DialogLogo (Clone)");
		Do("wait 2");
		Assert.True(Shown("DialogDailyReward"));
	}
}
